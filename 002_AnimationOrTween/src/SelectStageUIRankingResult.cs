/*
 * Shows the ranking result panel for a dance hall. Setup instantiates the prefab, gathers every
 * tweener in its children, and registers the background and OK button. SetResult is a coroutine
 * that must run after Setup because it reads m_Panel_Ranking_Result. It fills the labels and then
 * loads the hall visual with the loader chosen by hall type. The tween callbacks hide the panel
 * when the outro finishes, and IsClickOKButton reports dismissal by click or, while OK is enabled,
 * by Escape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectStageUIRankingResult : UIBase
{
	/// <summary>
	/// Values are passed as indices to the button helpers, and their order matches the order Setup
	/// adds the buttons.
	/// </summary>
	public enum eButton
	{
		BG_FADE,
		OK,
		NUM
	}

	protected GameObject m_Panel_Ranking_Result = null;

	protected override IEnumerator Setup(object[] args = null)
	{

		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Ranking_Result", GlobalInterface.UIRootCenter.transform));


		m_Panel_Ranking_Result = prefab;




		SetTweener(prefab.GetComponentsInChildren<UITweener>());


		List<GameObject> buttons = new List<GameObject>();

		buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);

		buttons.Add(prefab.transform.FindChild("result/Button_OK").gameObject);


		InitializeClick(buttons);


		yield break;

	}


	/// <summary>
	/// A null result leaves every label as it was.
	/// </summary>
	public IEnumerator SetResult(UserDataStructures.DanceHall.Result result)
	{
		if (result == null)
		{
			yield break;
		}

		GameObject logo = m_Panel_Ranking_Result.transform.FindChild("result/subtitle/logo").gameObject;
		logo.GetComponent<UILabel>().text = UIManager.GetDialogMessage(140);

		GameObject Label = m_Panel_Ranking_Result.transform.FindChild("result/Label").gameObject;

		GameObject Label_dancehall = Label.transform.FindChild("Label_dancehall").gameObject;
		Label_dancehall.GetComponent<UILabel>().text = UIManager.GetDialogMessage(141, new object[] { result.m_strEventName });

		GameObject Label_rate_value = Label.transform.FindChild("Label_rate_value").gameObject;
		Label_rate_value.GetComponent<UILabel>().text = UIManager.GetDialogMessage(142, new object[] { result.m_iRate });

		GameObject Label_nickname_value = Label.transform.FindChild("Label_nickname_value").gameObject;
		ParameterStructures.Message msg = new ParameterStructures.Message();
		// The title text comes from the dance hall message table; if it cannot be initialised, the
		// nickname label is cleared instead.
		if (msg.Initialize(ParameterManager.eTable.DANCE_HALL_MESSAGE, result.m_iTitleTextID) == true)
		{
			Label_nickname_value.GetComponent<UILabel>().text = UIManager.GetDialogMessage(143, new object[] { msg.GetMessage() });
		}
		else
		{
			Label_nickname_value.GetComponent<UILabel>().text = string.Empty;
		}


		GameObject Label_ranking = Label.transform.FindChild("Label_ranking").gameObject;
		Label_ranking.GetComponent<UILabel>().text = UIManager.GetDialogMessage(144, new object[] { result.m_iOrder });

		GameObject Label_present = Label.transform.FindChild("Label_present").gameObject;
		Label_present.GetComponent<UILabel>().text = UIManager.GetDialogMessage(145);

		GameObject pos_dancehall = m_Panel_Ranking_Result.transform.FindChild("result/pos_dancehall").gameObject;

		// Hall types other than NORMAL and EVENT load no visual.
		switch (result.m_eDanceHallType)
		{
		    case Constant.eDanceHallType.NORMAL:

				GameObject NormalDancehall = null;
				// Waits for the load to finish; the callback hands back the created hall, which
				// can be null, in which case the time label is left alone.
				yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadDanceHall((int) result.m_lUniqueID, pos_dancehall.transform, 
					(ret) =>
					{
						NormalDancehall = ret;
					}));

				if (NormalDancehall != null)
				{
					GameObject Label_time = NormalDancehall.transform.FindChild("Size/Label").gameObject;

					// Period shown as month without padding, two-digit day, and 24-hour time.
					Label_time.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1011, new object[] {
								result.m_dtStart.ToString("M/dd H:mm"),
								result.m_dtEnd.ToString("M/dd H:mm")
					});
				}

		        break;
		    case Constant.eDanceHallType.EVENT:

				GameObject EventDancehall = null;
				// Same flow as NORMAL, but uses the event hall loader.
				yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEventDanceHall((int) result.m_lUniqueID, pos_dancehall.transform, 
					(ret) =>
					{
						EventDancehall = ret;
					}));

				if (EventDancehall != null)
				{
					GameObject Label_time = EventDancehall.transform.FindChild("Size/Label").gameObject;

					Label_time.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1011, new object[] {
								result.m_dtStart.ToString("M/dd H:mm"),
								result.m_dtEnd.ToString("M/dd H:mm")
					});
				}

		        break;
		}
	}


	/// <summary>
	/// Plays forward and removes the hide callback so that finishing the intro does not hide the
	/// panel.
	/// </summary>
	protected override void Callback_SetIn(bool bSkip)
	{
		for (int i = 0; i < m_aTweener.Length; i++)
		{
			m_aTweener[i].Play(true);
			EventDelegate.Remove(m_aTweener[i].onFinished, OnFinished_Tweener);
		}
	}

	/// <summary>
	/// Reverses the tweens and hides the panel when they finish.
	/// </summary>
	protected override void Callback_SetOut(bool bSkip)
	{

		for (int i = 0; i < m_aTweener.Length; i++)
		{
			m_aTweener[i].Toggle();
			EventDelegate.Set(m_aTweener[i].onFinished, OnFinished_Tweener);
		}

	}

	void OnFinished_Tweener()
	{
		SetVisible(false);
	}

	/// <summary>
	/// A click on OK or the background counts; Escape counts only while OK is enabled.
	/// </summary>
	public bool IsClickOKButton()
	{
		if (IsClick((int)eButton.OK) || IsClick((int)eButton.BG_FADE))
		{
			return true;
		}

		if (IsEnableButton((int)eButton.OK) == true) 
			if (Input.GetKeyDown(KeyCode.Escape))
				return true;

		return false;

	}


}
