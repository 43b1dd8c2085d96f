/*
 * Drives the shutter overlay, the three-step countdown and the pause menu. The panel stays visible
 * by default, Awake sets a pause flag on the component, and Setup creates the panel, hides the
 * shutter and the counter, and forces sound effects to play. SetPauseMenuType must then be called
 * to choose one of two pause menus, hide both, and register that menu's two buttons for the click
 * queries. The remaining methods play the shutter animations, start the countdown, and open or
 * close the chosen menu along with its background fade.
 */
#region
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#endregion

public class BattleUIShutter : UIBase
{
	protected class ShutterInfo
	{
		public GameObject	m_shutter;
		public GameObject	m_Count;
	};

	protected class PauseMenuInfo
	{
		public GameObject	m_pause_menu;
		public GameObject	m_BG_fade;
	};
	
	//! ボタン
	public enum eButton
	{
		/// <summary>
		/// These values match the order buttons are added in SetPauseMenuType, with restart first.
		/// MAIN therefore also reports the dance-hall button when that menu is in use.
		/// </summary>
		RESTART		= 0,
		MAIN,
		
		NUM,
	}

	public enum ePauseMenuType
	{
		NORMAL = 0,
		DANCE_HALL,
	}

	protected GameObject		m_Panel_shutter	= null;
	
	protected ShutterInfo		m_Shutter		= new ShutterInfo();
	protected PauseMenuInfo		m_PauseMenu		= new PauseMenuInfo();
	
	//! 常に映す
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	//! 生成
	private void Awake()
	{
		//なぜかここでしないと効かない
		OrIgnoresPauseFlag(BaseMonoBehaviour.PAUSE_NORMAL);
	}

	//! 初期化
	protected override IEnumerator Setup( object[] args = null )
	{
		GameObject	prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_shutter", GlobalInterface.UIRootCenter.transform ) );
		m_Panel_shutter = prefab;

		m_PauseMenu.m_BG_fade			= m_Panel_shutter.transform.FindChild( "dialogs/BG_fade" ).gameObject;
		m_Shutter.m_shutter				= prefab.transform.FindChild( "shutter" ).gameObject;
		m_Shutter.m_Count				= prefab.transform.FindChild( "dialogs/Count" ).gameObject;

		NGUITools.SetActive( m_Shutter.m_shutter, false );
		NGUITools.SetActive( m_Shutter.m_Count, false );

		//常にSEを再生出来るようにする
		SetForceSE( true );

		yield break;
	}

	/// <summary>
	/// This reads the panel created in Setup, so it has to run after Setup. For a type not listed
	/// here, m_pause_menu keeps its earlier value.
	/// </summary>
	public void SetPauseMenuType( ePauseMenuType type )
	{
		List<GameObject>	buttons = new List<GameObject>();

		GameObject pause_menu			= m_Panel_shutter.transform.FindChild( "dialogs/pause_menu" ).gameObject;
		GameObject pause_menu_DanceHall	= m_Panel_shutter.transform.FindChild( "dialogs/pause_menu_dancehall" ).gameObject;

		switch( type )
		{
		case BattleUIShutter.ePauseMenuType.NORMAL:
			buttons.Add( pause_menu.transform.FindChild( "Button_restart" ).gameObject );
			buttons.Add( pause_menu.transform.FindChild( "Button_main" ).gameObject );

			NGUITools.SetActive( pause_menu_DanceHall, false );

			m_PauseMenu.m_pause_menu = pause_menu;
			break;
		case BattleUIShutter.ePauseMenuType.DANCE_HALL:
			buttons.Add( pause_menu_DanceHall.transform.FindChild( "Button_restart" ).gameObject );
			buttons.Add( pause_menu_DanceHall.transform.FindChild( "Button_dancehall" ).gameObject ); 

			NGUITools.SetActive( pause_menu, false );

			m_PauseMenu.m_pause_menu = pause_menu_DanceHall;
			break;
		}

		// The chosen menu also starts hidden and stays that way until OpenPauseMenu.
		NGUITools.SetActive( m_PauseMenu.m_pause_menu, false );

		InitializeClick( buttons );
	}

	public void OpenShutter()
	{
		Utility.ReplayAnimation( m_Shutter.m_shutter, "motion_shutter_open" );
	}
	public void CloseShutter()
	{
		Utility.ReplayAnimation( m_Shutter.m_shutter, "motion_shutter_close" );
		SingletonMonoBehaviour<SoundManager>.Instance.PlayForceSE( "se046", 1.0f );
	}

	public void StartCountDown()
	{
		// カウント音は１秒ずつずれて
		//tween
		Utility.PlayTween( m_Shutter.m_Count.GetComponentsInChildren<UITweener>(), false );
		GameObject	Num1 = m_Shutter.m_Count.transform.FindChild( "1" ).gameObject;
		GameObject	Num2 = m_Shutter.m_Count.transform.FindChild( "2" ).gameObject;
		GameObject	Num3 = m_Shutter.m_Count.transform.FindChild( "3" ).gameObject;
		
		Num1.GetComponent<UISprite>().color	= new Color( 1.0f, 1.0f, 1.0f, 0.0f );
		Num2.GetComponent<UISprite>().color	= new Color( 1.0f, 1.0f, 1.0f, 0.0f );
		Num3.GetComponent<UISprite>().color	= new Color( 1.0f, 1.0f, 1.0f, 0.0f );
		
		EventDelegate.Set( Num1.GetComponent<UITweener>().onFinished, OnFinished_Count );
		EventDelegate.Set( Num2.GetComponent<UITweener>().onFinished, OnFinished_Count );
		EventDelegate.Set( Num3.GetComponent<UITweener>().onFinished, OnFinished_Count );
		
		NGUITools.SetActive( m_Shutter.m_Count, true );
	}

	public void OpenPauseMenu()
	{
		NGUITools.SetActive( m_PauseMenu.m_pause_menu, true );
		// Plays the menu's tween forward. ClosePauseMenu toggles it to run the other way but
		// leaves the background fade on, which SetBGFadeVisible controls separately.
		m_PauseMenu.m_pause_menu.GetComponent<UITweener>().Play( true );
		SetBGFadeVisible(true);
	}
	public void ClosePauseMenu()
	{
		m_PauseMenu.m_pause_menu.GetComponent<UITweener>().Toggle();
	}
	public void SetBGFadeVisible(bool b)
	{
		NGUITools.SetActive(m_PauseMenu.m_BG_fade, b );
	}

	private void OnFinished_Count()
	{
		// Runs once as each digit's tween finishes, giving one tick sound for each of the three
		// numbers.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayForceSE( "se074", 1.0f );
	}

	public bool IsClickRestartButton()		{ return IsClick( (int)eButton.RESTART ); }
	public bool IsClickMainButton()			{ return IsClick( (int)eButton.MAIN ); }
}
