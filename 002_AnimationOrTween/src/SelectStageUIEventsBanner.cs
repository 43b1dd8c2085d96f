/*
 * Shows a rotating top-left banner whose images are loaded from URLs supplied by the weekly event,
 * guerrilla event, Galmetro card event and serial data. Setup gives each source with a non-empty
 * URL an equal weight, lets Utility.RandomChoose pick the first banner, and finds the next one by
 * cycling through the sources. Callback_Run steps a small state machine that cross-fades the two
 * backgrounds through SwitchBackground about every five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectStageUIEventsBanner : UIBase
{
	public enum eBanner
	{
		NULL = -1,
		STAGE_WEEK = 0,
		STAGE_GUERRILLA,
		EVENT_GALMETRO_CARD,
		SERIAL,

		NUM,
	};
	public enum eButton
	{
		BANNER = 0,

		NUM,
	};
	public enum eState
	{
		START = 0,
		WAIT,
		SWITCH,
	};

	protected eState m_eState;
	protected eBanner m_eBanner;
	protected eBanner m_eBannerNext;

	/// <summary>
	/// There is one URL slot per eBanner value. A null slot means that source has no banner, and it
	/// is skipped when cycling.
	/// </summary>
	protected string[] m_astrBannerURL = new string[(int)eBanner.NUM];

	protected GameObject m_Background1;
	protected GameObject m_Background2;
	protected GameObject m_BackgroundNext;
	protected float m_fTime;

    public SelectStageUIEventsBanner() {}

	public eBanner GetBanner()
	{
		return m_eBanner;
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator Setup(object[] args = null)
	{
		// GUI作成.
		GameObject prefab;
		prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_events_banner",GlobalInterface.UIRootTopLeft.transform, false));
		
		m_Background1 = prefab.transform.FindChild("Trans/Button_banner/Background1").gameObject;
		m_Background2 = prefab.transform.FindChild("Trans/Button_banner/Background2").gameObject;

		// 反映開始.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());
		
		// バナーの決定
		float[] probs = new float[(int)eBanner.NUM];

		UserDataStructures.StageWeek stage_week = SelectStageGlobalInterface.StageWeek;
		if(stage_week != null){
			const float PROB = 25.0f/*[%]*/;
			if( stage_week.m_strBannerURL != string.Empty ){
				probs[(int)eBanner.STAGE_WEEK] = PROB;
				m_astrBannerURL[(int)eBanner.STAGE_WEEK] = stage_week.m_strBannerURL;
			}
		}
		UserDataStructures.StageGuerrilla stage_guerrilla = SelectStageGlobalInterface.StageGuerrilla;
		if(stage_guerrilla != null){
			const float PROB = 25.0f/*[%]*/;
			if( stage_guerrilla.m_strBannerURL != string.Empty ){
				probs[(int)eBanner.STAGE_GUERRILLA] = PROB;
				m_astrBannerURL[(int)eBanner.STAGE_GUERRILLA] = stage_guerrilla.m_strBannerURL;
			}
		}
		UserDataStructures.GalmetroCard.EventInfo galmetro_card = UserDataManager.GetGalmetroCard().GetEvent();
		if(galmetro_card != null){
			const float PROB = 25.0f/*[%]*/;
			// The card banner also requires coin use to be enabled in the management data.
			if( galmetro_card.m_strBannerURL != string.Empty && UserDataManager.GetManagement().m_GalmetroCard.m_bCoinEnable){
				probs[(int)eBanner.EVENT_GALMETRO_CARD] = PROB;
				m_astrBannerURL[(int)eBanner.EVENT_GALMETRO_CARD] = galmetro_card.m_strBannerURL;
			}
		}
		UserDataStructures.Present.Serial serial = UserDataManager.GetManagement().GetSerial();
		if(serial != null){
			const float PROB = 25.0f/*[%]*/;
			if( serial.m_strBannerURL != string.Empty ){
				probs[(int)eBanner.SERIAL] = PROB;
				m_astrBannerURL[(int)eBanner.SERIAL] = serial.m_strBannerURL;
			}
		}

		int index = Utility.RandomChoose(probs);

		// With no URL at the chosen index, nothing is loaded and no click target is registered.
		if( m_astrBannerURL[index] != null ){
			// バナー読み込み
			yield return StartCoroutine(Utility.LoadPicture(m_astrBannerURL[index], m_Background1));

			List<GameObject> buttons = new List<GameObject>();
			buttons.Add(prefab.transform.FindChild("Trans/Button_banner").gameObject);

			InitializeClick(buttons);
		}

		m_eBanner = (eBanner)index;
		m_eBannerNext = m_eBanner;
		// Steps forward from the current banner until it finds a slot with a URL, wrapping from
		// SERIAL back to STAGE_WEEK. Starting from SERIAL with only STAGE_WEEK and SERIAL set, it
		// stops at STAGE_WEEK. If the current banner is the only one, four steps bring it back to
		// itself and no switch ever happens.
		for( int i = 0; i < m_astrBannerURL.Length; ++i ){
			++m_eBannerNext;
			if( m_eBannerNext == eBanner.NUM ){
				m_eBannerNext = eBanner.STAGE_WEEK;
			}
			if( m_astrBannerURL[(int)m_eBannerNext] != null ){
				break;
			}
		}
		m_BackgroundNext = m_Background2;

		m_eState = eState.START;

		yield break;
	}

	protected override void Callback_Run()
	{
		switch(m_eState){
		// The first picture fades in through the first tweener under Background1.
		case eState.START:
			m_Background1.GetComponentsInChildren<UITweener>()[0].PlayForward();
			m_eState = (eState)((int)m_eState+1);
			break;
			
		case eState.WAIT:
			m_fTime = 5.0f;
			m_eState = (eState)((int)m_eState+1);
			break;
			
		// When the five seconds run out, the state goes back to WAIT, which restarts the timer. A
		// switch therefore starts about every five seconds while a different banner is available.
		case eState.SWITCH:
			m_fTime -= Time.deltaTime;
			if( m_fTime > 0 ){
				break;
			}
			if( m_eBanner != m_eBannerNext ){
				StartCoroutine(SwitchBackground());
			}
			m_eState = eState.WAIT;
			break;
		}
	}

	protected IEnumerator SwitchBackground()
	{
		//次のバナーへ切り替え
		yield return StartCoroutine(Utility.LoadPicture(m_astrBannerURL[(int)m_eBannerNext], m_BackgroundNext));
		// Each background's first tweener fades it in and its second fades it out. Both are reset
		// to zero so they replay from the start.
		UITweener appear = m_BackgroundNext.GetComponentsInChildren<UITweener>()[0];
		appear.tweenFactor = 0;
		appear.PlayForward();
		m_eBanner = m_eBannerNext;

		//次のバナーパステルを用意
		if( m_BackgroundNext == m_Background1 ){
			m_BackgroundNext = m_Background2;
		}else{
			m_BackgroundNext = m_Background1;
		}
		for( int i = 0; i < m_astrBannerURL.Length; ++i ){
			++m_eBannerNext;
			if( m_eBannerNext == eBanner.NUM ){
				m_eBannerNext = eBanner.STAGE_WEEK;
			}
			if( m_astrBannerURL[(int)m_eBannerNext] != null ){
				break;
			}
		}

		UITweener disappear = m_BackgroundNext.GetComponentsInChildren<UITweener>()[1];
		disappear.tweenFactor = 0;
		disappear.PlayForward();

		yield break;
	}

	public bool IsClickBannerButton()
	{
		return IsClick((int)eButton.BANNER);
	}
}
