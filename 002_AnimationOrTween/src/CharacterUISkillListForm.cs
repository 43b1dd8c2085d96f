/*
 * Creates one page of the skill list: a prefab chosen by eType under a given parent, holding a
 * grid for up to SKILL_FORM_MAX item forms and a scroll bar, and realigns them on request.
 */
using UnityEngine;
using System;

public class CharacterUISkillListForm : UIFormBase
{
	public enum eType : int
	{
		TYPE_01 = 0,
		NUM,
	}
	/// <summary>
	/// Also the page size the combo list divides by when it counts pages and fills list forms.
	/// </summary>
	public static int		SKILL_FORM_MAX	= 20;			// リストに管理できるスキルアイテムフォームの最大数.

	// フォームたち.
	public GameObject		m_SkillList_form;	// 一番大元.
	public GameObject		m_Parent;		// スキルアイテムフォームを配置する親場所.
	public UIGrid			m_Grid;			// グリッド.
	public UIScrollBar		m_ScrollBar;	// スクロールバー.

	protected override bool IsDefaultVisible() 
	{
		return true;
	}

	protected override void SetupImmediately(System.Object[] args = null)
	{
		// 引数エラー.
		if (args == null || args.Length != 2) { SetupResult(false); return; }

		eType eType = (eType)(int)args[0];
		// 親がどこなのか欲しい.
		Transform parent = (Transform)args[1];

		// フォームを生成する.
		string[] prefabPath = new string[]{
			"Prefabs/Units/SkillList_form_01"		// スキルリストフォーム1.
				};
		// eType indexes prefabPath, so each eType value below NUM needs a path entry.
		GameObject obj = this.Add( Utility.CreateGameObject( prefabPath[(int)eType],
			parent, false ) );
		m_SkillList_form = obj;
		m_Parent	= m_SkillList_form.transform.FindChild("Panel_SkillList/Grid").gameObject;
		m_Grid		= m_Parent.GetComponent<UIGrid>();		m_Grid.sorting = UIGrid.Sorting.Custom;
		m_Grid.animateSmoothly = false;
		GameObject Bar		= m_SkillList_form.transform.FindChild("Scroll Bar").gameObject;
		m_ScrollBar = Bar.GetComponent<UIScrollBar>();
		NGUITools.SetActive( m_SkillList_form, true );

		Reposition();
	}

	// 整列.
	public void Reposition()
	{
		// グリッド.
		if( m_Grid != null ){
			m_Grid.Reposition();
		}
		// スクロールバー初期化.
		if( m_ScrollBar != null ){
			// Returns the scroll bar to its start each time the grid is realigned.
			m_ScrollBar.value = 0;
		}
	}
}
