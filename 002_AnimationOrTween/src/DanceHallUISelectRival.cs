/*
 * Builds the dance-hall rival selection screen from a prefab and keeps its team carousel, rival
 * list and header labels in step with the user data. Setup instantiates the panel, adds one team
 * form per team index under a grid, marks the saved team and registers three buttons. Callback_Run
 * then watches which grid child is centered and stores that team ID as the user's selected team.
 * The next and previous buttons only move the carousel, so a change made with them takes effect
 * through that centered-child check. SetDanceHallRivalList rebuilds all rival forms, and the mode
 * methods, GetSelected and SetEnableBattleButton act on that list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// ダンスホールのライバル選択UI.
/// </summary>
public class DanceHallUISelectRival : UIBase
{
    /// <summary>
    /// ボタン.
    /// </summary>
    public enum eButton : int
    {
        /// <summary>
        /// Values are click indices: Setup registers the buttons in this same order, and
        /// Callback_OnClick casts the index it receives back to eButton.
        /// </summary>
        NEXT = 0,
        PREVIOUS,
        EDIT_TEAM,

        /// <summary>
        /// Count of buttons, not a button itself.
        /// </summary>
        NUM
    };

	//========================================================================

	GameObject m_Panel_Select_Rival;
	GameObject m_Grid;
	GameObject m_Term;
	GameObject m_Button_prev;
	GameObject m_Button_next;

	/// <summary>
	/// One slot per team index filled in Setup; a slot stays null when no team exists for that
	/// index.
	/// </summary>
	UITeamForm[] m_aTeamForm = new UITeamForm[Constant.TEAM_MAX];

	/// <summary>
	/// Rival forms for the current list; all of them are destroyed and replaced on each
	/// SetDanceHallRivalList call.
	/// </summary>
	List<DanceHallUIRivalForm> m_aRivalFormList = new List<DanceHallUIRivalForm>();

    protected override IEnumerator Setup(params object[] args)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_SelectRival", GlobalInterface.UIRootCenter.transform, false));
		m_Panel_Select_Rival = prefab;

		m_Term = prefab.transform.FindChild("Panel_arrow/Term").gameObject;

		SetTweener(prefab.GetComponentsInChildren<UITweener>());                                        //Tween取得

		// 左右ボタンのセット
		m_Button_next = prefab.transform.FindChild("Panel_arrow/Buttons/Button_next").gameObject;
		m_Button_prev = prefab.transform.FindChild("Panel_arrow/Buttons/Button_previous").gameObject;
		
		GameObject Grid = prefab.transform.FindChild("Panel_team/Grid").gameObject;
		// Each team form is added as a component on the panel root, but its visual is parented
		// under the grid transform.
		for (int i = 0; i < m_aTeamForm.Length; i++)
		{
			UserDataStructures.Team team = UserDataManager.GetTeamFromIndex(i);
			// A missing team is logged and skipped, which leaves m_aTeamForm[i] null.
			if (team == null)
			{
				Debug.LogError("team is null.");
				continue;
			}

			UITeamForm teamform = prefab.AddComponent<UITeamForm>();
			teamform.InitializeImmediately(UITeamForm.eType.TYPE_02, team, Grid.transform);
			m_aTeamForm[i] = teamform;
		}

		// m_Grid is assigned only after every team form exists; until then Callback_Run skips the
		// carousel check.
		m_Grid = Grid;
		
		// 使用編成にセット
		{
			// Marks the number indicator and stored selection for the saved team before any
			// centering has happened.
			UserDataStructures.Team team = UserDataManager.GetSelectedTeam();
			SetSelectedTeam(team);
		}
		UserDataStructures.DanceHall dancehall = UserDataManager.GetDanceHall();
		// The attention and description labels are filled only when an event dance hall is
		// present; otherwise the prefab's own text stays.
		if (dancehall.m_EventDanceHall != null)
		{
			GameObject Label_attention = prefab.transform.FindChild("Panel_arrow/Term/Label_attention").gameObject;
			Label_attention.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1010);

			GameObject Label = prefab.transform.FindChild("Panel_arrow/Term/Label").gameObject;
			Label.GetComponent<UILabel>().text = dancehall.m_EventDanceHall.m_strDescription;
		}

		// ボタンイベントライン登録
		List<GameObject> buttons = new List<GameObject>();
		// This order must match eButton: NEXT, PREVIOUS, EDIT_TEAM.
		buttons.Add(prefab.transform.FindChild("Panel_arrow/Buttons/Button_next").gameObject);
		buttons.Add(prefab.transform.FindChild("Panel_arrow/Buttons/Button_previous").gameObject);
		buttons.Add(prefab.transform.FindChild("Panel_arrow/Buttons/Button_editTeam").gameObject);
		InitializeClick(buttons);                       // Click callbackの設定

		yield break;
	}

    protected override void Callback_Run()
    {
		if (m_Grid != null)
		{
			// 入っている間
			if (m_bIn == true)
			{
				// 中心オブジェクトの取得
				GameObject go = m_Grid.GetComponent<UICenterOnChild>().centeredObject;

				if (go != null)
				{
					string na = go.name;
					long num;
					// Grid children are named by team ID, so a name that does not parse as a
					// number is ignored. The team is reset only when the centered ID differs from
					// the stored one, so a resting carousel causes no repeated work.
					bool endParse = long.TryParse(na, out num);
					if (endParse == true)
					{
						// セーブデータのチーム番号を使用編成状態にセッティングする
						UserDataStructures.User user = UserDataManager.GetUser();
						if (user.m_lSelectedTeamID != num)
						{
							UserDataStructures.Team team = UserDataManager.GetTeam(num);
							SetSelectedTeam(team);
							// ユーザーデータの現在の選択チームをセット
							user.m_lSelectedTeamID = num;
						}
					}
				}
			}
		}

		// The battle button on every rival form is enabled only when the selected team has a
		// leader character, and this is recomputed on each run.
		UserDataStructures.Team team2 = UserDataManager.GetSelectedTeam();
		UserDataStructures.Character chara = team2.GetLeaderCharacter();
		if (chara == null)
		{
			SetEnableBattleButton(false);
		}
		else
		{
			SetEnableBattleButton(true);
		}

		UserDataStructures.User user1 = UserDataManager.GetUser();
		// Previous hides at UNIQUE_ID_MIN and next hides when the ID equals TEAM_MAX, so IDs are
		// treated as running from UNIQUE_ID_MIN up to TEAM_MAX.
		if (user1.m_lSelectedTeamID == Constant.UNIQUE_ID_MIN)
		{
			NGUITools.SetActive(m_Button_prev, false);
		}
		else
		{
			NGUITools.SetActive(m_Button_prev, true);
		}
		if (user1.m_lSelectedTeamID == Constant.TEAM_MAX)
		{
			NGUITools.SetActive(m_Button_next, false);
		}
		else
		{
			NGUITools.SetActive(m_Button_next, true);
		}
    }

	/// <summary>
	/// 編成の選択状態のセット.
	/// </summary>
	public void SetSelectedTeam()
	{
		GameObject Panel_team = m_Panel_Select_Rival.transform.FindChild("Panel_team").gameObject;								// チーム位置セット

		UIGrid grid = m_Grid.GetComponent<UIGrid>();
		UIPanel panel = Panel_team.GetComponent<UIPanel>();
		// ユーザーデータの現在の選択チームをセット
		UserDataStructures.User user = UserDataManager.GetUser();

		// The panel moves left by one cell width per ID step past the first while the clip offset
		// moves right by the same amount, keeping the visible window over the chosen cell; ID 3
		// with cellWidth 200 gives x = -400 and clipOffset x = 400.
		Panel_team.transform.localPosition = new Vector3(-grid.cellWidth * (user.m_lSelectedTeamID - 1L), Panel_team.transform.localPosition.y, Panel_team.transform.localPosition.z);
		panel.clipOffset = new Vector2(grid.cellWidth * (user.m_lSelectedTeamID - 1L), panel.clipOffset.y);

		UICenterOnChild center = m_Grid.GetComponent<UICenterOnChild>();
		// Requires a grid child named by the ID string; it is placed at the same offset and then
		// centered.
		Transform target = m_Grid.transform.FindChild(user.m_lSelectedTeamID.ToString()).gameObject.transform;
		target.localPosition = new Vector3(grid.cellWidth * (user.m_lSelectedTeamID - 1L), 0f, 0f);
		center.CenterOn(target);

		UserDataStructures.Team team = UserDataManager.GetSelectedTeam();
		// Finishes by refreshing the number indicator and storing the selection through the
		// overload.
		SetSelectedTeam(team);
	}
	
	/// <summary>
	/// 編成の選択状態のセット.
	/// </summary>
	public void SetSelectedTeam(UserDataStructures.Team team)
	{
		// A null team leaves the indicators and stored selection unchanged.
		if (team == null)
		{
			return;
		}

		GameObject teams = m_Panel_Select_Rival.transform.FindChild("Panel_arrow/number of team/teams").gameObject;			// 今使っているチームの数字
		for (int i = 0; i < Constant.TEAM_MAX; i++)
		{
			// Indicator names are two-digit and one-based: index 0 looks up "01_on", index 9 looks
			// up "10_on". Only the indicator whose index plus UNIQUE_ID_MIN equals the team's
			// unique ID is turned on; if none matches, all are off.
			string num = string.Format("{0:00}", (i + 1));
			GameObject go = teams.transform.FindChild(num + "_on").gameObject;
			
			if (team.m_lUniqueID == (i + Constant.UNIQUE_ID_MIN))
			{
				NGUITools.SetActive(go, true);
			}
			else
			{
				NGUITools.SetActive(go, false);
			}
		}
	
		// The overload itself stores the team's ID as the user's selection, so callers need not.
		UserDataManager.GetUser().m_lSelectedTeamID = team.m_lUniqueID;
	}

	/// <summary>
	/// Contains no yield besides the null-list exit, so all work happens in its first step; a null
	/// list keeps the current forms.
	/// </summary>
	public IEnumerator SetDanceHallRivalList(List<UserDataStructures.DanceHall.Rival> list, List<UserDataStructures.DanceHall.Step> stepList)
	{
		if (list == null)
		{
			yield break;
		}

		GameObject Panel_Rival = m_Panel_Select_Rival.transform.FindChild("Panel_Rival").gameObject;
		GameObject Grid = Panel_Rival.transform.FindChild("Grid").gameObject;

		// Old forms are hidden before being destroyed, and the list is cleared so GetSelected and
		// the mode methods see only the new forms.
		for (int i = 0; i < m_aRivalFormList.Count; i++)
		{
			m_aRivalFormList[i].SetVisible(false);
			Destroy(m_aRivalFormList[i]);
		}
		m_aRivalFormList.Clear();

		for (int i = 0; i < list.Count; i++)
		{
			DanceHallUIRivalForm rivalform = m_Panel_Select_Rival.AddComponent<DanceHallUIRivalForm>();
			rivalform.InitializeImmediately(DanceHallUIRivalForm.eType.TYPE_01, Grid.transform);
			// Each rival form receives the full step list alongside its own rival.
			rivalform.SetDanceHallRival(list[i], stepList);
			m_aRivalFormList.Add(rivalform);
		}

		Grid.GetComponent<UIGrid>().animateSmoothly = false;	    // ライバル情報が動かないようにした
		// Smooth animation is turned off before requesting the reposition so the new rows snap
		// into place, then the scroll view is reset.
		Grid.GetComponent<UIGrid>().repositionNow = true;
		Panel_Rival.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// 説明パネルの表示非表示切り替え.
	/// </summary>
	public void SetTermEnable(bool b)
	{
		NGUITools.SetActive(m_Term, b);
	}
	
	/// <summary>
	/// 選択中のForm情報取得.
	/// </summary>
	public DanceHallUIRivalForm.SelectedInfo GetSelected()
	{
		// Returns the first non-null selection in list order; null when no form reports one or the
		// list is empty.
		for (int i = 0; i < m_aRivalFormList.Count; i++)
		{
			DanceHallUIRivalForm.SelectedInfo selected = m_aRivalFormList[i].GetSelected();
			if (selected != null)
			{
				return selected;
			}
		}
		return null;
	}

	public void Renewal()
	{
		for (int i = 0; i < m_aTeamForm.Length; i++)
		{
			// Renewal(true) is passed to each team form slot in index order.
			m_aTeamForm[i].Renewal(true);
		}
	}

	public void SetEnableBattleButton(bool enable)
	{
		for (int i = 0; i < m_aRivalFormList.Count; i++)
		{
			// Button 0 of each rival form is toggled; Callback_Run calls this on every run with
			// the leader check.
			m_aRivalFormList[i].SetEnableButton(0, enable);
		}
	}

	/// <summary>
	/// 通常モード.
	/// </summary>
	public void SetNormalMode()
	{
		UserDataStructures.User user = UserDataManager.GetUser();
		// Fills the nickname, rate and step labels from the user's normal dance-hall title, rate
		// and step, then switches every current rival form to NORMAL.
		GameObject Label_value = m_Panel_Select_Rival.transform.FindChild("Panel_arrow/Nickname/Nickname_value").gameObject;
		Label_value.GetComponent<UILabel>().text = user.GetDanceHallTitle();
		GameObject Rate_value = m_Panel_Select_Rival.transform.FindChild("Panel_arrow/Rate/Rate_value").gameObject;
		Rate_value.GetComponent<UILabel>().text = user.m_iDanceHallRate.ToString ();
		GameObject Step_value = m_Panel_Select_Rival.transform.FindChild("Panel_arrow/Step/Step_value").gameObject;
		Step_value.GetComponent<UILabel>().text = user.m_iDanceHallStep.ToString ();

		foreach (DanceHallUIRivalForm rivalform in m_aRivalFormList)
		{
			rivalform.SetMode(DanceHallUIRivalForm.eMode.NORMAL);
		}
	}

	/// <summary>
	/// イベントモード.
	/// </summary>
	public void SetEventMode()
	{
		UserDataStructures.User user = UserDataManager.GetUser();
		GameObject Label_value = m_Panel_Select_Rival.transform.FindChild("Panel_arrow/Nickname/Nickname_value").gameObject;
		// Same labels as SetNormalMode, but taken from the event title, rate and step, with forms
		// switched to EVENT.
		Label_value.GetComponent<UILabel>().text = user.GetEventDanceHallTitle();
		GameObject Rate_value = m_Panel_Select_Rival.transform.FindChild("Panel_arrow/Rate/Rate_value").gameObject;
		Rate_value.GetComponent<UILabel>().text = user.m_iEventDanceHallRate.ToString ();
		GameObject Step_value = m_Panel_Select_Rival.transform.FindChild("Panel_arrow/Step/Step_value").gameObject;
		Step_value.GetComponent<UILabel>().text = user.m_iEventDanceHallStep.ToString ();
		
		foreach (DanceHallUIRivalForm rivalform in m_aRivalFormList)
		{
			rivalform.SetMode(DanceHallUIRivalForm.eMode.EVENT);
		}
	}

	/// <summary>
	/// クリック通知時に呼び出される仮想Callback関数.
	/// </summary>
	protected override bool Callback_OnClick(int index)
	{
		// NEXT and PREVIOUS set this to false; EDIT_TEAM and any other index keep it true.
		bool flg = true; // 制御が切り替わるかどうかのフラグ
		
		eButton button = (eButton)index;
		
		switch (button)
		{
		case eButton.NEXT:
			// 表示編成を右へスクロールさせる
			long nextnum = UserDataManager.GetUser().m_lSelectedTeamID + 1;
			// Past TEAM_MAX the ID wraps to UNIQUE_ID_MIN, and the form slot is the ID minus
			// UNIQUE_ID_MIN. Only the carousel is centered here; Callback_Run sees the new
			// centered child and updates the selection.
			if (nextnum > Constant.TEAM_MAX)
			{
				nextnum = Constant.UNIQUE_ID_MIN;
			}
			m_Grid.GetComponent<UICenterOnChild>().CenterOn(m_aTeamForm[nextnum - Constant.UNIQUE_ID_MIN].GetPrefab().transform);
			// SE 再生
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se050", false, 1f);
			flg = false;
			break;
			
		case eButton.PREVIOUS:
			// 表示編成を左へスクロールさせる
			long prevnum = UserDataManager.GetUser().m_lSelectedTeamID - 1;
			// Mirror of NEXT: below UNIQUE_ID_MIN the ID wraps to TEAM_MAX, which maps to slot
			// TEAM_MAX - UNIQUE_ID_MIN.
			if (prevnum < Constant.UNIQUE_ID_MIN)
			{
				prevnum = Constant.TEAM_MAX;
			}
			m_Grid.GetComponent<UICenterOnChild>().CenterOn(m_aTeamForm[prevnum - Constant.UNIQUE_ID_MIN].GetPrefab().transform);
			// SE 再生
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se050", false, 1f);
			flg = false;
			break;
		}
		
		return flg;
	}

	/// <summary>
	/// 編成編集ボタンを押したかどうかの判別.
	/// </summary>
	public bool IsClickEditTeamButton()
	{
		// Reads the click state of EDIT_TEAM, the one button Callback_OnClick leaves returning
		// true.
		return IsClick((int)eButton.EDIT_TEAM);
	}

}
