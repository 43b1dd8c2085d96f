/*
 * Builds a centred panel with Close and Apply click targets. When the user has a battle friend, it
 * writes that friend's name into message 340 on the label; with no friend the label keeps the
 * prefab's text. Showing and hiding are left to the base class's tweener handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectStageUIBuddyApply : UIBase
{
	// 選択肢.
	public enum eButton
	{
		CLOSE = 0,
		APPLY,

		NUM,
	};

	public SelectStageUIBuddyApply() {}
	
	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator Setup(object[] args = null)
	{
		// GUI作成.
		GameObject prefab;
		prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Buddy_Apply",GlobalInterface.UIRootCenter.transform, false));

		List<GameObject> buttons = new List<GameObject>();	// ボタンリスト.
		// Index 0 is CLOSE, so the object named Button_OK is what IsClickCloseButton reports.
		buttons.Add(prefab.transform.FindChild("buddy/Button_OK").gameObject);
		buttons.Add(prefab.transform.FindChild("buddy/Button_Apply").gameObject);
		InitializeClick(buttons);

		UserDataStructures.Friend friend = UserDataManager.GetUser().m_BattleFriend;
		if(friend != null ){
			GameObject Label_value = prefab.transform.FindChild("buddy/Label").gameObject;
			object[] args_message = new object[]{
				friend.m_strName,
			};
			Label_value.GetComponent<UILabel>().text = UIManager.GetDialogMessage(340, args_message);
		}

		// 反映開始.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());


		yield break;
	}


	public bool IsClickCloseButton()
	{
		return IsClick((int)eButton.CLOSE);
	}

	public bool IsClickApplyButton()
	{
		return IsClick((int)eButton.APPLY);
	}
}
