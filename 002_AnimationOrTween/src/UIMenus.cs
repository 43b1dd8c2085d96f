/*
 * Builds the bottom menu bar from a prefab and registers its seven buttons so the base class can
 * track clicks by eButton index. Each frame, Callback_Run refreshes the badge counts, the shop
 * sale tag, the dance hall event tag and the dimming of the event label. It keeps the last shown
 * value of each, so the scene is only touched when a value changes. Sliding in and out runs
 * through one TweenPosition that Callback_SetIn and Callback_SetOut toggle, and OnFinishedMenus
 * then reads where the tween stopped to set m_bIn, enable or disable the buttons and play the
 * arrow tweens. Setup must run first, because every other method reads the objects it caches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMenus : UIBase
{
	/// <summary>
	/// Values are indexes into the button list built in Setup, and NUM is the count of real
	/// buttons.
	/// </summary>
	public enum eButton{
		MENU = 0,
		MAIN,
		PLAYER,
		CHARACTER,
		GALMETRO_CARD,
		SHOP,
		DANCE_HALL,
		NUM
	}

	private GameObject m_menus;
	private GameObject m_Button_DanceHall;
	/// <summary>
	/// Last badge counts shown. They start at 0, so a first-frame count of 0 leaves each badge
	/// exactly as the prefab has it.
	/// </summary>
	private int m_iPlayerPopupCount = 0;
	private int m_iGalmetroCardPopupCount = 0;
	private int m_iDanceHallPopupCount = 0;
	private bool m_bShopSale = false;
	private bool m_bDanceHallEvent = false;
	private bool m_bDanceHallClose = false;
	private Color m_DanceHallLabelColor;
	private Color m_DanceHallLabelEffectColor;
	/// <summary>
	/// Starts true, so while the dance hall button is enabled the label keeps the colors captured
	/// in Setup and is never rewritten.
	/// </summary>
	private bool m_bDanceHallEventColor = true;

	public bool IsDanceHallClose()
	{
		return m_bDanceHallClose;
	}

	protected override IEnumerator Setup( System.Object[] args = null )
	{
		// The prefab goes under the bottom UI root. The menus child carries the TweenPosition
		// whose finish callback drives OnFinishedMenus.
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_menus", GlobalInterface.UIRootBottom.transform, false));
		m_menus = prefab.transform.FindChild("menus").gameObject;
		GameObject Buttons = m_menus.transform.FindChild("Buttons").gameObject;
		m_Button_DanceHall = Buttons.transform.FindChild("06_Button").gameObject;
		EventDelegate.Set(m_menus.GetComponent<TweenPosition>().onFinished, OnFinishedMenus);

		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(m_menus.transform.FindChild("Button_menu").gameObject);
		buttons.Add(Buttons.transform.FindChild("01_Button").gameObject);
		buttons.Add(Buttons.transform.FindChild("02_Button").gameObject);
		buttons.Add(Buttons.transform.FindChild("03_Button").gameObject);
		buttons.Add(Buttons.transform.FindChild("04_Button").gameObject);
		buttons.Add(Buttons.transform.FindChild("05_Button").gameObject);
		buttons.Add(m_Button_DanceHall);
		// List order is MENU, MAIN, PLAYER, CHARACTER, GALMETRO_CARD, SHOP, DANCE_HALL, matching
		// eButton.
		InitializeClick(buttons);

		// The label's original colors are captured once here, because Callback_Run halves copies
		// of these values and needs the undimmed values to restore.
		GameObject popup_Event = m_Button_DanceHall.transform.FindChild("popup_Event").gameObject;
		GameObject Label = popup_Event.transform.FindChild("Label").gameObject;
		m_DanceHallLabelColor = Label.GetComponent<UILabel>().color;
		m_DanceHallLabelEffectColor = Label.GetComponent<UILabel>().effectColor;

		// A missing area counts the same as a closed one: the close overlay is shown and
		// IsDanceHallClose reports true until SetDanceHallOpen runs.
		UserDataStructures.Area area = UserDataManager.GetAreaFromAreaID(2);
		if( area == null || area.m_eState == Constant.eAreaState.CLOSE )
		{
			GameObject close = m_Button_DanceHall.transform.FindChild("close").gameObject;
			NGUITools.SetActive(close, true);
			m_bDanceHallClose = true;
		}
		else
		{
			m_bDanceHallClose = false;
		}

		yield break;
	}

	protected override void Callback_Run()
	{
		UserDataStructures.User user = UserDataManager.GetUser();

		{
			// Example: if the count goes from 0 to 3, the label reads "3" and the badge is shown.
			// If it later drops to 0 or below, the badge is hidden.
			int count = user.GetPopupCount();
			if( m_iPlayerPopupCount != count )
			{
				GameObject popup = m_menus.transform.FindChild("Buttons/02_Button/popup").gameObject;
				if( count <= 0 )
				{
					NGUITools.SetActive(popup, false);
				}
				else
				{
					GameObject Label_value = popup.transform.FindChild("Label_value").gameObject;
					Label_value.GetComponent<UILabel>().text = count.ToString();
					NGUITools.SetActive(popup, true);
				}

				m_iPlayerPopupCount = count;
			}
		}

		// Same change-only badge update as above, on a different button and with a different count
		// source.
		UserDataStructures.GalmetroCard galmetro = UserDataManager.GetGalmetroCard();
		{
			int count = galmetro.GetPopupCount();
			if( m_iGalmetroCardPopupCount != count )
			{
				GameObject popup = m_menus.transform.FindChild("Buttons/04_Button/popup").gameObject;
				if( count <= 0 )
				{
					NGUITools.SetActive(popup, false);
				}
				else
				{
					GameObject Label_value = popup.transform.FindChild("Label_value").gameObject;
					Label_value.GetComponent<UILabel>().text = count.ToString();
					NGUITools.SetActive(popup, true);
				}
				
				m_iGalmetroCardPopupCount = count;
			}
		}

		UserDataStructures.Shop shop = UserDataManager.GetShop();
		// The sale tag is shown if either the coin sale or the item sale is on, and it is only
		// toggled when that combined value changes.
		bool shopSale = false;
		if( shop.m_Coin.m_bSale == true ||
			shop.m_Item.m_bSale == true )
		{
			shopSale = true;
		}
		if( m_bShopSale != shopSale )
		{
			GameObject popup = m_menus.transform.FindChild("Buttons/05_Button/popup_SALE").gameObject;
			NGUITools.SetActive(popup, shopSale);

			m_bShopSale = shopSale;
		}

		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();

		{
			// The dance hall badge follows the same change-only rule as the player badge.
			int count = danceHall.GetPopupCount();
			if( m_iDanceHallPopupCount != count )
			{
				GameObject popup = m_menus.transform.FindChild("Buttons/06_Button/popup").gameObject;
				if( count <= 0 )
				{
					NGUITools.SetActive(popup, false);
				}
				else
				{
					GameObject Label_value = popup.transform.FindChild("Label_value").gameObject;
					UILabel label = Label_value.GetComponent<UILabel>();
					label.text = count.ToString();
					NGUITools.SetActive(popup, true);
				}
				
				m_iDanceHallPopupCount = count;
			}
		}

		// Any non-null event from GetEventDanceHall counts as an active event.
		bool bDanceHallEvent = (danceHall.GetEventDanceHall() != null)? true:false;
		GameObject popup_Event = m_menus.transform.FindChild("Buttons/06_Button/popup_Event").gameObject;
		// The event tag is shown or hidden when the event state changes.
		if( m_bDanceHallEvent != bDanceHallEvent )
		{
			NGUITools.SetActive(popup_Event, bDanceHallEvent);

			m_bDanceHallEvent = bDanceHallEvent;
		}

		// The event label is dimmed whenever the dance hall button is disabled, for example in
		// tutorial mode, whether or not the event tag is visible.
		bool bDanceHallEventColor = IsEnableButton((int)eButton.DANCE_HALL);
		if( m_bDanceHallEventColor != bDanceHallEventColor )
		{
			GameObject Label = popup_Event.transform.FindChild("Label").gameObject;
			if( IsEnableButton((int)eButton.DANCE_HALL) == true )
			{
				Label.GetComponent<UILabel>().color = m_DanceHallLabelColor;
				Label.GetComponent<UILabel>().effectColor = m_DanceHallLabelEffectColor;
			}
			else
			{
				// RGB is halved and alpha is kept. Example: a color of (1.0, 0.8, 0.2, 1.0)
				// becomes (0.5, 0.4, 0.1, 1.0). The halving always starts from the captured
				// originals, so repeated changes never compound.
				Color color = m_DanceHallLabelColor;
				Color effectColor = m_DanceHallLabelEffectColor;
				color.r = color.r * 0.5f;
				color.g = color.g * 0.5f;
				color.b = color.b * 0.5f;
				effectColor.r = effectColor.r * 0.5f;
				effectColor.g = effectColor.g * 0.5f;
				effectColor.b = effectColor.b * 0.5f;
				Label.GetComponent<UILabel>().color = color;
				Label.GetComponent<UILabel>().effectColor = effectColor;
			}

			m_bDanceHallEventColor = bDanceHallEventColor;
		}
	}

	public void SetOneWordHelp(int id)
	{
		// An unknown id leaves the current help text unchanged.
		ParameterStructures.Message message = SingletonMonoBehaviour<ParameterManager>.Instance.GetOneWordHelp(id);
		if( message == null )
		{
			return;
		}

		GameObject Label = m_menus.transform.FindChild("message/Panel_message/Label").gameObject;
		Label.GetComponent<UILabel>().text = message.GetMessage();
	}

	/// <summary>
	/// Enables every button except MENU, which is left as it is, so the bar itself can still be
	/// opened and closed.
	/// </summary>
	public void SetNormalMode()
	{
		SetEnableButton((int)eButton.MAIN, true);
		SetEnableButton((int)eButton.PLAYER, true);
		SetEnableButton((int)eButton.CHARACTER, true);
		SetEnableButton((int)eButton.GALMETRO_CARD, true);
		SetEnableButton((int)eButton.SHOP, true);
		SetEnableButton((int)eButton.DANCE_HALL, true);
	}

	/// <summary>
	/// Disables the same six buttons that SetNormalMode enables, leaving MENU untouched.
	/// </summary>
	public void SetTutorialMode()
	{
		SetEnableButton((int)eButton.MAIN, false);
		SetEnableButton((int)eButton.PLAYER, false);
		SetEnableButton((int)eButton.CHARACTER, false);
		SetEnableButton((int)eButton.GALMETRO_CARD, false);
		SetEnableButton((int)eButton.SHOP, false);
		SetEnableButton((int)eButton.DANCE_HALL, false);
	}

	public void SetDanceHallOpen()
	{
		// Replays the close overlay's animation and sets the closed flag to false. It does not
		// deactivate the overlay itself.
		GameObject close = m_Button_DanceHall.transform.FindChild("close").gameObject;
		Utility.ReplayAnimation(close);

		GameObject eff_03 = close.transform.FindChild("eff_03").gameObject;
		// Deactivating and then reactivating the particle object with playOnAwake set makes the
		// effect start again from the beginning.
		eff_03.GetComponent<ParticleSystem>().playOnAwake = true;
		NGUITools.SetActive(eff_03, false);
		NGUITools.SetActive(eff_03, true);

		m_bDanceHallClose = false;

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se072");
	}

	protected override void Callback_SetIn(bool bSkip = false)
	{
		base.Callback_SetIn(bSkip);

		// Toggle reverses the tween's direction. With bSkip, tweenFactor jumps to the end position
		// (1) so the bar appears in place without animating.
		TweenPosition tween = m_menus.GetComponent<TweenPosition>();
		tween.Toggle();
		if( bSkip == true ){ tween.tweenFactor = 1.0f; }
		SetEnableButton(true);
	}

	protected override void Callback_SetOut(bool bSkip = false)
	{
		// With bSkip, tweenFactor is forced to 0, the start position, so the bar is hidden at
		// once.
		TweenPosition tween = m_menus.GetComponent<TweenPosition>();
		tween.Toggle();
		if( bSkip == true ){ tween.tweenFactor = 0.0f; }
		SetEnableButton(false);
	}

	/// <summary>
	/// The state is decided from the finished tween's factor rather than from which of SetIn or
	/// SetOut ran. A factor of 0 or less means the bar is out; anything else means it is in.
	/// </summary>
	private void OnFinishedMenus()
	{
		GameObject Button_arrow_01 = m_menus.transform.FindChild("Button_menu/Button_arrow_01").gameObject;
		GameObject Button_arrow_02 = m_menus.transform.FindChild("Button_menu/Button_arrow_02").gameObject;

		// Each arrow holds two tweener groups. Out plays group 1 on arrow_01 and group 0 on
		// arrow_02, and in plays the reverse pair.
		TweenPosition tween = m_menus.GetComponent<TweenPosition>();
		if( tween.tweenFactor <= 0.0f )
		{
			m_bIn = false;
			SetEnableButton(false);

			UITweener[] tweens = Button_arrow_01.GetComponents<UITweener>();
			for( int i = 0; i < tweens.Length; i++ )
			{
				if( tweens[i].tweenGroup == 1 )
				{
					tweens[i].PlayForward();
				}
			}
			tweens = Button_arrow_02.GetComponents<UITweener>();
			for( int i = 0; i < tweens.Length; i++ )
			{
				if( tweens[i].tweenGroup == 0 )
				{
					tweens[i].PlayForward();
				}
			}
		}
		else
		{
			m_bIn = true;
			SetEnableButton(true);
			
			UITweener[] tweens = Button_arrow_01.GetComponents<UITweener>();
			for( int i = 0; i < tweens.Length; i++ )
			{
				if( tweens[i].tweenGroup == 0 )
				{
					tweens[i].PlayForward();
				}
			}
			tweens = Button_arrow_02.GetComponents<UITweener>();
			for( int i = 0; i < tweens.Length; i++ )
			{
				if( tweens[i].tweenGroup == 1 )
				{
					tweens[i].PlayForward();
				}
			}
		}
	}

	/// <summary>
	/// メインボタンが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickMainButton()
	{
		return IsClick((int)eButton.MAIN);
	}

	/// <summary>
	/// プレイヤーボタンが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickPlayerButton()
	{
		return IsClick((int)eButton.PLAYER);
	}

	/// <summary>
	/// キャラクターボタンが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickCharacterButton()
	{
		return IsClick((int)eButton.CHARACTER);
	}

	/// <summary>
	/// ビブルカードボタンが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickGalmetroCardButton()
	{
		return IsClick((int)eButton.GALMETRO_CARD);
	}

	/// <summary>
	/// ショップボタンが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickShopButton()
	{
		return IsClick((int)eButton.SHOP);
	}

	/// <summary>
	/// ダンスホールボタンが押されているか？
	/// </summary>
	/// <returns>true=押されている false=押されていない</returns>
	public bool IsClickDanceHallButton()
	{
		return IsClick((int)eButton.DANCE_HALL);
	}
}
