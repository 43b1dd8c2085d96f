/*
 * Lets the player adjust BGM volume, SE volume, a button timing offset and a push on/off choice,
 * writing each change into the option data and saving it at once. Setup builds the panel, reads
 * the options, sets each slider and toggle from them, then attaches the slider handlers and
 * registers the two toggle buttons for clicks. Each slider handler copies the slider value into
 * m_Option, applies it to the sound or timing system and saves; the click callback does the same
 * for the push flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//----------------------------------------
// システムスペック用UI.
//----------------------------------------
public class SystemUISetting : UIBase
{
	public enum eButton
	{
		BUTTON_PUSH_ON,
		BUTTON_PUSH_OFF,
	}
	
	private UserDataStructures.Option	m_Option;
	private GameObject	m_BGMSlider;		// BGM音量
	private GameObject	m_SESlider;			// SE音量
	private GameObject	m_TimingSlider;	// Timing調整.
	private GameObject	m_TimingLabel;	// Timing調整.
	
	//------------------------------
	//
	//------------------------------
	void OnChangeBGMSlider()
	{
		// Every onChange event saves, so dragging the slider writes the option data many times;
		// the one value drives the BGM, loop BGM and music volume rates alike.
		m_Option.m_fBGMVolume = m_BGMSlider.GetComponent<UISlider>().value;
		
		SingletonMonoBehaviour<SoundManager>.Instance.SetBGMVolumeRate( m_Option.m_fBGMVolume );
		SingletonMonoBehaviour<SoundManager>.Instance.SetLoopBGMVolumeRate( m_Option.m_fBGMVolume );
		SingletonMonoBehaviour<SoundManager>.Instance.SetMusicVolumeRate( m_Option.m_fBGMVolume );
		
		SingletonMonoBehaviour<UserDataManager>.Instance.SaveOptionData();
	}

	//------------------------------
	//
	//------------------------------
	void OnChangeSESlider()
	{
		m_Option.m_fSEVolume = m_SESlider.GetComponent<UISlider>().value;
		
		SingletonMonoBehaviour<SoundManager>.Instance.SetSEVolumeRate( m_Option.m_fSEVolume );
		SingletonMonoBehaviour<SoundManager>.Instance.SetLoopSEVolumeRate( m_Option.m_fSEVolume );
		SingletonMonoBehaviour<SoundManager>.Instance.SetForceSEVolumeRate( m_Option.m_fSEVolume );
		
		SingletonMonoBehaviour<UserDataManager>.Instance.SaveOptionData();
	}
	
	//------------------------------
	//
	//------------------------------
	void OnChangeTimingSlider()
	{
		// The 0 to 1 slider maps to a step from 0 to 10, shifted to an offset from -5 to +5; for
		// example 0.8 gives 8, then 3, which shows as "+3" and sets a correction of 3 × 0.03 =
		// 0.09. Math.Round rounds halves to even, so 0.25 gives 2, not 3.
		int value = (int)System.Math.Round( m_TimingSlider.GetComponent<UISlider>().value * 10 );
		m_Option.m_iButtonTiming = value - 5;
		
		UpdateTimingLabel();
		LevelManager.SetCorrectTime( m_Option.m_iButtonTiming * 0.03f );
		
		SingletonMonoBehaviour<UserDataManager>.Instance.SaveOptionData();
	}
	
	//-------------------------------
	//
	//-------------------------------
	protected override bool Callback_OnClick( int index )
	{
		// Always true; an index outside eButton falls through the switch and changes nothing.
		bool bRet = true;

		switch( (eButton)index )
		{
		case eButton.BUTTON_PUSH_ON:
			m_Option.m_bPush = true;
			SingletonMonoBehaviour<UserDataManager>.Instance.SaveOptionData();
			// The flag is saved before it is passed to SDKManager, and both choices play the same
			// sound.
			SingletonMonoBehaviour<SDKManager>.Instance.SetGrowthPushEnable( m_Option.m_bPush );
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se050" );
			break;
		case eButton.BUTTON_PUSH_OFF:
			m_Option.m_bPush = false;
			SingletonMonoBehaviour<UserDataManager>.Instance.SaveOptionData();
			SingletonMonoBehaviour<SDKManager>.Instance.SetGrowthPushEnable( m_Option.m_bPush );
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se050" );
			break;
		}

		return	bRet;
	}
	
	//------------------------------
	//
	//------------------------------
	void UpdateTimingLabel()
	{
		string str = m_Option.m_iButtonTiming.ToString();
		
		// Zero counts as non-negative, so it reads "+0"; negative values keep the minus sign from
		// ToString.
		if (0 <= m_Option.m_iButtonTiming)
		{
			str = "+" + str;
		}
		
		m_TimingLabel.GetComponent<UILabel>().text = str;
	}
	
	//------------------------------
	//
	//------------------------------
	protected override IEnumerator Setup( object[] args = null )
	{
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_Setting", GlobalInterface.UIRootCenter.transform, false ) );
		GameObject	BG_Info		= prefab.transform.FindChild("BG_Info").gameObject;
		
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );
		
		m_Option	= UserDataManager.GetOption();
		
		// 接続クリック
		List<GameObject> buttons = new List<GameObject>();
		
		GameObject	window1			= BG_Info.transform.FindChild("window1").gameObject;
		GameObject	BGM					= window1.transform.FindChild("BGM").gameObject;
		m_BGMSlider							= BGM.transform.FindChild("Slider").gameObject;
		{
			UISlider slider		= m_BGMSlider.GetComponent<UISlider>();
			slider.value			= m_Option.m_fBGMVolume;
			EventDelegate.Set(slider.onChange, OnChangeBGMSlider);
		}
		GameObject	SE					= window1.transform.FindChild("SE").gameObject;
		m_SESlider							= SE.transform.FindChild("Slider").gameObject;
		{
			UISlider slider		= m_SESlider.GetComponent<UISlider>();
			slider.value			= m_Option.m_fSEVolume;
			EventDelegate.Set(slider.onChange, OnChangeSESlider);
		}
		
		GameObject	window2			= BG_Info.transform.FindChild("window2").gameObject;
		// Kept in eButton order, ON then OFF, since Callback_OnClick casts the click index to
		// eButton.
		buttons.Add( window2.transform.FindChild( "Button_ON" ).gameObject );
		buttons.Add( window2.transform.FindChild( "Button_OFF" ).gameObject );
		
		GameObject Button_ON		= window2.transform.FindChild("Button_ON").gameObject;
		GameObject Button_OFF		= window2.transform.FindChild("Button_OFF").gameObject;
		if( true == m_Option.m_bPush )
		{
			// startsActive picks which toggle is on when the panel first appears, matching the
			// stored push flag.
			Button_ON.GetComponent<UIToggle>().startsActive		= true;
			Button_OFF.GetComponent<UIToggle>().startsActive	= false;
		}
		else
		{
			Button_ON.GetComponent<UIToggle>().startsActive		= false;
			Button_OFF.GetComponent<UIToggle>().startsActive	= true;
		}
		
		GameObject	window3			= BG_Info.transform.FindChild("window3").gameObject;
		m_TimingSlider						= window3.transform.FindChild("Timing/Slider").gameObject;
		m_TimingLabel							= window3.transform.FindChild("Label_value").gameObject;
		{
			UISlider slider		= m_TimingSlider.GetComponent<UISlider>();
			// Inverse of the mapping in OnChangeTimingSlider: an offset of -2 gives 3 / 10 = 0.3.
			// The value is written before OnChangeTimingSlider is attached.
			slider.value			= (m_Option.m_iButtonTiming + 5) / 10f;
			EventDelegate.Set(slider.onChange, OnChangeTimingSlider);
		}
		// Fills the label for the loaded offset, since no slider handler has run yet.
		UpdateTimingLabel();
		
		GameObject	Label					= window3.transform.FindChild("Label").gameObject;
		Label.GetComponent<UILabel>().text	= UIManager.GetDialogMessage( 100001 );
		
		InitializeClick( buttons );
		
		//----.
		yield break;
	}
}
