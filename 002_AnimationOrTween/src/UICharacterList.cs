/*
 * Builds and drives a paged character list panel with two layouts, small and big, each holding an
 * all view, a leader-only view and a support-only view. Setup loads the prefab, copies the user's
 * characters into sort records and into leader and support lists, and creates one page container
 * per page of each view. It also creates, per layout, a pool of character forms (at most one page
 * of leaders and one page of supports) plus one extra form that starts with no character. A
 * two-key stable merge sort reorders the lists, and SwapParent then moves the pooled forms under
 * the current page's container, fills them with that page's characters and hides the rest. Button
 * and tab callbacks change the shared state (m_eSize, m_eFilter and the per-view page number),
 * then call SetFilter to redraw through SwapParent and UpdatePage to refresh the page label and
 * arrows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// What is on screen is decided by three values: m_eSize, m_eFilter and that view's m_iPage. Most
/// public methods end by calling SetFilter, so SwapParent redraws from those three values.
/// </summary>
public class UICharacterList : UIListBase
{
	// ボタンの種類
	public enum eButton
	{
		/// <summary>
		/// Values are indexes into the button list that Setup builds and hands to InitializeClick.
		/// The five header buttons come first, then a prev/next pair for each filter of the small
		/// layout, then the same for the big layout. Reordering either side sends clicks to the
		/// wrong case.
		/// </summary>
		EXPANSION,		// 拡張する
		SORT1,			// 並べ替え1
		SORT2,			// 並べ替え2
		CHANGE_LAYOUT1,	// レイアウト変更Leaderを前に
		CHANGE_LAYOUT2,	// レイアウト変更Supportを前に
		LAYOUT1_ALL_PREV,
		LAYOUT1_ALL_NEXT,
		LAYOUT1_LEADER_PREV,
		LAYOUT1_LEADER_NEXT,
		LAYOUT1_SUPPORT_PREV,
		LAYOUT1_SUPPORT_NEXT,
		LAYOUT2_ALL_PREV,
		LAYOUT2_ALL_NEXT,
		LAYOUT2_LEADER_PREV,
		LAYOUT2_LEADER_NEXT,
		LAYOUT2_SUPPORT_PREV,
		LAYOUT2_SUPPORT_NEXT,
		NUM		// 数
	}

	// タブの種類
	public enum eTab
	{
		/// <summary>
		/// Values match the order in which Setup adds tabs: layout by layout, and within a layout
		/// in eFilter order. ALL1 to SUPPORT1 are the small layout's tabs and ALL2 to SUPPORT2 the
		/// big layout's.
		/// </summary>
		ALL1,		// 全て
		LEADER1,	// リーダーのみ
		SUPPORT1,	// サポートのみ
		ALL2,		// 全て
		LEADER2,	// リーダーのみ
		SUPPORT2,	// サポートのみ
		NUM			// 数
	}

	// フィルター種別
	public enum eFilter
	{
		/// <summary>
		/// Used as the index into LayoutInfo.m_aFilter and as the view selector in SwapParent.
		/// </summary>
		ALL,		// 全て
		LEADER,		// リーダーのみ
		SUPPORT,		// サポートのみ
		NUM			// 数
	}

	// サイズ種別
	public enum eSize
	{
		/// <summary>
		/// Used directly as the index into m_aLayout, so SMALL selects layout 0 and BIG selects
		/// layout 1.
		/// </summary>
		SMALL,	// 小さいサイズ
		BIG,		// 大きいサイズ
		NUM,
	}

	/// <summary>
	/// Per-layout state. The form lists are pools that SwapParent reuses for every page and view,
	/// rather than one form per character.
	/// </summary>
	protected class LayoutInfo
	{
		// レイアウト
		public GameObject m_CharacterList_layout;
		// フォーム
		public UICharacterForm m_RemoveForm;
		// レイアウトタブ
		public FilterInfo[] m_aFilter = new FilterInfo[(int)eFilter.NUM];
		// フォームリスト
		public List<UICharacterForm> m_aCharacterFormList = new List<UICharacterForm>();
		/// <summary>
		/// Pool of leader forms. Setup caps its size at min(m_iFormMax, leader count), and Remove
		/// can shrink it.
		/// </summary>
		public List<UICharacterForm> m_aLeaderCharacterFormList = new List<UICharacterForm>();
		public List<UICharacterForm> m_aSupportCharacterFormList = new List<UICharacterForm>();
		/// <summary>
		/// Number of character slots on one page of this layout. Setup sets it from a different
		/// UICharaListForm constant for each layout.
		/// </summary>
		public int m_iFormMax;
	}

	// フィルター
	protected class FilterInfo
	{
		/// <summary>
		/// One view of a layout: its content root, the grid that holds its page containers, its
		/// arrow buttons and its paging state.
		/// </summary>
		public GameObject m_Content;
		public GameObject m_Panel_CharacterBox;
		public GameObject m_Parent;
		public UIScrollView m_ScrollView;
		public UITable m_Table;
		public UIGrid m_Grid;
		public GameObject m_Button_prev;
		public GameObject m_Button_next;
		public List<UICharaListForm> m_aListForm = new List<UICharaListForm>();
		/// <summary>
		/// The current page, starting at 1; SwapParent reads it as page index m_iPage - 1.
		/// </summary>
		public int m_iPage = 1;
		/// <summary>
		/// Setup sets this from the number of page containers, and SwapParent recomputes it from
		/// the item count on every redraw.
		/// </summary>
		public int m_iPageMax;

		/// <summary>
		/// Lays out the grid and the page containers again, then scrolls the grid so the current
		/// page is in view.
		/// </summary>
		public void Reposition()
		{
			if (m_Table				!= null)	{ m_Table.Reposition(); }
			if (m_Grid				!= null)	{ m_Grid.Reposition(); }
			if (m_ScrollView		!= null)	{ m_ScrollView.ResetPosition(); }
			// Each grid cell is one page, so the grid is moved left by whole cells. For example,
			// page 3 gives x = -2 * cellWidth.
			m_Grid.transform.localPosition = new Vector3(((m_iPage - 1) * -m_Grid.cellWidth), 0, 0);
			for (int i = 0; i < m_aListForm.Count; ++i)
			{
				m_aListForm[i].Reposition();
			}
		}
	};

	protected class SortInfo
	{
		public GameObject m_Button_sort;
		/// <summary>
		/// The sort key currently shown by this button's label.
		/// </summary>
		public Constant.eCharacterSort m_eSort;
	};

	/// <summary>
	/// Sort record for one character. Hit points and attack are read once in Setup, from the
	/// character's Value fields, and the merge sort compares these copies.
	/// </summary>
	protected class CharacterInfo
	{
		public UserDataStructures.Character m_Character;
		public int m_iHitPoint;
		public int m_iAttack;
	};

	// プレハブ
	protected GameObject m_Panel_CharacterList;
	// 表示サイズ
	protected eSize m_eSize;
	// 表示タブ
	protected eFilter m_eFilter;
	/// <summary>
	/// Index 0 is the small layout and index 1 the big layout (see eSize).
	/// </summary>
	protected LayoutInfo[] m_aLayout = new LayoutInfo[2];

	/// <summary>
	/// Master list that every sort reorders. The ALL view reads characters from it by page offset.
	/// </summary>
	protected List<CharacterInfo>				m_aAllCharacterInfo = new List<CharacterInfo>();

	/// <summary>
	/// Rebuilt by SetSort from m_aAllCharacterInfo, so both lists keep the current sort order
	/// within their group.
	/// </summary>
	protected List<UserDataStructures.Character>				m_aLeaderCharacter = new List<UserDataStructures.Character>();
	protected List<UserDataStructures.Character>				m_aSupportCharacter = new List<UserDataStructures.Character>();

	protected SortInfo					m_Sort1 = new SortInfo();
	protected SortInfo					m_Sort2 = new SortInfo();

	// 右上の数値
	protected GameObject				m_Label_page_value;

	/// <summary>
	/// 初期化開始
	/// </summary>
	/// <param name="args"></param>
	/// <returns></returns>
	protected override IEnumerator Setup( object[] args = null )
	{
		// プレハブ取得
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_CharacterList_new", GlobalInterface.UIRootCenter.transform, false ) );
		m_Panel_CharacterList = prefab;
		// ページ数
		m_Label_page_value = prefab.transform.FindChild( "BG_Info/Buttons/page/Label_page_value" ).gameObject;

		// タブ情報
		List<TabInfo> tabList = new List<TabInfo>();

		// キャラクターリスト
		List<UserDataStructures.Character>	characterList = UserDataManager.GetCharacterList();

		// Every character gets a sort record and goes into exactly one of the two groups, decided
		// by its leader flag.
		for (int i = 0; i < characterList.Count; ++i)
		{
			CharacterInfo info = new CharacterInfo();
			info.m_Character = characterList[i];
			info.m_iHitPoint = characterList[i].m_iHitPoint.Value;
			info.m_iAttack = characterList[i].m_iAttack.Value;
			m_aAllCharacterInfo.Add(info);

			if (characterList[i].m_Character.leader)
			{
				m_aLeaderCharacter.Add(characterList[i]);
			}
			else
			{
				m_aSupportCharacter.Add(characterList[i]);
			}
		}


		// Finds each layout object by a one-based suffix, so layout 0 is CharacterList_layout1.
		for (int i = 0; i < m_aLayout.Length; ++i)
		{
			m_aLayout[i] = new LayoutInfo();
			m_aLayout[i].m_CharacterList_layout = prefab.transform.FindChild("CharacterList/CharacterList_layout" + ((i + 1).ToString())).gameObject;

			for (int j = 0; j < m_aLayout[i].m_aFilter.Length; ++j)
			{
				m_aLayout[i].m_aFilter[j] = new FilterInfo();
				GameObject content = m_aLayout[i].m_CharacterList_layout.transform.FindChild("Content" + (j + 1).ToString()).gameObject;
				
				m_aLayout[i].m_aFilter[j].m_Content = content;
				
				GameObject tab = m_aLayout[i].m_CharacterList_layout.transform.FindChild("Tab" + ((j + 1).ToString())).gameObject;
				TabInfo tabinfo = new TabInfo();
				tabinfo.m_Content = content;
				tabinfo.m_Tab = tab;
				// The group ID is the layout index, which links each layout's three tabs together.
				// Adding tabs layout by layout, filter by filter, produces the eTab order.
				tabinfo.m_iGroupID = i;

				tabList.Add(tabinfo);

				m_aLayout[i].m_aFilter[j].m_Parent = content.transform.FindChild("Panel_Character_Base/Grid").gameObject;


				m_aLayout[i].m_aFilter[j].m_Grid = m_aLayout[i].m_aFilter[j].m_Parent.GetComponent<UIGrid>();
				if (m_aLayout[i].m_aFilter[j].m_Grid != null)
				{
					// The grid is set to no smooth animation and to custom sorting before any page
					// containers are added under it.
					m_aLayout[i].m_aFilter[j].m_Grid.animateSmoothly = false;
					m_aLayout[i].m_aFilter[j].m_Grid.sorting = UIGrid.Sorting.Custom;
				}

				GameObject Panel_arrow = m_aLayout[i].m_aFilter[j].m_Content.transform.FindChild( "Panel_arrow" ).gameObject;
				NGUITools.SetActive( Panel_arrow, true );

				m_aLayout[i].m_aFilter[j].m_Button_prev = Panel_arrow.transform.FindChild( "Buttons/Button_previous" ).gameObject;
				m_aLayout[i].m_aFilter[j].m_Button_next = Panel_arrow.transform.FindChild( "Buttons/Button_next" ).gameObject;

				// This is set inside the filter loop, but it depends only on the layout, so every
				// filter of a layout gets the same value.
				if (i == 0)
				{
					m_aLayout[i].m_iFormMax = UICharaListForm.CHARA_FORM_MAX_TYPE_01;
				}
				else
				{
					m_aLayout[i].m_iFormMax = UICharaListForm.CHARA_FORM_MAX_TYPE_02;
				}
			}

			// Counts how many characters each view will show, using the same leader test as the
			// split above.
			for (int j = (int)eFilter.ALL; j < (int)eFilter.NUM; ++j)
			{
				int iListFormCount = 0;
				for (int k = 0; k < characterList.Count; ++k)
				{
					switch ((eFilter)j)
					{
					case eFilter.ALL:		iListFormCount++;	break;
					case eFilter.LEADER:	if (characterList[k].m_Character.leader)
												iListFormCount++;
											break;
					case eFilter.SUPPORT:	if (!characterList[k].m_Character.leader)
												iListFormCount++;
											break;
					}
				}

				// 小数がいたらひとつ多くする
				if (iListFormCount % m_aLayout[i].m_iFormMax == 0 && iListFormCount > 0)
				{	// 小数無し
					iListFormCount /= m_aLayout[i].m_iFormMax;
				}
				else
				{	// 小数有り
					// Rounds the page count up, and turns zero characters into one empty page. For
					// example, with a page size of 20: 25 characters gives 25 / 20 = 1, plus 1 = 2
					// pages; 40 gives exactly 2; 0 gives 1. So every view gets at least one page
					// container, which the [0] lookups below rely on.
					iListFormCount /= m_aLayout[i].m_iFormMax;
					iListFormCount++;
				}

				for (int k = 0; k < iListFormCount; ++k)
				{
					// Each page is a UICharaListForm placed under the view's grid. The layout
					// index is passed cast to CharacterUISkillListForm.eType.
					object[] param = new object[] { (CharacterUISkillListForm.eType)i, m_aLayout[i].m_aFilter[j].m_Grid.transform };
					UICharaListForm form = prefab.AddComponent<UICharaListForm>();
					form.InitializeImmediately(param);
					m_aLayout[i].m_aFilter[j].m_aListForm.Add(form);
				}
				// Clamps m_iPageMax to at least 1 page.
				m_aLayout[i].m_aFilter[j].m_iPageMax = m_aLayout[i].m_aFilter[j].m_aListForm.Count;
				if (m_aLayout[i].m_aFilter[j].m_iPageMax <= 0)
				{
					m_aLayout[i].m_aFilter[j].m_iPageMax = 1;
				}
			}

			// 前のページから持ってくるフォームの更新
			int iListIndex = 0;
			{
				// The extra form has no character, gets the type TYPE_00 on the small layout or
				// TYPE_02 on the big one, and is named "0000". It is placed under the first page
				// of the support view. iListIndex stays 0 here, so this form and every pooled form
				// start on page 0.
				object[] param = new object[]
				{
				  i == 0 ? UICharacterForm.eType.TYPE_00 : UICharacterForm.eType.TYPE_02,
					null, 
					m_aLayout[i].m_aFilter[(int)eFilter.SUPPORT].m_aListForm[iListIndex].m_Parent.transform,
				};
				UICharacterForm form = prefab.AddComponent<UICharacterForm>();
				form.InitializeImmediately(param);
				form.SetName("0000");
				m_aLayout[i].m_RemoveForm = form;
			}

			// リーダー
			for (int j = 0; j < Math.Min(m_aLayout[i].m_iFormMax, m_aLeaderCharacter.Count); ++j)
			{
				// The leader pool gets at most one page of forms, filled with the first leaders in
				// the current order. Later pages reuse these same forms through SwapParent.
				if (iListIndex >= m_aLayout[i].m_aFilter[(int)eFilter.ALL].m_aListForm.Count) {	break;	}

				// The component is added to the ALL view's first page object, but the form is
				// placed under the LEADER view's first page.
				UICharacterForm form = m_aLayout[i].m_aFilter[(int)eFilter.ALL].m_aListForm[iListIndex].gameObject.AddComponent<UICharacterForm>();
				object[] param = new object[]
				{
					i == 0 ? UICharacterForm.eType.TYPE_01 : UICharacterForm.eType.TYPE_03,
					m_aLeaderCharacter[j], 
					m_aLayout[i].m_aFilter[(int)eFilter.LEADER].m_aListForm[iListIndex].m_Parent.transform,
				};
				form.InitializeImmediately(param);
				m_aLayout[i].m_aCharacterFormList.Add(form);
				m_aLayout[i].m_aLeaderCharacterFormList.Add(form);
			}

			// サポート
			for (int j = 0; j < Math.Min(m_aLayout[i].m_iFormMax, m_aSupportCharacter.Count); ++j)
			{
				if (iListIndex >= m_aLayout[i].m_aFilter[(int)eFilter.ALL].m_aListForm.Count) {	break;	}

				// Support forms are components on the prefab root and are placed under the SUPPORT
				// view's first page. Both pools are also added to m_aCharacterFormList, leaders
				// first.
				UICharacterForm form = prefab.AddComponent<UICharacterForm>();
				object[] param = new object[]
				{
					i == 0 ? UICharacterForm.eType.TYPE_01 : UICharacterForm.eType.TYPE_03,
					m_aSupportCharacter[j], 
					m_aLayout[i].m_aFilter[(int)eFilter.SUPPORT].m_aListForm[iListIndex].m_Parent.transform,
				};
				form.InitializeImmediately(param);
				m_aLayout[i].m_aCharacterFormList.Add(form);
				m_aLayout[i].m_aSupportCharacterFormList.Add(form);
			}
		}


		GameObject Buttons = prefab.transform.FindChild("BG_Info/Buttons").gameObject;

		List< GameObject > buttons = new List< GameObject >();
		// The order of this list must match eButton. Button_changeLayout002 becomes CHANGE_LAYOUT1
		// (small) and Button_changeLayout001 becomes CHANGE_LAYOUT2 (big).
		buttons.Add( Buttons.transform.FindChild( "Button_expansion" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "Button_sort1" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "Button_sort2" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "changeLayout/Button_changeLayout002" ).gameObject );
		buttons.Add( Buttons.transform.FindChild( "changeLayout/Button_changeLayout001" ).gameObject );

		// ボタンイベント追加
		for (int i = 0; i < m_aLayout.Length; ++i)
		{
			for (int j = 0; j < m_aLayout[i].m_aFilter.Length; ++j)
			{
				// These pairs fill eButton from LAYOUT1_ALL_PREV to LAYOUT2_SUPPORT_NEXT in order:
				// small layout first, and filters in eFilter order.
				buttons.Add( m_aLayout[i].m_aFilter[j].m_Button_prev );
				buttons.Add( m_aLayout[i].m_aFilter[j].m_Button_next );
			}
		}

		// ボタンイベント初期化
		InitializeClick( buttons );
		// タブイベント初期化
		InitializeTab(tabList);

		// キャラクターの所持数設定
		UserDataStructures.User user = UserDataManager.GetUser();
		// The count shown is the number of sort records, which Remove keeps up to date.
		SetCharacterPossession( m_aAllCharacterInfo.Count, user.m_iCharacterPossessionMax );

		// サイズを初期化
		SetSize(eSize.SMALL);
		// リスト編集表示デフォルト全て
		SetFilter(eFilter.ALL);

		// The two saved sort keys are read from the user's options.
		UserDataStructures.Option option = UserDataManager.GetOption();
		// 並べ替え初期化
		m_Sort1.m_Button_sort = Buttons.transform.FindChild("Button_sort1/Label_list").gameObject;
		m_Sort1.m_eSort = option.m_eCharacterSort1;
		m_Sort2.m_Button_sort = Buttons.transform.FindChild("Button_sort2/Label_list").gameObject;
		m_Sort2.m_eSort = option.m_eCharacterSort2;
		SetSort(m_Sort1.m_eSort, m_Sort2.m_eSort);

		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		// Refreshes the page label and arrows for the small layout's ALL view, which are the
		// defaults set just above.
		UpdatePage();

		yield break;
	}

	/// <summary>
	/// Refreshes the owned / maximum label and the expansion button on every run callback, using
	/// the latest user data.
	/// </summary>
	protected override void Callback_Run()
	{
		UserDataStructures.User user = UserDataManager.GetUser();
		SetCharacterPossession( m_aAllCharacterInfo.Count, user.m_iCharacterPossessionMax );
	}

	/// <summary>
	/// サイズの設定
	/// </summary>
	/// <param name="size"></param>
	public void SetSize( eSize size )
	{
		// Shows the chosen layout and hides the other; m_eSize is stored only after that.
		// SetFilter and SwapParent read m_eSize, so call this before SetFilter when the layout
		// changes.
		NGUITools.SetActive(m_aLayout[(int)size == 0 ? 0 : 1].m_CharacterList_layout, true);
		NGUITools.SetActive(m_aLayout[(int)size == 0 ? 1 : 0].m_CharacterList_layout, false);
		m_eSize = size;
	}


	/// <summary>
	/// Redraws the current view with its current page, for example after a page change or a
	/// removal.
	/// </summary>
	public void SetFilter()
	{
		SetFilter(m_eFilter);
	}
	/// <summary>
	/// リストの編集表示
	/// </summary>
	/// <param name="filter"></param>
	public void SetFilter(eFilter filter)
	{
		// The loop works only on the layout in m_eSize. Every view's grid is moved back to the
		// origin, and only the chosen view's content stays active.
		for (int i = 0; i < (int)eFilter.NUM; ++i)
		{
			GameObject Panel_Character_Base = m_aLayout[(int)m_eSize].m_aFilter[i].m_Content.transform.FindChild("Panel_Character_Base/Grid").gameObject;
			Panel_Character_Base.transform.localPosition = new Vector3( 0, 0, 0 );

			if (i == (int)filter)
			{
				NGUITools.SetActive(m_aLayout[(int)m_eSize].m_aFilter[i].m_Content, true);
			}
			else
			{
				// Views that are not chosen go back to page 1, so returning to a view later starts
				// at its first page.
				m_aLayout[(int)m_eSize].m_aFilter[i].m_iPage = 1;
				NGUITools.SetActive(m_aLayout[(int)m_eSize].m_aFilter[i].m_Content, false);
			}
		}

		// m_eFilter still holds the previous view here. If it differs from filter, the loop has
		// just reset its page to 1, so a view change always draws page 1. Redrawing the same view
		// keeps its page.
		int iPage = m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_iPage;
		SwapParent(m_eSize, filter, iPage);

		// Turning the content off and on again makes Unity run its disable and enable handlers
		// once more after SwapParent has moved the forms.
		NGUITools.SetActive( m_aLayout[(int)m_eSize].m_aFilter[(int)filter].m_Content, false );
		NGUITools.SetActive( m_aLayout[(int)m_eSize].m_aFilter[(int)filter].m_Content, true );

		// m_eFilter is stored only after SwapParent, so UpdatePage then reads the new view's
		// paging state.
		m_eFilter = filter;
		UpdatePage();

		Renewal();
	}

	/// <summary>
	/// 並び替え
	/// </summary>
	public void SetSort(Constant.eCharacterSort sort1, Constant.eCharacterSort sort2)
	{
		// In the first-key label, child i is shown when i equals the key's value minus one. In the
		// second-key label, child i matches the value itself.
		for (int i = 0; i < m_Sort1.m_Button_sort.transform.childCount; ++i)
		{
			GameObject button = m_Sort1.m_Button_sort.transform.GetChild(i).gameObject;
			if (i == ((int)sort1 - 1))
			{
				NGUITools.SetActive(button, true);
			}
			else
			{
				NGUITools.SetActive(button, false);
			}
		}

		for (int i = 0; i < m_Sort2.m_Button_sort.transform.childCount; ++i)
		{
			GameObject button = m_Sort2.m_Button_sort.transform.GetChild(i).gameObject;
			if (i == (int)sort2)
			{
				NGUITools.SetActive(button, true);
			}
			else
			{
				NGUITools.SetActive(button, false);
			}
		}

		// Reorders the master list first; the leader and support lists are then copied from it so
		// all three agree.
		Sort(m_aAllCharacterInfo, sort1, sort2);

		m_aLeaderCharacter.Clear();
		m_aSupportCharacter.Clear();
		for (int i = 0; i < m_aAllCharacterInfo.Count; ++i)
		{
			if (m_aAllCharacterInfo[i].m_Character.m_Character.leader)
			{
				m_aLeaderCharacter.Add(m_aAllCharacterInfo[i].m_Character);
			}
			else
			{
				m_aSupportCharacter.Add(m_aAllCharacterInfo[i].m_Character);
			}
		}

		// Only the current view of the current layout is laid out again here; callers run
		// SetFilter afterwards to place the forms again.
		m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].Reposition();

		m_Sort1.m_eSort = sort1;
		m_Sort2.m_eSort = sort2;
	}


	/// <summary>
	/// Writes "now/max" into the expansion button's label.
	/// </summary>
	public void SetCharacterPossession( int now, int max )
	{
		string sPossessionNow = now.ToString();
		string sPossessionMax = max.ToString();
		// 所持数ラベル
		GameObject Label_value = m_Panel_CharacterList.transform.FindChild( "BG_Info/Buttons/Button_expansion/Label_value" ).gameObject;
		Label_value.GetComponent< UILabel >().text = sPossessionNow + "/" + sPossessionMax;

		// The expansion button is disabled once the owned maximum reaches
		// Constant.CHARACTER_POSESSION_MAX, and enabled otherwise.
		if ( max >= Constant.CHARACTER_POSESSION_MAX )
		{
			SetEnableButton( (int)eButton.EXPANSION, false );
		}
		else
		{
			SetEnableButton( (int)eButton.EXPANSION, true );
		}
	}

	/// <summary>
	/// Two-pass sort. The list is stably sorted by the second key, then by the first key. Items
	/// that tie on the first key keep their second-key order, so the second key acts as the
	/// tie-breaker. A first key of NONE has no case here, so only the second key applies.
	/// </summary>
	private void Sort( List<CharacterInfo> list, Constant.eCharacterSort sort1, Constant.eCharacterSort sort2 )
	{
		Sort( list, sort2 );

		switch (sort1)
		{
		case Constant.eCharacterSort.MIN:	Sort(list, sort1);		break;
		// A LEVEL first key splits the list by leader flag and sorts each part by level. All
		// leaders then come before all supports.
		case Constant.eCharacterSort.LEVEL:
			{
				List<CharacterInfo> leader = new List<CharacterInfo>();
				List<CharacterInfo> support = new List<CharacterInfo>();
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].m_Character.m_Character.leader)
						leader.Add(list[i]);
					else
						support.Add(list[i]);
				}

				Sort(leader, sort1);
				Sort(support, sort1);
				list.Clear();

				list.AddRange(leader);
				list.AddRange(support);
			}
			break;
		case Constant.eCharacterSort.ATTACK:    Sort(list, sort1);      break;
        case Constant.eCharacterSort.HITPOINT:	Sort(list, sort1);		break;
		case Constant.eCharacterSort.ELEMENT:	Sort(list, sort1);		break;
		case Constant.eCharacterSort.RARE:		Sort(list, sort1);		break;
		}

	}

	/// <summary>
	/// Recursive merge sort. It copies the two halves, sorts each copy, then merges them back into
	/// list in place. Lists with fewer than two items are left as they are. A key with no merge
	/// case leaves the list unchanged, because the sorted copies are discarded.
	/// </summary>
	private void Sort( List<CharacterInfo> list, Constant.eCharacterSort eSort )
	{
		if (2 <= list.Count)
		{
			// The first half is the smaller one when the count is odd; for example, 5 items split
			// into 2 and 3.
			int tableA = list.Count / 2;
			int tableB = list.Count - tableA;
			List<CharacterInfo> listA = new List< CharacterInfo >();
			for (int i = 0; i < tableA; ++i)
			{
				listA.Add(list[i]);
			}
			List<CharacterInfo> listB = new List< CharacterInfo >();
			for (int i = tableA; i < tableA + tableB; ++i)
			{
				listB.Add(list[i]);
			}
			Sort(listA, eSort);
			Sort(listB, eSort);

			switch (eSort)
			{
			case Constant.eCharacterSort.NONE:		Marge_SortingID(list, listA, listB);	break;
			case Constant.eCharacterSort.MIN:		Marge_Turn(list, listA, listB);			break;
			case Constant.eCharacterSort.LEVEL:		Marge_Level(list, listA, listB);		break;
			case Constant.eCharacterSort.ATTACK:	Marge_Attack(list, listA, listB);		break;
			case Constant.eCharacterSort.HITPOINT:	Marge_HitPoint(list, listA, listB);		break;
			case Constant.eCharacterSort.ELEMENT:	Marge_Element(list, listA, listB);		break;
			case Constant.eCharacterSort.RARE:		Marge_Rare(list, listA, listB);			break;
			}
		}
	}

	// 1234で頭から並べたい場合
	private void Marge_UnderFourDigitNumber( List<CharacterInfo> list, List<CharacterInfo> listA, List<CharacterInfo> listB )
	{
		// Ascending by GetCharacterID_UnderDigitNumber(4). On a tie it takes from the left half,
		// like the other merges.
		int tableA = 0;
		int tableB = 0;
		while (tableA < listA.Count || tableB < listB.Count)
		{
			if (tableB >= listB.Count || (tableA < listA.Count && listA[tableA].m_Character.m_Character.GetCharacterID_UnderDigitNumber(4) <= listB[tableB].m_Character.m_Character.GetCharacterID_UnderDigitNumber(4)))
			{
				list[tableA + tableB] = listA[tableA];
				tableA++;
			}
			else
			{
				list[tableA + tableB] = listB[tableB];
				tableB++;
			}
		}
	}

	// 図鑑順
	private void Marge_SortingID( List<CharacterInfo> list, List<CharacterInfo> listA, List<CharacterInfo> listB )
	{
		// Ascending by sorting_ID. In all these merges, a tie takes the left item first, which
		// keeps the sort stable.
		int tableA = 0;
		int tableB = 0;
		while (tableA < listA.Count || tableB < listB.Count)
		{
			// The write slot is tableA + tableB, the number of items merged so far. When the right
			// half is used up, the rest of the left half is copied in order.
			if (tableB >= listB.Count || (tableA < listA.Count && listA[tableA].m_Character.m_Character.sorting_ID <= listB[tableB].m_Character.m_Character.sorting_ID))
			{
				list[tableA + tableB] = listA[tableA];
				tableA++;
			}
			else
			{
				list[tableA + tableB] = listB[tableB];
				tableB++;
			}
		}
	}

	// 並び順を徹底させる場合
	private void Marge_Turn( List<CharacterInfo> list, List<CharacterInfo> listA, List<CharacterInfo> listB )
	{
		// Descending by m_dtDateTime, so later values come first.
		int tableA = 0;
		int tableB = 0;
		while (tableA < listA.Count || tableB < listB.Count)
		{
			if (tableB >= listB.Count || (tableA < listA.Count && listA[tableA].m_Character.m_dtDateTime >= listB[tableB].m_Character.m_dtDateTime))
			{
				list[tableA + tableB] = listA[tableA];
				tableA++;
			}
			else
			{
				list[tableA + tableB] = listB[tableB];
				tableB++;
			}
		}
	}

	// レベル順
	private void Marge_Level( List<CharacterInfo> list, List<CharacterInfo> listA, List<CharacterInfo> listB)
	{
		// Descending by level. Example: A = [5, 3] and B = [4]. 5 >= 4 takes 5; 3 < 4 takes 4; B
		// is then empty, so 3 follows, giving [5, 4, 3].
		int tableA = 0;
		int tableB = 0;
		while (tableA < listA.Count || tableB < listB.Count)
		{
			if (tableB >= listB.Count || (tableA < listA.Count && listA[tableA].m_Character.GetLevel() >= listB[tableB].m_Character.GetLevel()))
			{
				list[tableA + tableB] = listA[tableA];
				tableA++;
			}
			else
			{
				list[tableA + tableB] = listB[tableB];
				tableB++;
			}
		}
	}

	// 攻撃順
	private void Marge_Attack(List<CharacterInfo> list, List<CharacterInfo> listA, List<CharacterInfo> listB )
	{
		// Descending by the attack value cached in CharacterInfo.
		int tableA = 0;
		int tableB = 0;
		while (tableA < listA.Count || tableB < listB.Count)
		{
			if (tableB >= listB.Count || (tableA < listA.Count && listA[tableA].m_iAttack >= listB[tableB].m_iAttack))
			{
				list[tableA + tableB] = listA[tableA];
				tableA++;
			}
			else
			{
				list[tableA + tableB] = listB[tableB];
				tableB++;
			}
		}
	}
	// ヒットポイント順
	private void Marge_HitPoint( List<CharacterInfo> list, List<CharacterInfo> listA, List<CharacterInfo> listB )
	{
		// Descending by the hit points cached in CharacterInfo.
		int tableA = 0;
		int tableB = 0;
		while (tableA < listA.Count || tableB < listB.Count)
		{
			if (tableB >= listB.Count || (tableA < listA.Count && listA[tableA].m_iHitPoint >= listB[tableB].m_iHitPoint))
			{
				list[tableA + tableB] = listA[tableA];
				tableA++;
			}
			else
			{
				list[tableA + tableB] = listB[tableB];
				tableB++;
			}
		}
	}
	// 属性順
	private void Marge_Element( List<CharacterInfo> list, List<CharacterInfo> listA, List<CharacterInfo> listB )
	{
		// Ascending by element.
		int tableA = 0;
		int tableB = 0;
		while (tableA < listA.Count || tableB < listB.Count)
		{
			if (tableB >= listB.Count || (tableA < listA.Count && listA[tableA].m_Character.m_Character.element <= listB[tableB].m_Character.m_Character.element))
			{
				list[tableA + tableB] = listA[tableA];
				tableA++;
			}
			else
			{
				list[tableA + tableB] = listB[tableB];
				tableB++;
			}
		}
	}

	// レアリティ順
	private void Marge_Rare( List<CharacterInfo> list, List<CharacterInfo> listA, List<CharacterInfo> listB )
	{
        // Descending by rarity.
        int tableA = 0;
		int tableB = 0;
		while (tableA < listA.Count || tableB < listB.Count)
		{
			if (tableB >= listB.Count || (tableA < listA.Count && listA[tableA].m_Character.m_Character.rare >= listB[tableB].m_Character.m_Character.rare))
			{
				list[tableA + tableB] = listA[tableA];
				tableA++;
			}
			else
			{
				list[tableA + tableB] = listB[tableB];
				tableB++;
			}
		}
	}

	/// <summary>
	/// ものを親にセット
	/// </summary>
	public void SwapParent( eSize size, eFilter filter, int iPage )
	{
		// Places the pooled forms under the page container for iPage, gives each the character for
		// its slot and names it by slot, then shows the used forms and hides the rest. It also
		// recomputes m_iPageMax for this view.
		FilterInfo filterInfo = m_aLayout[(int)size].m_aFilter[(int)filter];
		List<UICharacterForm> m_aLeaderCharacterFormList = m_aLayout[(int)size].m_aLeaderCharacterFormList;
		List<UICharacterForm> m_aSupportCharacterFormList = m_aLayout[(int)size].m_aSupportCharacterFormList;

		// A view with no page containers is left as it is.
		if (filterInfo.m_aListForm.Count <= 0) {	return;	}

		int iCurPageIndex = (iPage - 1);
		int iLeaderIndex = 0;
		int iSupportIndex = 0;

		// On page 1, a visible extra form takes the first slot. Starting iSupportIndex at 1 makes
		// room for it in the support count.
		if (m_aLayout[(int)size].m_RemoveForm != null && m_aLayout[(int)size].m_RemoveForm.IsVisible() && iPage == 1)
		{
			Transform form = filterInfo.m_aListForm[iCurPageIndex].m_Parent.transform;
			m_aLayout[(int)size].m_RemoveForm.SetParent( form );

            iSupportIndex++;
		}

        // j is the slot on the page. The item index in the view's list is j + (iPage - 1) *
        // m_iFormMax, so page 2 with 20 slots starts at item 20.
        for (int j = 0; j < m_aLayout[(int)size].m_iFormMax; ++j)
        {
            Transform form = filterInfo.m_aListForm[iCurPageIndex].m_Parent.transform;

            switch (filter)
            {
            case eFilter.ALL:
                // Slots past the end of the list are skipped, which leaves the rest of the pool
                // for the hide loops below.
                if (j + (iPage - 1) * m_aLayout[(int)size].m_iFormMax >= m_aAllCharacterInfo.Count) { continue; }

                UserDataStructures.Character charInfo = m_aAllCharacterInfo[j + (iPage - 1) * m_aLayout[(int)size].m_iFormMax].m_Character;
                if (charInfo.m_Character.leader)
                {
                    m_aLeaderCharacterFormList[iLeaderIndex].SetCharacter(charInfo);
                    m_aLeaderCharacterFormList[iLeaderIndex].SetParent(form);

                    // Names use the slot position on this page, padded to four digits: slot j = 0
                    // becomes "0001" on every page.
                    string sValue = string.Format("{0:0000}", j + 1);
                    m_aLeaderCharacterFormList[iLeaderIndex].SetName(sValue);

                    iLeaderIndex++;
                }
                else
                {
                    m_aSupportCharacterFormList[iSupportIndex].SetCharacter(charInfo);
                    m_aSupportCharacterFormList[iSupportIndex].SetParent(form);

                    string sValue = string.Format("{0:0000}", j + 1);
                    m_aSupportCharacterFormList[iSupportIndex].SetName(sValue);

                    iSupportIndex++;
                }
                break;
            case eFilter.LEADER:
                // The leader view uses pool entry j directly, so slot and form stay the same on
                // every page.
                if (j + (iPage - 1) * m_aLayout[(int)size].m_iFormMax >= m_aLeaderCharacter.Count) { continue; }

                charInfo = m_aLeaderCharacter[j + (iPage - 1) * m_aLayout[(int)size].m_iFormMax];
                if (!charInfo.m_Character.leader) { continue; }

                m_aLeaderCharacterFormList[j].SetCharacter(charInfo);
                m_aLeaderCharacterFormList[j].SetParent(form);

                {
                    string sValue = string.Format("{0:0000}", j + 1);
                    m_aLeaderCharacterFormList[j].SetName(sValue);
                }
                iLeaderIndex++;
                break;
            case eFilter.SUPPORT:
                // On pages after the first, a visible extra form shifts the index back by one,
                // because page 1 had one support slot fewer. Example with 20 slots: page 1 shows
                // supports 0 to 18, and page 2, slot 0 reads 20 - 1 = 19.
                int checkIndex = j + (iPage - 1) * m_aLayout[(int)size].m_iFormMax;
                if (iPage > 1 && m_aLayout[(int)m_eSize].m_RemoveForm.IsVisible()) { checkIndex--; }
                if (checkIndex >= m_aSupportCharacter.Count)
                {
                    continue;
                }

                charInfo = m_aSupportCharacter[checkIndex];
                if (charInfo.m_Character.leader) { continue; }

                m_aSupportCharacterFormList[j].SetCharacter(charInfo);
                m_aSupportCharacterFormList[j].SetParent(form);

                {
                    string sValue = string.Format("{0:0000}", j + 1);
                    m_aSupportCharacterFormList[j].SetName(sValue);
                }
                iSupportIndex++;
                break;
            }

            // Stops once the support count, which may include the extra form, fills a page.
            if (iSupportIndex >= m_aLayout[(int)size].m_iFormMax) { break; }
        }

		// Leader forms used on this page are shown; the unused tail of the pool is hidden.
		for (int i = 0; i < iLeaderIndex; ++i)
		{
			m_aLeaderCharacterFormList[i].SetVisible( true );
		}
		for (int i = iLeaderIndex; i < m_aLeaderCharacterFormList.Count; ++i)
		{
			m_aLeaderCharacterFormList[i].SetVisible( false );
		}

		// useSettingが入ってないのが見つかるために処理を追加
		if (m_aLayout[(int)size].m_RemoveForm != null && m_aLayout[(int)size].m_RemoveForm.IsVisible() && iPage == 1)
		{	iSupportIndex--;	}

		// By this point the extra form's place has been taken out of iSupportIndex, so these loops
		// show and hide only real support forms.
		for (int i = 0; i < iSupportIndex; ++i)
		{
			m_aSupportCharacterFormList[i].SetVisible( true );
		}
		for (int i = iSupportIndex; i < m_aSupportCharacterFormList.Count; ++i)
		{
			m_aSupportCharacterFormList[i].SetVisible( false );
		}

		// With the extra form on page 1 and a full support pool, only m_iFormMax - 1 supports fit,
		// so the last pooled support form is hidden.
		if( iPage == 1 && 
			m_aLayout[ (int)size ].m_RemoveForm.IsVisible() == true &&
			m_aSupportCharacterFormList.Count == m_aLayout[ (int)size ].m_iFormMax )
		{
			m_aSupportCharacterFormList[ m_aSupportCharacterFormList.Count - 1 ].SetVisible( false );
		}

		// Page count comes from the size of the view's list. The support view adds one item when
		// the extra form is visible.
		int iMax = 1;
		switch (filter)
		{
		case eFilter.ALL:		iMax = m_aAllCharacterInfo.Count;	break;
		case eFilter.LEADER:	iMax = m_aLeaderCharacter.Count;	break;
		case eFilter.SUPPORT:	iMax = m_aSupportCharacter.Count;
			if(m_aLayout[ (int)size ].m_RemoveForm != null && m_aLayout[ (int)size ].m_RemoveForm.IsVisible())
			{
				iMax += 1;
			}
			break;
		}

		// Rounds up and gives one page for an empty view. For example, with 20 slots: 41 items
		// gives 2 + 1 = 3 pages, 40 gives 2, and 0 gives 0 + 1 = 1.
		filterInfo.m_iPageMax = iMax / m_aLayout[(int)size].m_iFormMax;
		if (iMax % m_aLayout[(int)size].m_iFormMax != 0 || iMax == 0)
		{
			++filterInfo.m_iPageMax;
		}

		// 下寄りにするため
		filterInfo.Reposition();
	}

	/// <summary>
	/// チーム編成からの受信編成モードに
	/// </summary>
	public void SetTeamEditMode( UserDataStructures.Character character, bool leader )
	{
		// Sets up the list for choosing a team member. With no current character, only the leader
		// or the support tabs are enabled, depending on leader. With a current character, only the
		// tabs matching that character's group stay enabled.
		SetEnableRemoveButton( false );

		if ( character == null )
		{
			if ( leader )
			{
				SetEnableTab( (int)eTab.ALL1, false );
				SetEnableTab( (int)eTab.ALL2, false );
				SetEnableTab( (int)eTab.LEADER1, true );
				SetEnableTab( (int)eTab.LEADER2, true );
				SetEnableTab( (int)eTab.SUPPORT1, false );
				SetEnableTab( (int)eTab.SUPPORT2, false );
				SetFilter( eFilter.LEADER );
			}
			else
			{
				SetEnableTab( (int)eTab.ALL1, false );
				SetEnableTab( (int)eTab.ALL2, false );
				SetEnableTab( (int)eTab.LEADER1, false );
				SetEnableTab( (int)eTab.LEADER2, false );
				SetEnableTab( (int)eTab.SUPPORT1, true );
				SetEnableTab( (int)eTab.SUPPORT2, true );
				SetFilter( eFilter.SUPPORT );	
			}
		}
		else
		{
			for ( int i = 0; i < (int)eTab.NUM; ++i )
			{
				SetEnableTab( i, false );
			}

			if ( character.m_Character.leader )
			{
				SetEnableTab( (int)eTab.LEADER1, true );
				SetEnableTab( (int)eTab.LEADER2, true );
				SetFilter( eFilter.LEADER );
			}
			else
			{
				SetEnableTab( (int)eTab.SUPPORT1, true );
				SetEnableTab( (int)eTab.SUPPORT2, true );
				// The extra form is shown before SetFilter, so the redraw already reserves its
				// slot and counts it in the page total.
				SetEnableRemoveButton( true );
				SetFilter( eFilter.SUPPORT );
			}
		}

		// 選択中チームIDをゲットする
		UserDataStructures.User user	= UserDataManager.GetUser();
		// Renewal receives the user's selected team ID here; the other modes use the default -1.
		Renewal( user.m_lSelectedTeamID );
	}

	/// <summary>
	/// キャラクターリスト順にする
	/// </summary>
	public void SetCharacterListMode()
	{
		// Enables every tab, hides the extra form and returns to the ALL view.
		for ( int i = 0; i < (int)eTab.NUM; ++i )
		{
			SetEnableTab( i, true );
		}
		SetEnableRemoveButton( false );

		SetFilter( eFilter.ALL );

		Renewal();
	}

	/// <summary>
	/// リーダー強化に
	/// </summary>
	public void SetLeaderGrowMode()
	{
		// Only the leader tabs of both layouts stay enabled, and the view switches to LEADER.
		for ( int i = 0; i < (int)eTab.NUM; ++i )
		{
			SetEnableTab( i, false );
		}
		SetEnableRemoveButton( false );

		SetEnableTab( (int)eTab.LEADER1, true );
		SetEnableTab( (int)eTab.LEADER2, true );
		SetFilter( eFilter.LEADER );	

		Renewal();
	}

	/// <summary>
	/// キャラクターリストのタブ有効化返却用
	/// </summary>
	public void SetCharacterReturnMode()
	{
		// Same steps as SetCharacterListMode: all tabs enabled, extra form hidden, ALL view.
		for ( int i = 0; i < (int)eTab.NUM; ++i )
		{
			SetEnableTab( i, true );
		}
		SetEnableRemoveButton( false );

		SetFilter( eFilter.ALL );

		Renewal();
	}

	/// <summary>
	/// アクセサリー装備モード
	/// </summary>
	public void SetCharacterAccessoryMode()
	{
		// Only the leader tabs stay enabled, the extra form is hidden, and the view switches to
		// LEADER.
		for ( int i = 0; i < (int)eTab.NUM; ++i )
		{
			SetEnableTab( i, false );
		}
		SetEnableTab( (int)eTab.LEADER1, true );
		SetEnableTab( (int)eTab.LEADER2, true );

		SetEnableRemoveButton( false );

		SetFilter( eFilter.LEADER );

		Renewal();
	}

	public void SetEnableRemoveButton( bool b )
	{
		// Applies to both layouts. This does not move forms; SwapParent reads the form's
		// visibility on the next SetFilter, which is when the reserved slot and page count change.
		for (int i = 0; i < (int)eSize.NUM; ++i)
		{
			m_aLayout[i].m_RemoveForm.SetVisible( b );
			m_aLayout[i].m_aFilter[(int)m_eFilter].Reposition();
		}
	}
	/// <summary>
	/// ページ番号
	/// </summary>
	protected void UpdatePage()
	{
		// Shows "page / max" for the current view. The prev arrow is hidden at page 1 or below and
		// the next arrow at the last page or beyond; this is the only guard on the page number,
		// because the click handlers do not clamp it.
		string sText = m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_iPage.ToString() + " / " + m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_iPageMax.ToString();
		m_Label_page_value.GetComponent<UILabel>().text = sText;
		if (m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_iPage <= 1)
		{
			NGUITools.SetActive(m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_Button_prev, false);
		}
		else
		{
			NGUITools.SetActive(m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_Button_prev, true);
		}

		if (m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_iPage >= m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_iPageMax)
		{
			NGUITools.SetActive(m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_Button_next, false);
		}
		else
		{
			NGUITools.SetActive(m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_Button_next, true);
		}
	}

	/// <summary>
	/// 選択しているもの
	/// </summary>
	/// <returns></returns>
	public UICharacterForm.SelectedInfo GetSelected()
	{
		// 入れ替え対象チェック
		var selectedInfo = m_aLayout[(int)m_eSize].m_RemoveForm.GetSelected();

		// 入れ替え対象ならそれを返す
		if (selectedInfo != null)
			return selectedInfo;

		// 通常選択中かチェック
		for (int i = 0; i < m_aLayout[(int)m_eSize].m_aCharacterFormList.Count; ++i)
		{
			// The extra form is checked first, then the current layout's forms in list order. The
			// first non-null selection is returned, or null if none.
			selectedInfo = m_aLayout[(int)m_eSize].m_aCharacterFormList[i].GetSelected();
			if (null != selectedInfo)
				return selectedInfo;
		}
		return null;
	}

	/// <summary>
	/// リニューアル
	/// </summary>
	public void Renewal(long teamid = -1)
	{
		// Renews every pooled form in both layouts, not only the ones currently shown.
		for ( int i = 0; i < (int)eSize.NUM; ++i )
		{
			for (int j = 0; j < m_aLayout[i].m_aCharacterFormList.Count; ++j)
			{
				UICharacterForm form = m_aLayout[i].m_aCharacterFormList[j];
				form.Renewal(teamid);
			}
		}
	}

	/// <summary>
	/// 削除したのを外す
	/// </summary>
	public void Remove( UserDataStructures.Character character )
	{
		// Removes a character from the data lists and, in each layout, from the form showing it.
		// The form matching it is found with ==. Sort records are removed by charaID, so every
		// record with that ID goes, while the two group lists drop the object itself.
		for (int i = 0; i < (int)eSize.NUM; ++i)
		{
			for (int j = 0; j < m_aLayout[i].m_aCharacterFormList.Count; ++j)
			{
				UICharacterForm form = m_aLayout[i].m_aCharacterFormList[j];
				if (form.GetCharacter() == character)
				{
					m_aAllCharacterInfo.RemoveAll(a => a.m_Character.m_Character.charaID == character.m_Character.charaID);
					m_aLeaderCharacter.Remove(character);
					m_aSupportCharacter.Remove(character);

					// A pool shrinks only when its group now has fewer characters than pooled
					// forms. In that case the form is taken out of the pool, its object
					// deactivated and the component destroyed.
					if (m_aLeaderCharacter.Count < m_aLayout[i].m_aLeaderCharacterFormList.Count)
					{
						m_aLayout[i].m_aLeaderCharacterFormList.Remove(form);
						NGUITools.SetActive(form.GetForm(), false);
						Destroy(form);
					}
					if (m_aSupportCharacter.Count < m_aLayout[i].m_aSupportCharacterFormList.Count)
					{
						m_aLayout[i].m_aSupportCharacterFormList.Remove(form);
						NGUITools.SetActive(form.GetForm(), false);
						Destroy(form);
					}

					// The entry is dropped from the layout's form list when forms now outnumber
					// characters or the form has left both pools.
					if (m_aAllCharacterInfo.Count < m_aLayout[i].m_aCharacterFormList.Count ||
						(!m_aLayout[i].m_aLeaderCharacterFormList.Contains(form) && !m_aLayout[i].m_aSupportCharacterFormList.Contains(form)))
					{
						m_aLayout[i].m_aCharacterFormList.RemoveAt(j);
					}
					
					break;
				}
			}
			// Redraws the current view, then lays out all three views of this layout again.
			SetFilter();
			for (int j = 0; j < (int)eFilter.NUM; ++j)
			{
				m_aLayout[i].m_aFilter[j].Reposition();
			}
		}
	}

	/// <summary>
	/// ボタン押した時
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	protected override bool Callback_OnClick(int index)
	{
		// Handled buttons return false. The expansion button, and the sort or layout buttons when
		// they change nothing, return true.
		bool bContinue = true;
		switch ((eButton)index)
		{
		case eButton.SORT1:
			{
				// The first key cycles in enum order and wraps from RARE back to MIN.
				m_Sort1.m_eSort += 1;
				if (m_Sort1.m_eSort > Constant.eCharacterSort.RARE)
				{
					m_Sort1.m_eSort = Constant.eCharacterSort.MIN;
				}

				if (m_Sort1.m_eSort == Constant.eCharacterSort.MIN)
				{
					// Setting the first key to MIN also sets the second key to NONE. The SORT2
					// case below refuses to change it while the first key is MIN.
					m_Sort2.m_eSort = Constant.eCharacterSort.NONE;
				}

				SetSort(m_Sort1.m_eSort, m_Sort2.m_eSort);
				SetFilter( m_eFilter );
				bContinue = false;
				// 効果音(datamodule/SoundDataModule/se050			ソート)
				SoundManager.Instance.PlaySE( "se050" );
			}
			break;

		case eButton.SORT2:
			{
				// While the first key is MIN this does nothing and returns true. Otherwise the
				// second key cycles and wraps from RARE back to NONE.
				if (m_Sort1.m_eSort == Constant.eCharacterSort.MIN) {	break;	}
				m_Sort2.m_eSort += 1;
				if (m_Sort2.m_eSort > Constant.eCharacterSort.RARE)
				{
					m_Sort2.m_eSort = Constant.eCharacterSort.NONE;
				}

				SetSort(m_Sort1.m_eSort, m_Sort2.m_eSort);
				SetFilter( m_eFilter );
				bContinue = false;
				// 効果音(datamodule/SoundDataModule/se050			ソート)
				SoundManager.Instance.PlaySE( "se050" );
			}
			break;

		case eButton.CHANGE_LAYOUT1:
			{
				// Clicking the layout that is already shown is ignored. Otherwise the layout
				// switches, the lists are re-sorted, and SetFilter redraws the current view in the
				// new layout.
				if (m_eSize == eSize.SMALL) {	break;	}
				SetSize(eSize.SMALL);
				SetSort(m_Sort1.m_eSort, m_Sort2.m_eSort);
				SetFilter(m_eFilter);
				bContinue = false;
				// 効果音(datamodule/SoundDataModule/se050			ソート)
				SoundManager.Instance.PlaySE( "se050" );
			}
			break;
		case eButton.CHANGE_LAYOUT2:
			{
				if (m_eSize == eSize.BIG) {	break;	}
				SetSize(eSize.BIG);
				SetSort(m_Sort1.m_eSort, m_Sort2.m_eSort);
				SetFilter(m_eFilter);
				bContinue = false;
				// 効果音(datamodule/SoundDataModule/se050			ソート)
				SoundManager.Instance.PlaySE( "se050" );
			}
			break;

		case eButton.LAYOUT1_ALL_PREV:
		case eButton.LAYOUT1_LEADER_PREV:
		case eButton.LAYOUT1_SUPPORT_PREV:
		case eButton.LAYOUT2_ALL_PREV:
		case eButton.LAYOUT2_LEADER_PREV:
		case eButton.LAYOUT2_SUPPORT_PREV:
			{
				// m_iPage is moved without bounds checks; UpdatePage hides the arrows at either
				// end. SetFilter keeps the new page because the view does not change.
				m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_iPage--;
				SetFilter();
				bContinue = false;
			}
			break;
		case eButton.LAYOUT1_ALL_NEXT:
		case eButton.LAYOUT1_LEADER_NEXT:
		case eButton.LAYOUT1_SUPPORT_NEXT:
		case eButton.LAYOUT2_ALL_NEXT:
		case eButton.LAYOUT2_LEADER_NEXT:
		case eButton.LAYOUT2_SUPPORT_NEXT:
			{
				m_aLayout[(int)m_eSize].m_aFilter[(int)m_eFilter].m_iPage++;
				SetFilter();
				bContinue = false;
			}
			break;
		}

		UpdatePage();
		return bContinue;
	}

	/// <summary>
	/// タブをタッチした場合
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	protected override bool Callback_OnTabClick(int index)
	{
		// A tab in either layout selects the same view. Clicking the tab of the current view does
		// nothing, and the page label is refreshed either way.
		switch ((eTab)index)
		{
		case eTab.ALL1:
		case eTab.ALL2:
			{
				if (m_eFilter == eFilter.ALL) {	break;	}
				SetFilter(eFilter.ALL);
			}
			break;
		case eTab.LEADER1:
		case eTab.LEADER2:
			{
				if (m_eFilter == eFilter.LEADER) {	break;	}
				SetFilter(eFilter.LEADER);
			}
			break;
		case eTab.SUPPORT1:
		case eTab.SUPPORT2:
			{
				if (m_eFilter == eFilter.SUPPORT) {	break;	}
				SetFilter(eFilter.SUPPORT);
			}
			break;
		}
		UpdatePage();
		// リストが変わるから吸われると気持ち悪い
		return false;
	}

	public bool IsClickExpansionButton()
	{
		// Reports whether the expansion button, at index EXPANSION, was clicked.
		return IsClick( (int)eButton.EXPANSION );
	}
}
