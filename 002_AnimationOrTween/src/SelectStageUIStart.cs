/*
 * Builds the stage-start panel from a prefab and keeps it in step with the user's selected team,
 * chosen friend and the stage being entered. Setup must run first, because it assigns
 * m_Panel_Start, the friend anchor objects and the team carousel that every other method looks up.
 * SetStage fills the title, rival team, stamina and trophies, and stores the stage last.
 * Callback_Run then reads the carousel's centred child back into the user's selected team ID and
 * enables or blocks START against the stage's enemy. The exit tween hides the panel once it
 * finishes, but the entry tween does not.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectStageUIStart : UIBase
{
	//	装飾
	//	=============================================
	protected GameObject m_Panel_Start;
	
	protected GameObject m_Group;
	protected GameObject m_Button_prev;
	protected GameObject m_Button_next;

	protected UnitInfo m_Unit_leader = new UnitInfo();
	/// <summary>
	/// Five slots, indexed in step with purchase_character and Constant.aSupportPos in SetStage.
	/// </summary>
	protected UnitInfo[] m_aUnit_support = new UnitInfo[5];

	protected FriendInfo m_Friend = new FriendInfo();

	protected StageInfo m_Stage;
	protected bool m_bTutorial = false;

	/// <summary>
	/// One form per team slot, filled from UserDataManager.GetTeamFromIndex(i); when a team is null
	/// the error is logged and the slot stays null.
	/// </summary>
	protected UITeamForm[] m_aTeamForm = new UITeamForm[Constant.TEAM_MAX];

	public class StageInfo
	{
		public UserDataStructures.Stage m_Stage;
		public int m_iStamina;
	}

	//	管理
	//	=============================================
	public enum eButton
	{
		/// <summary>
		/// The order of these values must match the order in which Setup adds buttons before
		/// InitializeClick, because each value is used as that list's index.
		/// </summary>
		START,				// スタートのボタン
		TEAM_EDITOR,		// チーム編集にいくボタン
		SELECT_FRIEND,		// 友だち検索にいくボタン
		NEXT,				// ギャラリー次へ
		PREVIOUS,			// ギャラリー戻る
		NUM,
	};

	protected override IEnumerator Setup( object[] args = null )
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Start_new", GlobalInterface.UIRootCenter.transform));
		m_Panel_Start = prefab;
		GameObject Start = prefab.transform.FindChild("Start").gameObject;
		m_Friend.m_pos_chara = prefab.transform.FindChild("Start/Panel_arrow/Friend/Selected/pos_chara").gameObject;
		m_Friend.m_pos_status_01 = prefab.transform.FindChild("Start/Panel_arrow/Friend/Selected/pos_status_01").gameObject;

		m_Button_prev = prefab.transform.FindChild("Start/Panel_arrow/Buttons/Button_previous").gameObject;
		m_Button_next = prefab.transform.FindChild("Start/Panel_arrow/Buttons/Button_next").gameObject;

		//-----------------
		//	Tweener
		//-----------------
		SetTweener(Start.GetComponents<UITweener>());

		// The support slots are created here and not in the field initialiser, so SetStage can
		// call Destroy on each slot's element without first checking the slot itself.
		for (int i = 0; i < m_aUnit_support.Length; i++)
		{
			m_aUnit_support[i] = new UnitInfo();
		}

		GameObject Panel_player_teams = Start.transform.FindChild("Panel_player_teams").gameObject;
		GameObject Group = Panel_player_teams.transform.FindChild("Group").gameObject;		
		{
			for (int i = 0; i < m_aTeamForm.Length; i++)
			{
				UserDataStructures.Team team = UserDataManager.GetTeamFromIndex(i);
				if (team == null)
				{
					Debug.LogError("team is null.");
					continue;
				}
				// Each form is added as a component on the panel root, but its content is built
				// under Group, which is the carousel that UICenterOnChild centres.
				UITeamForm teamform = prefab.AddComponent<UITeamForm>();
				teamform.InitializeImmediately(UITeamForm.eType.TYPE_02, team, Group.transform);
				m_aTeamForm[i] = teamform;
			}
		}
		
		m_Group = Group;
		// SetFriend needs m_Friend.m_pos_chara and m_pos_status_01, so it can only run after they
		// are found above.
		SetFriend(UserDataManager.GetUser().m_BattleFriend);

		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(Start.transform.FindChild("Button_Start").gameObject);		
		buttons.Add(Start.transform.FindChild("Panel_arrow/Buttons/Button_editTeam").gameObject);
		buttons.Add(Start.transform.FindChild("Panel_arrow/Friend/Button_selectFriend").gameObject);
		buttons.Add(Start.transform.FindChild("Panel_arrow/Buttons/Button_next").gameObject);
		buttons.Add(Start.transform.FindChild("Panel_arrow/Buttons/Button_previous").gameObject);
		
		InitializeClick(buttons);
		SetButtonSE((int)eButton.START, "se047");

		yield break;
	}

	protected override void Callback_Run()
	{
		if (m_Group != null)
		{
			// The carousel children are named after team IDs, for example "3" (SetSelectedTeam
			// relies on the same naming). A child whose name does not parse as an int leaves the
			// selected ID unchanged.
			GameObject go = m_Group.GetComponent<UICenterOnChild>().centeredObject;
			if (go != null)
			{
				string strName = go.name;
				int iIndex;
				if (int.TryParse(strName, out iIndex))
				{
					UserDataStructures.User user = UserDataManager.GetUser();
					user.m_lSelectedTeamID = iIndex;
				}

			}
		}
		UserDataStructures.User User = UserDataManager.GetUser();
		// Team IDs 1 and 5 are treated as the ends of the carousel here. The buttons are only
		// hidden, while Callback_OnClick wraps around when one is used.
		if (User.m_lSelectedTeamID == 1)
		{
			NGUITools.SetActive(m_Button_prev, false);
		}
		else
		{
			NGUITools.SetActive(m_Button_prev, true);
		}

		if (User.m_lSelectedTeamID == 5)
		{
			NGUITools.SetActive(m_Button_next, false);
		}
		else
		{
			NGUITools.SetActive(m_Button_next, true);
		}


		// The check needs a stage from SetStage, and it is skipped in tutorial mode, so
		// SetTutorialMode's button states are not overridden here.
		if (m_Stage != null && m_bTutorial == false)
		{
			//	主人公が違反か
			UserDataStructures.Team Team = UserDataManager.GetSelectedTeam();
			UserDataStructures.Character leader = Team.GetLeaderCharacter();
			GameObject Violation = m_Panel_Start.transform.FindChild("Start/Panel_arrow/violation").gameObject;
			if (leader == null)
			{
				//	バグ
				SetEnableButton((int)eButton.START, false);
				SetEnableButton((int)eButton.SELECT_FRIEND, false);

				NGUITools.SetActive(Violation, false);
			}
			else if (leader.m_Character.GetCharacterID_UnderDigitNumber(4) == Utility.GetUnderDigitNumber(m_Stage.m_Stage.m_Stage.enemy_characterID, 4))
			{
				SetEnableButton((int)eButton.START, false);
				SetEnableButton((int)eButton.SELECT_FRIEND, false);

				// The warning and the eff_add tween start only when the warning turns on, so the
				// effect is not rewound again on every call while the violation lasts.
				if (NGUITools.GetActive(Violation) == false)
				{
					NGUITools.SetActive(Violation, true);

					GameObject eff_add = m_Panel_Start.transform.FindChild("Start/Panel_arrow/Buttons/Button_editTeam/eff_add").gameObject;
					NGUITools.SetActive(eff_add, true);
					Utility.RewindTween( eff_add, true );
					Utility.PlayTween( eff_add, false, true, false );
				}
			}
			else
			{
				SetEnableButton((int)eButton.START, true);
				SetEnableButton((int)eButton.SELECT_FRIEND, true);
				NGUITools.SetActive(Violation, false);
				
				// Clearing eff_add here stops the edit-team highlight from staying on after the
				// user fixes the team.
				GameObject eff_add = m_Panel_Start.transform.FindChild("Start/Panel_arrow/Buttons/Button_editTeam/eff_add").gameObject;
				NGUITools.SetActive(eff_add, false);
			}
		}
	}


	public void SetStage(StageInfo stage)
	{
		// A null stage leaves the panel and m_Stage untouched.
		if (stage == null)
		{
			return;
		}

		GameObject Title = m_Panel_Start.transform.FindChild("Start/subtitle/logo").gameObject;
		switch (stage.m_Stage.m_Stage.type)
		{
		case ParameterStructures.Stage.eType.NORMAL:
			{
				object[] Args = new object[]{ stage.m_Stage.m_Stage.StageID.ToString() };
				Title.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 123, Args );
			}
			break;
		default:
			{
				// Non-normal stages pick their message by difficulty: a difficulty that casts to 2
				// gives message 132.
				int no = 130 + (int)stage.m_Stage.m_Stage.difficulty;
				
				Title.GetComponent<UILabel>().text = UIManager.GetDialogMessage( no );
			}
			break;
		}


		GameObject Team = m_Panel_Start.transform.FindChild("Start/rival_Team").gameObject;
		ParameterStructures.Character chara = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(stage.m_Stage.m_Stage.enemy_characterID);
		GameObject hp = Team.transform.FindChild("01_HP").gameObject;
		GameObject Label_HP_value = hp.transform.FindChild("Label_HP_value").gameObject;
		Label_HP_value.GetComponent<UILabel>().text = stage.m_Stage.m_Stage.enemy_HP.ToString();

		GameObject CharaName = Team.transform.FindChild("02_serif/Charaname").gameObject;
		if (chara != null)
		{
			CharaName.GetComponent<UILabel>().text = chara.name_msg.GetMessage();
		}

		GameObject Serif = Team.transform.FindChild("02_serif/serif").gameObject;
		Serif.GetComponent<UILabel>().text = stage.m_Stage.m_Stage.enemy_msg.GetMessage();
		
		// The previous stage's units are destroyed before new ones are made, so calling SetStage
		// again does not stack characters. If the enemy character is not found, the leader slot
		// stays empty.
		Destroy(m_Unit_leader.m_Unit_element_CL);
		if (chara != null)
		{
			GameObject pos_leader = Team.transform.FindChild("03_leader/pos_leader").gameObject;
			m_Unit_leader.m_Unit_element_CL = UIManager.CreateUnitElementCL(chara, pos_leader.transform);
			m_Unit_leader.m_Character = chara;
		}
		for (int i = 0; i < m_aUnit_support.Length; i++)
		{
			Destroy(m_aUnit_support[i].m_Unit_element_CL);
			// An ID of zero or less means no support character in that slot.
			if (stage.m_Stage.m_Stage.purchase_character[i] <= 0)
			{
				continue;
			}
			
			ParameterStructures.Character Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(stage.m_Stage.m_Stage.purchase_character[i]);
			if (Character == null)
			{
				continue;
			}
			
			GameObject pos_support = Team.transform.FindChild("04_support/pos_support/" + Constant.aSupportPos[i]).gameObject;
			m_aUnit_support[i].m_Unit_element_CL = UIManager.CreateUnitElementCL(Character, pos_support.transform);
			m_aUnit_support[i].m_Character = Character;
		}

		GameObject Label_stamina = m_Panel_Start.transform.FindChild("Start/subtitle/stamina/Label_value").gameObject;
		string strStamina = stage.m_iStamina.ToString();
		Label_stamina.GetComponent<UILabel>().text = strStamina;

		GameObject Cups = m_Panel_Start.transform.FindChild("Start/subtitle/Cups").gameObject;
		for (int i = 0; i < Constant.STAGE_TROPHY_MAX; i++)
		{
			// Trophy children are named with two digits, for example i = 0 finds "01". With
			// m_iTrophy = 2, "01" and "02" are shown and the rest are hidden.
			GameObject Trophy = Cups.transform.FindChild(string.Format("{0:00}", (i + 1))).gameObject;
			if (i < stage.m_Stage.m_iTrophy)
			{
				NGUITools.SetActive(Trophy, true);
			}
			else
			{
				NGUITools.SetActive(Trophy, false);
			}
		}

		// Stored last, so Callback_Run only runs its violation check after the whole stage has
		// been applied.
		m_Stage = stage;
	}

	protected class UnitInfo
	{
		public GameObject m_Unit_element_CL;

		// GC生成を減らすためにキャラ情報を保持する
		public ParameterStructures.Character m_Character;
	}

	protected class FriendInfo
	{
		public GameObject m_pos_chara;
		public GameObject m_pos_status_01;

		public GameObject m_Unit_element_CL;
		public GameObject m_Unit_status_01;
		
		public UserDataStructures.Friend m_Friend;
	}

	public void Renewal()
	{
		// Asks each team form to rebuild itself from current data.
		for (int i = 0; i < m_aTeamForm.Length; i++)
		{
			m_aTeamForm[i].Renewal();
		}
	}

	public void SetSelectedTeam()
	{
		GameObject Panel_player_teams = m_Panel_Start.transform.FindChild("Start/Panel_player_teams").gameObject;
		UIGrid grid = m_Group.GetComponent<UIGrid>();
		UIPanel panel = Panel_player_teams.GetComponent<UIPanel>();

		UserDataStructures.User user = UserDataManager.GetUser();
		// The panel is moved left by one cell per team after the first, and the clip offset moves
		// right by the same amount. For ID 3 and a cell width w, the position x is -2w and the
		// clip offset x is 2w, so team 3 shows in the view.
		Panel_player_teams.transform.localPosition = new Vector3(-grid.cellWidth * (user.m_lSelectedTeamID - 1), Panel_player_teams.transform.localPosition.y, Panel_player_teams.transform.localPosition.z);
		panel.clipOffset = new Vector2(grid.cellWidth * (user.m_lSelectedTeamID - 1), panel.clipOffset.y);

		// リロードを読んで生成されたタイミングでスワイプできるはず
		UICenterOnChild child = m_Group.GetComponent<UICenterOnChild>();
		// The child is placed at its grid slot before CenterOn, so the centring animation targets
		// the right position even before the grid has laid it out.
		Transform point = m_Group.transform.FindChild(user.m_lSelectedTeamID.ToString()).gameObject.transform;
		point.localPosition = new Vector3(grid.cellWidth * (user.m_lSelectedTeamID - 1), 0);
		child.CenterOn(point);
	}

	public void SetFriend(UserDataStructures.Friend friend)
	{
		// The old friend elements are destroyed first, so switching or clearing the friend leaves
		// no copies behind.
		Destroy(m_Friend.m_Unit_element_CL);
		Destroy(m_Friend.m_Unit_status_01);

		GameObject go = m_Panel_Start.transform.Find("Start/Panel_arrow/Friend/").gameObject;
		
		GameObject Selected = go.transform.FindChild("Selected").gameObject;
		GameObject NotSelect = go.transform.FindChild("NotSelect").gameObject;

		// A null friend shows the NotSelect group and clears every reference, so later checks see
		// no friend.
		if (friend == null)
		{
			NGUITools.SetActive(Selected, false);
			NGUITools.SetActive(NotSelect, true);
			m_Friend.m_Unit_element_CL = null;
			m_Friend.m_Unit_status_01 = null;
			m_Friend.m_Friend = null;
		}
		else
		{
			NGUITools.SetActive(Selected, true);
			NGUITools.SetActive(NotSelect, false);
			m_Friend.m_Unit_element_CL = UIManager.CreateUnitElementCL(friend.m_Character, m_Friend.m_pos_chara.transform);
			m_Friend.m_Unit_status_01 = UIManager.CreateUnitStatus01(m_Friend.m_pos_status_01.transform, friend.m_iLevel);
			m_Friend.m_Friend = friend;

			GameObject Username = Selected.transform.FindChild("Username").gameObject;
			Username.GetComponent<UILabel>().text = friend.m_strName;

			GameObject Label_Rank_value = Selected.transform.FindChild("Label_Rank_value").gameObject;
			Label_Rank_value.GetComponent<UILabel>().text = friend.m_iRank.ToString();

			GameObject Label_HP_value = Selected.transform.FindChild("01_HP/Label_HP_value").gameObject;
			Label_HP_value.GetComponent<UILabel>().text = friend.m_iHitPoint.ToString();
			GameObject Label_ATK_value = Selected.transform.FindChild("02_ATK/Label_ATK_value").gameObject;
			Label_ATK_value.GetComponent<UILabel>().text = friend.m_iAttack.ToString();
			
			GameObject Buddy = Selected.transform.FindChild("Buddy").gameObject;
			// The buddy mark shows only for friends in the REGIST state.
			NGUITools.SetActive(Buddy, (friend.m_eFriendState == Constant.eFriendState.REGIST) ? true : false);
		}
	}

	/// <summary>
	/// チュートリアルモードにする
	/// </summary>
	public void SetTutorialMode()
	{
		GameObject Start = m_Panel_Start.transform.FindChild("Start").gameObject;
		GameObject Panel_player_teams = Start.transform.FindChild("Panel_player_teams").gameObject;
		// START is the only button left enabled, and m_bTutorial stops Callback_Run from changing
		// START or SELECT_FRIEND afterwards.
		Panel_player_teams.GetComponent<UIScrollView>().enabled = false;
		SetEnableButton((int)eButton.TEAM_EDITOR, false);
		SetEnableButton((int)eButton.SELECT_FRIEND, false);
		SetEnableButton((int)eButton.NEXT, false);
		SetEnableButton((int)eButton.PREVIOUS, false);
		m_bTutorial = true;
	}

	/// <summary>
	/// チーム編集画面からもどってきたときの
	/// スクロールパネルをアクティブにする
	/// </summary>
	/// <param name="bEnable">If set to <c>true</c> b enable.</param>
	public void SetScrollActive(bool bEnable)
	{
		GameObject Start = m_Panel_Start.transform.FindChild("Start").gameObject;
		GameObject Panel_player_teams = Start.transform.FindChild("Panel_player_teams").gameObject;
		// Only scrolling and the NEXT/PREVIOUS buttons are toggled; TEAM_EDITOR and SELECT_FRIEND
		// keep their state.
		Panel_player_teams.GetComponent<UIScrollView>().enabled = bEnable;
		SetEnableButton((int)eButton.NEXT, bEnable);
		SetEnableButton((int)eButton.PREVIOUS, bEnable);
	}

	protected override void Callback_SetIn(bool bSkip)
	{
		base.Callback_SetIn( bSkip );

		for (int i = 0; i < m_aTweener.Length; ++i)
		{
			// Removing the handler on entry stops the entry tween's finish from hiding the panel
			// that is appearing.
			EventDelegate.Remove(m_aTweener[i].onFinished, OnFinished_Tweener);
		}
	}

	protected override void Callback_SetOut(bool bSkip)
	{
		base.Callback_SetOut( bSkip );

		for (int i = 0; i < m_aTweener.Length; ++i)
		{
			// On exit, each tweener's finish calls OnFinished_Tweener, so the panel is hidden only
			// after the exit animation ends.
			EventDelegate.Set(m_aTweener[i].onFinished, OnFinished_Tweener);
		}
	}

	private void OnFinished_Tweener()
	{
		SetVisible( false );
	}

	//--------------------------------------------------
	//	ボタン
	//--------------------------------------------------

	protected override bool Callback_OnClick(int index)
	{
		// NEXT and PREVIOUS play their own sound and return false; every other button returns
		// true.
		bool se = true;

		switch ((eButton)index)
		{
		case eButton.NEXT:
			{
				// スワイプする
				UserDataStructures.User User = UserDataManager.GetUser();

				long next = User.m_lSelectedTeamID + 1;

				// Wraps past the last team. When the selected ID equals TEAM_MAX, the next team is
				// UNIQUE_ID_MIN, which is index 0 in m_aTeamForm.
				if (next > Constant.TEAM_MAX)
				{
					next = Constant.UNIQUE_ID_MIN;
				}

				// Only the carousel is centred here. The user's selected ID changes later, when
				// Callback_Run reads the new centred child.
				m_Group.GetComponent<UICenterOnChild>().CenterOn(m_aTeamForm[next - Constant.UNIQUE_ID_MIN].GetPrefab().transform);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se050");
				se = false;
			}
			break;
			
		case eButton.PREVIOUS:
			{
				// スワイプする
				UserDataStructures.User User = UserDataManager.GetUser();

				long previous = User.m_lSelectedTeamID - 1;

				// Wraps before the first team: from UNIQUE_ID_MIN it goes to TEAM_MAX, which is
				// the last index in m_aTeamForm.
				if (previous < Constant.UNIQUE_ID_MIN)
				{
					previous = Constant.TEAM_MAX;
				}

				m_Group.GetComponent<UICenterOnChild>().CenterOn(m_aTeamForm[previous - Constant.UNIQUE_ID_MIN].GetPrefab().transform);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se050");
				se = false;
			}
			break;
		}

		return se;
	}

	public bool IsClickStartButton()
	{
		// Reports whether InitializeClick's tracking recorded a click on START, using the same
		// eButton index.
		return  IsClick( (int)eButton.START );
	}

	public bool IsClickTeamEditorButton()
	{
		return  IsClick( (int)eButton.TEAM_EDITOR );
	}

	public bool IsClickSelectFriendButton()
	{
		return IsClick( (int)eButton.SELECT_FRIEND );
	}

}
