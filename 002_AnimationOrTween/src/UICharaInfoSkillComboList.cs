/*
 * Shows the combination skills linked to one character as a horizontally paged list. Setup
 * instantiates the panel, keeps the page label, grid and arrow buttons in m_Filter, and registers
 * the fade background and both arrows as click targets in that order. SetCharacter then builds one
 * page form for every SKILL_FORM_MAX qualifying skills, fills the pages with skill forms, sorts
 * and renames them, and refreshes the page label. Arrow clicks slide the grid by one cell width
 * and change m_iPage, and UpdatePage then hides any arrow that would leave the 1..m_iPageMax
 * range.
 */
using System;

public class UICharaInfoSkillComboList : UIListBase
{
	/// <summary>
	/// Values match the order in which Setup passes the buttons to InitializeClick: BG_FADE is
	/// index 0, PREVIOUS is 1 and NEXT is 2.
	/// </summary>
	public enum eButton
	{
		BG_FADE,
		PREVIOUS,
		NEXT,
		NUM,
	}

	/*
	************************************************************
	定数
	************************************************************
	*/
	protected class FilterInfo
	{
		public UnityEngine.GameObject m_Content;
		public UIGrid m_Grid;
		public UnityEngine.GameObject m_Button_prev;
		public UnityEngine.GameObject m_Button_next;

		/// <summary>
		/// m_iPageMax is set to the number of page forms but is never below 1; m_iPage starts at 1
		/// and only the arrow clicks change it.
		/// </summary>
		public int m_iPageMax = 0;
		public System.Collections.Generic.List<CharacterUISkillListForm> m_aListForm = new System.Collections.Generic.List<CharacterUISkillListForm>();
		public int m_iPage = 1;
		/// <summary>
		/// Lays out the grid of pages first, then the contents of each page form.
		/// </summary>
		public void Reposition()
		{
			if (m_Grid != null)
			{
				m_Grid.Reposition();
			}
			for(int i = 0; i < m_aListForm.Count; i++)
			{
				m_aListForm[i].Reposition();
			}
		}
	}

	/*
	************************************************************
	メンバ変数
	************************************************************
	*/
	protected FilterInfo m_Filter;
	protected UnityEngine.GameObject m_Label_page_value;
	protected UnityEngine.GameObject m_prefab;
	protected System.Collections.Generic.List<UISkillComboForm> m_aSkillComboFormList = new System.Collections.Generic.List<UISkillComboForm>();


	/*
	************************************************************
	protected
	************************************************************
	*/
	protected override System.Collections.IEnumerator Setup(object[] args = null)
	{
		UnityEngine.GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_CharaInfo_SkillcomboList", GlobalInterface.UIRootCenter.transform));
		SetTweener(prefab.GetComponentsInChildren<UITweener>());
		m_prefab = prefab;
		m_Label_page_value = prefab.transform.FindChild("BG_Info/page/Label_page_value").gameObject;

		{
			FilterInfo info = new FilterInfo();
			info.m_Content = prefab.transform.FindChild("BG_Info/Content").gameObject;
			info.m_Grid = info.m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject.GetComponent<UIGrid>();
			// Custom sorting with smooth animation off, so Reposition places the page forms at
			// once and each page sits one cellWidth from the next.
			info.m_Grid.sorting = UIGrid.Sorting.Custom;
			info.m_Grid.animateSmoothly = false;
			UnityEngine.GameObject Panel_arrow = info.m_Content.transform.FindChild("Panel_arrow").gameObject;
			NGUITools.SetActive(Panel_arrow, true);
			info.m_Button_prev = Panel_arrow.transform.FindChild("Buttons/Button_previous").gameObject;
			info.m_Button_next = Panel_arrow.transform.FindChild("Buttons/Button_next").gameObject;
			m_Filter = info;


			// The order of these additions fixes the click indices used by eButton and
			// IsClickCloseButton.
			System.Collections.Generic.List<UnityEngine.GameObject> buttons = new System.Collections.Generic.List<UnityEngine.GameObject>();
			buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
			buttons.Add(info.m_Button_prev);
			buttons.Add(info.m_Button_next);
			InitializeClick(buttons);
		}

		yield break;
	}


	public System.Collections.IEnumerator SetCharacter(UserDataStructures.Character character)
	{
		NGUITools.SetActive(m_prefab, true);

		// Both lists are emptied before rebuilding, so a second call replaces their entries
		// instead of appending to them.
		m_aSkillComboFormList.Clear();
		m_Filter.m_aListForm.Clear();

		UnityEngine.GameObject label_title = m_prefab.transform.FindChild("BG_Info/subtitle/label_title").gameObject;
		label_title.GetComponent<UILabel>().text = character.m_Character.name_msg.GetMessage() + " 連携技一覧";


		// This first pass only counts the skills that involve this character and are flagged to
		// show. The second pass below applies the same two filters, so both passes agree on the
		// count.
		System.Collections.Generic.List<UserDataStructures.CombinationSkill> list = UserDataManager.GetCombinationSkillList(false);
		int iListFormCount = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if( list[i].IsValid (character.m_Character.charaID) == false )
			{//指定キャラに関連の無い連携技なので対象外
				continue;
			}
			if (list[i].m_CombinationSkill.show == false)
			{//表示切り替えがOFFなので対象外
				continue;
			}
			++iListFormCount;
		}
		// Rounds up to whole pages. With 10 qualifying skills and a page size of 4, 10 % 4 is 2,
		// so the result is 10 / 4 + 1 = 3 pages. With 8 skills it is exactly 2, and with none it
		// is 0.
		if( (iListFormCount % CharacterUISkillListForm.SKILL_FORM_MAX) == 0 )
		{
			iListFormCount /= CharacterUISkillListForm.SKILL_FORM_MAX;
		}
		else
		{
			iListFormCount /= CharacterUISkillListForm.SKILL_FORM_MAX;
			++iListFormCount;
		}


		for( int i = 0; i < iListFormCount; i++ )
		{
			System.Object[] args = new System.Object[2] {  CharacterUISkillListForm.eType.TYPE_01, m_Filter.m_Grid.transform };
			CharacterUISkillListForm form = m_prefab.AddComponent<CharacterUISkillListForm>();
			form.InitializeImmediately(args);
			m_Filter.m_aListForm.Add(form);
		}
		// Zero qualifying skills still reports one page, so the label reads 1 / 1 and both arrows
		// are hidden.
		m_Filter.m_iPageMax = m_Filter.m_aListForm.Count;
		if(m_Filter.m_iPageMax <= 0){
			m_Filter.m_iPageMax = 1;
		}


		int iListIndex = 0;
		int iSkillFormAddCount = 0;
		// The loop also stops once every page form is full, which keeps the m_aListForm index in
		// range.
		for (int i = 0; ((i < list.Count) && (iListIndex < m_Filter.m_aListForm.Count)); i++)
		{
			if (list[i].IsValid(character.m_Character.charaID) == false)
			{//指定キャラに関連の無い連携技なので対象外
				continue;
			}
			if (list[i].m_CombinationSkill.show == false)
			{//表示切り替えがOFFなので対象外
				continue;
			}
			// The parent is taken before the counter goes up, so the skill that completes a page
			// still goes on that page and the next skill starts the following page. With a page
			// size of 4, the 4th skill lands on page 0 and the 5th on page 1.
			System.Object[] args = new System.Object[2] { UISkillComboForm.eType.TYPE_01, m_Filter.m_aListForm[iListIndex].m_Parent.transform };
			++iSkillFormAddCount;
			if( (iSkillFormAddCount % CharacterUISkillListForm.SKILL_FORM_MAX) == 0 )
			{
				++iListIndex;
			}

			UISkillComboForm form = m_prefab.AddComponent<UISkillComboForm>();
			form.InitializeImmediately(args);
			form.SetSkill(list[i]);
			m_aSkillComboFormList.Add(form);
		}


		// Sorting and renaming run only after all forms exist; UpdatePage then shows the page
		// label and the arrows.
		SetSort();

		UpdatePage();

		yield break;
	}

	private void SetSort()
	{
		Sort(m_aSkillComboFormList);
		for(int i = 0; i < m_aSkillComboFormList.Count; i++){
			// Four-digit zero padding keeps text order equal to sorted order; for example,
			// position 1 becomes 0001 and position 12 becomes 0012.
			string strName = string.Format("{0:0000}",(i+1));
			m_aSkillComboFormList[i].SetName(strName);
		}
		m_Filter.Reposition();
	}


	private void Sort(System.Collections.Generic.List<UISkillComboForm> list)
	{//並び順ソート
		if (list == null)
			return;

		//combinationSkillID ... 連携技IDの昇順で並び替え
		for (int i = 0; i < list.Count - 1; i++)
		{
			for (int j = i + 1; j < list.Count; j++)
			{
				if (list[i].GetCombinationSkill().combinationSkillID > list[j].GetCombinationSkill().combinationSkillID)
				{
					UISkillComboForm pWork = list[i];
					list[i] = list[j];
					list[j] = pWork;
				}
			}
		}

		//chara_count ... 連携キャラ数の昇順で並び替え
		for (int i = 0; i < list.Count - 1; i++)
		{
			for (int j = i + 1; j < list.Count; j++)
			{
				if(list[i].GetCombinationSkill().chara_count > list[j].GetCombinationSkill().chara_count)
				{
					UISkillComboForm pWork = list[i];
					list[i] = list[j];
					list[j] = pWork;
				}
			}
		}

	}
	//-------------------------------------------------------------------


	protected void UpdatePage()
	{
		{
			// Shows the page as current / max, for example 2 / 3.
			string str = m_Filter.m_iPage.ToString() + " / " + m_Filter.m_iPageMax.ToString();
			m_Label_page_value.GetComponent<UILabel>().text = str;
		}


		// The arrows are hidden at the ends, and that is what keeps m_iPage inside 1..m_iPageMax,
		// because the click handler does no range check.
		if (m_Filter.m_iPage <= 1)
		{
			NGUITools.SetActive(m_Filter.m_Button_prev, false);
		}
		else
		{
			NGUITools.SetActive(m_Filter.m_Button_prev, true);
		}

		if (m_Filter.m_iPage >= m_Filter.m_iPageMax)
		{
			NGUITools.SetActive(m_Filter.m_Button_next, false);
		}
		else
		{
			NGUITools.SetActive(m_Filter.m_Button_next, true);
		}
	}

	protected override bool Callback_OnClick(int index)
	{
		bool ret = true;

		switch ((eButton)index)
		{
		// Moving the grid right by one cell width shows the previous page; NEXT does the same
		// toward the left.
		case eButton.PREVIOUS:
			{
				UnityEngine.GameObject Grid = m_Filter.m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
				Grid.transform.localPosition = Grid.transform.localPosition + new UnityEngine.Vector3(m_Filter.m_Grid.cellWidth,0.0f,0.0f);
				m_Filter.m_iPage--;
				// Arrow clicks return false, while any other index, including the fade background,
				// returns true.
				ret = false;
				break;
			}

		case eButton.NEXT:
			{
				UnityEngine.GameObject Grid = m_Filter.m_Content.transform.FindChild("Panel_SkillList_Base/Grid").gameObject;
				Grid.transform.localPosition = Grid.transform.localPosition - new UnityEngine.Vector3(m_Filter.m_Grid.cellWidth, 0.0f, 0.0f);
				m_Filter.m_iPage++;
				ret = false;
				break;
			}
		}

		// Runs on every click, so the label and the arrow visibility follow the new page.
		UpdatePage();

		return ret;
	}

	//---------------------------------------------------------------------------

	public bool IsClickCloseButton()
	{
		// Index 0 is the BG_fade object, the first button registered in Setup.
		return IsClick(0);
	}
}
