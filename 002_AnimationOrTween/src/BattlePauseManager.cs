/*
 * Runs the battle pause sequence as a per-frame state machine stepped by Run. StartPauseProcess
 * sets the normal pause flag, pauses sound and enters START. Run then closes the shutter, waits
 * one second and shows the pause menu. Restart goes through a short wait and a three-second
 * countdown, then clears the pause flag, resumes sound and ends with RESUME. Main shows a confirm
 * dialog: Yes ends with MAIN, No reopens the menu. GetResult reports the outcome, and the machine
 * drops back to NONE one frame after END.
 */
using UnityEngine;

public class BattlePauseManager : BaseMonoBehaviour
{
	public enum eResult
	{
		NONE = 0,
		RESUME = 1,
		MAIN = 2
	}

	private enum eState
	{
		NONE = 0,
		START = 1,
		SHUTTER_START = 2,
		SHUTTER = 3,
		SHUTTER_END = 4,
		MENU_START = 5,
		MENU = 6,
		MENU_END = 7,
		COUNT_DOWN_START = 8,
		COUNT_DOWN = 9,
		COUNT_DOWN_END = 10,
		MAIN_DROPCHARACTER_CONFIRM_START = 11,
		MAIN_DROPCHARACTER_CONFIRM = 12,
		MAIN_DROPCHARACTER_CONFIRM_END = 13,
		END = 14
	}

	private eResult m_eResult;

	private float m_fTime;

	private eState m_eState;

	public eResult GetResult()
	{
		return m_eResult;
	}

	/// <summary>
	/// Marks this component as ignoring PAUSE_NORMAL, the flag StartPauseProcess raises, which is
	/// what lets Run keep stepping the sequence during the pause.
	/// </summary>
	private void Awake()
	{
		OrIgnoresPauseFlag(PAUSE_NORMAL);
	}

	/// <summary>
	/// Each case advances at most one state per frame, so even pass-through states such as START
	/// and SHUTTER_END cost a frame.
	/// </summary>
	protected override void Run()
	{
		switch (m_eState)
		{
		case eState.NONE:
			break;
		case eState.START:
			m_eState = eState.SHUTTER_START;
			break;
		case eState.SHUTTER_START:
			BattleGlobalInterface.UIShutter.CloseShutter();
			m_fTime = 1f;
			m_eState = eState.SHUTTER;
			break;
		// The one-second timer counts real frames, so at 60 fps this takes about 60 frames; the
		// negated comparison also ends the wait if the timer ever becomes NaN.
		case eState.SHUTTER:
			m_fTime -= Time.deltaTime;
			if (!(m_fTime > 0f))
			{
				m_eState = eState.SHUTTER_END;
			}
			break;
		case eState.SHUTTER_END:
			m_eState = eState.MENU_START;
			break;
		case eState.MENU_START:
			BattleGlobalInterface.UIShutter.OpenPauseMenu();
			GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
			m_eState = eState.MENU;
			break;
		case eState.MENU:
			if (BattleGlobalInterface.UIShutter.IsClickRestartButton())
			{
				BattleGlobalInterface.UIShutter.ClosePauseMenu();
				BattleGlobalInterface.UIShutter.SetBGFadeVisible(false);
				Utility.WaitForTime(0.3f);
				m_eState = eState.COUNT_DOWN_START;
			}
			// This check comes after the restart check, so if both buttons report a click in the
			// same frame the main path overrides the restart state.
			if (BattleGlobalInterface.UIShutter.IsClickMainButton())
			{
				BattleGlobalInterface.UIShutter.ClosePauseMenu();
				m_eState = eState.MAIN_DROPCHARACTER_CONFIRM_START;
			}
			break;
		case eState.MENU_END:
			break;
		// Waits out the 0.3 second delay set in MENU before reopening the shutter, then reuses the
		// same timer for the three-second countdown.
		case eState.COUNT_DOWN_START:
			if (!Utility.IsWaitForTime())
			{
				BattleGlobalInterface.UIShutter.OpenShutter();
				BattleGlobalInterface.UIShutter.StartCountDown();
				m_eState = eState.COUNT_DOWN;
				Utility.WaitForTime(3f);
			}
			break;
		case eState.COUNT_DOWN:
			if (!Utility.IsWaitForTime())
			{
				m_eState = eState.COUNT_DOWN_END;
			}
			break;
		// Only the resume path clears PAUSE_NORMAL and resumes sound; the MAIN result leaves both
		// paused.
		case eState.COUNT_DOWN_END:
			AndPauseFlag(~PAUSE_NORMAL);
			SingletonMonoBehaviour<SoundManager>.Instance.Resume();
			m_eResult = eResult.RESUME;
			m_eState = eState.END;
			break;
		case eState.MAIN_DROPCHARACTER_CONFIRM_START:
		{
			// The dialog body depends on the dropped-character count, which is passed as the
			// message argument only when it is above zero.
			int characterCount = BattleGlobalInterface.DropManager.GetCharacterCount();
			if (characterCount > 0)
			{
				object[] args = new object[1] { characterCount };
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9902), UIManager.GetDialogMessage(110, args));
			}
			else
			{
				GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9902), UIManager.GetDialogMessage(111));
			}
			GlobalInterface.UIDialogConfirm.SetIn(false);
			m_eState = eState.MAIN_DROPCHARACTER_CONFIRM;
			break;
		}
		case eState.MAIN_DROPCHARACTER_CONFIRM:
			if (GlobalInterface.UIDialogConfirm.IsClickYesButton())
			{
				GlobalInterface.UIDialogConfirm.SetOut(false);
				m_eResult = eResult.MAIN;
				m_eState = eState.END;
			}
			else if (GlobalInterface.UIDialogConfirm.IsClickNoButton())
			{
				GlobalInterface.UIDialogConfirm.SetOut(false);
				m_eState = eState.MENU_START;
			}
			break;
		case eState.MAIN_DROPCHARACTER_CONFIRM_END:
			m_eState = eState.END;
			break;
		case eState.END:
			m_eState = eState.NONE;
			break;
		}
	}

	public void StartPauseProcess()
	{
		// Ignored when already paused or when the turn type is neither ENEMY nor PLAYER; the
		// result is reset to NONE so a stale RESUME or MAIN from an earlier pause is not read.
		if (!IsPauseFlag(PAUSE_NORMAL) && (BattleGlobalInterface.Parameter.GetTurnType() == BattleParameter.eTurnType.ENEMY || BattleGlobalInterface.Parameter.GetTurnType() == BattleParameter.eTurnType.PLAYER))
		{
			OrPauseFlag(PAUSE_NORMAL);
			SingletonMonoBehaviour<SoundManager>.Instance.Pause();
			m_eResult = eResult.NONE;
			m_eState = eState.START;
		}
	}
}
