/*
 * Shows the current event hall's name, description and a fixed message in a dialog, with a
 * full-screen fade backdrop as its only button, index 0. Setup reads m_EventDanceHall directly, so
 * an event hall must exist before the dialog opens. The in and out callbacks drive the same
 * tweeners forward or back, and only the out path hooks the finish event that hides the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;


public class DanceHallUIEventDanceHallDialog : UIBase
{
	public enum eButton
	{
		BG_FADE = 0,

		NUM,
	}

	protected GameObject m_Panel_EventDancehall_Dialog;
	
	protected override IEnumerator Setup(params System.Object[] args)
	{
		GameObject Panel_EventDancehall_Dialog = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_EventDancehall_Dialog",
			GlobalInterface.UIRootCenter.transform, false));
		m_Panel_EventDancehall_Dialog = Panel_EventDancehall_Dialog;

		// Data.
		UserDataStructures.DanceHall dataDanceHall = UserDataManager.GetDanceHall();

		GameObject setTerm = Panel_EventDancehall_Dialog.transform.FindChild("setTerm").gameObject;
		GameObject Label01 = setTerm.transform.FindChild("Label01").gameObject;
		GameObject Label = setTerm.transform.FindChild("BG/Label").gameObject;
		GameObject Label02 = setTerm.transform.FindChild("Label02").gameObject;
		Label01.GetComponent<UILabel>().text = dataDanceHall.m_EventDanceHall.m_strEventName;
		Label.GetComponent<UILabel>().text = dataDanceHall.m_EventDanceHall.m_strDescription;
		Label02.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1009);

		// Set up button list.
		List<GameObject> aButton = new List<GameObject>();
		aButton.Add(Panel_EventDancehall_Dialog.transform.FindChild("BG_fade").gameObject);

		InitializeClick(aButton);

		// Tween.
		SetTweener(Panel_EventDancehall_Dialog.GetComponentsInChildren<UITweener>());

		yield break;

	}

	/// <summary>
	/// Removing the finish handler stops the forward play from hiding the dialog when it is shown
	/// again after a hide.
	/// </summary>
	protected override void Callback_SetIn(bool bSkip)
	{
		for(int i=0; i<m_aTweener.Length; i++)
		{
			m_aTweener[i].Play(true);
			EventDelegate.Remove(m_aTweener[i].onFinished, OnFinished_Tweener);
		}
	}

	/// <summary>
	/// Toggle reverses each tweener, and EventDelegate.Set replaces its finish list with
	/// OnFinished_Tweener, so each tweener calls SetVisible(false) when it finishes.
	/// </summary>
	protected override void Callback_SetOut(bool bSkip)
	{
		for(int i=0; i<m_aTweener.Length; i++)
		{
			m_aTweener[i].Toggle();
			EventDelegate.Set(m_aTweener[i].onFinished, OnFinished_Tweener);
		}
	}

	void OnFinished_Tweener()
	{
		SetVisible(false);
	}

	public bool IsClickOKButton()	{ return IsClick((int)eButton.BG_FADE); }
}
