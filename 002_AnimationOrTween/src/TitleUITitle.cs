/*
 * Builds the title screen panel and reports taps and button clicks to its caller. Setup places the
 * panel under the center UI root and makes it NGUI's fallthrough target, so presses not handled by
 * any other widget reach the Tap component added to it. It also hides the corner anchors and the
 * Buttons group, and registers the transfer and cache buttons in eButton order. SetVersion and
 * SetUserID reveal the corner labels, IsTap reports presses only while tapping is enabled, and
 * UnInitialize clears the fallthrough.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleUITitle : UIBase
{
	protected GameObject	m_Panel_Title;
	
	protected GameObject	m_anchor_topright;
	protected GameObject	m_anchor_topleft;

	public class Tap : BaseMonoBehaviour
	{
		/// <summary>
		/// Once set, this flag stays true; this class clears it only in IsTap while tapping is
		/// disabled.
		/// </summary>
		public bool m_bIsTap = false;

		/// <summary>
		/// NGUI calls this on both press and release, and both set the flag because pressed is
		/// ignored.
		/// </summary>
		private void OnPress(bool pressed)
		{
			m_bIsTap = true;
		}
	}
	protected Tap m_Tap;

	protected bool m_bTaptoStartFinished;
	public bool IsTaptoStartFinished() { return m_bTaptoStartFinished; }
	
	protected bool m_bEnableTap;
	public void SetEnableTap(bool b) { m_bEnableTap = b; }
	
	public bool IsTap()
	{
		if (m_bEnableTap == false)
		{
			// Presses made while disabled are thrown away, so they are not reported after tapping
			// is enabled.
			m_Tap.m_bIsTap = false;
			return false;
		}
		
		return m_Tap.m_bIsTap;
	} 
	
	protected override IEnumerator Setup(object[] args = null)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Title", GlobalInterface.UIRootCenter.transform, false));
		UICamera.fallThrough = prefab;

		m_anchor_topright = prefab.transform.FindChild("anchor_topright").gameObject;
		m_anchor_topleft  = prefab.transform.FindChild("anchor_topleft").gameObject;

		m_Tap = prefab.AddComponent<Tap>();

		m_Panel_Title     = prefab;
		NGUITools.SetActive(m_anchor_topright, false);
		NGUITools.SetActive(m_anchor_topleft, false);
		
		//Tween
		SetTweener(prefab.GetComponentsInChildren<UITweener>());
		
		prefab.transform.FindChild("BG").GetComponent<BoxCollider>().enabled = false;
		
		NGUITools.SetActive(prefab.transform.FindChild("Buttons").gameObject , false);

		var TaptoStart = prefab.transform.FindChild("TaptoStart").gameObject;
		// Set replaces any existing handlers, so the finished flag comes only from this scale
		// tween.
		EventDelegate.Set(TaptoStart.GetComponent<TweenScale>().onFinished, OnFinished_TaptoStart);
		
		List<GameObject> buttons = new List<GameObject >();
		buttons.Add(prefab.transform.FindChild("Button_transfer").gameObject);
		buttons.Add(prefab.transform.FindChild("Button_cache").gameObject);
		// The list order must match eButton: index 0 is TRANSFER and index 1 is CACHE.
		InitializeClick(buttons);
		
		yield break;
	}

	public void SetVersion(string version)
	{
		NGUITools.SetActive(m_anchor_topright, true);

		var go = m_anchor_topright.transform.FindChild("ApplicationVersion").gameObject;
		go.GetComponent<UILabel>().text = "Version:" + version;
	}

	public void SetUserID(string id)
	{
		NGUITools.SetActive(m_anchor_topleft, true);
		
		var go = m_anchor_topleft.transform.FindChild("identification").gameObject;
		go.GetComponent<UILabel>().text = "ID:" + id;
	}

	private void OnFinished_TaptoStart()
	{
		m_bTaptoStartFinished = true;
	}

	protected override void UnInitialize()
	{
		base.UnInitialize();
		// Stops sending unhandled events to this panel's object.
		UICamera.fallThrough = null;
	}
	
	public enum eButton {
		TRANSFER,
		CACHE,

		NUM
	};

	public bool IsClickTransferButton() { return IsClick((int)eButton.TRANSFER); }
	public bool IsClickCacheButton()    { return IsClick((int)eButton.CACHE); }


}
