/*
 * Builds a centred dialog panel from a prefab, registers its background, OK and Confirm objects as
 * click targets and fills its message label. The show and hide callbacks run every collected
 * tweener forward or in reverse. Only the reverse run attaches a finish handler, so the panel
 * becomes invisible once it has animated out, and showing it again removes that handler first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectStageUIBuddy : UIBase
{
	// 選択肢.
	public enum eButton
	{
		BG_FADE = 0,
		OK,
		CONFIRM,

		NUM,
	};

	public SelectStageUIBuddy() {}
	
	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator Setup(object[] args = null)
	{
		// GUI作成.
		GameObject prefab;
		prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Buddy",GlobalInterface.UIRootCenter.transform, false));

		List<GameObject> buttons = new List<GameObject>();	// ボタンリスト.
		// The add order must follow eButton, because IsClick looks buttons up by that index:
		// background is 0, OK is 1 and Confirm is 2.
		buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
		buttons.Add(prefab.transform.FindChild("buddy/Button_OK").gameObject);
		buttons.Add(prefab.transform.FindChild("buddy/Button_Confirm").gameObject);
		InitializeClick(buttons);

		GameObject Label_value = prefab.transform.FindChild("buddy/Label_value").gameObject;

		Label_value.GetComponent<UILabel>().text = UIManager.GetDialogMessage(60);

		// 反映開始.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());


		yield break;
	}

	protected override void Callback_SetIn(bool bSkip)
	{
		for(int i=0;i<m_aTweener.Length;i++){
			m_aTweener[i].Play(true);
			EventDelegate.Remove(m_aTweener[i].onFinished,OnFinished_Tweener);
		}
	}

	protected override void Callback_SetOut(bool bSkip)
	{
		for(int i=0;i<m_aTweener.Length;i++){
			m_aTweener[i].Toggle();
			EventDelegate.Set(m_aTweener[i].onFinished,OnFinished_Tweener);
		}
	}

	private void OnFinished_Tweener()
	{
		SetVisible(false);
	}

	public bool IsClickOKButton()
	{
		return IsClick((int)eButton.OK);
	}

	public bool IsClickConfirmButton()
	{
		return IsClick((int)eButton.CONFIRM);
	}
}
