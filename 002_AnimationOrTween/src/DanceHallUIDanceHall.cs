/*
 * Builds the dance hall hub screen. It instantiates the panel, loads a normal and an event hall
 * model into their slots, fills labels from the user and dance hall data, then registers the
 * clickable objects and disables the ones the data cannot support. Setup is a coroutine because
 * each hall model loads asynchronously, and the load callback writes its result into a local that
 * later steps read. The order in which buttons are added to the list sets their click indices,
 * which the eButton values and the IsClick wrappers read back. After setup, Callback_Run keeps a
 * badge in step with the popup count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using System;

public class DanceHallUIDanceHall : UIBase
{
	/// <summary>
	/// Each value is the position of a button in the list passed to InitializeClick, so members and
	/// Add calls must be reordered together; NUM is the count, 7.
	/// </summary>
	public enum eButton
	{
		NORMAL_RANKING = 0,
		NORMAL_RANKING_PAY,
		EVENT_RANKING,
		EVENT_RANKING_PAY,
		DP_GASYA,
		NORMAL_ENTER,
		EVENT_ENTER,

		NUM,
	}

	private GameObject m_Panel_DanceHall;
	/// <summary>
	/// The popup count last written to the badge. It starts at 0, and Callback_Run compares against
	/// it so the badge is only rewritten when the count changes.
	/// </summary>
	int m_iPopupCount;

	protected override IEnumerator Setup(params System.Object[] args)
	{
		GameObject Panel_DanceHall = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_DanceHall",
			GlobalInterface.UIRootCenter.transform, false));
		m_Panel_DanceHall = Panel_DanceHall;

		List<GameObject> aButton = new List<GameObject>();
		
		// These five Adds fill indices 0 to 4: normal ranking, normal ranking pay, event ranking,
		// event ranking pay, then the DP gasya button under Buttons/03.
		GameObject Buttons = Panel_DanceHall.transform.FindChild("Buttons").gameObject;
		aButton.Add(Buttons.transform.FindChild("01/Buttons/02/Button").gameObject);
		aButton.Add(Buttons.transform.FindChild("01/Buttons/03/Button").gameObject);
		aButton.Add(Buttons.transform.FindChild("02/Buttons/02/Button").gameObject);
		aButton.Add(Buttons.transform.FindChild("02/Buttons/03/Button").gameObject);
		aButton.Add(Buttons.transform.FindChild("03/Button").gameObject);

		// Data.
		UserDataStructures.User user = UserDataManager.GetUser();
		UserDataStructures.DanceHall dancehall = UserDataManager.GetDanceHall();

		// Mold.
		GameObject pos_normaldancehall = Panel_DanceHall.transform.FindChild("Buttons/01/pos_normaldancehall").gameObject;

		// GameObject.
		GameObject NormalDancehall = null;
		// With no normal hall, model 0 is loaded and the object itself becomes index 5, the normal
		// enter button. The ticket cost and the step and title panel are hidden, since there is no
		// data to show.
		if(dancehall.m_NormalDanceHall == null)
		{
			// The lambda runs inside the loader, so NormalDancehall is only set once this yield
			// returns; reading it before then would see null.
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadDanceHall(0,
				pos_normaldancehall.transform,
				(ret) => { NormalDancehall = ret; }));
			aButton.Add(NormalDancehall);
			NGUITools.SetActive(pos_normaldancehall.transform.FindChild("ticket").gameObject, false);
			NGUITools.SetActive(Buttons.transform.FindChild("01/Buttons/01").gameObject, false);
		}
		else
		{
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadDanceHall((int)dancehall.m_NormalDanceHall.m_lUniqueID,
				pos_normaldancehall.transform,
				(ret) => { NormalDancehall = ret; }));

			// If the load yields null, nothing is added here, so the enter button and all the
			// labels below are skipped together.
			if (NormalDancehall != null) {
				// Here index 5 is the Button_Enter child of the loaded model, not the model root.
				aButton.Add(NormalDancehall.transform.FindChild("Size/Button_Enter").gameObject);
				GameObject Label =
					NormalDancehall.transform.FindChild("Size/Label").gameObject;
				// Message 1011 is filled with the start and end times in M/dd H:mm form: month
				// unpadded, day two digits, 24-hour hour unpadded, minutes two digits.
				Label.GetComponent<UILabel>().text =
					UIManager.GetDialogMessage(
						1011,
						dancehall.m_NormalDanceHall.m_dtStart.ToString("M/dd H:mm"),
						dancehall.m_NormalDanceHall.m_dtEnd.ToString("M/dd H:mm"));

				GameObject Label_step_value = 
					Buttons.transform.FindChild("01/Buttons/01/Label_step_value").gameObject;
				Label_step_value.GetComponent<UILabel>().text = 
					user.m_iDanceHallStep.ToString();

				GameObject Label_nickname = 
					Buttons.transform.FindChild("01/Buttons/01/Label_nickname").gameObject;
				Label_nickname.GetComponent<UILabel>().text = 
					user.GetDanceHallTitle();

				GameObject Label_value = 
					pos_normaldancehall.transform.FindChild("ticket/Label_value").gameObject;
				Label_value.GetComponent<UILabel>().text =
					dancehall.m_iNormalConsumeTicket.ToString();

				GameObject Label2 = Buttons.transform.FindChild("01/Buttons/02/Button/Label2").gameObject;
				Label2.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1003);
			}
		}

		GameObject pos_eventdancehall = Panel_DanceHall.transform.FindChild("Buttons/02/pos_eventdancehall").gameObject;
		GameObject EventDancehall = null;
		// Mirrors the normal branch for the event hall; whatever is added in this block becomes
		// index 6, EVENT_ENTER.
		if(dancehall.m_EventDanceHall == null)
		{
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEventDanceHall(0,
				pos_eventdancehall.transform,
				(ret) => { EventDancehall = ret; }));
			aButton.Add(EventDancehall);
			NGUITools.SetActive(pos_eventdancehall.transform.FindChild("ticket").gameObject, false);
			NGUITools.SetActive(Buttons.transform.FindChild("02/Buttons/01").gameObject, false);
		}
		else
		{
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEventDanceHall((int)dancehall.m_EventDanceHall.m_lUniqueID,
				pos_eventdancehall.transform,
				(ret) => { EventDancehall = ret; }));

			if (EventDancehall != null) {
				aButton.Add(EventDancehall.transform.FindChild("Size/Button_Enter").gameObject);
				GameObject Label =
					EventDancehall.transform.FindChild("Size/Label").gameObject;
				Label.GetComponent<UILabel>().text =
					UIManager.GetDialogMessage(
						1011,
						dancehall.m_EventDanceHall.m_dtStart.ToString("M/dd H:mm"),
						dancehall.m_EventDanceHall.m_dtEnd.ToString("M/dd H:mm"));

				GameObject Label_step_value = 
					Buttons.transform.FindChild("02/Buttons/01/Label_step_value").gameObject;
				Label_step_value.GetComponent<UILabel>().text = 
					user.m_iEventDanceHallStep.ToString();

				GameObject Label_nickname = 
					Buttons.transform.FindChild("02/Buttons/01/Label_nickname").gameObject;
				Label_nickname.GetComponent<UILabel>().text = 
					user.GetEventDanceHallTitle();

				GameObject Label_value = 
					pos_eventdancehall.transform.FindChild("ticket/Label_value").gameObject;
				Label_value.GetComponent<UILabel>().text =
					dancehall.m_iEventConsumeTicket.ToString();
				
				GameObject Label2 = Buttons.transform.FindChild("02/Buttons/02/Button/Label2").gameObject;
				Label2.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1004);
			}
		}

		// Label_Value.
		{
			GameObject Label_value = Buttons.transform.FindChild("03/Button/Label_value").gameObject;
			
			// DP gasya data may be absent; the cost label is then empty, and its button is
			// disabled further down.
			UserDataStructures.DanceHall.DPgasyaInfo info = dancehall.m_DPgasya;
			Label_value.GetComponent<UILabel>().text =
				(info == null) ? string.Empty : info.m_iConsumeDancePoint.ToString();
		}

		// Initialize.
		InitializeClick(aButton);

		// These run after InitializeClick has registered the list. Without a hall, both of its
		// ranking buttons are disabled. An enter button is disabled only when its cost is above
		// the held tickets: a cost of 3 with 3 tickets stays enabled, and with 2 it is disabled.
		// Both enter checks compare against the same m_iDanceHallTicket.
		if(dancehall.m_NormalDanceHall == null) { SetEnableButton((int)eButton.NORMAL_RANKING     , false); SetEnableButton((int)eButton.NORMAL_RANKING_PAY, false); }
		if(dancehall.m_EventDanceHall  == null) { SetEnableButton((int)eButton.EVENT_RANKING      , false); SetEnableButton((int)eButton.EVENT_RANKING_PAY , false); }
		if(dancehall.m_DPgasya         == null) { SetEnableButton((int)eButton.DP_GASYA           , false); }
		if(dancehall.m_iNormalConsumeTicket > user.m_iDanceHallTicket) { SetEnableButton((int)eButton.NORMAL_ENTER, false); }
		if(dancehall.m_iEventConsumeTicket  > user.m_iDanceHallTicket) { SetEnableButton((int)eButton.EVENT_ENTER , false); }

		// Collects every UITweener under the panel, nested ones included, and passes them to
		// SetTweener.
		SetTweener(Panel_DanceHall.GetComponentsInChildren<UITweener>());

		yield break;
	}

	/// <summary>
	/// Polls the dance hall popup count each run. The badge under Buttons/03, the DP gasya button,
	/// is hidden at zero or below and otherwise shows the count.
	/// </summary>
	protected override void Callback_Run()
	{
		UserDataStructures.DanceHall dataDanceHall = UserDataManager.GetDanceHall();
		int iPopupCount = dataDanceHall.GetPopupCount();
		if(m_iPopupCount != iPopupCount)
		{
			GameObject Button_Ranking = m_Panel_DanceHall.transform.FindChild("Buttons/03/Button/popup").gameObject;

			if(iPopupCount <= 0)
			{
				NGUITools.SetActive(Button_Ranking, false);
			}
			else
			{
				GameObject Label_value = Button_Ranking.transform.FindChild("Label_value").gameObject;
				Label_value.GetComponent<UILabel>().text = iPopupCount.ToString();
				NGUITools.SetActive(Button_Ranking, true);
			}

			m_iPopupCount = iPopupCount;
		}
	}

	/// <summary>
	/// Each wrapper casts an eButton value to the list index it was registered at.
	/// </summary>
	public bool IsClickNormalRankingButton()	{ return IsClick((int)eButton.NORMAL_RANKING); }
	public bool IsClickNormalRankingPayButton()	{ return IsClick((int)eButton.NORMAL_RANKING_PAY); }
	public bool IsClickEventRankingButton()	{ return IsClick((int)eButton.EVENT_RANKING); }
	public bool IsClickEventRankingPayButton()	{ return IsClick((int)eButton.EVENT_RANKING_PAY); }
	public bool IsClickDPgasyaButton()	{ return IsClick((int)eButton.DP_GASYA); }
	public bool IsClickNormalEnterButton()	{ return IsClick((int)eButton.NORMAL_ENTER); }
	public bool IsClickEventEnterButton()	{ return IsClick((int)eButton.EVENT_ENTER); }
}
