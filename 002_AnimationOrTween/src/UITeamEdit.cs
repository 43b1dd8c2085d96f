/*
 * Runs the team editing screen: a horizontally centered strip of team forms, arrow and decision
 * buttons, a team-number indicator and the combination skills the selected team triggers. Setup
 * builds one UITeamForm per team index and selects the team at index 0. Callback_Run reads which
 * grid child is centered, parses its name as a team ID and, when it differs from the current one,
 * calls SetSelectedTeam and saves the ID in the user data. The arrow buttons only recenter the
 * grid, so selection changes through that same Callback_Run path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static UserDataStructures;

public class UITeamEdit : UIBase
{
	private GameObject	m_Panel_TeamEdit;
	private GameObject	m_Grid;

	private GameObject	m_Button_prev;
	private GameObject	m_Button_next;

	/// <summary>
	/// ID of the team whose skills are shown; arrow logic treats IDs as running from
	/// Constant.UNIQUE_ID_MIN to Constant.TEAM_MAX.
	/// </summary>
	private long		m_lSelectedTeamID;

	/// <summary>
	/// Indexed by team index; the arrow handlers convert an ID to an index as the ID minus
	/// Constant.UNIQUE_ID_MIN.
	/// </summary>
	private UITeamForm[]				m_aTeamForm			= new UITeamForm[Constant.TEAM_MAX];
	/// <summary>
	/// Grows to the largest skill count seen and is reused; surplus forms are hidden, not
	/// destroyed.
	/// </summary>
	private List<UISkillComboForm>		m_aSkillComboForm	= new List<UISkillComboForm>();

	public long GetSelectedTeamID()
	{
		return m_lSelectedTeamID;
	}

	public enum eButton
	{
		NEXT,
		PREVIOUS,
		DECISION,

		NUM,
	};

	protected override IEnumerator Setup( params object[] args )
	{
		// パネル制作
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_TeamEdit", GlobalInterface.UIRootCenter.transform, false));
		m_Panel_TeamEdit	= prefab;

		// アニメーションツイーナー
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );

		m_Button_next		= prefab.transform.FindChild("Panel_arrow/Buttons/Button_next" ).gameObject;
		m_Button_prev		= prefab.transform.FindChild("Panel_arrow/Buttons/Button_previous" ).gameObject;

		GameObject Grid	= prefab.transform.FindChild( "Panel_team/Grid" ).gameObject;

		// 班の表記
		for( int i = 0 ; i < m_aTeamForm.Length ; i++ )
		{
			Team	team	= UserDataManager.GetTeamFromIndex(i);
			// A missing team is logged and its entry in m_aTeamForm stays null.
			if( team == null )
			{
				Debug.LogError( "team is null." );
				continue;
			}

			UITeamForm	teamform	= prefab.AddComponent<UITeamForm>();
			
			object[] param	= { UITeamForm.eType.TYPE_01,team,Grid.transform };
			teamform.InitializeImmediately( param );
			
			m_aTeamForm[ i ] = teamform;
		}

		m_Grid	= Grid;

		// 選択班名
		Team	Team	= UserDataManager.GetTeamFromIndex( 0 );
		SetSelectedTeam( Team );

		// ボタンイベントを登録
		List<GameObject>	buttons	= new List<GameObject>();
		buttons.Add( prefab.transform.FindChild("Panel_arrow/Buttons/Button_next").gameObject );
		buttons.Add( prefab.transform.FindChild("Panel_arrow/Buttons/Button_previous").gameObject );
		// List order must match eButton, next, previous, decision, giving click indices 0, 1 and
		// 2.
		buttons.Add( prefab.transform.FindChild("Panel_arrow/Buttons/Button_decision").gameObject );

		InitializeClick( buttons );

		yield break;
	}

	protected override void Callback_Run()
	{
		if( m_Grid != null )
		{
			GameObject centeredObject	= m_Grid.GetComponent<UICenterOnChild>().centeredObject;
			if( centeredObject != null )
			{
				// The centered child's name is parsed as a team ID; a name that does not parse
				// leaves the selection unchanged.
				string strID	= centeredObject.name;
				
				int		id	= 0;
				if( int.TryParse( strID, out id ) )
				{
					if( m_lSelectedTeamID != id )
					{
						Team	team	= UserDataManager.GetTeam( id );
						SetSelectedTeam( team );
						m_lSelectedTeamID	= id;

						// Saving the ID on the user lets SetSelectedTeam() scroll back to this
						// team later.
						User	user	= UserDataManager.GetUser();
						user.m_lSelectedTeamID	= id;
					}
				}
			}
		}

		// 表示部分を変える
		if( m_lSelectedTeamID == Constant.UNIQUE_ID_MIN )
		{
			NGUITools.SetActive( m_Button_prev,false );
		}
		else
		{
			NGUITools.SetActive( m_Button_prev,true );
		}
		if( m_lSelectedTeamID == Constant.TEAM_MAX )
		{
			NGUITools.SetActive( m_Button_next,false );
		}
		else
		{
			NGUITools.SetActive( m_Button_next,true );
		}
	}

	/** 任意の班を選択される形にする */
	public void SetSelectedTeam()
	{
		GameObject Panel_team		= m_Panel_TeamEdit.transform.FindChild( "Panel_team" ).gameObject;
		UIGrid	GridComponent		= m_Grid.GetComponent<UIGrid>();
		UIPanel PanelComponent		= Panel_team.GetComponent<UIPanel>();
		
		User	user				= UserDataManager.GetUser();
		
		Panel_team.transform.localPosition		= new Vector3( -GridComponent.cellWidth * (user.m_lSelectedTeamID-1)
															  ,Panel_team.transform.localPosition.y
															  ,Panel_team.transform.localPosition.z );
		PanelComponent.clipOffset				= new Vector2( GridComponent.cellWidth * (user.m_lSelectedTeamID-1)
															  ,PanelComponent.clipOffset.y
															  );
		
		UICenterOnChild	CenterComponent	= m_Grid.GetComponent<UICenterOnChild>();
		
		Transform targetPos	= m_Grid.transform.FindChild( user.m_lSelectedTeamID.ToString() ).gameObject.transform;
		targetPos.localPosition	= new Vector3( GridComponent.cellWidth * (user.m_lSelectedTeamID-1)
						   				  	,0.0f,0.0f);
		
		CenterComponent.CenterOn( targetPos );
	}
	
	/** 任意の班を選択される形にする */
	public void SetSelectedTeam( Team team )
	{
		if( team == null )
		{
			return;
		}
		
		// Leader first, then supports, skipping IDs with no user character, form the input to the
		// combination skill calculation.
		List<ParameterStructures.Character>	list	= new List<ParameterStructures.Character>();
		
		UserDataStructures.Character	leader	= UserDataManager.GetCharacter( team.m_iLeaderCharacterID );
		if( leader != null )
		{
			list.Add( leader.m_Character );
		}
		
		for( int i = 0 ; i < team.m_aiSupportCharacterID.Length ; i++ )
		{
			UserDataStructures.Character	character	= UserDataManager.GetCharacter( team.m_aiSupportCharacterID[i] );
			if( character != null )
			{
				list.Add( character.m_Character );
			}
		}
		
		List<SkillManager.CombinationSkillInfo>	infoList = SkillManager.CalcCombinationSkill( list );
		
		// 選択班名を表示
		GameObject teams	= m_Panel_TeamEdit.transform.FindChild( "Panel_arrow/number of team/teams" ).gameObject;
		for( int i = 0; i < Constant.TEAM_MAX; i++)
		{
			// Indicator children are named 01_on, 02_on and so on; only the one at the team's ID
			// position is shown.
			string	strNumber	= string.Format( "{0:00}",(i+1) );
			
			GameObject teams_on = teams.transform.FindChild( strNumber+"_on" ).gameObject;
			
			if (team.m_lUniqueID == i + Constant.UNIQUE_ID_MIN)
			{
				NGUITools.SetActive( teams_on,true );
			}
			else
			{
				NGUITools.SetActive( teams_on,false );
			}
		}
		
		
		GameObject Panel_skillcombo	= m_Panel_TeamEdit.transform.FindChild( "Trans/Panel_skillCombination" ).gameObject;
		GameObject Grid				= Panel_skillcombo.transform.FindChild( "Grid" ).gameObject;
		
		// Forms are added only when more skills are needed than forms exist, with type and parent
		// in the order SetupImmediately reads them.
		while( m_aSkillComboForm.Count < infoList.Count )
		{
			UISkillComboForm	form	= this.m_Panel_TeamEdit.AddComponent<UISkillComboForm>();

			object[] param	= { UITeamForm.eType.TYPE_02,Grid.transform };
			form.InitializeImmediately( param );
			
			m_aSkillComboForm.Add( form );
		}
		
		// 組み合わせスキルの数
		GameObject	Panel		= m_Panel_TeamEdit.transform.FindChild( "Panel_arrow/number of skillCombination" ).gameObject;
		string		strSkillNum	= infoList.Count.ToString();
		
		GameObject	Label_value	= Panel.transform.FindChild( "Label_value" ).gameObject;
		Label_value.GetComponent<UILabel>().text	= strSkillNum;


		// Every form is hidden, then the first infoList.Count are filled and shown, e.g. two
		// skills with four forms leaves the last two hidden.
		for( int i = 0 ; i < m_aSkillComboForm.Count ; i++ )
		{
			m_aSkillComboForm[i].SetVisible( false );
		}

		if (m_aSkillComboForm.Count < infoList.Count)
		{
			Debug.LogError( "form = " + m_aSkillComboForm.Count.ToString() +
				            " list = " + strSkillNum );
			return;
		}

		for( int i = 0 ; i < infoList.Count ; i++ )
		{
			m_aSkillComboForm[i].SetSkill( infoList[i] );

			m_aSkillComboForm[i].SetVisible( true );
		}

		// Grid and scroll view are laid out again after the visibility changes so they match the
		// forms now shown.
		Grid.GetComponent<UIGrid>().Reposition();
		Panel_skillcombo.GetComponent<UIScrollView>().ResetPosition();

		m_lSelectedTeamID			= team.m_lUniqueID;
	}

	public UITeamForm.SelectedInfo GetSelected()
	{
		for( int i = 0 ; i < m_aTeamForm.Length ; i++ )
		{
			UITeamForm.SelectedInfo	selected	= m_aTeamForm[i].GetSelected();
			if( selected != null )
			{
				return selected;
			}
		}
		
		return null;
	}

	// クリックされたときのコールバック
	protected override bool Callback_OnClick( int index )
	{
		bool	ret	= true;

		eButton		button = (eButton)index;
		switch( button )
		{
			case eButton.NEXT:
			{
				long		selectTeam	= m_lSelectedTeamID + 1;
				
				if (selectTeam > Constant.TEAM_MAX)
				{
					selectTeam = Constant.UNIQUE_ID_MIN;
				}
				
				m_Grid.GetComponent<UICenterOnChild>().CenterOn(
							m_aTeamForm[selectTeam - Constant.UNIQUE_ID_MIN].GetPrefab().transform );
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se050" );
				
				ret	= false;
				break;
			}
			case eButton.PREVIOUS:
			{
				long		selectTeam	= m_lSelectedTeamID - 1;
				
				if (selectTeam < Constant.UNIQUE_ID_MIN)
				{
					selectTeam = Constant.TEAM_MAX;
				}

				m_Grid.GetComponent<UICenterOnChild>().CenterOn(
							m_aTeamForm[selectTeam - Constant.UNIQUE_ID_MIN].GetPrefab().transform );
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se050" );
				
				ret	= false;
				break;
			}
		}

		return ret;
	}

	/** 決定ボタンが押されたかを取得する */
	public bool IsClickDecisionButton()
	{
		// Index 2 is the decision button's position in the list registered in Setup.
		return IsClick( 2 );
	}
}
