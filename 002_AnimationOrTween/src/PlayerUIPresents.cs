/*
 * Runs the present box panel with three tabs: a receivable list, a history list and a serial code
 * entry. Setup builds the panel, registers the two buttons in eButton order, sets up the tabs, and
 * remembers the input's starting text. SetPresentList and SetPresentLogList rebuild the rows of
 * each tab from data. Remove moves one row from the list into the history, keeping history newest
 * first and capped at HISTORY_FORM_MAX. Each row is a PlayerUIPresentForm component added to the
 * panel object, with its visuals under a tab's Grid. The IsAlreadyMax, IsOver and IsOverTotal
 * checks compare the listed presents against the user's item counts and limits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static ParameterStructures;
using static UserDataStructures;

public class PlayerUIPresents : UIListBase
{
	// タブ
	public enum eTab
	{
		/// <summary>
		/// The value i matches the children Content(i+1) and Tab(i+1) under BG_Info and the index
		/// into m_aContent.
		/// </summary>
		ALL = 0,
		HISTORY,
		SERIAL_NUMBER,

		NUM,
	}

	// ボタン
	public enum eButton
	{
		/// <summary>
		/// Indexes into the button list registered in Setup: the all receive button is added first
		/// and the search button second.
		/// </summary>
		ALL_RECEIVE = 0,
		SEARCH,
	}

	/// <summary>
	/// The most history rows that Remove keeps. Rows past this count, after sorting newest first,
	/// are destroyed.
	/// </summary>
	protected static int HISTORY_FORM_MAX = 100;

	// パーツ
	protected GameObject m_Panel_Presents;

	/// <summary>
	/// Rows on the receivable tab; the counting checks below read only this list.
	/// </summary>
	protected List<PlayerUIPresentForm> m_aPresentFormList = new List<PlayerUIPresentForm>();
	/// <summary>
	/// Rows on the history tab, kept newest first.
	/// </summary>
	protected List<PlayerUIPresentForm> m_aPresentLogFormList = new List<PlayerUIPresentForm>();

	/// <summary>
	/// Content roots indexed by eTab; Callback_OnTabClick activates only the one for the selected
	/// tab.
	/// </summary>
	protected List<GameObject> m_aContent = new List<GameObject>();

	// シリアルナンバーシリアル文字
	protected string m_strSerialCode;

	/// <summary>
	/// Starts at ALL (0), so a click on the first tab before any switch returns false in
	/// Callback_OnTabClick.
	/// </summary>
	protected eTab m_eTab;

	//---------------------------------------------------------------------------
	/*!
	@brief	コルーチン
	@param	args	引数
	*/
	//---------------------------------------------------------------------------
	protected override IEnumerator Setup( object[] args = null )
	{
		const string FORM_PATH = "Prefabs/GUI/Panel_Presents_new";

		// 生成
		GameObject prefab = Add( Utility.CreateGameObject( FORM_PATH, GlobalInterface.UIRootCenter.transform ) );

		// モーション情報
		m_Panel_Presents = prefab;
		// Hands every UITweener under the panel to the base class, which runs the panel's show and
		// hide motions with them.
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );

		m_aContent.Add( prefab.transform.Find( "BG_Info/Content1" ).gameObject );
		m_aContent.Add( prefab.transform.Find( "BG_Info/Content2" ).gameObject );
		m_aContent.Add( prefab.transform.Find( "BG_Info/Content3" ).gameObject );

		// ボタンのタップ判定
		List<GameObject> buttons = new List<GameObject>();
		// Both buttons must be found before InitializeClick, because their list position is the
		// eButton value IsClick uses.
		buttons.Add( prefab.transform.Find( "BG_Info/Content1/Button_allreceive" ).gameObject );
		buttons.Add( prefab.transform.Find( "BG_Info/Content3/window1/Button_search" ).gameObject );

		// 初期化
		InitializeClick( buttons );

		GameObject BG_Info = prefab.transform.Find( "BG_Info" ).gameObject;
		List<TabInfo> tabList = new List<TabInfo>();
		// Runs once per tab (three times), pairing Content1..3 with Tab1..3. All tabs share group
		// ID 1.
		for( int i=0; i<(int)eTab.NUM; ++i )
		{
			GameObject content	= BG_Info.transform.Find( "Content" + (i+1).ToString() ).gameObject;
			GameObject tab		= BG_Info.transform.Find( "Tab" + (i+1).ToString() ).gameObject;

			// Tabの情報生成
			TabInfo tabinfo		= new TabInfo(); 
			tabinfo.m_Content	= content;
			tabinfo.m_Tab		= tab;
			tabinfo.m_iGroupID	= 1;
			tabList.Add( tabinfo );

			// AppleExamination中はシリアルコードのタブを表示させない
			if( NetworkManager.IsAppleExamination() && i == 2 ) {
				NGUITools.SetActive( tab, false );
			}
		}

		// Tab初期化
		InitializeTab( tabList );

		// シリアルナンバーシリアル文字保存
		UIInput input = BG_Info.transform.Find( "Content3/window1/Input" ).gameObject.GetComponent<UIInput>();
		// Saved as the input's empty state: ClearSerialCode restores it, and OnSubmitSerialCode
		// treats it as no entry.
		m_strSerialCode = input.label.text;

		// 入力されたら
		EventDelegate.Set( input.onSubmit, OnSubmitSerialCode );

		yield break;
	}

	//---------------------------------------------------------------------------
	//! プレゼントリストを設定
	//---------------------------------------------------------------------------
	public IEnumerator SetPresentList( List<Present> list )
	{
		// A null list leaves the existing rows untouched.
		if( null == list )
		{
			yield break;
		}

		GameObject Panel_PresentsList = m_Panel_Presents.transform.Find( "BG_Info/Content1/Panel_PresentsList" ).gameObject;
		GameObject Grid = Panel_PresentsList.transform.Find( "Grid" ).gameObject;

		// プレゼント削除
		for( int i=0; i<m_aPresentFormList.Count; ++i )
		{
			// Old rows are hidden and their form components destroyed before the list is cleared,
			// so m_aPresentFormList never holds destroyed forms.
			m_aPresentFormList[i].SetVisible( false );
			Destroy( m_aPresentFormList[i] );
		}
		m_aPresentFormList.Clear();

		Grid.GetComponent<UIGrid>().Reposition();

		// プレゼント追加
		for( int i=0; i<list.Count; ++i )
		{
			// Each row is one more PlayerUIPresentForm component on the panel object. Setup with
			// TYPE_01 and the Grid transform places the row prefab under the Grid.
			PlayerUIPresentForm presentform = m_Panel_Presents.AddComponent<PlayerUIPresentForm>();
			object[] obj = new object[]
			{
				PlayerUIPresentForm.eType.TYPE_01,
				Grid.transform
			};
			presentform.InitializeImmediately( obj );

			presentform.SetPresent( list[i] );

			m_aPresentFormList.Add( presentform );
		}

		// 位置調整
		Grid.GetComponent<UIGrid>().animateSmoothly = false;
		Grid.GetComponent<UIGrid>().repositionNow = true;

		Panel_PresentsList.GetComponent<UIScrollView>().ResetPosition();

		// With an empty list, the all receive button is disabled; with at least one present, it is
		// enabled.
		if( list.Count <= 0 ) {
			SetEnableButton( (int)eButton.ALL_RECEIVE, false );
		} else {
			SetEnableButton( (int)eButton.ALL_RECEIVE, true );
		}

		yield break;
	}

	//---------------------------------------------------------------------------
	//! プレゼント履歴リストを設定
	//---------------------------------------------------------------------------
	public IEnumerator SetPresentLogList( List<Present> list )
	{
		if( null == list )
		{
			yield break;
		}

		// Same rebuild as SetPresentList, but for the history tab. No HISTORY_FORM_MAX cap is
		// applied here.
		GameObject Panel_PresentsHistory = m_Panel_Presents.transform.Find( "BG_Info/Content2/Panel_PresentsHistory" ).gameObject;
		GameObject Grid = Panel_PresentsHistory.transform.Find( "Grid" ).gameObject;

		// プレゼント削除
		for( int i=0; i<m_aPresentLogFormList.Count; ++i )
		{
			m_aPresentLogFormList[i].SetVisible( false );
			Destroy( m_aPresentLogFormList[i] );
		}
		m_aPresentLogFormList.Clear();

		Grid.GetComponent<UIGrid>().Reposition();

		// プレゼント追加
		for( int i=0; i<list.Count; ++i )
		{
			PlayerUIPresentForm form = m_Panel_Presents.AddComponent<PlayerUIPresentForm>();
			object[] obj = new object[]
			{
				PlayerUIPresentForm.eType.TYPE_01,
				Grid.transform
			};
			form.InitializeImmediately( obj );

			form.SetPresentLog( list[i] );

			m_aPresentLogFormList.Add( form );
		}

		// 日付順に
		m_aPresentLogFormList.Sort( (a,b) => {
			return System.DateTime.Compare( b.GetPresent().m_dtDateTime, a.GetPresent().m_dtDateTime );
		} );
		// SetParent is called on the rows in sorted order, so the Grid receives them newest first.
		for( int i=0; i<m_aPresentLogFormList.Count; ++i )
		{
			m_aPresentLogFormList[i].SetParent( Grid.transform );
		}

		// 位置調整
		Grid.GetComponent<UIGrid>().animateSmoothly = false;
		Grid.GetComponent<UIGrid>().repositionNow = true;

		Panel_PresentsHistory.GetComponent<UIScrollView>().ResetPosition();

		yield break;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	選択したプレゼント情報を取得
	@retval	プレゼント情報	選択したもの
	@retval	null			選択していない
	*/
	//---------------------------------------------------------------------------
	public PlayerUIPresentForm.SelectedInfo GetSelected()
	{
		// Returns the first list row whose receive or confirm button reports a click, or null if
		// none does.
		for( int i=0; i<m_aPresentFormList.Count; ++i )
		{
			PlayerUIPresentForm.SelectedInfo info = m_aPresentFormList[i].GetSelected();
			if( null != info )
			{
				return info;
			}
		}

		return null;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	選択したプレゼント情報を取得
	@retval	プレゼント情報	選択したもの
	@retval	null			選択していない
	*/
	//---------------------------------------------------------------------------
	public PlayerUIPresentForm.SelectedInfo GetSelectedLog()
	{
		// The same scan over history rows, where only confirm can be clicked.
		for( int i=0; i<m_aPresentLogFormList.Count; ++i )
		{
			PlayerUIPresentForm.SelectedInfo info = m_aPresentLogFormList[i].GetSelected();
			if( null != info )
			{
				return info;
			}
		}

		return null;
	}

	//---------------------------------------------------------------------------
	//! プレゼント削除
	//---------------------------------------------------------------------------
	public void Remove( Present present )
	{
		// Moves the row whose present has the same unique ID into the history. Finding no match
		// changes nothing.
		for( int i=0; i<m_aPresentFormList.Count; ++i )
		{
			PlayerUIPresentForm ui_present = m_aPresentFormList[i];
			// present must be non-null whenever the list has rows, since its ID is read here.
			if( ui_present.GetPresent().m_lUniqueID == present.m_lUniqueID )
			{
				// プレゼント履歴作成
				m_aPresentFormList.RemoveAt( i );
				// The row is removed first and then reused as a history row. SetPresentLog
				// relabels it and hides its receive button. The loop breaks right after, so
				// removing at index i does not skip anything.
				ui_present.SetPresentLog( present );
				m_aPresentLogFormList.Add( ui_present );

				// 日付順にソート
				m_aPresentLogFormList.Sort( (a,b) => {
					return System.DateTime.Compare( b.GetPresent().m_dtDateTime, a.GetPresent().m_dtDateTime );
				} );
				// With 101 history rows after the sort, the row at index 100 (the oldest) is
				// hidden and destroyed, then RemoveRange(100, 1) drops it.
				if( m_aPresentLogFormList.Count > HISTORY_FORM_MAX ) {
					for( int j=HISTORY_FORM_MAX; j<m_aPresentLogFormList.Count; ++j ) {
						m_aPresentLogFormList[j].SetVisible( false );
						Destroy( m_aPresentLogFormList[j] );
					}
					m_aPresentLogFormList.RemoveRange( HISTORY_FORM_MAX, m_aPresentLogFormList.Count - HISTORY_FORM_MAX );
				}

				// Every history row is parented to the history Grid again in sorted order. This
				// also moves the reused row out of the list Grid.
				GameObject Panel_PresentsHistory = m_Panel_Presents.transform.Find( "BG_Info/Content2/Panel_PresentsHistory" ).gameObject;
				GameObject Grid_history = Panel_PresentsHistory.transform.Find( "Grid" ).gameObject;
				for( int j=0; j<m_aPresentLogFormList.Count; ++j ) {
					m_aPresentLogFormList[j].SetParent( Grid_history.transform );
				}

				// 履歴設定
				Grid_history.GetComponent<UIGrid>().Reposition();

				Panel_PresentsHistory.GetComponent<UIScrollView>().ResetPosition();

				// The remaining list rows are parented again and laid out, closing the gap left by
				// the moved row.
				GameObject Panel_PresentsList = m_Panel_Presents.transform.Find( "BG_Info/Content1/Panel_PresentsList" ).gameObject;
				GameObject Grid_list = Panel_PresentsList.transform.Find( "Grid" ).gameObject;
				for( int j=0; j<m_aPresentFormList.Count; ++j ) {
					m_aPresentFormList[j].SetParent( Grid_list.transform );
				}

				// 一覧設定
				Grid_list.GetComponent<UIGrid>().Reposition();

				Panel_PresentsList.GetComponent<UIScrollView>().ResetPosition();

				break;
			}
		}
	}

	//---------------------------------------------------------------------------
	//! 位置調整
	//---------------------------------------------------------------------------
	public void Reposition()
	{
		// Lays out both grids and scrolls both views back to their start. The tab handlers call
		// this after switching content.
		GameObject Panel_PresentsList = m_Panel_Presents.transform.Find( "BG_Info/Content1/Panel_PresentsList" ).gameObject;
		GameObject Grid_list = Panel_PresentsList.transform.Find( "Grid" ).gameObject;

		// 位置調整
		Grid_list.GetComponent<UIGrid>().Reposition();

		Panel_PresentsList.GetComponent<UIScrollView>().ResetPosition();

		GameObject Panel_PresentsHistory = m_Panel_Presents.transform.Find( "BG_Info/Content2/Panel_PresentsHistory" ).gameObject;
		GameObject Grid_history = Panel_PresentsHistory.transform.Find( "Grid" ).gameObject;

		// 位置調整
		Grid_history.GetComponent<UIGrid>().Reposition();

		Panel_PresentsHistory.GetComponent<UIScrollView>().ResetPosition();
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	容量限界?
	*/
	//---------------------------------------------------------------------------
	public bool IsAlreadyMax()
	{
		// True if any listed present is for an item the user already holds at its limit.
		for( int i=0; i<m_aPresentFormList.Count; ++i )
		{
			Present present = m_aPresentFormList[i].GetPresent();
			if( IsAlreadyMax( present ) == true )
			{
				return true;
			}
		}

		return false;
	}
	//---------------------------------------------------------------------------
	public bool IsAlreadyMax( Present present )
	{
		if( present == null ) {
			return false;
		}

		// 現在の数
		int num = UserDataManager.GetItemNumber( present.m_eItemID );

		// 最大値
		int max = UserDataManager.GetItemNumberMax( present.m_eItemID );

		// 既に最大なら受け取れない
		if( num >= max ) {
			// For example, holding 99 with a limit of 99 gives true, whatever the present's value.
			return true;
		}

		return false;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	容量限界?
	@retval	TRUE	限界
	@retval	FALSE	限界じゃない
	*/
	//---------------------------------------------------------------------------
	public bool IsOver()
	{
		// True if any single listed present would take its item past the limit on its own.
		for( int i=0; i<m_aPresentFormList.Count; ++i )
		{
			Present present = m_aPresentFormList[i].GetPresent();
			if( IsOver( present ) == true )
			{
				return true;
			}
		}

		return false;
	}
	//---------------------------------------------------------------------------
	public bool IsOver( Present present )
	{
		if( present == null ) {
			return false;
		}

		// 現在の数
		int num = UserDataManager.GetItemNumber( present.m_eItemID );

		// 最大値
		int max = UserDataManager.GetItemNumberMax( present.m_eItemID );

		// 合計
		int total = num + present.m_iValue;

		// 合計が最大を越えたら
		if( total > max ) {
			// For example, holding 90, a present of 10 and a limit of 99 gives 100 > 99, so true.
			// Holding 89 gives exactly 99, so false.
			return true;
		}

		return false;
	}
	//---------------------------------------------------------------------------
	// 合計で受け取れないものがないか
	public bool IsOverTotal()
	{
		// Casts each integer in the loop's range to an item ID and stops at the first one whose
		// combined presents overflow.
		for( int i=0; i<202; ++i ) {
			if( IsOverTotal( (Constant.eItemID)i ) == true ) {
				return true;
			}
		}

		return false;
	}
	//---------------------------------------------------------------------------
	// 合計で受け取れないものがないか
	public bool IsOverTotal( Constant.eItemID eItemID )
	{
		// プレゼントの合計数
		int total = 0;
		// Adds up the values of every listed present with this item ID. Presents of other items
		// are ignored.
		for( int i=0; i<m_aPresentFormList.Count; ++i )
		{
			if( m_aPresentFormList[i].GetPresent().m_eItemID == eItemID ) {
				total += m_aPresentFormList[i].GetPresent().m_iValue;
			}
		}

		// 現在の数
		int num = UserDataManager.GetItemNumber( eItemID );

		// 最大値
		int max = UserDataManager.GetItemNumberMax( eItemID );

		// 合計
		total += num;

		// 合計が最大を越えたら
		if( total > max ) {
			// For example, two presents of 5, holding 90 and a limit of 99 gives 100 > 99, so
			// true, even though each present alone fits.
			return true;
		}

		return false;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	シリアルナンバーシリアルコードを取得
	*/
	//---------------------------------------------------------------------------
	public string GetSerialCode()
	{
		// Reads the label under the input. After ClearSerialCode, or before any typing, this is
		// the saved starting text rather than a code.
		GameObject Input = m_Panel_Presents.transform.Find( "BG_Info/Content3/window1/Input/Label" ).gameObject;
		return Input.GetComponent<UILabel>().text;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	シリアルナンバーシリアル入力欄を空にする
	*/
	//---------------------------------------------------------------------------
	public void ClearSerialCode()
	{
		// Puts back the starting text saved in Setup and disables search until a new code is
		// submitted.
		GameObject Input = m_Panel_Presents.transform.Find( "BG_Info/Content3/window1/Input/Label" ).gameObject;
		Input.GetComponent<UILabel>().text = m_strSerialCode;

		// シリアルナンバーを受け取るを押せないようにする
		SetEnableButton( (int)eButton.SEARCH, false );
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	タブ選択
	@param	index	タブの番号
	*/
	//---------------------------------------------------------------------------
	protected override bool Callback_OnTabClick( int index )
	{
		// A click on the tab already shown returns false and changes nothing.
		if( (int)m_eTab == index )
		{
			return false;
		}

		base.Callback_OnTabClick( index );

		m_eTab = (eTab)index;

		// Only the chosen tab's content stays active. Reposition then lays out the grids, which
		// may have changed while hidden.
		for( int i=0; i<(int)eTab.NUM; ++i )
		{
			if( i == (int)m_eTab )
			{
				NGUITools.SetActive( m_aContent[i], true );
			}
			else
			{
				NGUITools.SetActive( m_aContent[i], false );
			}
		}

		Reposition();

		return true;
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	全タブ有効/無効　設定
	@param	b	有効ならtrue　無効ならfalse
	*/
	//---------------------------------------------------------------------------
	public void SetEnableTabs( bool b )
	{
		// Applies one enabled state to all three tabs, including the serial tab when it is hidden.
		for( int i=0; i<(int)eTab.NUM; ++i )
		{
			SetEnableTab( i, b );
		}
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	すべてのタブに切り替える
	*/
	//---------------------------------------------------------------------------
	public void SwitchAllTab()
	{
		// Only acts when another tab is shown, and records the tab so repeated calls do nothing.
		// The same pattern holds for the history and serial number switches below.
		if( m_eTab != eTab.ALL )
		{
			SwitchTab( (int)eTab.ALL );
			Reposition();

			m_eTab = eTab.ALL;
		}
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	履歴タブに切り替える
	*/
	//---------------------------------------------------------------------------
	public void SwitchHistoryTab()
	{
		if( m_eTab != eTab.HISTORY )
		{
			SwitchTab( (int)eTab.HISTORY );
			Reposition();

			m_eTab = eTab.HISTORY;
		}
	}
	//---------------------------------------------------------------------------
	/*!
	@brief	シリアルナンバータブに切り替える
	*/
	//---------------------------------------------------------------------------
	public void SwitchSerialNumberTab()
	{
		if( m_eTab != eTab.SERIAL_NUMBER )
		{
			SwitchTab( (int)eTab.SERIAL_NUMBER );
			Reposition();

			m_eTab = eTab.SERIAL_NUMBER;
		}
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	コールバック関数：入力欄が決定された
	*/
	//---------------------------------------------------------------------------
	void OnSubmitSerialCode()
	{
		// Search is enabled only when the label holds something other than the saved starting text
		// and is not empty. Submitting an empty or untouched field disables it.
		UIInput input = m_Panel_Presents.transform.Find( "BG_Info/Content3/window1/Input" ).gameObject.GetComponent<UIInput>();
		// 空にしたら受け取るを押せなくする
		if( input.label.text != m_strSerialCode && input.label.text.Length > 0 ) {
			SetEnableButton( (int)eButton.SEARCH, true );
		} else {
			SetEnableButton( (int)eButton.SEARCH, false );
		}
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	コールバック関数：出現が完了した
	@param	bSkip	スキップされて出現したなら true
	*/
	//---------------------------------------------------------------------------
	protected override void Callback_SetIn( bool bSkip )
	{
		// Each time the panel finishes appearing, search starts disabled and waits for a submitted
		// code.
		base.Callback_SetIn( bSkip );

		// シリアルナンバーシリアルを受け取るを押せないようにする
		SetEnableButton( (int)eButton.SEARCH, false );
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	すべて受け取るを押したかどうか
	@retval	TRUE	押した
	@retval	FALSE	押していない
	*/
	//---------------------------------------------------------------------------
	public bool IsClickAllReceiveButton()
	{
		// Uses index 0 of the button list registered in Setup.
		return IsClick( (int)eButton.ALL_RECEIVE );
	}

	//---------------------------------------------------------------------------
	/*!
	@brief	シリアルナンバーを受け取るを押したかどうか
	@retval	TRUE	押した
	@retval	FALSE	押していない
	*/
	//---------------------------------------------------------------------------
	public bool IsClickSearchButton()
	{
		// Uses index 1 of the button list registered in Setup.
		return IsClick( (int)eButton.SEARCH );
	}

	//---------------------------------------------------------------------------
	/*
	@brief	プレゼントで手に入るキャラクター情報
	*/
	//---------------------------------------------------------------------------
	public class CharacterInfo
	{
		// プレゼントで手に入るキャラクター情報
		public Present.GetCharacterInfo m_CharacterInfo = null;
		// 受け取ったキャラクターを

		// どのように処理したか
		public UserDataManager.eAddCharacterResult m_eAddCharacterResult = UserDataManager.eAddCharacterResult.SUCCESS;
	}
}
