/*
 * Builds one friend entry from a friend record. SetupImmediately picks one of three prefabs by
 * type, fills the labels and character unit from the record, and registers the buttons in a fixed
 * order. A mode method (SetFriendListMode, SetSelectFriendMode or SetFriendSearchMode) then uses
 * SetSubType to choose which button group shows, and sets that group's labels. GetSelected turns a
 * click into a SelectedInfo for the caller. The mode methods search the stored prefab, so setup
 * must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFriendForm : UIFormBase
{
	// NGUIコンポーネント
	protected GameObject				m_Friend_form;
	// フォームデータ
	protected UserDataStructures.Friend	m_Friend;
	// フォームタイプ
	protected UIFriendForm.eType		m_eType;

	// フレンドフォームタイプ
	public enum eType
	{
		/// <summary>
		/// The value is used directly as the index into FormPath in SetupImmediately, so the order
		/// must match the Friend_form_01..03 paths.
		/// </summary>
		TYPE_01 = 0,	// オーソライズできない
		TYPE_02,		// オーソライズできる
		TYPE_03,		// オーソライズできるが、非同期
		NUM
	};

	// サブタイプ
	public enum eSubType
	{
		NONE = 0,
		SELECT,		// 決定ボタンのみ
		APPROVE,	// 承認ボタンと削除ボタンのみ
	};

	// フレンドフォームボタン
	public enum eButton
	{
		/// <summary>
		/// Values are indices into the list given to InitializeClick. 0 is the Buttons_01 button
		/// (REMOVE and SELECT share it), 1 is approve and 2 is delete.
		/// </summary>
		REMOVE = 0,
		SELECT = 0,
		APPROVE,
		DELETE,
		NUM
	};
	
	// 押された選択リザルト
	public enum eResult
	{
		SELECT = 0,
		APPROVE,
		DELETE,
		NUM
	};

	// 選択結果一括返却用
	public class SelectedInfo
	{
		/// <summary>
		/// Carries the form itself along with its friend, so the caller can act on the entry that
		/// was clicked.
		/// </summary>
		public UIFriendForm					m_This;
		public UserDataStructures.Friend	m_Friend;
		public UIFriendForm.eResult  		m_eResult;
	};

	/// <summary>
	/// Defaults the visible.
	/// </summary>
	/// <returns><c>true</c>, if visible was defaulted, <c>false</c> otherwise.</returns>
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	// フォームのタイプ取得
	public UIFriendForm.eType GetFormType()
	{
		return m_eType;
	}

	// データ取得
	public UserDataStructures.Friend GetFriend()
	{
		return m_Friend;
	}
	
	// セットアップ
	protected override void SetupImmediately(object[] args = null)
	{
		// Expects exactly {eType, Friend, parent Transform}. Any other input calls
		// SetupResult(false) and leaves the fields unset.
		if( args == null || args.Length != 3 ) {
			SetupResult( false );
			return;
		}
		UIFriendForm.eType Form		= (UIFriendForm.eType)args[ 0 ];
		UserDataStructures.Friend friend	= (UserDataStructures.Friend)args[ 1 ];
		Transform parent		= (Transform)args[ 2 ];
		// プレハブルートパス
		string[]  FormPath = {
			"Prefabs/Units/Friend_form_01",
			"Prefabs/Units/Friend_form_02",
			"Prefabs/Units/Friend_form_03",
		};
		// プレハブ生成
		GameObject obj		= Add( Utility.CreateGameObject( FormPath[ (int)Form ], parent, false ) );

		// The order of the Add calls fixes the button indices that IsClick checks, so it must stay
		// in step with eButton.
		List<GameObject> Buttons = new List<GameObject>();
		// 各フォームのセットアップ
		switch( Form ) {
		case UIFriendForm.eType.TYPE_01:
		case UIFriendForm.eType.TYPE_02: {
			// 決定／解除ボタン
			Buttons.Add( ((Transform)obj.transform.FindChild( "Buttons_01/Button" )).gameObject );
			// 承認／削除ボタン
			Buttons.Add( ((Transform)obj.transform.FindChild( "Buttons_02/Button_approve" )).gameObject );
			Buttons.Add( ((Transform)obj.transform.FindChild( "Buttons_02/Button_delete" )).gameObject );
			// キャラユニット作成
			GameObject pos = ((Transform)obj.transform.FindChild( "pos_chara" )).gameObject;
			Add( UIManager.CreateUnitElementCL( friend.m_Character, pos.transform, true ) );
			// ユーザー名
			GameObject Username_object = ((Transform)obj.transform.FindChild( "Username" )).gameObject;
			Username_object.GetComponent<UILabel>().text = friend.m_strName;
			// ランク
			GameObject Rank_value_object= ((Transform)obj.transform.FindChild( "Rank_value" )).gameObject;
			Rank_value_object.GetComponent<UILabel>().text = friend.m_iRank.ToString();
			// HP
			GameObject HP_object		= ((Transform)obj.transform.FindChild( "01_HP" )).gameObject;
			GameObject HP_value_object	= ((Transform)HP_object.transform.FindChild( "HP_value" )).gameObject;
			HP_value_object.GetComponent<UILabel>().text = friend.m_iHitPoint.ToString();
			// ATK
			GameObject ATK_object		= ((Transform)obj.transform.FindChild( "02_ATK" )).gameObject;
			GameObject ATK_value_object	= ((Transform)ATK_object.transform.FindChild( "ATK_value" )).gameObject;
			ATK_value_object.GetComponent<UILabel>().text = friend.m_iAttack.ToString();
			// ステータス外見
			GameObject pos_01 = ((Transform)obj.transform.FindChild( "pos_status_01" )).gameObject;
			Add( UIManager.CreateUnitStatus01( pos_01.transform, friend.m_iLevel ) );
			//バディ
			GameObject Buddy_object = ((Transform)obj.transform.FindChild( "Buddy" )).gameObject;
			// The buddy marker is shown only for friends in the REGIST state.
			NGUITools.SetActive( Buddy_object, ( friend.m_eFriendState == Constant.eFriendState.REGIST ? true : false ) );
			}
			break;

		case UIFriendForm.eType.TYPE_03: {
			// UI上のキャラのクリックを拾う
			Buttons.Add( ((Transform)obj.transform.FindChild( "eject/pos_icon/Unit_element_00/Unit/Button_Unit" )).gameObject );
			}
			break;
		}

		InitializeClick( Buttons );

		// Stored only after the prefab is built; the mode methods below search this object.
		m_Friend_form	= obj;
		m_Friend		= friend;
		m_eType			= Form;
	}
	
	// サブタイプの変更
	public void SetSubType( UIFriendForm.eSubType subtype )
	{
		// 承認／削除ボタンと決定ボタンの表示切り替え
		switch( subtype ) {
		// Shows one button group and hides the other. NONE matches no case and leaves both groups
		// as they are.
		case UIFriendForm.eSubType.SELECT: {
			NGUITools.SetActive( ((Transform)m_Friend_form.transform.FindChild( "Buttons_01" )).gameObject, true );
			NGUITools.SetActive( ((Transform)m_Friend_form.transform.FindChild( "Buttons_02" )).gameObject, false );
			}
			break;
			
		case UIFriendForm.eSubType.APPROVE: {
			NGUITools.SetActive( ((Transform)m_Friend_form.transform.FindChild( "Buttons_01" )).gameObject, false );
			NGUITools.SetActive( ((Transform)m_Friend_form.transform.FindChild( "Buttons_02" )).gameObject, true );
			}
			break;
		}
	}

	// フレンドモードに設定
	public void SetFriendListMode()
	{
		UIFriendForm.eSubType friendSubType;
		// フレンドユーザーの状態で判断
		if( m_Friend.m_eFriendState == Constant.eFriendState.REGIST ) {
			friendSubType = UIFriendForm.eSubType.SELECT;	// 承認数
		}
		else {												
			friendSubType = UIFriendForm.eSubType.APPROVE;	// 承認リクエスト
		}
		// フレンド選択サブタイプ設定
		SetSubType( friendSubType );
		
		GameObject Buddy_object = ((Transform)m_Friend_form.transform.FindChild( "Buddy" )).gameObject;
		// 状態によってボタンメッセージ表示変更
		switch( friendSubType ) {
		// 決定
		case UIFriendForm.eSubType.SELECT: {
			// バディ表示
			NGUITools.SetActive( Buddy_object, true );
			// 拒否
			GameObject select_object = ((Transform)m_Friend_form.transform.FindChild( "Buttons_01/Button/Label" )).gameObject;
			// Message 330 is used both here and for the delete label below.
			select_object.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 330 );
			}
			break;
		// 承認
		case UIFriendForm.eSubType.APPROVE: {
			// バディ非表示
			NGUITools.SetActive( Buddy_object, false );
			// 削除
			GameObject delete_object = ((Transform)m_Friend_form.transform.FindChild( "Buttons_02/Button_delete/Label" )).gameObject;
			// 承認
			GameObject approve_object = ((Transform)m_Friend_form.transform.FindChild( "Buttons_02/Button_approve/Label" )).gameObject;
			delete_object.GetComponent<UILabel>().text	= UIManager.GetDialogMessage( 330 );
			approve_object.GetComponent<UILabel>().text	= UIManager.GetDialogMessage( 332 );
			}
			break;

		// Not reached, because friendSubType is only ever SELECT or APPROVE here.
		default: break;
		}
	}

	// 選択可能にあたって表示変更。
	public void SetSelectFriendMode()
	{
		// 選択ボタンのみ表示
		SetSubType( UIFriendForm.eSubType.SELECT );
		// 選択
		GameObject select_object = ((Transform)m_Friend_form.transform.FindChild( "Buttons_01/Button/Label" )).gameObject;
		select_object.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 333 );
	}
	// サーチモードに設定
	public void SetFriendSearchMode()
	{
		SetSubType( UIFriendForm.eSubType.SELECT );	// 選択のみ表示

		// バディを非表示
		GameObject Buddy_object = ((Transform)m_Friend_form.transform.FindChild( "Buddy" )).gameObject;
		// Hides the buddy marker whatever the friend's state, which setup does not do.
		NGUITools.SetActive( Buddy_object, false );
		// 決定
		GameObject select_object = ((Transform)m_Friend_form.transform.FindChild( "Buttons_01/Button/Label" )).gameObject;
		select_object.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 331 );
	}	

	// 選択情報を返却。
	public UIFriendForm.SelectedInfo GetSelected()
	{
		// どのボタンが押されたか判定
		if( IsClickSelectButton() ) {
			// 決定／解除
			UIFriendForm.SelectedInfo info	= new UIFriendForm.SelectedInfo();
			info.m_This						= this;
			info.m_Friend					= m_Friend;
			info.m_eResult					= UIFriendForm.eResult.SELECT;
			return info;
		}
		else if( IsClickApproveButton() ) {
			// 承認
			UIFriendForm.SelectedInfo info	= new UIFriendForm.SelectedInfo();
			info.m_This						= this;
			info.m_Friend					= m_Friend;
			info.m_eResult					= UIFriendForm.eResult.APPROVE;
			return info;
		}
		else if( IsClickDeleteButton() ) {
			// 削除
			UIFriendForm.SelectedInfo info	= new UIFriendForm.SelectedInfo();
			info.m_This						= this;
			info.m_Friend					= m_Friend;
			info.m_eResult					= UIFriendForm.eResult.DELETE;
			return info;
		}
		// Reached when none of the three buttons was clicked. The checks above run in select,
		// approve, delete order, so the first clicked button decides the result.
		return null;
	}

	/// <summary>
	/// Each check casts an eButton value to the click index registered in setup. On TYPE_03, only
	/// the select check has a registered button.
	/// </summary>
	public bool IsClickSelectButton()	{ return IsClick( (int)UIFriendForm.eButton.SELECT ); }
	public bool IsClickApproveButton()	{ return IsClick( (int)UIFriendForm.eButton.APPROVE ); }
	public bool IsClickDeleteButton()	{ return IsClick( (int)UIFriendForm.eButton.DELETE ); }
}
