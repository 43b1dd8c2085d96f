/*
 * Shows a rotating banner ad panel on the title screen. Setup keeps only the ads whose start–end
 * window contains the current time, loads the first one into Background1 and registers the banner
 * button. Callback_Run then cycles START → WAIT → SWITCH: it plays Background1's tween, waits for
 * that tween to finish, and counts down five seconds before starting SwitchBackground.
 * SwitchBackground loads the next ad into whichever of the two backgrounds is free, plays the
 * appear and disappear tweens, and advances the index with wraparound, so GetLinkURL follows the
 * ad on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleUIAdmobBanner : UIBase
{
	protected int m_iIndex;
	protected int m_iNextIndex;

	protected GameObject m_Background1;
	protected GameObject m_Background2;
	/// <summary>
	/// The background that receives the next loaded picture; it starts as Background2 because
	/// Background1 holds the first ad.
	/// </summary>
	protected GameObject m_BackgroundNext;

	/// <summary>
	/// Seconds left in SWITCH before the next rotation.
	/// </summary>
	protected float     m_fTime;

	protected eState m_eState;
	public enum eState
	{
		START,
		WAIT,
		SWITCH
	}

	protected List<UserDataStructures.Management.Ad> m_aAdList = new List<UserDataStructures.Management.Ad>();
	
	public enum eButton {
		BANNER,
		
		NUM
	};
	
	protected override IEnumerator Setup(object[] args = null)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_admob_banner", GlobalInterface.UIRootBottom.transform, false));

		//Tween
		UITweener[] tweener = new UITweener[2];
		tweener[0] = prefab.GetComponent<UITweener>();
		tweener[1] = prefab.transform.FindChild("Trans").gameObject.GetComponent<UITweener>();
		SetTweener(tweener);

		//取得
		var OriginalList = UserDataManager.GetManagement().m_aAdList;
		foreach(var admob in OriginalList)
		{
			var Time = UserDataManager.GetEtc().GetTime();
			// Both ends of the window are inclusive.
			if (admob.m_dtStart <= Time && Time <= admob.m_dtEnd)
			{
				m_aAdList.Add(admob);
			}
		}
		
		m_Background1 = prefab.transform.FindChild("Trans/Button_banner/Background1").gameObject;
		m_Background2 = prefab.transform.FindChild("Trans/Button_banner/Background2").gameObject;
		m_BackgroundNext = m_Background2;

		//有効なバナーが一枚でもあればボタンをつける
		if (m_aAdList.Count > 0)
		{
			// Setup waits here until the first picture has loaded before the button is registered.
			yield return StartCoroutine(Utility.LoadPicture(m_aAdList[0].m_strBannerURL, m_Background1));
			
			List<GameObject> buttons = new List<GameObject >();
			buttons.Add(prefab.transform.FindChild("Trans/Button_banner").gameObject);
			InitializeClick(buttons);

			//ローテーション
			m_iNextIndex = Mathf.Min(m_iIndex + 1, m_aAdList.Count - 1);
		}
		
		
		m_eState = eState.START;
		
		yield break;
	}
	
	protected override void Callback_Run()
	{
		switch(m_eState)
		{
		case eState.START:
			m_Background1.GetComponentsInChildren<UITweener>()[0].PlayForward();         
			// Advancing by one moves to the next enum value, here from START to WAIT.
			m_eState += 1;
			break;
			
		case eState.WAIT:
			//演出が終わってなかったら待つ
			if (m_Background1.GetComponentsInChildren<UITweener>()[0].enabled == true)
			{
				break;
			}
			
			//指定時間待つ
			m_fTime = 5.0f;
			
			m_eState += 1;
			break;

		case eState.SWITCH:
			m_fTime -= Time.deltaTime;
			if (m_fTime > 0.0f)
			{
				break;
			}
			
			//ロード
			if (m_iIndex != m_iNextIndex) 
			{
				// With one ad, Setup leaves m_iNextIndex at Min(0 + 1, 0) = 0, equal to m_iIndex,
				// so nothing reloads. With no ads, both stay 0 and the same holds.
				StartCoroutine(SwitchBackground());
			}
			
			// WAIT is re-entered right away, while the load is still running; the load and tweens
			// run on their own coroutine.
			m_eState = eState.WAIT;
			break;
		}
	}

	protected IEnumerator SwitchBackground()
	{
		yield return StartCoroutine(Utility.LoadPicture(m_aAdList[m_iNextIndex].m_strBannerURL, m_BackgroundNext));

		var appear = m_BackgroundNext.GetComponentsInChildren<UITweener>()[0];
		// Resetting to 0 makes the tween replay from the start on every rotation.
		appear.tweenFactor = 0;
		appear.PlayForward();
		// After the swap, m_BackgroundNext names the background that was showing; it gets the
		// disappear tween below and the next load.
		if (m_BackgroundNext == m_Background1)
		{
			m_BackgroundNext = m_Background2;
		}
		else
		{
			m_BackgroundNext = m_Background1;
		}


		m_iIndex = m_iNextIndex;
		m_iNextIndex = m_iIndex + 1;
		// With 3 ads the index runs 0 → 1 → 2, then m_iNextIndex becomes 3, which wraps to 0.
		if (m_iNextIndex >= m_aAdList.Count)
		{
			m_iNextIndex = 0;
		}

		
		var disappear = m_BackgroundNext.GetComponentsInChildren<UITweener>()[1];
		disappear.tweenFactor = 0;
		disappear.PlayForward();


		yield break;
	}

	public string GetLinkURL()
	{
		if (m_aAdList.Count <= 0)
		{
			// Callers get an empty link when no ad is currently valid.
			return string.Empty;
		}
		// m_iIndex changes only after a new picture has loaded, so the link matches the banner
		// being shown.
		return m_aAdList[m_iIndex].m_strLinkURL;
	}
	
	public bool IsClickBannerButton() { return IsClick((int)eButton.BANNER); }
}
