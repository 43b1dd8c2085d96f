/*
 * Builds the top status bar. It shows the player's name, rank, experience gauge, stamina gauge and
 * recovery timer, and the berry, pirate coin, dance point and ticket counts, plus coin-plus,
 * time-plus and system buttons. Setup fills every label once from UserDataManager.GetUser() and
 * caches each shown value in a field. Callback_Run re-reads the user and rewrites a label only
 * when its cached value differs; rank and the recovery labels' visibility are the exceptions and
 * are reapplied on every call. Callback_Run also enables or disables the two plus buttons
 * according to the current scene and the user's values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UICommonTop : UIBase
{
	// ----------------------------------------------.
	// enum
	// ----------------------------------------------.
	public enum eButton
	{
		COINS_PLUS	= 0,
		TIME_PLUS	= 1,
		SYSTEM		= 2,
		NUM			= 3,
	}
	// ----------------------------------------------.
	// property
	// ----------------------------------------------.
	protected GameObject	m_prefab;
	/// <summary>
	/// Kept as a field so SetVisibleButtonSystem can switch it without searching the hierarchy
	/// again.
	/// </summary>
	protected GameObject	m_Button_System	= null;

	/// <summary>
	/// These fields hold the values currently on screen, so Callback_Run can compare against them
	/// and skip labels that have not changed.
	/// </summary>
	protected string		m_sUserName;

	protected int			m_iExperience;
	protected int			m_iExperienceNext;

	protected int			m_iStamina;
	protected int			m_iStaminaMax;
	/// <summary>
	/// Setup never assigns this, so it starts at 0. The first Callback_Run with a non-zero recovery
	/// time below maximum stamina therefore rewrites the timer label.
	/// </summary>
	protected long			m_lStaminaRecoveryTime;

	protected int			m_iBerry;
	protected int			m_iCoins;

	protected int			m_iDancePoint;

	protected int			m_iDanceHallTicket;
	// ----------------------------------------------.
	// public
	// ----------------------------------------------.
	protected override IEnumerator Setup(object[] args = null)
	{
		// Add returns the created object, and every later FindChild search starts from it.
		m_prefab	= Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Common_top_new", GlobalInterface.UIRootTop.transform, false));
		// システムボタン (管理画面で操作されるので).
		m_Button_System				= m_prefab.transform.FindChild("Anchor_TopRight/System/Button_System").gameObject;

		// This single user object supplies every value shown below.
		UserDataStructures.User	user		= UserDataManager.GetUser();
		// ユーザー名.
		m_sUserName							= user.m_strName;
		GameObject username					= m_prefab.transform.FindChild("Username"				).gameObject;
		GameObject label_username			= username.transform.FindChild("Label_Username"			).gameObject;
		UILabel	uilabel_username			= label_username.GetComponent<UILabel>();
		uilabel_username.text				= m_sUserName;

		// ランク.
		GameObject Rank						= m_prefab.transform.FindChild("Rank"					).gameObject;
		GameObject label_value				= Rank.transform.FindChild("Label_value"				).gameObject;
		UILabel	uilabel_value				= label_value.GetComponent<UILabel>();
		int	iRank							= user.GetRank();
		uilabel_value.text					= iRank.ToString();

		// 経験値.
		m_iExperience						= user.GetExperience();
		m_iExperienceNext					= user.GetExperienceNext();
		// The rank table entry gives the experience at which the current rank begins; that value
		// is the gauge's zero point.
		ParameterStructures.Rank rank		= new ParameterStructures.Rank();
		rank.InitializeFromRank(iRank);
		int	iExperienceStart				= rank.experience_point;
		GameObject Exp						= m_prefab.transform.FindChild("Exp"					).gameObject;
		GameObject Label_value_exp			= Exp.transform.FindChild("Label_value"					).gameObject;
		GameObject Exp_Gauge				= m_prefab.transform.FindChild("Exp_Gauge"				).gameObject;
		GameObject Gauge					= Exp_Gauge.transform.FindChild("Gauge"					).gameObject;
		UILabel	uilabel_value_exp			= Label_value_exp.GetComponent<UILabel>();
		UISlider uislider					= Gauge.GetComponent<UISlider>();
		// Example: with a rank start of 100, experience 150 and next 200, the label shows 50
		// remaining and the gauge is (150-100)/(200-100) = 0.5. A next value of 0 or less is shown
		// as 0 remaining with a full gauge.
		if(m_iExperienceNext > 0)
		{
			uilabel_value_exp.text			= (m_iExperienceNext - m_iExperience).ToString();
			uislider.value					= ((float)(m_iExperience - iExperienceStart)) / (float)(m_iExperienceNext - iExperienceStart);
		}
		else
		{
			uilabel_value_exp.text			= "0";
			uislider.value					= 1.0f;
		}

		// スタミナ.
		m_iStamina							= user.m_iStamina;
		m_iStaminaMax						= user.m_iStaminaMax;
		// 時間回復表示.
		GameObject	Stamina					= m_prefab.transform.FindChild("Stamina"				).gameObject;
		GameObject	Gauge2					= Stamina.transform.FindChild("Gauge"					).gameObject;
		GameObject	staminaTime				= m_prefab.transform.FindChild("Time"					).gameObject;
		GameObject	Label_value_stamina		= staminaTime.transform.FindChild("Label_value"			).gameObject;

		UILabel		uilabel_value_stamina	= Label_value_stamina.GetComponent<UILabel>();
		// Example: stamina 30 of 50 shows "30/50" and a gauge of 0.6.
		uilabel_value_stamina.text			= user.m_iStamina.ToString() + "/" + user.m_iStaminaMax.ToString();

		UISlider	uislider2				= Gauge2.GetComponent<UISlider>();
		uislider2.value						= ((float)user.m_iStamina) / ((float)user.m_iStaminaMax);
		
		// 回復までの時間.
		GameObject time						= m_prefab.transform.FindChild("Time"					).gameObject;
		GameObject recovery					= time.transform.FindChild("recovery"					).gameObject;
		GameObject Label					= recovery.transform.FindChild("Label"					).gameObject;
		GameObject Label_Time				= recovery.transform.FindChild("Label_Time"				).gameObject;
		GameObject Label_Max				= recovery.transform.FindChild("Label_MAX"				).gameObject;
		// At full stamina the MAX label replaces the caption and timer. Otherwise the timer shows
		// the recovery time formatted by GetTimeString.
		if(user.m_iStamina == user.m_iStaminaMax)
		{
			NGUITools.SetActive(Label	, false);
			NGUITools.SetActive(Label_Max, true);
			NGUITools.SetActive(Label_Time, false);
		}
		else
		{
			NGUITools.SetActive(Label, true);
			NGUITools.SetActive(Label_Max, false);
			NGUITools.SetActive(Label_Time, true);

			long lStaminaRecoveryTime		= user.m_lStaminaRecoveryTime;
			UILabel	uilabel_time			= Label_Time.GetComponent<UILabel>();
			uilabel_time.text				= GetTimeString(lStaminaRecoveryTime);
		}

		// 仲間ベリー.
		m_iBerry							= user.m_iBerry;
		GameObject Berry					= m_prefab.transform.FindChild("Berry"					).gameObject; 
		GameObject label_berry				= Berry.transform.FindChild("Label_berry"				).gameObject;
		UILabel	uilabel_berry				= label_berry.GetComponent<UILabel>();
		uilabel_berry.text					= m_iBerry.ToString();

		// 海賊コイン.
		m_iCoins							= user.m_iPirateCoin;
		GameObject Coins					= m_prefab.transform.FindChild("Coins"					).gameObject;
		GameObject label_num				= Coins.transform.FindChild("Label_num"					).gameObject;

		UILabel	uilabel_num					= label_num.GetComponent<UILabel>();
		uilabel_num.text					= m_iCoins.ToString();

		// DP.
		m_iDancePoint						= user.m_iDancePoint;
		GameObject DP						= m_prefab.transform.FindChild("DP"						).gameObject;
		GameObject label_value_dp			= DP.transform.FindChild("Label_value"					).gameObject;

		UILabel uilabel_value_dp			= label_value_dp.GetComponent<UILabel>();
		uilabel_value_dp.text				= m_iDancePoint.ToString();

		// ダンスパス.
		m_iDanceHallTicket					= user.m_iDanceHallTicket;
		GameObject Ticket					= m_prefab.transform.FindChild("Ticket"					).gameObject;
		label_num							= Ticket.transform.FindChild("Label_num"				).gameObject;

		uilabel_num							= label_num.GetComponent<UILabel>();
		uilabel_num.text					= m_iDanceHallTicket.ToString();


		// 各コンポーネント関係.
		List<GameObject>	buttons			= new List<GameObject>();
		// Registration order gives the ids in eButton: coin plus is 0, time plus is 1 and system
		// is 2.
		buttons.Add(m_prefab.transform.FindChild("Coins/Button_plus").gameObject);
		buttons.Add(m_prefab.transform.FindChild("Time/Button_plus").gameObject);
		buttons.Add(m_Button_System);
		InitializeClick(buttons);
		yield break;
	}

	/// <summary>
	/// Compares each cached value with the current user data and rewrites the matching labels only
	/// where something changed. It also recomputes the enabled state of the two plus buttons on
	/// every call.
	/// </summary>
	protected override void Callback_Run()
	{
		UserDataStructures.User	user						= UserDataManager.GetUser();

		// ユーザー名.
		if(m_sUserName != user.m_strName)
		{
			m_sUserName							= user.m_strName;
			GameObject username					= m_prefab.transform.FindChild("Username"				).gameObject;
			GameObject label_username			= username.transform.FindChild("Label_Username"			).gameObject;
			UILabel	uilabel_username			= label_username.GetComponent<UILabel>();
			uilabel_username.text				= m_sUserName;
		}

		// ランク.
		GameObject Rank							= m_prefab.transform.FindChild("Rank"					).gameObject;
		GameObject label_value					= Rank.transform.FindChild("Label_value"				).gameObject;
		UILabel	uilabel_value					= label_value.GetComponent<UILabel>();
		int rank								= user.GetRank();
		uilabel_value.text						= rank.ToString();

		// 経験値.
		if(m_iExperience != user.GetExperience() || m_iExperienceNext != user.GetExperienceNext())
		{
			m_iExperience						= user.GetExperience();
			m_iExperienceNext					= user.GetExperienceNext();
			ParameterStructures.Rank prank		= new ParameterStructures.Rank();
			prank.InitializeFromRank(user.GetRank());
			int	iExperienceStart				= prank.experience_point;
			GameObject Exp						= m_prefab.transform.FindChild("Exp"					).gameObject;
			GameObject Label_value_exp			= Exp.transform.FindChild("Label_value"					).gameObject;
			GameObject Exp_Gauge				= m_prefab.transform.FindChild("Exp_Gauge"				).gameObject;
			GameObject Gauge_exp				= Exp_Gauge.transform.FindChild("Gauge"					).gameObject;

			if(m_iExperienceNext > 0)
			{
				UILabel	uilabel_value_exp		= Label_value_exp.GetComponent<UILabel>();
				int _exp						= m_iExperienceNext - m_iExperience;
				uilabel_value_exp.text			= _exp.ToString();

				UISlider	uislider_exp		= Gauge_exp.GetComponent<UISlider>();
				uislider_exp.value				= ((float)(m_iExperience - iExperienceStart)) / (float)(m_iExperienceNext - iExperienceStart);
			}
			else
			{
				UILabel	uilabel_value_exp		= Label_value_exp.GetComponent<UILabel>();
				uilabel_value_exp.text			= "0";

				UISlider	uislider_exp		= Gauge_exp.GetComponent<UISlider>();
				uislider_exp.value				= 1.0f;
			}
		}

		// 時間回復スタミナ.
		if(m_iStamina != user.m_iStamina || m_iStaminaMax != user.m_iStaminaMax)
		{
			m_iStamina							= user.m_iStamina;
			m_iStaminaMax						= user.m_iStaminaMax;
			GameObject	Stamina					= m_prefab.transform.FindChild("Stamina"				).gameObject;
			GameObject	Gauge_staminaTime		= Stamina.transform.FindChild("Gauge"					).gameObject;
			GameObject	staminaTime				= m_prefab.transform.FindChild("Time"					).gameObject;
			GameObject	Label_value_stamina		= staminaTime.transform.FindChild("Label_value"			).gameObject;

			UILabel	uilabel_value_stamina		= Label_value_stamina.GetComponent<UILabel>();
			uilabel_value_stamina.text			= user.m_iStamina.ToString() + "/" + user.m_iStaminaMax.ToString();

			UISlider	uislider_stamina		= Gauge_staminaTime.GetComponent<UISlider>();
			uislider_stamina.value				= ((float)(user.m_iStamina)) / ((float)user.m_iStaminaMax);
		}

		// Button 1 is time plus. It is enabled only in the stage select scene while stamina is
		// below its maximum, and disabled in every other case.
		switch(SceneManager.Instance.CurrentScene)
		{
		case SceneManager.eScene.SelectStage:
			{
				if(user.m_iStamina < user.m_iStaminaMax)
				{
					this.SetEnableButton(1, true);
				}
				else
				{
					this.SetEnableButton(1, false);
				}
			}
			break;
		default:
			{
				this.SetEnableButton(1, false);
			}
			break;
		}
		
		// 回復までの時間.
		GameObject time						= m_prefab.transform.FindChild("Time"					).gameObject;
		GameObject recovery					= time.transform.FindChild("recovery"					).gameObject;
		GameObject Label					= recovery.transform.FindChild("Label"					).gameObject;
		GameObject Label_Time				= recovery.transform.FindChild("Label_Time"				).gameObject;
		GameObject Label_Max				= recovery.transform.FindChild("Label_MAX"				).gameObject;
		// Label visibility is reapplied on every call. The timer text is rewritten only when the
		// recovery time differs from the cached value.
		if(user.m_iStamina == user.m_iStaminaMax)
		{
			NGUITools.SetActive(Label	, false);
			NGUITools.SetActive(Label_Max, true);
			NGUITools.SetActive(Label_Time, false);
		}
		else
		{
			NGUITools.SetActive(Label, true);
			NGUITools.SetActive(Label_Max, false);
			NGUITools.SetActive(Label_Time, true);

			long lStaminaRecoveryTime		= user.m_lStaminaRecoveryTime;
			if(m_lStaminaRecoveryTime != lStaminaRecoveryTime)
			{
				m_lStaminaRecoveryTime		= lStaminaRecoveryTime;

				// スタミナ回復時間.
				UILabel	uilabel_time		= Label_Time.GetComponent<UILabel>();
				uilabel_time.text			= GetTimeString(lStaminaRecoveryTime);
			}
		}

		// 仲間ベリー.
		int iBerry							= user.m_iBerry;
		if(m_iBerry != iBerry)
		{
			m_iBerry						= iBerry;
			GameObject Berry				= m_prefab.transform.FindChild("Berry"					).gameObject; 
			GameObject label_berry			= Berry.transform.FindChild("Label_berry"				).gameObject;

			UILabel	uilabel_berry			= label_berry.GetComponent<UILabel>();
			uilabel_berry.text				= m_iBerry.ToString();
		}

		// 海賊コイン.
		int iPirateCoins					= user.m_iPirateCoin;
		if(m_iCoins != iPirateCoins)
		{
			m_iCoins						= iPirateCoins;
			GameObject Coins				= m_prefab.transform.FindChild("Coins"					).gameObject;
			GameObject label_num			= Coins.transform.FindChild("Label_num"					).gameObject;

			UILabel	uilabel_num				= label_num.GetComponent<UILabel>();
			uilabel_num.text				= m_iCoins.ToString();
		}

		// Button 0 is coin plus. It is enabled in the stage select, dance hall and card scenes
		// while coins are below Constant.PIRATE_COIN_MAX. It is disabled in other scenes or once
		// the cap is reached.
		switch(SceneManager.Instance.CurrentScene)
		{
		case SceneManager.eScene.SelectStage:
		case SceneManager.eScene.DanceHall:
		case SceneManager.eScene.GalmetroCard:
			{
				if(iPirateCoins < Constant.PIRATE_COIN_MAX)
				{
					this.SetEnableButton(0, true);
				}
				else
				{
					this.SetEnableButton(0, false);
				}
			}
			break;
		default:
			{
				this.SetEnableButton(0, false);
			}
			break;
		}

		// DP.
		int iDancePoint						= user.m_iDancePoint;
		if(m_iDancePoint != iDancePoint)
		{
			m_iDancePoint					= iDancePoint;
			GameObject DP					= m_prefab.transform.FindChild("DP"						).gameObject;
			// Reuses the locals declared in the rank section above.
			label_value			= DP.transform.FindChild("Label_value"					).gameObject;

			uilabel_value			= label_value.GetComponent<UILabel>();
			uilabel_value.text				= m_iDancePoint.ToString();
		}

		// ダンスパス.
		int iDanceHallTicket							= user.m_iDanceHallTicket;
		if(m_iDanceHallTicket != iDanceHallTicket)
		{
			m_iDanceHallTicket							= iDanceHallTicket;
			GameObject Ticket						= m_prefab.transform.FindChild("Ticket"					).gameObject;
			GameObject label_num				= Ticket.transform.FindChild("Label_num"				).gameObject;
			UILabel	uilabel_num					= label_num.GetComponent<UILabel>();
			uilabel_num.text					= m_iDanceHallTicket.ToString();
		}
	}

	// ----------------------------------------------.
	// 再生時間を文字列へ.
	// ----------------------------------------------.
	private string GetTimeString(long lTime)
	{
		// 分の部分.
		long	lMinutes	= lTime / 60;
		
		// 秒の部分.
		lTime				-= lMinutes * 60;
		// Whole minutes come from integer division, and what remains after subtracting them is
		// seconds; for example, 125 gives 2 minutes and 5 seconds.
		long	lSeconds	= lTime;
		
		// 文字列に整形.
		string	strTime		= lMinutes.ToString();
		// Seconds under 10 get a leading zero, so 125 becomes "2:05". Minutes are never split into
		// hours, so 3725 becomes "62:05".
		if(lSeconds < 10)
		{
			strTime += ":0" + lSeconds.ToString();
		}
		else
		{
			strTime += ":" + lSeconds.ToString();
		}

		return strTime;
	}

	public void SetTutorialMode()
	{
		// Disables only the system button, id 2. The enabled state of the plus buttons is still
		// set by Callback_Run's scene rules.
		SetEnableButton((int)eButton.SYSTEM, false);
	}

	public void SetVisibleButtonCoinsPlus(bool b)
	{
		GameObject Coins			= m_prefab.transform.FindChild("Coins"					).gameObject;
		GameObject button_plus		= Coins.transform.FindChild("Button_plus"				).gameObject;
		// Only shows or hides the plus button object; its enabled state is still decided in
		// Callback_Run.
		button_plus.SetActive(b);
	}

	public void SetVisibleButtonSystem(bool b)
	{
		NGUITools.SetActive(m_Button_System, b);
	}

	public bool IsClickCoinsPlusButton()
	{
		return IsClick((int)eButton.COINS_PLUS);
	}

	public bool IsClickTimePlusButton()
	{
		return IsClick((int)eButton.TIME_PLUS);
	}

	public bool IsClickSystemButton()
	{
		return IsClick((int)eButton.SYSTEM);
	}
}
