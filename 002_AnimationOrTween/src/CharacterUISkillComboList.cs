/*
 * Builds a paged list screen of combination skills with five filtered views: all skills, and
 * skills for 2, 3, 4 or 5 characters. Setup instantiates the panel and counts the valid, shown
 * skills for each filter. It then creates one list form for each page of SKILL_FORM_MAX items,
 * creates a single set of skill item forms and sorts them. Each filter change moves that shared
 * set of item forms into the chosen filter's list forms through SwapParent, so only one view holds
 * them at a time. Tab clicks switch filters. Arrow clicks slide the chosen filter's grid by one
 * cell and change its page, and UpdatePage then refreshes the counter and the arrow visibility.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterUISkillComboList : UIListBase
{
	// 組み合わせスキルのリスト画面.

	// ボタン.
	public enum eButton : int
	{
		/// <summary>
		/// Order matters: Setup adds each filter's previous button and then its next button to the
		/// click list, so index 2k is filter k's previous arrow and 2k+1 is its next arrow,
		/// matching these values.
		/// </summary>
		ALL_PREV = 0,		// 全て - 前へ.
		ALL_NEXT,			// 全て - 次へ.
		GROUP_2_PREV,		// 2キャラ - 前へ.
		GROUP_2_NEXT,		// 2キャラ - 次へ.
		GROUP_3_PREV,		// 3キャラ - 前へ.
		GROUP_3_NEXT,		// 3キャラ - 次へ.
		GROUP_4_PREV,		// 4キャラ - 前へ.
		GROUP_4_NEXT,		// 4キャラ - 次へ.
		GROUP_5_PREV,		// 5キャラ - 前へ.
		GROUP_5_NEXT,		// 5キャラ - 次へ.
		NUM,
	}

	// タブ.
	public enum eTab : int
	{
		/// <summary>
		/// Tab indices follow the Tab1..Tab5 objects created in Setup and map one to one onto
		/// eFilter in Callback_OnTabClick.
		/// </summary>
		ALL = 0,			// 全て.
		GROUP_2,			// 2キャラ.
		GROUP_3,			// 3キャラ.
		GROUP_4,			// 4キャラ.
		GROUP_5,			// 5キャラ.
		NUM,
	}

	// フィルタ.
	public enum eFilter : int
	{
		/// <summary>
		/// Values double as indices into m_aFilter and as the Content1..Content5 numbering minus
		/// one; for each value above ALL, the character count is the value plus 1.
		/// </summary>
		ALL = 0,			// 全て.
		GROUP_2,			// 2キャラ.
		GROUP_3,			// 3キャラ.
		GROUP_4,			// 4キャラ.
		GROUP_5,			// 5キャラ.
		NUM,
	}

	// ボタン用変数群.
	protected GameObject			m_Label_page_value;	// ページ数値テキスト.

	// フィルタ別変数群.
	protected eFilter				m_eFilter;			// フィルタ.
	/// <summary>
	/// One entry per eFilter value, filled in Setup; m_eFilter selects the entry that UpdatePage
	/// reads.
	/// </summary>
	protected FilterInfo[]			m_aFilter = new FilterInfo[(int)eFilter.NUM];	// フィルタ別情報.

	/// <summary>
	/// Holds every skill item form; they are created once under the ALL filter's list forms and
	/// later reparented by SwapParent, not duplicated per filter.
	/// </summary>
	protected List<UISkillComboForm>			m_aSkillComboFormList = new List<UISkillComboForm>();	// コンボリスト.

	// セットアップ.
	protected override System.Collections.IEnumerator Setup(System.Object[] args = null)
	{
		// プレハブを生成する.
		GameObject prefab = this.Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_SkillcomboList_new", GlobalInterface.UIRootCenter.transform, false));

		// Tweener取得.
		SetTweener( prefab.GetComponentsInChildren<UITweener>() ); // TweenPosition[]

		m_Label_page_value = prefab.transform.FindChild("BG_Info/page/Label_page_value").gameObject;

		// コンボ作成.
		List<UserDataStructures.CombinationSkill> list = UserDataManager.GetCombinationSkillList(false);

		// フィルタ別情報を取得する.
		for (int i = 0; i < (int)eFilter.NUM; i++){
			FilterInfo info = new FilterInfo();
			// Content objects are numbered from 1, so filter index i uses Content(i+1).
			info.m_Content		= prefab.transform.FindChild( "BG_Info/Content"				+ (i + 1) ).gameObject;
			info.m_Grid			= info.m_Content.transform.FindChild( "Panel_SkillList_Base/Grid" ).gameObject.GetComponent<UIGrid>();			info.m_Grid.sorting = UIGrid.Sorting.Custom;
			info.m_Grid.animateSmoothly = false;

			// パネル.
			GameObject Panel_arrow = info.m_Content.transform.FindChild( "Panel_arrow" ).gameObject;	NGUITools.SetActive( Panel_arrow, true ); // ここだけ表示させたいので先に表示有.

			// ボタン取得.
			info.m_Button_prev	= Panel_arrow.transform.FindChild( "Buttons/Button_previous"	).gameObject;	
			info.m_Button_next	= Panel_arrow.transform.FindChild( "Buttons/Button_next"		).gameObject;

			m_aFilter[i] = info;
		}
		// リストフォーム生成.
		for( int i=0; i<(int)eFilter.NUM; i++ ){
			// 生成が必要なフォームの最大数を計算する.
			int iListFormCount = 0;
			// Counts the items this filter will show, with the same validity and show checks as
			// the item creation loop below; for i above 0, only skills with exactly i+1 characters
			// are counted.
			for( int j=0; j<list.Count; j++ ){
				// 無効なコンボスキルは無視する.
				if( !list[j].IsValid() ){
					continue;
				}
				// 非表示の組み合わせスキルは表示しない。.
				if( !list[j].m_CombinationSkill.show ){
					continue;
				}
				// 全て.
				if( i == 0 ){
					iListFormCount ++;
				}
				// 必要なキャラ数のみ抜き出す.
				else{
					if( list[j].m_CombinationSkill.chara_count == (i+1) ){
						iListFormCount ++;
					}
				}
			}
			// 1ページへ登録するアイテム数で割って必要なページ数を計算する.
			if( (iListFormCount % CharacterUISkillListForm.SKILL_FORM_MAX) == 0 ){
				// Ceiling division into pages: 45 items give 45/20 = 2 plus 1 = 3 pages, 40 items
				// give exactly 2, and 0 items give no list forms.
				iListFormCount /= CharacterUISkillListForm.SKILL_FORM_MAX;
			}
			else{
				iListFormCount /= CharacterUISkillListForm.SKILL_FORM_MAX;
				iListFormCount ++;
			}

			// リストフォーム生成.
			for( int j=0; j<iListFormCount; j++ ){
				// Each list form is one page and is placed under the filter's grid, so one grid
				// cell holds one page.
				System.Object[] obj = new System.Object[] { CharacterUISkillListForm.eType.TYPE_01, m_aFilter[i].m_Grid.transform };
				CharacterUISkillListForm form = prefab.AddComponent<CharacterUISkillListForm>();
				form.InitializeImmediately(obj);
				m_aFilter[i].m_aListForm.Add( form );
			}

			// リストフォームの数から必要なページ数を取得する.
			m_aFilter[i].m_iPageMax = m_aFilter[i].m_aListForm.Count;
			// A filter with no items still reports one page, so the counter reads 1 / 1 and both
			// arrows stay hidden.
			if( m_aFilter[i].m_iPageMax <= 0 ){
				m_aFilter[i].m_iPageMax = 1;
			}
		}
		
		// スキルフォーム生成:スキルの情報を元にスキルアイテムフォームを生成.
		int iListIndex = 0;
		int iSkillFormAddCount = 0;
		// Item forms are created only under the ALL filter's list forms, and the loop stops once
		// every such list form is full.
		for( int i=0; i<list.Count && iListIndex<m_aFilter[0].m_aListForm.Count; i++ ){
			// 無効な組み合わせスキルは無視する.
			if( !list[i].IsValid() ){
				continue;
			}
			// 非表示の組み合わせスキルは表示しない。.
			if( !list[i].m_CombinationSkill.show ){
				continue;
			}
			// アイテムフォーム情報.
			System.Object[] objSkillItem = new System.Object[] { UISkillComboForm.eType.TYPE_01, m_aFilter[0].m_aListForm[iListIndex].m_Parent.transform };
			// 登録.
			iSkillFormAddCount ++;

			// Rootフォーム管理用.
			if( (iSkillFormAddCount % CharacterUISkillListForm.SKILL_FORM_MAX) == 0 ){
				// The parent for this item was taken before the count went up, so the 20th item
				// still goes into the current list form and the index moves on for the 21st.
				iListIndex ++;
			}
			UISkillComboForm form = prefab.AddComponent<UISkillComboForm>();
			form.InitializeImmediately(objSkillItem);
			form.SetSkill( list[i] );
			m_aSkillComboFormList.Add( form );
		}

		// 切り替え用ボタン.
		GameObject BG_Info = prefab.transform.transform.FindChild("BG_Info").gameObject;

		// 全て.
		List<TabInfo> tabList = new List<TabInfo>();
		for( int i=0; i<(int)eTab.NUM; i++ ){
			GameObject content = BG_Info.transform.FindChild("Content" + (i+1).ToString()).gameObject;
			GameObject tab	= BG_Info.transform.FindChild("Tab"		+ (i+1).ToString()).gameObject;
			TabInfo tabinfo = new TabInfo();
			tabinfo.m_Content = content;
			tabinfo.m_Tab = tab;
			tabinfo.m_iGroupID = 1;
			tabList.Add( tabinfo );
		}
		InitializeTab( tabList );

		// クリックリスト作成.
		List<GameObject> buttons = new List<GameObject>();
		// The order of this list defines the click indices that Callback_OnClick reads as eButton
		// values.
		for( int i=0; i<m_aFilter.Length; i++ ){
			buttons.Add( m_aFilter[i].m_Button_prev			);	// 全て 戻る.
			buttons.Add( m_aFilter[i].m_Button_next			);	// 全て 進む.
		}
		// 初期化.
		InitializeClick( buttons );

		// ソート.
		SetSort();
		// 一度選択位置を総合選択に強制選択.
		SetFilter( eFilter.ALL );

		// UpdatePage reads m_eFilter, which SetFilter has just set to ALL.
		UpdatePage();
		
		yield break;
	}

	// 表示の更新.
	protected void UpdatePage()
	{
		// ページ数.
		string pageText = m_aFilter[(int)m_eFilter].m_iPage.ToString() + " / " + m_aFilter[(int)m_eFilter].m_iPageMax.ToString();
		// Shows the current filter's page, e.g. 2 / 3.
		m_Label_page_value.GetComponent<UILabel>().text	= pageText;

		// ボタン.
		if( m_aFilter[(int)m_eFilter].m_iPage <= 1 ){
			NGUITools.SetActive( m_aFilter[(int)m_eFilter].m_Button_prev, false );
		}
		else {
			NGUITools.SetActive( m_aFilter[(int)m_eFilter].m_Button_prev, true  );
		}
		// With the previous arrow hidden on page 1 and this one hidden on the last page, clicks
		// keep m_iPage within 1..m_iPageMax.
		if( m_aFilter[(int)m_eFilter].m_iPage >= m_aFilter[(int)m_eFilter].m_iPageMax ){
			NGUITools.SetActive( m_aFilter[(int)m_eFilter].m_Button_next, false );
		}
		else {
			NGUITools.SetActive( m_aFilter[(int)m_eFilter].m_Button_next, true  );
		}
	}

	// フィルタの指定.
	public void SetFilter( eFilter filter )
	{
		// Every filter, shown or not, is reset to page 1 with its grid back at the origin, so
		// switching tabs always starts at the first page.
		for( int i=0; i<(int)eFilter.NUM; i++ ){
			// 場所をリセット.
			GameObject Grid  = m_aFilter[i].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid.transform.localPosition = new Vector3( 0, 0, 0 );
			m_aFilter[i].m_iPage = 1;

			// 表示のON/OFF.
			if( i == (int)filter ){
				NGUITools.SetActive( m_aFilter[i].m_Content, true  );
				for( int j=0; j<m_aFilter[i].m_aListForm.Count; j++ ){
					NGUITools.SetActive( m_aFilter[i].m_aListForm[j].m_SkillList_form, true  );
				}
			}
			else {
				NGUITools.SetActive( m_aFilter[i].m_Content, false );
				for( int j=0; j<m_aFilter[i].m_aListForm.Count; j++ ){
					NGUITools.SetActive( m_aFilter[i].m_aListForm[j].m_SkillList_form, false );
				}
			}
		}

		// フォームの割り振り.
		SwapParent( filter );

		// m_eFilter changes only after SwapParent; callers must run UpdatePage afterwards, since
		// this method does not refresh the counter or the arrows.
		m_eFilter = filter;
	}

	// ソート.
	private void SetSort()
	{
		// 管理しているフォーム群をソートする.
		Sort( m_aSkillComboFormList );


		// ソート結果から番号を再設定しないと並び替えと表示順序が狂う.
		for( int i=0; i<m_aSkillComboFormList.Count; i++ ){
			// Four-digit zero padding keeps text order equal to number order, so 0009 comes before
			// 0010.
			string name = string.Format("{0:0000}", (i+1));
			m_aSkillComboFormList[i].SetName(name);
		}

		// すぐさま表示順番を整列.
		m_aFilter[(int)m_eFilter].Reposition();
	}

	// ソート.
	private void Sort( List<UISkillComboForm> list )
	{
		if( list == null ){
			return;
		}

		// 昇順 ID.
		for( int i=0; i<list.Count-1; i++ ){
			for( int j=i+1; j<list.Count; j++ ){
				int id1 = list[i].GetCombinationSkill().combinationSkillID;
				int id2 = list[j].GetCombinationSkill().combinationSkillID;
				if( id1 > id2 ){
					UISkillComboForm info = list[i]; list[i] = list[j]; list[j] = info;
				}
			}
		}
		// 昇順 キャラクター数.
		for( int i=0; i<list.Count-1; i++ ){
			for( int j=i+1; j<list.Count; j++ ){
				int charanum1 = list[i].GetCombinationSkill().chara_count;
				int charanum2 = list[j].GetCombinationSkill().chara_count;
				if( charanum1 > charanum2 ){
					UISkillComboForm info = list[i]; list[i] = list[j]; list[j] = info;
				}
			}
		}
	}

	// スキルフォームの親子付け.
	public void SwapParent( eFilter filter ) {
		// Moves the shared item forms into this filter's list forms, SKILL_FORM_MAX per list form;
		// forms that do not match the filter keep their current parent.
		FilterInfo info = m_aFilter[(int)filter];
		List<UISkillComboForm> skillFormList = m_aSkillComboFormList;

		// ゼロ以下なら無視.
		if( info.m_aListForm.Count <= 0 )
			return;

		// 持っているフォーム数から、コンボアイテムのフォーム数を取得する.
		int iFormIndex = 0;
		int iSkillFormCount = 0;
		// Example for GROUP_3 with 25 matching forms: the first 20 go into list form 0, the count
		// reaching 20 moves on to list form 1, which takes the other 5; when the list forms run
		// out, the loop ends.
		for( int i=0; i<skillFormList.Count; i++ ){
			if( iFormIndex >= info.m_aListForm.Count) { break; }

			GameObject parent = info.m_aListForm[iFormIndex].m_Parent;
			ParameterStructures.CombinationSkill skill = skillFormList[i].GetCombinationSkill();

			// nullは無視. nullはアイテムに対して、値が不良の時などに発生する.
			if( skill == null ){
				// A form without skill data follows the current parent but is neither counted nor
				// made visible.
				skillFormList[i].SetParent( parent.transform );
				continue;
			}

			// フィルタに合わせて親子関係を変更.
			switch( filter ){
			case eFilter.ALL:
				skillFormList[i].SetParent( parent.transform );
				break;

			case eFilter.GROUP_2:
				// Here continue skips SetVisible and the count, so a non-matching form stays
				// wherever an earlier filter put it.
				if( skill.chara_count != 2 ){ continue; }	// 無視.
				skillFormList[i].SetParent( parent.transform );
				break;

			case eFilter.GROUP_3:
				if( skill.chara_count != 3 ){ continue; }	// 無視.
				skillFormList[i].SetParent( parent.transform );
				break;

			case eFilter.GROUP_4:
				if( skill.chara_count != 4 ){ continue; }	// 無視.
				skillFormList[i].SetParent( parent.transform );
				break;

			case eFilter.GROUP_5:
				if( skill.chara_count != 5 ){ continue; }	// 無視.
				skillFormList[i].SetParent( parent.transform );
				break;
			}

			skillFormList[i].SetVisible( true );
			iSkillFormCount++;

			// Rootのフォーム数に達した.
			if( (iSkillFormCount % CharacterUISkillListForm.SKILL_FORM_MAX) == 0 ){
				iFormIndex ++;
			}
		}
		// Realigns the filter grid and each list form's grid and resets their scroll bars.
		info.Reposition();	// 並び替え.
	}

	// OVERWRITE: タブクリックのイベント.
	protected override bool Callback_OnTabClick( int index )
	{
		// 選択タブを切り替える.
		switch( (eTab)index ){
		// The tab index equals the filter index; UpdatePage must follow, because SetFilter does
		// not refresh the counter.
		case eTab.ALL:		SetFilter( eFilter.ALL	 ); break;
		case eTab.GROUP_2:	SetFilter( eFilter.GROUP_2 ); break;
		case eTab.GROUP_3:	SetFilter( eFilter.GROUP_3 ); break;
		case eTab.GROUP_4:	SetFilter( eFilter.GROUP_4 ); break;
		case eTab.GROUP_5:	SetFilter( eFilter.GROUP_5 ); break;
		}
		UpdatePage();
		return false; // 自動で開閉しない.
	}

	// OVERWRITE: クリックのイベント.
	protected override bool Callback_OnClick( int index )
	{
		// スワップさせない場合はここでtrueを返す.
		bool ret = true;

		// ページ移動.
		switch( (eButton)index ){
		// 全て 戻る.
		case eButton.ALL_PREV:
			// Moving the grid by one cell width brings the neighbouring list form into view: right
			// for the previous page, left for the next.
			GameObject Grid = m_aFilter[0].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid.transform.localPosition += new Vector3( m_aFilter[0].m_Grid.cellWidth, 0, 0 );
			m_aFilter[0].m_iPage --;
			ret = false;
			break;
		// 全て 次へ.
		case eButton.ALL_NEXT:
			GameObject Grid2 = m_aFilter[0].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid2.transform.localPosition -= new Vector3( m_aFilter[0].m_Grid.cellWidth, 0, 0 );
			m_aFilter[0].m_iPage ++;
			ret = false;
			break;

		// 2キャラ 戻る.
		case eButton.GROUP_2_PREV:
			GameObject Grid3 = m_aFilter[1].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid3.transform.localPosition += new Vector3( m_aFilter[1].m_Grid.cellWidth, 0, 0 );
			m_aFilter[1].m_iPage --;
			ret = false;
			break;
		// 2キャラ 次へ.
		case eButton.GROUP_2_NEXT:
			GameObject Grid4 = m_aFilter[1].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid4.transform.localPosition -= new Vector3( m_aFilter[1].m_Grid.cellWidth, 0, 0 );
			m_aFilter[1].m_iPage ++;
			ret = false;
			break;

		// 3キャラ 戻る.
		case eButton.GROUP_3_PREV:
			GameObject Grid5 = m_aFilter[2].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid5.transform.localPosition += new Vector3( m_aFilter[2].m_Grid.cellWidth, 0, 0 );
			m_aFilter[2].m_iPage --;
			ret = false;
			break;
		// 3キャラ 次へ.
		case eButton.GROUP_3_NEXT:
			GameObject Grid6 = m_aFilter[2].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid6.transform.localPosition -= new Vector3( m_aFilter[2].m_Grid.cellWidth, 0, 0 );
			m_aFilter[2].m_iPage ++;
			ret = false;
			break;

		// 4キャラ 戻る.
		case eButton.GROUP_4_PREV:
			GameObject Grid7 = m_aFilter[3].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid7.transform.localPosition += new Vector3( m_aFilter[3].m_Grid.cellWidth, 0, 0 );
			m_aFilter[3].m_iPage --;
			ret = false;
			break;
		// 4キャラ 次へ.
		case eButton.GROUP_4_NEXT:
			GameObject Grid8 = m_aFilter[3].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid8.transform.localPosition -= new Vector3( m_aFilter[3].m_Grid.cellWidth, 0, 0 );
			m_aFilter[3].m_iPage ++;
			ret = false;
			break;

		// 5キャラ 戻る.
		case eButton.GROUP_5_PREV:
			GameObject Grid9 = m_aFilter[4].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid9.transform.localPosition += new Vector3( m_aFilter[4].m_Grid.cellWidth, 0, 0 );
			m_aFilter[4].m_iPage --;
			ret = false;
			break;
		// 5キャラ 次へ.
		case eButton.GROUP_5_NEXT:
			GameObject Grid10 = m_aFilter[4].m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
			Grid10.transform.localPosition -= new Vector3( m_aFilter[4].m_Grid.cellWidth, 0, 0 );
			m_aFilter[4].m_iPage ++;
			ret = false;
			break;
		}
		UpdatePage();
		// Page buttons return false; any other index keeps the initial true.
		return ret;
	}

	// フィルタ情報.
	protected class FilterInfo {
		public GameObject					m_Content;		// コンテント.
		public UIGrid						m_Grid;			// グリッド管理コンポーネント.
		public GameObject					m_Button_prev;	// 前へボタン.
		public GameObject					m_Button_next;	// 次へボタン.
		public int							m_iPageMax;		// ページ数.
		/// <summary>
		/// One entry per page; its count becomes m_iPageMax.
		/// </summary>
		public List<CharacterUISkillListForm> m_aListForm	= new List<CharacterUISkillListForm>();	// リストフォーム リストフォームを追加で使用して表示するので. 
		public int							m_iPage			= 1;	// 現在のページ.

		// 整列.
		public void Reposition()
		{
			// ここのグリッドはまだ使用しませんが、追加で使用するときは整列してください.
			if( m_Grid != null ){
				m_Grid.Reposition();
			}
			// リストフォームの中にあるも整列してください.
			for( int i=0; i<m_aListForm.Count; i++ ){
				m_aListForm[i].Reposition();
			}
		}
	}
}
