/*
 * Builds the login bonus panel from a prefab and fills it from the user's login bonus data: seven
 * daily slots, an optional completion slot, and a summary of today's reward. It then plays the
 * reward sequence step by step. Setup creates the UI and leaves both buttons disabled. Start arms
 * the state machine, and each Callback_Run call advances it by at most one state, waiting about a
 * second between animation steps and adding present entries. At END the buttons are re-enabled and
 * the state returns to NONE, which IsEnd reports and IsClickOKButton relies on for dismissal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SelectStageUILoginBonus : UIBase
{
	/// <summary>
	/// Values are passed as indices to the button helpers, and their order matches the order Setup
	/// adds the buttons: BG_fade first, then Button_OK.
	/// </summary>
	public enum eButton
	{
		BG_FADE,
		OK,
		NUM
	}

	/// <summary>
	/// States run in declared order from START. GET_END skips the COMPLETE_* states when there is
	/// no completion item, and END returns to NONE, which both Start and IsEnd treat as idle.
	/// </summary>
	public enum eState
	{
		NONE,
		START,
		GET_START,
		GET,
		GET_END,
		COMPLETE_START,
		COMPLETE,
		COMPLETE_END,
		END,
	}		
	
	/// <summary>
	/// Number of daily slots; m_aItem is sized by it, and Setup fails if the sheet has a different
	/// child count.
	/// </summary>
	public const int WEEK = 7;

	protected GameObject m_Panel_LoginBonus = null;
	/// <summary>
	/// Stays null when the completion item lookup fails, in which case COMPLETE_START skips its
	/// animation.
	/// </summary>
	protected GameObject m_bonus_complete = null;

	protected eState m_eState = eState.NONE;

	/// <summary>
	/// Filled by Setup in sheet child order, so index 0 is the first child and the first day.
	/// </summary>
	protected ItemInfo[] m_aItem = new ItemInfo[WEEK];

	protected class ItemInfo
	{
		public Constant.eItemID m_eItemID;
		public GameObject m_bonus;

		/// <summary>
		/// Shows this slot's get_anim child and plays its tween, marking the day as received.
		/// </summary>
		public void Play()
		{
			GameObject anim = m_bonus.transform.FindChild("get_anim").gameObject;
			NGUITools.SetActive(anim, true);
			Utility.PlayTween(anim, false, true);
		}
	}

	/// <summary>
	/// True both before Start is first called and after the sequence has finished.
	/// </summary>
	public bool IsEnd()
	{
		return (m_eState == eState.NONE);
	}

	protected override IEnumerator Setup(object[] args = null)
	{

		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_LoginBonus", GlobalInterface.UIRootCenter.transform));
		GameObject loginbonus = prefab.transform.FindChild("loginbonus").gameObject;

		GameObject Sheet = loginbonus.transform.FindChild("Sheet").gameObject;


		m_Panel_LoginBonus = prefab;

		SetTweener(loginbonus.GetComponents<UITweener>());


		List<GameObject> buttons = new List<GameObject>();

		buttons.Add(m_Panel_LoginBonus.transform.FindChild("BG_fade").gameObject);
		buttons.Add(loginbonus.transform.FindChild("Button_OK").gameObject);

		InitializeClick(buttons);


		UserDataStructures.LoginBonus login = UserDataManager.GetLoginBonus();

		GameObject bonus_sheet = Sheet.transform.FindChild("bonus_sheet").gameObject;

		// Guards the loop below, which indexes m_aItem and the bonus list by child index; a
		// mismatch reports a failed setup instead.
		if (bonus_sheet.transform.childCount != WEEK)
		{
			Debug.LogError(bonus_sheet.transform.childCount.ToString() + " child count error.");
			SetupResult(false);
			yield break;
		}

		for (int i = 0; i < bonus_sheet.transform.childCount; i++)
		{
			ItemInfo item_info = new ItemInfo();

			GameObject bonus = bonus_sheet.transform.GetChild(i).gameObject;

			item_info.m_bonus = bonus;
			
			// Stored before the item lookup, so a slot whose item is missing still has an entry
			// for Play in GET_START.
			m_aItem[i] = item_info;


			UserDataStructures.LoginBonus.Bonus weekbonus = login.m_aBonusList[i];
			UserDataStructures.Item item = UserDataManager.GetItem(weekbonus.m_eItemID);

			// A missing item leaves the slot without an icon and without its received mark.
			if (item == null) continue;

			CreateItem(bonus, item, weekbonus.m_iItemNumber);

			UserDataStructures.LoginBonus.Date date = login.m_aDateList[i];
			
			// Days already received show their mark at once, except today's slot, which
			// Callback_Run animates. m_eDayWeek is 1-based: with m_eDayWeek 3, index 2 is skipped
			// here.
			if ( date.m_bGet == true && ((int)login.m_eDayWeek - 1) != i )
			{
				GameObject get_anim = bonus.transform.FindChild("get_anim").gameObject;

				NGUITools.SetActive(get_anim, true);
	
				Utility.PlayTween(get_anim, false, true, true);
			}

		}

		// complete
		{
			UserDataStructures.Item item = UserDataManager.GetItem(login.m_Complete.m_eItemID);

			if (item != null)
			{
				GameObject bonus_complete = Sheet.transform.FindChild("bonus_complete").gameObject;
				
				CreateItem(bonus_complete, item, login.m_Complete.m_iItemNumber);

				m_bonus_complete = bonus_complete;
			}
		}


		// get item
		GameObject GetItem = loginbonus.transform.FindChild("GetItem").gameObject;
		GameObject get_01 = GetItem.transform.FindChild("get_01").gameObject;
		GameObject get_02 = GetItem.transform.FindChild("get_02").gameObject;
		{
			// get_01 shows only today's item; get_02 shows today's item next to the completion
			// item. In both layouts the label describes today's item only.
			UserDataStructures.Item item = UserDataManager.GetItem(login.m_eItemID);

			if (item != null)
			{
				UserDataStructures.Item complete_item = UserDataManager.GetItem(login.m_eCompleteItemID);

				if (complete_item == null)
				{

					if (item != null)
					{
						NGUITools.SetActive(get_01, true);
						NGUITools.SetActive(get_02, false);
						GameObject bonus_01 = get_01.transform.FindChild("bonus_01").gameObject;
						GameObject label_getitem = get_01.transform.FindChild("label_getitem").gameObject;

						CreateItem(bonus_01, item, login.m_iItemNumber);
						label_getitem.GetComponent<UILabel>().text = GetPayString(item, login.m_iItemNumber);
					}
				}
				else
				{
					NGUITools.SetActive(get_01, false);
					NGUITools.SetActive(get_02, true);

					GameObject bonus_01 = get_02.transform.FindChild("bonus_01").gameObject;
					CreateItem(bonus_01, item, login.m_iItemNumber);

					GameObject bonus_02 = get_02.transform.FindChild("bonus_02").gameObject;
					CreateItem(bonus_02, complete_item, login.m_iCompleteItemNumber);

					GameObject label_getitem = get_02.transform.FindChild("label_getitem").gameObject;
					label_getitem.GetComponent<UILabel>().text = GetPayString(item, login.m_iItemNumber);
					
				}

				
				
				   
			}
		}



		// The buttons stay disabled until the END state enables them, so IsClickOKButton's Escape
		// check does not fire during the sequence.
		SetEnableButton((int)eButton.BG_FADE, false);
		SetEnableButton((int)eButton.OK, false);

		yield break;

	}

	protected override void Callback_Run()
	{
		UserDataStructures.LoginBonus login = UserDataManager.GetLoginBonus();

		switch (m_eState)
		{
			case eState.START:
				m_eState = eState.GET_START;
				// Starts a one-second timer that the next state polls through IsWaitForTime,
				// returning early until it expires.
				Utility.WaitForTime(1.0f);
				break;

			case eState.GET_START:

				if (Utility.IsWaitForTime() == true)
				{
					return;
				}

				// Converts the 1-based day to a slot index, as in Setup, and animates today's
				// slot.
				m_aItem[((int)login.m_eDayWeek) - 1].Play();
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("jingle003", false, 1.0f);

				m_eState = eState.GET;
				Utility.WaitForTime(1.0f);

				break;

			case eState.GET:
				if (Utility.IsWaitForTime() == true)
				{
					return;
				}
				m_eState = eState.GET_END;
				break;		

			case eState.GET_END:
			{				
				// Adds one default Present to the user's present list for today's reward.
				UserDataManager.GetPresentList().Add(new UserDataStructures.Present());

				// INVALID means no completion reward was earned this time, so the COMPLETE states
				// are skipped.
				if (login.m_eCompleteItemID != Constant.eItemID.INVALID)
				{
					m_eState = eState.COMPLETE_START;
				}
				else
				{
					m_eState = eState.END;
				}
			}
			break;

			case eState.COMPLETE_START:
			{				

				if (m_bonus_complete != null)
				{
					GameObject anim = m_bonus_complete.transform.FindChild("get_anim").gameObject;
					GameObject eff = m_bonus_complete.transform.FindChild("eff_comp").gameObject;

					NGUITools.SetActive(anim, true);
					// Deactivating and then reactivating the effect makes its enable-time
					// behaviour run again even if it was already active.
					NGUITools.SetActive(eff, false);
					NGUITools.SetActive(eff, true);

					Utility.PlayTween(anim, false, true);
				}

				m_eState = eState.COMPLETE;

				Utility.WaitForTime(1.0f);
			}
			break;

			case eState.COMPLETE:

				if (Utility.IsWaitForTime() == true)
				{
					return;
				}

				m_eState = eState.COMPLETE_END;
				
				break;

			case eState.COMPLETE_END:
			{	
				UserDataManager.GetPresentList().Add(new UserDataStructures.Present());

				m_eState = eState.END;
			}
			break;

			

			case eState.END:

				SetEnableButton((int)eButton.BG_FADE, true);
				SetEnableButton((int)eButton.OK, true);

				m_eState = eState.NONE;
				break;

		}
		
	}

	/// <summary>
	/// Ignored unless the machine is idle, so a sequence already running is not restarted.
	/// </summary>
	public void Start()
	{
		if (IsEnd() == false) return;

		m_eState = eState.START;
	}

	/// <summary>
	/// For CHARACTER and ACCESSORY, number is used as the character or accessory ID; other item
	/// types ignore it. The created element goes under pos_chara or pos_allitem and is registered
	/// with Add.
	/// </summary>
	private void CreateItem(GameObject obj, UserDataStructures.Item item, int number)
	{
		switch (item.m_Item.ItemID)
		{
			case Constant.eItemID.CHARACTER:
				{
					ParameterStructures.Character chara = new ParameterStructures.Character();
					chara.InitializeFromCharaID(number);
					GameObject pos_chara = obj.transform.FindChild("pos_chara").gameObject;

					Add(UIManager.CreateUnitElementCL(chara, pos_chara.transform));
				}
				break;

			case Constant.eItemID.ACCESSORY:
				{
					GameObject pos_allitem = obj.transform.FindChild("pos_allitem").gameObject;
					ParameterStructures.Accessory allitem = new ParameterStructures.Accessory();
					allitem.InitializeFromAccessoryID(number);
					Add(UIManager.CreateUnitAccessory(allitem, pos_allitem.transform,0,1));
				}
				break;


			default:
				{
					GameObject pos_allitem = obj.transform.FindChild("pos_allitem").gameObject;

					Add(UIManager.CreateUnitItem(item.m_Item, pos_allitem.transform));
				}
				break;



		}
	}


	/// <summary>
	/// Picks the message key from the item type. Character and accessory names are looked up with
	/// number as their ID, while other items pass their name plus number as a count. Returns an
	/// empty string when a lookup fails.
	/// </summary>
	private string GetPayString(UserDataStructures.Item item, int number)
	{
		string pay = string.Empty;

		int key = ParameterStructures.Item.GetUnitMessageID(item.m_Item.ItemID);

		switch (item.m_Item.ItemID)
		{
			case Constant.eItemID.CHARACTER:
				{
					ParameterStructures.Character ret = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(number);
					if (ret != null)
					{
						object[] obj = new object[] { ret.name_msg.GetMessage() };
						pay = UIManager.GetDialogMessage(key, obj);
					}
				}
				break;

			case Constant.eItemID.ACCESSORY:
				{
					ParameterStructures.Accessory ret = SingletonMonoBehaviour<ParameterManager>.Instance.GetAccessory(number);
					if (ret != null)
					{
						object[] obj = new object[] { ret.name_msg.GetMessage() };
						pay = UIManager.GetDialogMessage(key, obj);
					}
				}
				break;


			default:
				{
					if (item.m_Item != null)
					{
						object[] obj = new object[] { item.m_Item.name_msg.GetMessage(), number };
						pay = UIManager.GetDialogMessage(key, obj);
					}
				}
				break;



		}


		return pay;
	}

	/// <summary>
	/// Plays forward, jumping to the end when skipping, and removes the hide callback so that
	/// finishing the intro does not hide the panel.
	/// </summary>
	protected override void Callback_SetIn(bool bSkip)
	{
		for (int i = 0; i < m_aTweener.Length; i++)
		{
			m_aTweener[i].Play(true);
			if (bSkip == true) m_aTweener[i].tweenFactor = 1.0f;
			EventDelegate.Remove(m_aTweener[i].onFinished, OnFinished_Tweener);
		}
	}

	/// <summary>
	/// Toggle reverses the tweens, and skipping sets them to the start. The hide callback is
	/// registered so the panel is hidden once the outro finishes.
	/// </summary>
	protected override void Callback_SetOut(bool bSkip)
	{

		for (int i = 0; i < m_aTweener.Length; i++)
		{
			m_aTweener[i].Toggle();
			if (bSkip == true) m_aTweener[i].tweenFactor = 0.0f;
			EventDelegate.Set(m_aTweener[i].onFinished, OnFinished_Tweener);
		}

	}

	void OnFinished_Tweener()
	{
		SetVisible(false);
	}

	/// <summary>
	/// A click on OK or the background counts. Escape counts only while OK is enabled.
	/// </summary>
	public bool IsClickOKButton()
	{
		if (IsClick((int)eButton.OK) || IsClick((int)eButton.BG_FADE))
		{
			return true;
		}

		if (IsEnableButton((int)eButton.OK) == true) if (Input.GetKeyDown(KeyCode.Escape)) return true;

		return false;

	}


}
