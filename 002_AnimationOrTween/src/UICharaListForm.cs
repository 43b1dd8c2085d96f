/*
 * Builds one character list container from one of two prefabs and exposes its table or grid as the
 * parent for list entries, along with its scroll bar. SetupImmediately instantiates the prefab,
 * picks the layout component and calls Reposition, which lays the children out again and scrolls
 * back to the start.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICharaListForm : UIFormBase
{
	/*
	************************************************************
	定数
	************************************************************
	*/
	public enum eType
	{
		TYPE_01,
		TYPE_02,

		NUM
	}

	public static int CHARA_FORM_MAX_TYPE_01 = 30;
	public static int CHARA_FORM_MAX_TYPE_02 = 30;

	/*
	************************************************************
	メンバ変数
	************************************************************
	*/

	public GameObject m_CharaList_form = null;
	public GameObject m_Parent = null;
	public UITable m_Table = null;
	public UIGrid m_Grid = null;
	public UIScrollBar m_ScrollBar = null;

	/*
	************************************************************
	private
	************************************************************
	*/
	//Awake() -> Setup() -> Start()の順に関数は呼ばれる

	/*
	Objectのアクティブ状態
	*/
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	protected override void SetupImmediately(object[] args = null)
	{
		// Expects exactly two arguments: an eType that chooses the prefab, then the parent
		// Transform. Anything else reports failure and builds nothing.
		if (args == null || args.Length != 2)
		{//引数合わせ
			SetupResult(false);
			return;
		}

		eType type = (eType)args[0];
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>() {
			"Prefabs/Units/CharaList_form_01" ,
			"Prefabs/Units/CharaList_form_02"
		};
		GameObject form = Add(Utility.CreateGameObject(list[(int)type], (Transform)args[1]));
		m_CharaList_form = form;

		// TYPE_01 uses the table node and the other type uses the Grid node. Each layout component
		// is configured only if that node has it.
		if((int)type == 0)
		{
			m_Parent = m_CharaList_form.transform.FindChild("Panel_CharaList/table").gameObject;
		}
		else
		{
			m_Parent = m_CharaList_form.transform.FindChild("Panel_CharaList/Grid").gameObject;
		}
		m_Table = m_Parent.GetComponent<UITable>();
		if(m_Table != null)
		{
			m_Table.sorting = UITable.Sorting.Custom;
		}
		m_Grid = m_Parent.GetComponent<UIGrid>();
		if (m_Grid != null)
		{
			m_Grid.sorting = UIGrid.Sorting.Custom;
			m_Grid.animateSmoothly = false;
		}

		GameObject SCROLLBAR = m_CharaList_form.transform.FindChild("Scroll Bar").gameObject;
		m_ScrollBar = SCROLLBAR.GetComponent<UIScrollBar>();


		NGUITools.SetActive(m_CharaList_form, true);

		Reposition();
	}

	public void Reposition()
	{
		if(m_Table != null)
		{
			m_Table.Reposition();
		}
		if(m_Grid != null)
		{
			m_Grid.Reposition();
		}
		if (m_ScrollBar != null)
		{
			// Resets the scroll bar to 0, so the list shows from its start after each layout.
			m_ScrollBar.value = 0.0f;
		}
	}
}
