/*
 * Shows the dance-hall grade change after a battle. Setup builds the Panel_Result_Step prefab,
 * stores its window_Details node, and registers the single OK button and the tweeners. SetDetails
 * needs that node: it shows the up or down banner and fills before/after labels for grade, title
 * and DP overall rating. Values come from the regular dance-hall fields for DANCE_HALL, and from
 * the event dance-hall fields for every other type except NULL, which changes nothing.
 * IsClickOKButton reports a click or an Escape press for the caller to poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 段位上昇／下降
public class BattleResultUIResultStep : UIBase
{
	public enum eButton
	{
		OK = 0,
		NUM
	}

	/// <summary>
	/// window_Details node of the panel; assigned in Setup and must exist before SetDetails is
	/// called.
	/// </summary>
	protected GameObject m_window_Details;
	/// <summary>
	/// olduser supplies every "before" label and user every "after" label. Example: with eStep UP
	/// and DANCE_HALL, 01_StepUP is shown, 02_StepDown is hidden, and the grade labels show
	/// olduser.m_iDanceHallStep, then user.m_iDanceHallStep.
	/// </summary>
	public void SetDetails(UserDataStructures.User user, UserDataStructures.User olduser, BattleResultUIResult.eStep eStep, Constant.eBattleType eBattleType)
	{
		// A NULL battle type leaves the whole panel as it was, banners and labels included.
		if (eBattleType == Constant.eBattleType.NULL)
		{
			return;
		}
		GameObject StepUP = m_window_Details.transform.FindChild("01_StepUP").gameObject;
		GameObject StepDown = m_window_Details.transform.FindChild("02_StepDown").gameObject;
		
		GameObject Step = m_window_Details.transform.FindChild("03_Step").gameObject;
		GameObject Nickname = m_window_Details.transform.FindChild("04_Nickname").gameObject;
		GameObject DPrate = m_window_Details.transform.FindChild("05_DPrate").gameObject;

		// Any eStep other than UP or DOWN leaves both banners in whatever active state they
		// already had.
		if (eStep == BattleResultUIResult.eStep.UP)
		{
			// 上昇
			NGUITools.SetActive(StepUP, true);
			NGUITools.SetActive(StepDown, false);
		}
		else if (eStep == BattleResultUIResult.eStep.DOWN)
		{
			// 降下
			NGUITools.SetActive(StepUP, false);
			NGUITools.SetActive(StepDown, true);
		}
		// 段位
		GameObject Step_before = Step.transform.FindChild("Label_Step_beforevalue").gameObject;
		GameObject Step_after = Step.transform.FindChild("Label_Step_aftervalue").gameObject;
		// Each of the three sections repeats this check: DANCE_HALL uses the regular fields and
		// every other type uses the event ones.
		if (eBattleType == Constant.eBattleType.DANCE_HALL)
		{
			Step_before.GetComponent<UILabel>().text = olduser.m_iDanceHallStep.ToString();		// リザルト前
			Step_after.GetComponent<UILabel>().text = user.m_iDanceHallStep.ToString();			// リザルト後
		}
		else
		{
			Step_before.GetComponent<UILabel>().text = olduser.m_iEventDanceHallStep.ToString();		// リザルト前
			Step_after.GetComponent<UILabel>().text = user.m_iEventDanceHallStep.ToString();			// リザルト後
		}
		// ニックネーム
		GameObject Nickname_before = Nickname.transform.FindChild("Label_Nickname_beforevalue").gameObject;
		GameObject Nickname_after = Nickname.transform.FindChild("Label_Nickname_aftervalue").gameObject;
		if (eBattleType == Constant.eBattleType.DANCE_HALL)
		{
			Nickname_before.GetComponent<UILabel>().text = olduser.GetDanceHallTitle();			// リザルト前
			Nickname_after.GetComponent<UILabel>().text = user.GetDanceHallTitle();				// リザルト後
		}
		else
		{
			Nickname_before.GetComponent<UILabel>().text = olduser.GetEventDanceHallTitle();			// リザルト前
			Nickname_after.GetComponent<UILabel>().text = user.GetEventDanceHallTitle();				// リザルト後
		}
		// DP総合評価
		GameObject DPratebefore = DPrate.transform.FindChild("Label_DPrate_beforevalue").gameObject;
		GameObject DPrateafter = DPrate.transform.FindChild("Label_DPrate_aftervalue").gameObject;
		if (eBattleType == Constant.eBattleType.DANCE_HALL)
		{
			DPratebefore.GetComponent<UILabel>().text = olduser.GetDancePointRate().ToString();	// リザルト前
			DPrateafter.GetComponent<UILabel>().text = user.GetDancePointRate().ToString();		// リザルト後
		}
		else
		{
			DPratebefore.GetComponent<UILabel>().text = olduser.GetEventDancePointRate().ToString();	// リザルト前
			DPrateafter.GetComponent<UILabel>().text = user.GetEventDancePointRate().ToString();		// リザルト後
		}
	}

	protected override IEnumerator Setup(System.Object[] args = null)
	{
		// パネル作成
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Result_Step", GlobalInterface.UIRootCenter.transform, false));

		// ウィンドウ
       	m_window_Details = prefab.transform.FindChild("Details/window_Details").gameObject;

		// ボタン
		GameObject Buttons = prefab.transform.FindChild("Details/Buttons").gameObject;
		// OK is the only and first entry, at position 0, which is the value eButton.OK passes to
		// IsClick.
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(Buttons.transform.FindChild("Button_OK").gameObject);

		// ボタンリスナー登録
		InitializeClick(buttons);

		// TweenComponent取得
		SetTweener(prefab.GetComponentsInChildren<UITweener>());
		yield break;
	}

   	/// <summary>
   	/// True for a click on OK, or for an Escape press only while the OK button is enabled;
   	/// otherwise false.
   	/// </summary>
   	public bool IsClickOKButton()
	{
		if (IsClick((int)eButton.OK) == true)
		{
			return true;
		}
		else if (IsEnableButton((int)eButton.OK) == true)
		{
			if (Input.GetKeyDown(KeyCode.Escape) == true)
			{
				return true;
			}
		}
		return false;
	}


}
