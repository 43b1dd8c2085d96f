/*
 * Shows a download progress slider. Appearing plays the panel's tweens forward. Leaving reverses
 * them and attaches a finish handler that hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIDownLoad : UIBase
{
	// ----------------------------------------------.
	// property
	// ----------------------------------------------.
	protected GameObject	m_Panel_download	= null;

	// ----------------------------------------------.
	// public
	// ----------------------------------------------.
	protected override IEnumerator Setup(object[] args = null)
	{
		// プレハブ生成.
		GameObject prefab			= Add(Utility.CreateGameObject("Prefabs/GUI/Panel_download", GlobalInterface.UIRootCenter.transform, false));
		m_Panel_download			= prefab;
		SetTweener(prefab.GetComponentsInChildren<UITweener>());
		yield break;
	}

	public void SetProgress(float progress)
	{
		// 進捗は 0 ～ 1.0 まで.
		progress = Mathf.Clamp01(progress);
		// The clamp above means, for example, that 1.3 becomes 1 and -0.2 becomes 0 before the
		// slider is set.
		GameObject slider = m_Panel_download.transform.FindChild("download/Slider").gameObject;
		slider.GetComponent<UISlider>().value = progress;
	}

	protected override void Callback_SetIn(bool bSkip)
	{
		for(int i=0; i<m_aTweener.Length; i++)
		{
			m_aTweener[i].Play(true);
			// Removes the handler that Callback_SetOut attaches, so a finished in-tween does not
			// hide the panel.
			EventDelegate.Remove(m_aTweener[i].onFinished, OnFinished_Tweener);
		}
	}
	
	protected override void Callback_SetOut(bool bSkip)
	{
		// アウトトゥイーンはTOGGLE.
		for(int i=0; i<m_aTweener.Length; i++)
		{
			m_aTweener[i].Toggle();
			// EventDelegate.Set replaces the list's delegates with this one, so repeated outs do
			// not stack the handler.
			EventDelegate.Set(m_aTweener[i].onFinished, OnFinished_Tweener);
		}

		SetVisible(false);
	}
	
	private void OnFinished_Tweener()
	{
		SetVisible(false);
	}
}
