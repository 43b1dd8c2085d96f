/*
 * Shows a bottom-left world map button. Its panel tweeners run forward on show and in reverse on
 * hide, and no handler is attached for when hiding finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectStageUIGotoWorldMap : UIBase
{
	// 選択肢.
	public enum eButton
	{
		GOTO_WORLD_MAP = 0,

		MAX,
	};

	public SelectStageUIGotoWorldMap() {}
	
	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator Setup(object[] args = null)
	{
		// GUI作成.
		GameObject prefab;
		prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_gotoworldMap",GlobalInterface.UIRootBottomLeft.transform, false));
		
		GameObject Trans = prefab.transform.FindChild("Trans").gameObject;

		List<GameObject> buttons = new List<GameObject>();	// ボタンリスト.
		buttons.Add(Trans.transform.FindChild("Button_gotoworldMap").gameObject);
		InitializeClick(buttons);

		// 反映開始.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		yield break;
	}
	
	public bool IsClickGotoWorldMapButton()
	{
		return IsClick((int)eButton.GOTO_WORLD_MAP);
	}

	protected override void Callback_SetIn(bool bSkip)
	{
		for(int i=0;i<m_aTweener.Length;i++){
			m_aTweener[i].Play(true);
			// When skipping, the factor is set to 1 so the tween jumps straight to its shown end
			// state instead of animating.
			if(bSkip)
			{
				m_aTweener[i].tweenFactor = 1.0f;
			}
		}
	}

	protected override void Callback_SetOut(bool bSkip)
	{
		for(int i=0;i<m_aTweener.Length;i++){
			// Toggle reverses each tweener's direction and plays it.
			m_aTweener[i].Toggle();
		}
	}
}
