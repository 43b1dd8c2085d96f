/*
 * Drives the animated battle result panel. Setup loads the panel prefab and picks the normal or
 * hall detail window by battle type. It also reads the user's pre-battle values and gives each
 * result row's counter (a Base subclass) its target value. Callback_Run is a state machine over
 * eState that runs one counter at a time and mostly advances with ++m_eState, so the enum order is
 * the default sequence; where the NORMAL and hall paths split, it assigns the state directly. As
 * each counter finishes, the matching user data is overwritten with the battle result, so
 * differences such as tickets, dance points and rates must be taken in Setup first. Next and Skip
 * let input finish stages early or leave the waiting states, and one shared SoundElement m_se
 * holds the current looping count-up sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleResultUIResult : UIBase {

	/// <summary>
	/// Number of unit slots on one GetCharacter_form_01 page. Setup splits the got-character list
	/// into pages of this size, and GetCharaInfo maps a running index to a page and a slot with it.
	/// </summary>
	protected const int GET_CHARACTER_FORM_CHARACTER_NUM = 6;

	/// <summary>
	/// Seconds for the trophy count. SetDestinationValue divides the target by fTime*60, so 1.0
	/// gives 60 Run steps; for example, a target of 3 adds 0.05 per step.
	/// </summary>
	protected const float TROPHY_COUNT_TIME = 1.0f;
	/// <summary>
	/// Seconds for each judge count. 0.2*60 gives 12 Run steps, so 48 perfects add 4 per step.
	/// </summary>
	protected const float JUDGE_COUNT_TIME = 0.2f;

	/// <summary>
	/// Battle result read in Setup. GetAdviceTitle, GetAdviceMessage, IsAdvice and RemoveLog all
	/// read it, so Setup has to have run before any of them.
	/// </summary>
	protected UserDataStructures.BattleResult m_result = null;

	protected float m_fTime;

	/// <summary>
	/// Current stage of Callback_Run. Callback_SetIn resets it to START.
	/// </summary>
	protected eState m_eState = eState.NONE;

	/// <summary>
	/// Read once in Setup. It decides which detail window and which counters are wired to scene
	/// objects, and which branch Callback_Run, Skip and the END state take.
	/// </summary>
	protected Constant.eBattleType m_eBattleType;

	/// <summary>
	/// Set once the got-character counter has finished. CHARACTER_END uses it to choose between END
	/// and another CHARACTER_START round.
	/// </summary>
	protected bool m_bEndGetChara = false;
	/// <summary>
	/// Copied from RankInfo when the rank animation finishes. Next clears it when leaving RANK_UP,
	/// and Callback_SetIn clears it too.
	/// </summary>
	protected bool m_bRankUp = false;

	/// <summary>
	/// Step direction read from CheckStep after the rate counter. Callers can read it through
	/// GetStepState until STEP_END resets it to NONE.
	/// </summary>
	protected eStep m_eStep = eStep.NONE;

	protected GameObject m_prefab = null;
	/// <summary>
	/// Either window_Details_Result (NORMAL) or window_Details_hallResult (other types). Every row
	/// object is looked up under it.
	/// </summary>
	protected GameObject m_window_Details_Result = null;

	/// <summary>
	/// One counter object per result row. Ticket and GetChara are wired to scene objects only for
	/// NORMAL; DancePoint, Rate and EventRate only for the other types. Code that touches them must
	/// therefore stay on the matching battle-type branch.
	/// </summary>
	protected TitleInfo m_Title = new TitleInfo();
	protected ExpInfo m_Exp = new ExpInfo();
	protected RankInfo m_Rank = new RankInfo();
	protected LevelInfo m_Level = new LevelInfo();
	protected ComboInfo m_Combo = new ComboInfo();
	protected PerfectInfo m_Perfect = new PerfectInfo();
	protected GoodInfo m_Good = new GoodInfo();
	protected BadInfo m_Bad = new BadInfo();
	protected MissInfo m_Miss = new MissInfo();
	protected ScoreInfo m_Score = new ScoreInfo();
	protected GrowPowerInfo m_GrowPower = new GrowPowerInfo();
	protected RewardInfo m_Reward = new RewardInfo();
	protected TicketInfo m_Ticket = new TicketInfo();
	protected GetCharaInfo m_GetChara = new GetCharaInfo();
	protected DancePointInfo m_DancePoint = new DancePointInfo();
	protected RateInfo m_Rate = new RateInfo();
	protected EventRateInfo m_EventRate = new EventRateInfo();

	/// <summary>
	/// Result message table. It is attached only at the end of Setup and read by the advice
	/// methods.
	/// </summary>
	protected ResourceCSV m_csv = new ResourceCSV();

	/// <summary>
	/// Only stored and returned here. Callback_SetIn resets it to false.
	/// </summary>
	protected bool m_bSkip = false;

	/// <summary>
	/// Handle of the sound started by the current stage. Each stage stops it before starting the
	/// next stage's sound.
	/// </summary>
	protected SoundElement m_se = new SoundElement();

	/// <summary>
	/// ログ削除
	/// </summary>
	public void RemoveLog()
	{
		// Drops the oldest entries until exactly one remains. For example, three entries lose
		// indexes 0 and 1; a list with zero or one entry is left unchanged.
		while( m_result.m_aLogList.Count >= 2 )
		{
			m_result.m_aLogList.RemoveAt (0);
		}
	}

	/// <summary>
	/// アドバイスのメッセージタイトル取得
	/// </summary>
	public string GetAdviceTitle()
	{
		ParameterStructures.Message message = new ParameterStructures.Message();
		// Message id 1 from m_csv, which holds data only after Setup has attached it.
		message.Initialize( m_csv , 1 );

		return message.GetMessage();
	}

	/// <summary>
	/// アドバイスのメッセージ取得
	/// </summary>
	public string GetAdviceMessage()
	{
		ParameterStructures.Message message = new ParameterStructures.Message();
		// Id 13 is the result when none of the rules below picks another id.
		message.Initialize( m_csv , 13 );

		// The checks below read log entry 1, so with fewer than two entries the default message is
		// returned.
		if( m_result.m_aLogList.Count < 2 )
		{
			return message.GetMessage();
		}

		//判定数
		int iPerfectNum = m_result.m_aiJudge[(int)Constant.eJudge.PERFECT];
		int iGoodNum    = m_result.m_aiJudge[(int)Constant.eJudge.GOOD];
		int iBadNum     = m_result.m_aiJudge[(int)Constant.eJudge.BAD];
		int iMissNum    = m_result.m_aiJudge[(int)Constant.eJudge.MISS];

		//相性のよさ
		bool bEnableWeak = false;

		// The team's elements are checked against the element of the leader character recorded in
		// log entry 1.
		int iCharacterID = m_result.m_aLogList[1].m_iLeaderCharacterID;
		ParameterStructures.Character character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( iCharacterID );

		// A PHYSICS element counts as covered without any check. Otherwise the selected team's
		// leader and each support character are tested with CalcWeakPoint, and a single STRONG
		// result is enough.
		if( character.element != Constant.eElement.PHYSICS )
		{
			//物理でなければ必ず弱点はあるはず
			UserDataStructures.Team team = UserDataManager.GetSelectedTeam();

			ParameterStructures.Character leaderCharacter = team.GetLeaderCharacter().m_Character;

			if( DamageManager.CalcWeakPoint( leaderCharacter.element , character.element ) == DamageManager.eWeakPoint.STRONG )
			{
				bEnableWeak = true;
			}

			//サポートも
			for( int i = 0; i < team.m_aiSupportCharacterID.Length; i++ )
			{
				// Empty support slots are skipped.
				if( team.GetSupportCharacter( i ) == null )
				{
					continue;
				}

				ParameterStructures.Character supportCharacter = team.GetSupportCharacter( i ).m_Character;

				if( DamageManager.CalcWeakPoint( supportCharacter.element , character.element ) == DamageManager.eWeakPoint.STRONG )
				{
					bEnableWeak = true;
				}
			}
		}
		else
		{
			bEnableWeak = true;
		}

		// Rules are checked in this order, so only the first one that holds picks the id. More bad
		// plus miss than perfect plus good gives 10 (for example, 20 perfect and 5 good against 10
		// bad and 18 miss, since 25 < 28). Otherwise an attack turn of 1 or less gives 11, and
		// otherwise a team with no STRONG member gives 12.
		if( iPerfectNum + iGoodNum < iBadNum + iMissNum )
		{
			message.Initialize( m_csv , 10 );
		}
		else if( m_result.m_aLogList[1].m_iAttackTurn <= 1 )
		{
			message.Initialize( m_csv , 11 );
		}
		else if( ! bEnableWeak )
		{
			message.Initialize( m_csv , 12 );
		}

		return message.GetMessage();
	}

	/// <summary>
	/// アドバイスがあるかどうか取得
	/// </summary>
	public bool IsAdvice()
	{
		// Advice applies only when all of these hold: at least two log entries exist, neither
		// entry 0 nor entry 1 is a win, and both entries share the same stage ID.
		if( m_result.m_aLogList.Count <= 1 )
		{
			return false;
		}

		if( m_result.m_aLogList[0].m_eResult == Constant.eResult.WIN || m_result.m_aLogList[1].m_eResult == Constant.eResult.WIN )
		{
			return false;
		}

		if( m_result.m_aLogList[0].m_iStageID != m_result.m_aLogList[1].m_iStageID )
		{
			return false;
		}

		return true;
	}

///<summary>
///報酬演出がスキップされたか取得.
///</summary>
	public bool IsSkip()
	{
		return m_bSkip;
	}


///<summary>
///報酬演出をスキップする.
///</summary>
	public void SetSkip(bool bSkip)
	{
		m_bSkip = bSkip;
	}


///<summary>
///処理が終了しているか取得.
///</summary>
	public bool IsEnd()
	{
		// True once Callback_Run, Skip or a CHARACTER_END round has reached END. This includes the
		// case where no characters were gained, when TICKET jumps straight to END.
		bool bEnd = false;

		if( m_eState == eState.END )
		{
			bEnd = true;
		}
		return bEnd;
	}


	///<summary>
	///処理の進行状態を取得
	///</summary>
	public eStep GetStepState()
	{
		// NONE except between a rate stage (or Skip in DANCE_POINT) finding a step change and
		// STEP_END clearing it.
		return m_eStep;
	}


	///<summary>
	///ランクが上がっているかどうかの取得
	///</summary>
	public bool IsRankUp()
	{
		// True from the end of RANK with a rank-up until Next leaves RANK_UP.
		return m_bRankUp;
	}


	///<summary>
	///レベルが上がったキャラクターの取得
	///</summary>
	public UserDataStructures.Character LevelUpCharacterData()
	{
		// Set when the level stage finishes with a level-up. Next clears it when leaving LEVEL_UP.
		return m_Level.m_LevelUpCharacterData;
	}


	///<summary>
	///取得したキャラクターの取得
	///</summary>
	public UserDataStructures.Present.GetCharacterInfo getCharacterData()
	{
		// The character most recently revealed by the got-character counter. CHARACTER_END and
		// Callback_SetIn clear it.
		return m_GetChara.m_GetCharacterData;
	}


	///<summary>
	///グリッドをスクロールしてるかどうかの判定
	///</summary>
	public bool IsScrollCharacter()
	{
		// Set when the revealed unit filled the last slot of a page that has a following page.
		// Next then scrolls the grid by one page.
		return m_GetChara.m_bScroll;
	}


	/// <summary>
	/// Builds the panel and primes every counter. Every before-value comes from user data as it
	/// stands now, before Callback_Run starts copying result values into it.
	/// </summary>
	protected override IEnumerator Setup(object[] args = null)
	{
		m_prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_Result" , GlobalInterface.UIRootCenter.transform , false ) );

		UserDataStructures.User user = UserDataManager.GetUser();
		m_eBattleType = UserDataManager.GetTransition().m_eBattleType;

		// Only one of the two detail windows stays active; the other is hidden.
		if( m_eBattleType == Constant.eBattleType.NORMAL )
		{
			m_window_Details_Result = m_prefab.transform.FindChild("Details/window_Details_Result").gameObject;
			NGUITools.SetActive( m_prefab.transform.FindChild("Details/window_Details_hallResult").gameObject , false );
		}
		else
		{
			m_window_Details_Result = m_prefab.transform.FindChild("Details/window_Details_hallResult").gameObject;
			NGUITools.SetActive( m_prefab.transform.FindChild("Details/window_Details_Result").gameObject , false );

			// The rate rows exist only in the hall window, so they are looked up only on this
			// branch.
			m_Rate.m_Rate = m_window_Details_Result.transform.FindChild("14_Rate").gameObject;
			m_EventRate.m_EventRate = m_window_Details_Result.transform.FindChild("15_EventRate").gameObject;

		}
		NGUITools.SetActive( m_window_Details_Result , true );

		m_Title.m_Title = m_window_Details_Result.transform.FindChild("01_Title").gameObject;
		m_Exp.m_Exp = m_window_Details_Result.transform.FindChild("02_Exp").gameObject;
		m_Rank.m_Rank = m_window_Details_Result.transform.FindChild("03_Rank").gameObject;
		m_Level.m_Level = m_window_Details_Result.transform.FindChild("04_Level").gameObject;
		m_Combo.m_Combo = m_window_Details_Result.transform.FindChild("05_Combo").gameObject;
		m_Perfect.m_Perfect = m_window_Details_Result.transform.FindChild(  "06_Perfect" ).gameObject;
		m_Good.m_Good = m_window_Details_Result.transform.FindChild(  "07_Good" ).gameObject;
		m_Bad.m_Bad = m_window_Details_Result.transform.FindChild(  "08_Bad" ).gameObject;
		m_Miss.m_Miss = m_window_Details_Result.transform.FindChild(  "09_Miss"  ).gameObject;
		m_Score.m_Score = m_window_Details_Result.transform.FindChild( "10_Score" ).gameObject;
		m_GrowPower.m_GrowPower = m_window_Details_Result.transform.FindChild( "11_GrowPower" ).gameObject;
		m_Reward.m_Reward = m_window_Details_Result.transform.FindChild( "12_Reward" ).gameObject;

		// The Ticket and GetChara rows exist in the normal window, and the dance point row in the
		// hall window.
		if( m_eBattleType == Constant.eBattleType.NORMAL )
		{
			m_Ticket.m_Ticket = m_window_Details_Result.transform.FindChild("14_Ticket").gameObject;
			m_GetChara.m_GetChara = m_window_Details_Result.transform.FindChild( "13_GetChara" ).gameObject;
		}
		else
		{
			m_DancePoint.m_DancePoint = m_window_Details_Result.transform.FindChild( "13_GetDP" ).gameObject;
		}


		//結果取得
		m_result = UserDataManager.GetBattleResult();

		//Title
		{
			GameObject Cups = m_Title.m_Title.transform.FindChild("Cups").gameObject;
			// Cups 01 to 03 start hidden. TitleInfo.Callback_SetValue shows each one as the trophy
			// count passes its number.
			for( int i = 0; i < 3 ; i++ )
			{
				string cup = string.Format("{0:00}", ( i + 1 ) );
				NGUITools.SetActive( Cups.transform.FindChild(cup).gameObject , false);
			}
			m_Title.m_Cups = Cups;

			m_Title.SetDestinationValue( m_result.m_iTrophy , TROPHY_COUNT_TIME );
		}

		//Experience
		{
			m_Exp.SetDestinationValue( m_result.m_iExperience );
		}

		//Rank
		{
			GameObject Label_Rank_value = m_Rank.m_Rank.transform.FindChild("Label_Rank_value").gameObject;
			// Shows the pre-battle rank; RankInfo.SetUp rewrites this label as the rank climbs.
			Label_Rank_value.GetComponent<UILabel>().text = user.GetRank().ToString();

			GameObject Rank_Gauge = m_Rank.m_Rank.transform.FindChild("Rank_Gauge").gameObject;
			m_Rank.m_Gauge.m_Gauge = Rank_Gauge;

			m_Rank.m_Effect = m_Rank.m_Rank.transform.FindChild("Effect_Gauge").gameObject;

			// Initialize stores the gained experience and the pre-battle rank. SetUp then computes
			// the first gauge segment and its destination, so the order of these two calls
			// matters.
			m_Rank.Initialize( m_result.m_iExperience );
			m_Rank.SetUp();
		}

		//Level
		{
			//主役ユニットの取得
			UserDataStructures.Team team = UserDataManager.GetSelectedTeam();
			// The leader is resolved by ID from the selected team. LevelInfo.Initialize and SetUp
			// repeat this lookup.
			UserDataStructures.Character leader = UserDataManager.GetCharacter( team.m_iLeaderCharacterID );

			//レベル
			GameObject Label_Level_value = m_Level.m_Level.transform.FindChild("Label_Level_value").gameObject;
			Label_Level_value.GetComponent<UILabel>().text = leader.GetLevel().ToString();

			//ゲージ
			m_Level.m_Gauge.m_Gauge = m_Level.m_Level.transform.FindChild("Level_Gauge").gameObject;

			//エフェクト
			m_Level.m_Effect = m_Level.m_Level.transform.FindChild("Effect_Gauge").gameObject;

			//ユニット
			GameObject pos_charaIcon1 = m_Level.m_Level.transform.FindChild("pos_charaIcon1").gameObject;
			Add(UIManager.CreateUnitElementCL( leader.m_Character , pos_charaIcon1.transform));

			// Same two-step priming as the rank row, using the leader's level and status table.
			m_Level.Initialize( m_result.m_iExperience );
			m_Level.SetUp();
		}

		//Combo
		{
			m_Combo.SetDestinationValue( m_result.m_iCombo );

			//フルコンかどうか
			if( m_result.m_aiJudge[(int)Constant.eJudge.MISS] <= 0 && m_result.m_aiJudge[(int)Constant.eJudge.BAD] <= 0 &&
				(	m_result.m_aiJudge[(int)Constant.eJudge.PERFECT] > 0 ||
					m_result.m_aiJudge[(int)Constant.eJudge.GOOD] > 0 ) )
			{
				m_Combo.m_bFullCombo = true;
			}

		}

		//Perfect
		{
			m_Perfect.SetDestinationValue( m_result.m_aiJudge[(int)Constant.eJudge.PERFECT] , JUDGE_COUNT_TIME );
		}

		//Good
		{
			m_Good.SetDestinationValue( m_result.m_aiJudge[(int)Constant.eJudge.GOOD] , JUDGE_COUNT_TIME );
		}

		//Bad
		{
			m_Bad.SetDestinationValue( m_result.m_aiJudge[(int)Constant.eJudge.BAD] , JUDGE_COUNT_TIME );
		}

		//Miss
		{
			m_Miss.SetDestinationValue( m_result.m_aiJudge[(int)Constant.eJudge.MISS] , JUDGE_COUNT_TIME );
		}

		//Score
		{
			m_Score.SetDestinationValue( m_result.m_lScore );
			// Compared with the stored best before any result is applied. A score equal to the
			// best does not count.
			m_Score.m_bBest = ( m_result.m_lScore > user.m_lBestScore ) ? true : false;
		}

		//GrowPower
		{
			m_GrowPower.SetDestinationValue( m_result.m_iGrowPower );
		}

		//Reward
		{
			m_Reward.SetDestinationValue( m_result.m_iBerry );
		}

		//Ticket
		if( m_eBattleType == Constant.eBattleType.NORMAL )
		{
			// Ticket gain is the result's count minus the current count. It must be taken here,
			// before the TICKET stage overwrites the user value.
			m_Ticket.SetDestinationValue( m_result.m_User.m_iDanceHallTicket - user.m_iDanceHallTicket );

			//GetChara
			{

				m_GetChara.m_Grid = m_GetChara.m_GetChara.transform.FindChild( "Panel_GetCharacter/Grid" ).gameObject;
				m_GetChara.m_NextButton = m_GetChara.m_GetChara.transform.FindChild( "Button_next" ).gameObject;
				m_GetChara.m_PrevButton = m_GetChara.m_GetChara.transform.FindChild( "Button_previous" ).gameObject;

				//人数計算
				int iForm;

				// The page count is the ceiling of Count/6. For example, 13 characters give 13%6 =
				// 1, so 1 + 2 = 3 pages with one unit on the last; 12 give exactly 2; 0 give no
				// pages.
				if( m_result.m_aGetList.Count % GET_CHARACTER_FORM_CHARACTER_NUM == 0 )
				{
					//割り切れるならそのまま
					iForm = m_result.m_aGetList.Count/GET_CHARACTER_FORM_CHARACTER_NUM;
				}
				else
				{
					iForm = 1 + m_result.m_aGetList.Count/GET_CHARACTER_FORM_CHARACTER_NUM;
				}

				//クリエイトチェック
				int iGetCharaNum = m_result.m_aGetList.Count;

				//フォームの作成
				for( int i = 0 ; i < iForm ; i++ )
				{
					GetCharaInfo.FormInfo formInfo = new GetCharaInfo.FormInfo();

					formInfo.m_GetCharacter_form_01 = Utility.CreateGameObject("Prefabs/Units/GetCharacter_form_01" , m_GetChara.m_Grid.transform );
					// Each page is named by its index. Slot lookups below and CheckButton both
					// rely on this name.
					formInfo.m_GetCharacter_form_01.name = i.ToString();

					for( int j = 0 ; j < GET_CHARACTER_FORM_CHARACTER_NUM ; j++ )
					{
						GetCharaInfo.UnitInfo info = new GetCharaInfo.UnitInfo();

						// Slots are found from the grid through the page name, so the name must be
						// set before this lookup.
						info.m_pos_GetChara = m_GetChara.m_Grid.transform.FindChild( i.ToString()+"/pos_chara0"+(j+1).ToString() ).gameObject;
						info.m_pos_eff = m_GetChara.m_Grid.transform.FindChild( i.ToString()+"/pos_eff/pos_eff0"+(j+1).ToString() ).gameObject;

						// The list index is j + i*6; for example, page 1, slot 2 is entry 8.
						ParameterStructures.Character character = m_result.m_aGetList[j + i * GET_CHARACTER_FORM_CHARACTER_NUM].m_Character.m_Character;

						info.m_Unit_element = UIManager.CreateUnitElementCL( character , info.m_pos_GetChara.transform );
						// Units start hidden; GetCharaInfo.Callback_SetValue reveals them as the
						// count rises.
						NGUITools.SetActive( info.m_Unit_element , false );

						formInfo.m_aUnit.Add( info );

						--iGetCharaNum;

						if( iGetCharaNum == 0 )
						{
							break;
						}
					}

					m_GetChara.m_aForm.Add( formInfo );
				}

				m_GetChara.m_Grid.GetComponent<UIGrid>().Reposition();

				// The destination equals the number of characters, so each whole step of the
				// counter reveals one more unit.
				m_GetChara.SetDestinationValue( m_result.m_aGetList.Count );

				//非表示に
				m_GetChara.GridSetActive( false );

				//除外
				m_GetChara.SetActiveClickButton( false );
			}
		}
		else if( m_eBattleType == Constant.eBattleType.DANCE_HALL )
		{
			// Here the dance point gain is a difference. In the event branch below, the result's
			// own dance point value is used instead.
			m_DancePoint.SetDestinationValue( m_result.m_User.m_iDancePoint - user.m_iDancePoint );

			//必要画像が違うからこれで判断
			NGUITools.SetActive( m_Rate.m_Rate , true );
			NGUITools.SetActive( m_EventRate.m_EventRate , false );

			GameObject Label_Rate_beforevalue = m_Rate.m_Rate.transform.FindChild("Label_Rate_beforevalue").gameObject;
			Label_Rate_beforevalue.GetComponent<UILabel>().text = user.m_iDanceHallRate.ToString();

			GameObject Label_Rate_aftervalue = m_Rate.m_Rate.transform.FindChild("Label_Rate_aftervalue").gameObject;
			// Starts at 0; RateInfo.Callback_SetValue replaces it with the combined text during
			// the count.
			Label_Rate_aftervalue.GetComponent<UILabel>().text = "0";

			// Set before SetDestinationValue so the label callback can add the change to it.
			m_Rate.m_iBeforeRate = user.m_iDanceHallRate;

			// The destination is the rate change and may be negative; Base.AddValue then counts
			// downward.
			m_Rate.SetDestinationValue( m_result.m_User.m_iDanceHallRate - user.m_iDanceHallRate );
		}
		else
		{
			m_DancePoint.SetDestinationValue( m_result.m_iDancePoint );

			//必要画像が違うからこれで判断
			NGUITools.SetActive( m_EventRate.m_EventRate , true );
			NGUITools.SetActive( m_Rate.m_Rate , false );

			GameObject Label_EventRate_beforevalue = m_EventRate.m_EventRate.transform.FindChild("Label_EventRate_beforevalue").gameObject;
			Label_EventRate_beforevalue.GetComponent<UILabel>().text = user.m_iEventDanceHallRate.ToString();

			GameObject Label_EventRate_aftervalue = m_EventRate.m_EventRate.transform.FindChild("Label_EventRate_aftervalue").gameObject;
			Label_EventRate_aftervalue.GetComponent<UILabel>().text = "0";

			m_EventRate.m_iBeforeRate = user.m_iEventDanceHallRate;

			// Same setup as the hall rate, but on the event fields.
			m_EventRate.SetDestinationValue( m_result.m_User.m_iEventDanceHallRate - user.m_iEventDanceHallRate );
		}

		// The order added here must match eButton: BG_fade is 0 and Button_Next is 1. The grid
		// next and previous buttons are 2 and 3, and only the NORMAL window adds them.
		GameObject Buttons = m_window_Details_Result.transform.FindChild( "Buttons" ).gameObject;

		List<GameObject> buttons = new List<GameObject>();

		buttons.Add( m_prefab.transform.FindChild("BG_fade").gameObject );
		buttons.Add( Buttons.transform.FindChild("Button_Next").gameObject );
		if( m_eBattleType == Constant.eBattleType.NORMAL )
		{
			buttons.Add( m_GetChara.m_GetChara.transform.FindChild( "Button_next" ).gameObject );
			buttons.Add( m_GetChara.m_GetChara.transform.FindChild( "Button_previous" ).gameObject );
		}
		InitializeClick( buttons );

		// Attached last, so the advice methods must not run before Setup completes.
		m_csv.Attach( SingletonMonoBehaviour<ResourceManager>.Instance.LoadCSV( "Result" ) );

		SetTweener( m_prefab.GetComponents<UITweener>() );

		yield break;
	}

	/// <summary>
	/// Advances the result sequence by at most one state per call. Each counting state calls its
	/// counter's Run, which moves the value one step and returns true on reaching the destination.
	/// That state then stops the current sound and usually starts the next stage's sound.
	/// </summary>
	protected override void Callback_Run()
	{
		switch( m_eState )
		{
		case eState.START:
			// Win and loss use different sounds. The experience count-up sound starts in the same
			// call.
			if( m_result.m_eResult == Constant.eResult.WIN)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlayForceSE( "se025" , 1.0f );
			}
			else
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "jingle001" , false , 1.0f );
			}
			m_se = m_Exp.PlayCountUpSE();
			++m_eState;
			break;
		case eState.EXPERIENCE:
			{
				bool bRun = m_Exp.Run();
				if( bRun )
				{
					m_se.playback.Stop();
					++m_eState;
				}
			}
			break;
		case eState.RANK_START:
			// A looping sound plays for the whole rank stage, including every segment.
			m_se = SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se077" , true , 1.0f );
			++m_eState;
			break;
		case eState.RANK:
			{
				// Each Run animates one gauge segment. If it finishes without m_bEndRankUp, a rank
				// was gained: the effect plays and SetUp computes the next segment from the
				// leftover experience. RANK therefore repeats once per rank gained.
				bool bRun = m_Rank.Run();
				if( bRun )
				{
					if( m_Rank.m_bEndRankUp )
					{
						m_se.playback.Stop();

						m_bRankUp = m_Rank.m_bRankUp;

						if( m_bRankUp )
						{
							// RANK_UP does nothing in this method; only Next leaves it.
							m_eState = eState.RANK_UP;
						}
						else
						{
							m_eState = eState.RANK_END;
						}
					}
					else
					{
						m_Rank.ActiveEffect();
						m_Rank.SetUp();
					}
				}
			}
			break;
		case eState.RANK_UP:
			break;
		case eState.RANK_END:
			//レベル処理用に経験値だけ更新
			UserDataManager.GetUser().SetExperience( UserDataManager.GetBattleResult().m_User.GetExperience() );
			++m_eState;
			break;
		case eState.LEVEL_START:
			m_se = SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se077" , true , 1.0f );
			++m_eState;
			break;
		case eState.LEVEL:
			{
				// Same segment loop as RANK, on the leader's level.
				bool bRun = m_Level.Run();
				if( bRun )
				{
					if( m_Level.m_bEndLevelUp )
					{
						m_se.playback.Stop();

						if( m_Level.m_bLevelUp )
						{
							UserDataStructures.Team team = UserDataManager.GetSelectedTeam();
							// The leader's data from team.GetLeaderCharacter() becomes what
							// LevelUpCharacterData returns.
							m_Level.m_LevelUpCharacterData = team.GetLeaderCharacter();
							m_eState = eState.LEVEL_UP;
						}
						else
						{
							//処理終了時のLow用に
							//結果が１体必ずあるため
							UserDataStructures.Character charaResult = UserDataManager.GetBattleResult().m_Character;
							// Without a level-up, the result character's total experience is
							// written to the user's copy. The checks skip the write when the
							// result has no character or the ID is unknown.
							if( charaResult != null &&
							    charaResult.m_Character != null &&
							    UserDataManager.GetCharacter( charaResult.m_Character.charaID ) != null )
							{
								UserDataStructures.Character charaUser = UserDataManager.GetCharacter( charaResult.m_Character.charaID );
								charaUser.SetExperience( charaResult.m_iExperienceTotal );
							}

							m_eState = eState.LEVEL_END;
						}
					}
					else
					{
						m_Level.ActiveEffect();
						m_Level.SetUp();
					}
				}
			}
			break;
		case eState.LEVEL_UP:
			break;
		case eState.LEVEL_END:
			// Starts the combo sound; from here each counting stage stops its sound and starts the
			// next stage's.
			m_se = m_Combo.PlayCountUpSE();
			++m_eState;
			break;
		case eState.COMBO:
			{
				bool bRun = m_Combo.Run();
				if( bRun )
				{
					m_se.playback.Stop();
					m_se = m_Perfect.PlayCountUpSE();
					++m_eState;
				}
			}
			break;
		case eState.PERFECT:
			{
				bool bRun = m_Perfect.Run();
				if( bRun )
				{
					m_se.playback.Stop();
					m_se = m_Good.PlayCountUpSE();
					++m_eState;
				}
			}
			break;
		case eState.GOOD:
			{
				bool bRun = m_Good.Run();
				if( bRun )
				{
					m_se.playback.Stop();
					m_se = m_Bad.PlayCountUpSE();
					++m_eState;
				}
			}
			break;
		case eState.BAD:
			{
				bool bRun = m_Bad.Run();
				if( bRun )
				{
					m_se.playback.Stop();
					m_se = m_Miss.PlayCountUpSE();
					++m_eState;
				}
			}
			break;
		case eState.MISS:
			{
				bool bRun = m_Miss.Run();
				if( bRun )
				{
					m_se.playback.Stop();
					m_se = m_Score.PlayCountUpSE();
					// The speed-clear label is triggered as the score count starts.
					m_Score.SpeedClearActive();
					++m_eState;
				}
			}
			break;
		case eState.SCORE:
			{
				bool bRun = m_Score.Run();
				if( bRun )
				{
					m_se.playback.Stop();
					// NORMAL moves on to TROPHY through enum order. Other types skip TROPHY and
					// jump to GROW_POWER.
					if( m_eBattleType == Constant.eBattleType.NORMAL )
					{
						++m_eState;
					}
					else
					{
						m_se = m_GrowPower.PlayCountUpSE();
						m_eState = eState.GROW_POWER;
					}
				}
			}
			break;
		case eState.TROPHY:
			{
				// The trophy count has no looping sound; each newly shown cup plays its own sound
				// in TitleInfo.Callback_SetValue.
				bool bRun = m_Title.Run();
				if( bRun )
				{
					m_se =  m_GrowPower.PlayCountUpSE();
					++m_eState;
				}
			}
			break;
		case eState.GROW_POWER:
			{
				bool bRun = m_GrowPower.Run();
				if( bRun )
				{
					// Once the count ends, the user's grow power becomes the result's total.
					UserDataManager.GetUser().m_iGrowPower = UserDataManager.GetBattleResult().m_User.m_iGrowPower;

					m_se.playback.Stop();
					m_se = m_Reward.PlayCountUpSE();
					++m_eState;
				}
			}
			break;
		case eState.REWARD:
			{
				bool bRun = m_Reward.Run();
				if( bRun )
				{
					// The same copy is made for berries once their count ends.
					UserDataManager.GetUser().m_iBerry = UserDataManager.GetBattleResult().m_User.m_iBerry;

					m_se.playback.Stop();
					if( m_eBattleType == Constant.eBattleType.NORMAL )
					{
						m_se = m_Ticket.PlayCountUpSE();
						m_eState = eState.TICKET;
					}
					else
					{
						m_se = m_DancePoint.PlayCountUpSE();
						m_eState = eState.DANCE_POINT;
					}
				}
			}
			break;
		case eState.TICKET:
			{
				bool bRun = m_Ticket.Run();
				if( bRun )
				{
					// The ticket total is copied only here, after the gain computed in Setup has
					// been shown.
					UserDataManager.GetUser().m_iDanceHallTicket = UserDataManager.GetBattleResult().m_User.m_iDanceHallTicket;

					m_se.playback.Stop();
					// With no got characters there are no pages, so the character stages are
					// skipped.
					if( m_GetChara.m_aForm.Count > 0 )
					{
						m_eState = eState.CHARACTER_START;
					}
					else
					{
						m_eState = eState.END;
					}
				}
			}
			break;
		case eState.CHARACTER_START:
			// CHARACTER_END returns here for each further reveal.
			m_eState = eState.CHARACTER;
			break;
		case eState.CHARACTER:
			{
				// Run returns true once every unit is revealed. The reveal itself happens in
				// GetCharaInfo.Callback_SetValue, which sets m_GetCharacterData when a new unit
				// appears.
				bool bRun = m_GetChara.Run();
				if( bRun )
				{
					m_bEndGetChara = true;
				}

				if( m_GetChara.m_GetCharacterData != null )
				{
					// A rare value of 4 or more picks a different reveal sound.
					if( m_GetChara.m_GetCharacterData.m_Character.m_Character.rare >= 4 )
					{
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se076" , false , 1.0f );
					}
					else
					{
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se075" , false , 1.0f );
					}

					// Waits here for Next, which moves on to CHARACTER_SCROLL or CHARACTER_END.
					m_eState = eState.CHARACTER_WAIT;
				}
			}
			break;
		// Both wait states do nothing in this method; only Next leaves them.
		case eState.CHARACTER_WAIT:
			break;
		case eState.CHARACTER_SCROLL:
			break;
		case eState.CHARACTER_END:
			// Clearing the data lets the next reveal be detected. If the counter has not finished,
			// the next CHARACTER round continues from the counter's kept value.
			m_GetChara.m_GetCharacterData = null;
			if( m_bEndGetChara )
			{
				m_eState = eState.END;
				// After the last reveal, dragging and the page buttons are turned on for browsing.
				m_GetChara.GridSetActive( true );
				m_GetChara.SetActiveClickButton( true );
			}
			else
			{
				m_eState = eState.CHARACTER_START;
			}
			break;
		case eState.DANCE_POINT:
			{
				bool bRun = m_DancePoint.Run();
				if( bRun )
				{
					UserDataManager.GetUser().m_iDancePoint = UserDataManager.GetBattleResult().m_User.m_iDancePoint;

					m_se.playback.Stop();

					if( m_eBattleType == Constant.eBattleType.DANCE_HALL )
					{
						// DANCE_HALL counts the rate; the event type counts the event rate.
						m_se = m_Rate.PlayCountUpSE();
						m_eState = eState.RATE;

					}
					else
					{
						m_se = m_EventRate.PlayCountUpSE();
						m_eState = eState.EVENT_RATE;
					}
				}
			}
			break;
		case eState.RATE:
			{
				bool bRun = m_Rate.Run();
				if( bRun )
				{
					m_se.playback.Stop();
					// CheckStep reports UP or DOWN only when the step field changed; otherwise the
					// sequence ends here.
					m_eStep = m_Rate.CheckStep();

					if( m_eStep == eStep.NONE )
					{
						m_eState = eState.END;
					}
					else
					{
						m_eState = eState.STEP_START;
					}
				}
			}
			break;
		case eState.EVENT_RATE:
			{
				bool bRun = m_EventRate.Run();
				if( bRun )
				{
					m_se.playback.Stop();
					m_eStep = m_EventRate.CheckStep();

					if( m_eStep == eStep.NONE )
					{
						m_eState = eState.END;
					}
					else
					{
						m_eState = eState.STEP_START;
					}
				}
			}
			break;
		case eState.STEP_START:
			// STEP_START, STEP and STEP_UP each last one call with m_eStep still set. STEP_END
			// clears it and ends the sequence.
			++m_eState;
			break;
		case eState.STEP:
			++m_eState;
			break;
		case eState.STEP_UP:
			++m_eState;
			break;
		case eState.STEP_END:
			m_eState = eState.END;
			m_eStep = eStep.NONE;
			break;
		case eState.END:
			//Gridボタンのアクティブ切り替え
			if( m_eBattleType == Constant.eBattleType.NORMAL )
			{
				// In END, NORMAL results keep the page buttons in step with the page the grid
				// centres on, and the grid buttons move one page at a time.
				m_GetChara.CheckButton();

				if( IsClickGridNextButton() )
				{
					m_GetChara.GridNext();
					// Turning the buttons off and then on again re-applies the rule that only a
					// button with a page in its direction is shown.
					m_GetChara.SetActiveClickButton( false );
					m_GetChara.SetActiveClickButton( true );
				}
				if( IsClickGridPreviousButton() )
				{
					m_GetChara.GridPrev();
					m_GetChara.SetActiveClickButton( false );
					m_GetChara.SetActiveClickButton( true );
				}

			}
			break;
		}
	}

	/// <summary>
	/// Handles the Next input. During the experience and rank stages it finishes them at once; on
	/// the waiting states it moves on; in the counting stages from COMBO onward it does nothing.
	/// </summary>
	public void Next()
	{
		switch( m_eState )
		{
		case eState.EXPERIENCE:
		case eState.RANK_START:
		case eState.RANK:
			{
				//最終表示に
				m_Exp.End();
				while( true )
				{
					// Each End sets the current segment to its destination, and SetUp prepares the
					// next segment. The loop runs once per rank gained and stops on the segment
					// that sets m_bEndRankUp, leaving the same state that RANK would have reached.
					m_Rank.End();
					if( m_Rank.m_bEndRankUp )
					{
						m_se.playback.Stop();

						m_bRankUp = m_Rank.m_bRankUp;

						if( m_bRankUp )
						{
							m_eState = eState.RANK_UP;
						}
						else
						{
							m_eState = eState.RANK_END;
						}

						break;
					}
					else
					{
						m_Rank.ActiveEffect();
						m_Rank.SetUp();
					}
				}
			}
			break;
		case eState.RANK_UP:
			// Leaves RANK_UP and clears the flag, so IsRankUp returns false from now on.
			m_bRankUp = false;
			m_eState = eState.RANK_END;
			break;
		case eState.RANK_END:
			//Do Nothing
			break;
		case eState.LEVEL_START:
			//Do Nothing
			break;
		case eState.LEVEL:
			{
				while( true )
				{
					m_Level.End();
					if( m_Level.m_bEndLevelUp )
					{
						m_se.playback.Stop();

						if( m_Level.m_bLevelUp )
						{
							UserDataStructures.Team team = UserDataManager.GetSelectedTeam();
							// Here the level-up data comes from UserDataManager.GetCharacter with
							// the leader ID, whereas Callback_Run uses team.GetLeaderCharacter().
							m_Level.m_LevelUpCharacterData = UserDataManager.GetCharacter( team.m_iLeaderCharacterID );
							m_eState = eState.LEVEL_UP;
						}
						else
						{
							m_eState = eState.LEVEL_END;
						}

						break;
					}
					else
					{
						m_Level.ActiveEffect();
						m_Level.SetUp();
					}
				}
			}
			break;
		case eState.LEVEL_UP:
			// Leaves LEVEL_UP and clears the data, so LevelUpCharacterData returns null.
			m_Level.m_LevelUpCharacterData = null;
			m_eState = eState.LEVEL_END;
			break;
		case eState.LEVEL_END:
			//Do Nothing
			break;
		case eState.COMBO:
		case eState.PERFECT:
		case eState.GOOD:
		case eState.BAD:
		case eState.MISS:
		case eState.SCORE:
		case eState.TROPHY:
		case eState.GROW_POWER:
		case eState.REWARD:
		case eState.TICKET:
			//Do Nothing
			break;
		case eState.CHARACTER_START:
			//Do Nothing
			break;
		case eState.CHARACTER:
			//Do Nothing
			break;
		case eState.CHARACTER_WAIT:
			// A pending scroll moves the grid one page and then waits once more in
			// CHARACTER_SCROLL; otherwise the reveal continues through CHARACTER_END.
			if( IsScrollCharacter() )
			{
				m_eState = eState.CHARACTER_SCROLL;
				m_GetChara.GridNext();
			}
			else
			{
				m_eState = eState.CHARACTER_END;
			}
			break;
		case eState.CHARACTER_SCROLL:
			m_eState = eState.CHARACTER_END;
			// Clearing m_bScroll stops the same page end from scrolling again.
			m_GetChara.m_bScroll = false;
			break;
		case eState.CHARACTER_END:
			//Do Nothing
			break;
		case eState.DANCE_POINT:
		case eState.RATE:
		case eState.EVENT_RATE:
		case eState.STEP_START:
		case eState.STEP:
		case eState.STEP_UP:
		case eState.STEP_END:
			//Do Nothing
			break;
		}
	}

	/// <summary>
	/// Reaches further than Next. In the counting stages from COMBO to TICKET, it finishes every
	/// counter and applies all their results at once. The rank and level loops here call SetUp
	/// without ActiveEffect, and the RANK_UP, LEVEL_UP and character states are left unchanged.
	/// </summary>
	public void Skip()
	{
		switch( m_eState )
		{
		case eState.EXPERIENCE:
		case eState.RANK_START:
		case eState.RANK:
			{
				//最終表示に
				m_Exp.End();
				while( true )
				{
					m_Rank.End();
					if( m_Rank.m_bEndRankUp )
					{
						m_se.playback.Stop();

						m_bRankUp = m_Rank.m_bRankUp;

						if( m_bRankUp )
						{
							m_eState = eState.RANK_UP;
						}
						else
						{
							m_eState = eState.RANK_END;
						}

						break;
					}
					else
					{
						// No effect or effect sound plays between segments on this path.
						m_Rank.SetUp();
					}
				}
			}
			break;
		case eState.RANK_UP:
			//Do Nothing
			break;
		case eState.RANK_END:
			//Do Nothing
			break;
		case eState.LEVEL_START:
			//Do Nothing
			break;
		case eState.LEVEL:
			while( true )
			{
				m_Level.End();
				if( m_Level.m_bEndLevelUp )
				{
					m_se.playback.Stop();

					if( m_Level.m_bLevelUp )
					{
						UserDataStructures.Team team = UserDataManager.GetSelectedTeam();
						m_Level.m_LevelUpCharacterData = UserDataManager.GetCharacter( team.m_iLeaderCharacterID );
						m_eState = eState.LEVEL_UP;
					}
					else
					{
						m_eState = eState.LEVEL_END;
					}

					break;
				}
				else
				{
					m_Level.SetUp();
				}
			}
			break;
		case eState.LEVEL_UP:
			//Do Nothing
			break;
		case eState.LEVEL_END:
			//Do Nothing
			break;
		case eState.COMBO:
		case eState.PERFECT:
		case eState.GOOD:
		case eState.BAD:
		case eState.MISS:
		case eState.SCORE:
		case eState.TROPHY:
		case eState.GROW_POWER:
		case eState.REWARD:
		case eState.TICKET:
			
			// Calling End on a counter that already finished only sets the same destination again.
			// ComboInfo and ScoreInfo clear their flags on the first End, so their tweens are not
			// restarted.
			m_Combo.End();
			m_Perfect.End();
			m_Good.End();
			m_Bad.End();
			m_Miss.End();
			m_Score.End();
			m_Title.End();
			m_GrowPower.End();
			m_Reward.End();

			// The user's totals are copied here because the normal per-stage copies are bypassed.
			UserDataManager.GetUser().m_iGrowPower = UserDataManager.GetBattleResult().m_User.m_iGrowPower;
			UserDataManager.GetUser().m_iBerry = UserDataManager.GetBattleResult().m_User.m_iBerry;

			if( m_eBattleType == Constant.eBattleType.NORMAL )
			{
				m_Ticket.End();
				UserDataManager.GetUser().m_iDanceHallTicket = UserDataManager.GetBattleResult().m_User.m_iDanceHallTicket;

				if( m_GetChara.m_aForm.Count > 0 )
				{
					m_eState = eState.CHARACTER_START;
				}
				else
				{
					m_eState = eState.END;
				}
			}
			else
			{
				// Hall types move to DANCE_POINT, where that stage's count or another Skip
				// finishes the dance point and rate counters.
				m_eState = eState.DANCE_POINT;
			}

			m_se.playback.Stop();

			break;
		case eState.CHARACTER_START:
			//Do Nothing
			break;
		case eState.CHARACTER:
			//Do Nothing
			break;
		case eState.CHARACTER_WAIT:
			//Do Nothing
			break;
		case eState.CHARACTER_SCROLL:
			//Do Nothing
			break;
		case eState.CHARACTER_END:
			//Do Nothing
			break;
		case eState.DANCE_POINT:
			m_DancePoint.End();
			// After End the value equals the destination, so AddValue clamps to it and Run returns
			// true in either sign branch. The rate counter is then finished without its count
			// animation.
			UserDataManager.GetUser().m_iDancePoint = UserDataManager.GetBattleResult().m_User.m_iDancePoint;
			{
				bool bRun = m_DancePoint.Run();
				if( bRun )
				{
					if( m_eBattleType == Constant.eBattleType.DANCE_HALL )
					{
						m_Rate.End();
						// The step check works as in the RATE state, but on the already finished
						// rate counter.
						m_eStep = m_Rate.CheckStep();

						if( m_eStep == eStep.NONE )
						{
							m_eState = eState.END;
						}
						else
						{
							m_eState = eState.STEP_START;
						}

					}
					else
					{
						m_EventRate.End();
						m_eStep = m_EventRate.CheckStep();

						if( m_eStep == eStep.NONE )
						{
							m_eState = eState.END;
						}
						else
						{
							m_eState = eState.STEP_START;
						}
					}
				}
			}
			m_se.playback.Stop();
			break;
		case eState.RATE:
			//Do Nothing
			break;
		case eState.EVENT_RATE:
			//Do Nothing
			break;
		case eState.STEP_START:
			//Do Nothing
			break;
		case eState.STEP:
			//Do Nothing
			break;
		case eState.STEP_UP:
			//Do Nothing
			break;
		case eState.STEP_END:
			//Do Nothing
			break;
		}
	}

	/// <summary>
	/// Plays the title animation for the result and resets the run state, so showing the panel
	/// again starts the sequence from START.
	/// </summary>
	protected override void Callback_SetIn( bool bSkip )
	{
		//結果取得
		UserDataStructures.BattleResult result = UserDataManager.GetBattleResult();

		//パーティクル
		GameObject Eff_Confetti = m_window_Details_Result.transform.FindChild( "Eff_Confetti" ).gameObject;

		switch( result.m_eResult )
		{
		case Constant.eResult.WIN:
			//アニメーション再生
			GameObject win = m_Title.m_Title.transform.FindChild("Win").gameObject;
			Utility.ReplayAutoAnimation( win );

			//基本はこれで見えなくされているので、winの状態なら表示
			GameObject eff = win.transform.FindChild( "eff_1" ).gameObject;
			// On a win, the particle under Win is started and the confetti shown; Callback_SetOut
			// hides the confetti again.
			eff.GetComponent<ParticleSystem>().Play();

			NGUITools.SetActive( Eff_Confetti , true );
			break;
		case Constant.eResult.LOSE:
			//アニメーション再生
			GameObject lose = m_Title.m_Title.transform.FindChild("Lose").gameObject;
			Utility.ReplayAutoAnimation( lose );
			break;
		}

		base.Callback_SetIn( bSkip );

		// The state and flags are reset after the base call.
		m_eState = eState.START;

		m_bEndGetChara = false;

		m_GetChara.m_GetCharacterData = null;

		m_bRankUp = false;

		m_bSkip = false;
	}


	///<summary>
	///アウト時のコールバック
	///</summary>
	protected override void Callback_SetOut( bool bSkip )
	{
		//非表示に
		GameObject Eff_Confetti = m_window_Details_Result.transform.FindChild( "Eff_Confetti" ).gameObject;
		// Confetti is hidden before the base out handling runs.
		NGUITools.SetActive( Eff_Confetti , false );

		base.Callback_SetOut( bSkip );
	}

	/// <summary>
	/// Indexes into the button list built at the end of Setup, so this order must match that list.
	/// </summary>
	public enum eButton
	{
		BG_FADE			=	0,
		NEXT				,
		GRID_NEXT			,
		GRID_PREVIOUS		,
		MAX					,
	}

	/// <summary>
	/// The declaration order is the default path through Callback_Run, which steps with ++m_eState.
	/// Inserting or reordering members changes the sequence.
	/// </summary>
	protected enum eState
	{
		NONE				=	0,
		START				,
		EXPERIENCE			,
		RANK_START			,
		RANK				,
		RANK_UP				,
		RANK_END			,
		LEVEL_START			,
		LEVEL				,
		LEVEL_UP			,
		LEVEL_END			,
		COMBO				,
		PERFECT				,
		GOOD				,
		BAD					,
		MISS				,
		SCORE				,
		TROPHY				,
		GROW_POWER			,
		REWARD				,
		TICKET				,
		CHARACTER_START		,
		CHARACTER			,
		CHARACTER_WAIT		,
		CHARACTER_SCROLL	,
		CHARACTER_END		,
		DANCE_POINT			,
		RATE				,
		EVENT_RATE			,
		STEP_START			,
		STEP				,
		STEP_UP				,
		STEP_END			,
		END					,
	}

	/// <summary>
	/// Direction of a rate step change, as returned by RateInfo or EventRateInfo.CheckStep.
	/// </summary>
	public enum eStep
	{
		NONE			=	0,
		UP					,
		DOWN				,
	}

	public enum eType
	{
		NORMAL			=	0,
		HALL				,
	}

	public bool IsClickBGFadeButton() { return IsClick( (int)eButton.BG_FADE ); }
	public bool IsClickNextButton() 
	{
		if( IsClick( (int)eButton.NEXT ) )
		{
			return true;
		}

		// Escape also counts as Next, but only while the Next button is enabled.
		if( IsEnableButton( (int)eButton.NEXT ) && Input.GetKeyDown( KeyCode.Escape ) )
		{
			return true;
		}

		return false;
	}

	public bool IsClickGridNextButton() { return IsClick( (int)eButton.GRID_NEXT ); }
	public bool IsClickGridPreviousButton() { return IsClick( (int)eButton.GRID_PREVIOUS ); }

	public void SetEnableBGFadeButton( bool b ) { SetEnableButton( (int)eButton.BG_FADE , b ); }
	public void SetEnableNextButton( bool b ) { SetEnableButton( (int)eButton.NEXT , b ); }
	public void SetEnableGridNextButton( bool b ) { SetEnableButton( (int)eButton.GRID_NEXT , b ); }
	public void SetEnableGridPreviousButton( bool b ) { SetEnableButton( (int)eButton.GRID_PREVIOUS , b ); }

	/////////////////////////////////////////////////////////////////////////////////////////////
	//抽象クラス定義

	public abstract class Base
	{
		/// <summary>
		/// Shared counter behind every result row. SetDestinationValue resets the value to 0 and
		/// derives a step per call, and Run moves one step and calls End on arrival. Subclasses
		/// show the value through Callback_SetValue and react to completion through Callback_End.
		/// </summary>
		protected Base(){}

		/// <summary>
		/// The current animated value, fractional between steps; subclasses display its integer
		/// part.
		/// </summary>
		public double m_dValue;				//変動値
		/// <summary>
		/// The signed amount added on each Run call.
		/// </summary>
		public double m_dAddValue;			//増減値
		/// <summary>
		/// The final value. End sets m_dValue to it, and PlayCountUpSE starts no sound when it is
		/// 0.
		/// </summary>
		public long m_lDestinationValue;	//目的値

		///<summary>
		///値の加算
		///</summary>
		public virtual bool Run()
		{
			// When the destination is reached, End runs so that Callback_End fires exactly at
			// completion.
			bool bRun = AddValue();

			if( bRun )
			{
				End();
			}

			return bRun;
		}

		///<summary>
		///値の設定
		///</summary>
		protected void SetValue( double dValue )
		{
			// Every value change goes through here, so the subclass display stays in step with
			// m_dValue.
			m_dValue = dValue;

			Callback_SetValue( dValue );
		}

		///<summary>
		///値の設定（コールバックのみ）
		///</summary>
		public virtual void Callback_SetValue( double dValue ){}

		///<summary>
		///目的値を設定する。その間の値を増減する。
		///</summary>
		public void SetDestinationValue(long lDestinationValue , float fTime = 0.5f )
		{
			// SetValue(0) runs before m_lDestinationValue is assigned, so a callback fired here
			// still sees the previous destination.
			SetValue( 0.0 );

			// The step is destination/(fTime*60). For example, 300 over the default 0.5 gives 10
			// per Run call, 30 calls in all. A negative destination gives a negative step, and
			// fTime must be above zero for a finite step.
			m_dAddValue = (double)lDestinationValue / ( fTime * 60.0f);
			m_lDestinationValue = lDestinationValue;
		}

		///<summary>
		///値の加算
		///</summary>
		public virtual bool AddValue()
		{
			//正の値か負の値かで条件式が異なるため場合分けをして値を変動させる
			if( m_lDestinationValue >= 0 )
			{
				// Clamping to the destination prevents overshoot: at 295 with step 10 and
				// destination 300, the value becomes 300 and Run reports done. A destination of 0
				// finishes on the first call.
				SetValue( System.Math.Min( m_dValue + m_dAddValue , (double)m_lDestinationValue ) );
				return ( m_dValue >= m_lDestinationValue ) ? true : false;
			}
			else
			{
				// For a negative destination the comparison flips; for example, -60 over 0.5 steps
				// by -2 and finishes when the value reaches -60.
				SetValue( System.Math.Max( m_dValue + m_dAddValue , (double)m_lDestinationValue ) );
				return ( m_dValue <= m_lDestinationValue ) ? true : false;
			}
		}

		///<summary>
		///カウントアップsound再生
		///</summary>
		public SoundElement PlayCountUpSE()
		{
			SoundElement se = new SoundElement();

			//0の時はカウントアップが動かないので、音を鳴らさない
			if( m_lDestinationValue != 0 )
			{
				//カウントアップsound再生
				se = SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se049" , true , 1.0f );
			}

			// With a zero destination this is a fresh SoundElement and no sound has started.
			return se;
		}

		///<summary>
		///値を目的値にする
		///</summary>
		public void End()
		{
			// Called at the end of Run and directly by Next and Skip.
			SetValue( m_lDestinationValue );
			Callback_End();
		}
		public virtual void Callback_End(){}
	}

	///////////////////////////////////////////////////
	//基本クラス

	public class TitleInfo : Base
	{
		public GameObject m_Title;
		public GameObject m_Cups;

		public int m_iTrophy;

		/// <summary>
		/// Shows cups 01 up to the integer part of the value. Only cups not yet active play the
		/// sound, so each cup sounds once even though this runs on every step.
		/// </summary>
		public override void Callback_SetValue( double dValue )
		{
			//カップの判定
			for( int i = 0 ; i < (int)dValue ; ++i )
			{
				string cup = string.Format("{0:00}", ( i + 1 ) );
				if( !m_Cups.transform.FindChild(cup).gameObject.activeSelf )
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se044" , false , 1.0f );
					NGUITools.SetActive( m_Cups.transform.FindChild(cup).gameObject , true);
				}
			}
		}
	}

	public class ExpInfo : Base
	{
		public GameObject m_Exp;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_Exp_value = m_Exp.transform.FindChild("Label_Exp_value").gameObject;
			// Shows the integer part of the counted experience.
			Label_Exp_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}
	}

	///////////////////////////////////////////////////
	//ゲージ計算（_Ex型）

	public class Gauge
	{
		public GameObject m_Gauge;
		public void SetValue( double dValue )
		{
			// The value is a fraction of the current segment, used as the slider position.
			m_Gauge.GetComponent<UISlider>().value = (float)dValue;
		}
	}

	/// <summary>
	/// Animates the experience gain across rank segments. Each SetUp call picks one segment,
	/// running either from the current position to the next rank threshold or to the end of the
	/// remaining gain.
	/// </summary>
	public class RankInfo : Base
	{
		public GameObject m_Rank;
		public GameObject m_Effect;

		/// <summary>
		/// The rank being displayed; SetUp advances it past the user's stored rank as segments
		/// complete.
		/// </summary>
		public int m_iRank = 0;
		public bool m_bEndRankUp = false;
		public bool m_bRankUp = false;
		/// <summary>
		/// The experience still to animate; SetUp subtracts each full segment from it.
		/// </summary>
		public int m_iGetExperience = 0;

		//ゲージ
		public Gauge m_Gauge = new Gauge();
		public int m_iExperienceNow = 0;
		public int m_iExperienceNext = 0;

		public void Initialize( int iGetExperience )
		{
			m_iGetExperience = iGetExperience;
			// Reads the rank at the start, before RANK_END writes the new experience.
			m_iRank = UserDataManager.GetUser().GetRank();
		}

		///<summary>
		///表示の更新
		///</summary>
		public void SetUp()
		{
			//ランク表示
			GameObject Label_Rank_value = m_Rank.transform.FindChild("Label_Rank_value").gameObject;
			Label_Rank_value.GetComponent<UILabel>().text = m_iRank.ToString();

			//最大ランクじゃない
			if( m_iRank !=  UserDataStructures.User.RANK_MAX )
			{
				//パラメータ取得
				ParameterStructures.Rank rank = new ParameterStructures.Rank();
				// The thresholds of the displayed rank and the next one bound the segment.
				rank.InitializeFromRank( m_iRank );

				ParameterStructures.Rank nextRank = new ParameterStructures.Rank();
				nextRank.InitializeFromRank( m_iRank + 1 );


				//ゲージ計算（_Ex型）
				if( m_iRank == UserDataManager.GetUser().GetRank() )
				{
					// Only the first segment starts part-way. After a rank-up, m_iRank is ahead of
					// the user's stored rank, so later segments start at 0.
					m_iExperienceNow = UserDataManager.GetUser().GetExperience() - rank.experience_point;
				}
				else
				{
					m_iExperienceNow = 0;
				}

				m_iExperienceNext = nextRank.experience_point - rank.experience_point;

				double dGaugeValue = (double)m_iExperienceNow / (double)m_iExperienceNext;
				m_Gauge.SetValue( dGaugeValue );

				//目的値の設定
				if( m_iGetExperience + m_iExperienceNow >= m_iExperienceNext )
				{
					//演出する経験値（現在値から次の経験値）
					SetDestinationValue( m_iExperienceNext - m_iExperienceNow );

					//非表示の場合（defaultで0が入っている）
					if( m_iExperienceNext == 0 )
					{
						// A zero-length segment ends the loop with the gauge full and the
						// remaining gain dropped.
						m_iGetExperience = 0;
						m_Gauge.SetValue( 1.0f );
						m_bEndRankUp = true;

					}
					else
					{
						m_iGetExperience -= m_iExperienceNext - m_iExperienceNow;
						m_bRankUp = true;
						++m_iRank;

						m_bEndRankUp = false;
					}
				}
				else
				{
					m_bEndRankUp = true;
					// The remaining gain does not reach the next threshold, so this is the final
					// segment.
					SetDestinationValue( m_iGetExperience );						//総量
				}
			}
			//最大ランク
			else
			{
				m_iExperienceNow = 0;
				m_iExperienceNext = 0;
				SetDestinationValue( 0 );
				m_Gauge.SetValue( 1.0f );
				m_bEndRankUp = true;
			}
		}

		public override void Callback_SetValue( double dValue )
		{
			//次までの経験値表示
			GameObject Label_NextLevel_value = m_Rank.transform.FindChild("Label_NextLevel_value").gameObject;

			// The label counts down the experience still needed. With a 100 segment, a start of 40
			// and a value of 25, it shows 35 and the gauge shows (25+40)/100 = 0.65.
			long lValue = m_iExperienceNext - m_iExperienceNow - (long)dValue;
			Label_NextLevel_value.GetComponent<UILabel>().text = lValue.ToString();

			//ゲージ計算（_Ex型）
			m_Gauge.SetValue( ( dValue + m_iExperienceNow )/ m_iExperienceNext );
		}

		public void ActiveEffect()
		{
			//se
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se044" , false , 1.0f );

			//エフェクト
			NGUITools.SetActive( m_Effect , false );
			// Turning the effect off and then on again restarts it.
			NGUITools.SetActive( m_Effect , true );
		}
	}

	/// <summary>
	/// Same segment logic as RankInfo, driven by the selected team leader's level, with MAX_lv as
	/// the cap and the status table supplying the thresholds.
	/// </summary>
	public class LevelInfo : Base
	{
		public GameObject m_Level;
		public GameObject m_Effect;

		public int m_iLevel = 0;
		public bool m_bEndLevelUp = false;
		public bool m_bLevelUp = false;
		public int m_iGetExperience = 0;

		//ゲージ
		public Gauge m_Gauge = new Gauge();
		public int m_iExperienceNow = 0;
		public int m_iExperienceNext = 0;

		//レベルアップ時の演出
		public UserDataStructures.Character m_LevelUpCharacterData = null;

		public void Initialize( int iExperience )
		{
			m_iGetExperience = iExperience;

			UserDataStructures.Team team = UserDataManager.GetSelectedTeam();
			UserDataStructures.Character chara = UserDataManager.GetCharacter( team.m_iLeaderCharacterID );
			// Reads the leader's level at the start of the level animation.
			m_iLevel = chara.GetLevel();
		}

		///<summary>
		///表示の更新
		///</summary>
		public void SetUp()
		{
			//レベル表示
			GameObject Label_Level_value = m_Level.transform.FindChild("Label_Level_value").gameObject;
			Label_Level_value.GetComponent<UILabel>().text = m_iLevel.ToString();

			//主役ユニットの取得
			UserDataStructures.Team team = UserDataManager.GetSelectedTeam();
			UserDataStructures.Character chara = UserDataManager.GetCharacter( team.m_iLeaderCharacterID );


			//最大レベルじゃない
			if( m_iLevel != chara.m_Character.MAX_lv )
			{
				//パラメータ取得
				ParameterStructures.Status status = new ParameterStructures.Status();
				status.InitializeFromLevel( m_iLevel , chara.m_Character.status_table );

				ParameterStructures.Status nextStatus = new ParameterStructures.Status();
				nextStatus.InitializeFromLevel( m_iLevel + 1 , chara.m_Character.status_table );


				//ゲージ計算（_Ex型）
				if( m_iLevel == chara.GetLevel() )
				{
					// As in RankInfo, only the first segment starts part-way, from the leader's
					// stored total experience.
					m_iExperienceNow = chara.m_iExperienceTotal - status.required_experience;
				}
				else
				{
					m_iExperienceNow = 0;
				}

				m_iExperienceNext = nextStatus.required_experience - status.required_experience;

				// This ratio is replaced immediately when SetDestinationValue's callback sets the
				// gauge to (0 + now)/next.
				double dGaugeValue = chara.GetExperienceRatio();
				m_Gauge.SetValue( dGaugeValue );

				//目的値の設定
				if( m_iGetExperience + m_iExperienceNow >= m_iExperienceNext )
				{
					//演出する経験値（現在値から次の経験値）
					SetDestinationValue( m_iExperienceNext - m_iExperienceNow );

					//非表示の場合（defaultで0が入っている）
					if( m_iExperienceNext == 0 )
					{
						m_bEndLevelUp = true;
						m_iGetExperience = 0;
						m_Gauge.SetValue( 1.0f );
					}
					else
					{
						m_iGetExperience -= m_iExperienceNext - m_iExperienceNow;
						++m_iLevel;
						m_bLevelUp = true;

						m_bEndLevelUp = false;
					}
				}
				else
				{
					m_bEndLevelUp = true;
					SetDestinationValue( m_iGetExperience );		//総量
				}
			}
			//最大レベル
			else
			{
				m_iExperienceNow = 0;
				m_iExperienceNext = 0;
				SetDestinationValue( 0 );
				m_Gauge.SetValue( 1.0f );
				m_bEndLevelUp = true;
			}
		}

		public override void Callback_SetValue( double dValue )
		{
			//次までの経験値表示
			GameObject Label_NextLevel_value = m_Level.transform.FindChild("Label_NextLevel_value").gameObject;

			// Same countdown and gauge formula as RankInfo.
			long lValue = m_iExperienceNext - m_iExperienceNow - (long)dValue;
			Label_NextLevel_value.GetComponent<UILabel>().text = lValue.ToString();

			//ゲージ計算（_Ex型）
			m_Gauge.SetValue( ( dValue + m_iExperienceNow )/ m_iExperienceNext );
		}

		public void ActiveEffect()
		{
			//se
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se044" , false , 1.0f );

			//エフェクト
			NGUITools.SetActive( m_Effect , false );
			NGUITools.SetActive( m_Effect , true );
		}
	}

	public class ComboInfo : Base
	{
		public GameObject m_Combo;

		public bool					m_bFullCombo	= false;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_Combo_value = m_Combo.transform.FindChild("Label_Combo_value").gameObject;
			Label_Combo_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}

		public override void Callback_End()
		{
			//フルコン時はフルコン演出を
			if( m_bFullCombo )
			{
				// The full-combo tween plays on the first End, and the flag is then cleared.
				GameObject Label_fullcombo = m_Combo.transform.FindChild("Label_fullcombo").gameObject;
				Utility.PlayTween( Label_fullcombo.GetComponents<UITweener>() , false );
				m_bFullCombo = false;
			}
		}
	}

	public class PerfectInfo : Base
	{
		public GameObject m_Perfect;

		public int m_iDestination = 0;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_Parfect_value = m_Perfect.transform.FindChild("Label_Parfect_value").gameObject;
			// Shows the integer part of the perfect count.
			Label_Parfect_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}
	}

	public class GoodInfo : Base
	{
		public GameObject m_Good;

		public int m_iDestination = 0;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_Good_value = m_Good.transform.FindChild("Label_Good_value").gameObject;
			Label_Good_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}
	}

	public class BadInfo : Base
	{
		public GameObject m_Bad;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_Bad_value = m_Bad.transform.FindChild("Label_Bad_value").gameObject;
			Label_Bad_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}
	}

	public class MissInfo : Base
	{
		public GameObject m_Miss;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_Miss_value = m_Miss.transform.FindChild("Label_Miss_value").gameObject;
			Label_Miss_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}
	}

	public class ScoreInfo : Base
	{
		public GameObject m_Score;

		public bool m_bBest = false;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_Score_value = m_Score.transform.FindChild("Label_Score_value").gameObject;
			Label_Score_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}

		public override void Callback_End()
		{
			//ベストの表示
			if( m_bBest )
			{
				// The best-score tween plays on the first End, and the flag is then cleared.
				GameObject Label_Bestscore = m_Score.transform.FindChild("Label_Bestscore").gameObject;
				Utility.PlayTween( Label_Bestscore.GetComponents<UITweener>() , false );
				m_bBest = false;
			}
		}

		public void SpeedClearActive()
		{
			UserDataStructures.BattleResult bResult = UserDataManager.GetBattleResult();
			// The speed-clear label appears only for a NORMAL win whose result has m_bSpeedBonus;
			// all three must hold.
			if( bResult.m_eResult != Constant.eResult.WIN )
			{
				return;
			}

			if( UserDataManager.GetTransition().m_eBattleType != Constant.eBattleType.NORMAL )
			{
				return;
			}

			if( !bResult.m_bSpeedBonus )
			{
				return;
			}

			GameObject Label_Speedcrea = m_Score.transform.FindChild("Label_Speedcrea").gameObject;
			NGUITools.SetActive( Label_Speedcrea , true );
			UITweener[] tweens = Label_Speedcrea.GetComponents<UITweener>();
			foreach( UITweener tween in tweens )
			{
				tween.PlayForward();
			}
		}
	}

	public class GrowPowerInfo : Base
	{
		public GameObject m_GrowPower;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_GrowPower_value = m_GrowPower.transform.FindChild("Label_GrowPower_value").gameObject;
			Label_GrowPower_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}
	}

	public class RewardInfo : Base
	{
		public GameObject m_Reward;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_Reward_value = m_Reward.transform.FindChild("Label_Reward_value").gameObject;
			Label_Reward_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}
	}

	public class TicketInfo : Base
	{
		public GameObject m_Ticket;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_Ticket_value = m_Ticket.transform.FindChild("Label_Ticket_value").gameObject;
			Label_Ticket_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}
	}

	/// <summary>
	/// Reveals got characters page by page. Its value counts revealed units, and its fields track
	/// the grid pages and the page buttons.
	/// </summary>
	public class GetCharaInfo : Base
	{
		public GameObject m_Grid = null;
		public GameObject m_GetChara = null;
		public GameObject m_NextButton = null;
		public GameObject m_PrevButton = null;

		public class UnitInfo
		{
			public GameObject m_pos_GetChara = null;
			public GameObject m_pos_eff = null;
			public GameObject m_Unit_element = null;
		}

		public class FormInfo
		{
			public GameObject m_GetCharacter_form_01 = null;
			public List<UnitInfo> m_aUnit = new List<UnitInfo>();
		}

		public UserDataStructures.Present.GetCharacterInfo m_GetCharacterData = null;

		public bool m_bScroll = false;
		/// <summary>
		/// The 0-based page the grid is on; GridNext, GridPrev and CheckButton keep it current.
		/// </summary>
		public int m_iNowForm = 0;

		public List<FormInfo> m_aForm = new List<FormInfo>();

		public override void Callback_SetValue( double dValue )
		{
			for( int iCount = 0 ; iCount < (int)dValue ; iCount++ )
			{
				//フォーム取得（int型で計算しているため計算ここが簡略化している）
				int formId = iCount/GET_CHARACTER_FORM_CHARACTER_NUM;
				int unitId = iCount - formId*GET_CHARACTER_FORM_CHARACTER_NUM;

				// Stops at the empty slots of a partly filled last page.
				if( m_aForm[formId].m_aUnit.Count <= unitId )
				{
					break;
				}

				//一体分の表示
				if( !NGUITools.GetActive( m_aForm[formId].m_aUnit[unitId].m_Unit_element ) )
				{
					//GetCharaMotionPlay
					Utility.PlayTween( m_aForm[formId].m_aUnit[unitId].m_pos_GetChara , false , true , false );

					NGUITools.SetActive( m_aForm[formId].m_aUnit[unitId].m_pos_eff , true );

					NGUITools.SetActive( m_aForm[formId].m_aUnit[unitId].m_Unit_element , true );

					//取得キャラクターの取得
					UserDataStructures.BattleResult result = UserDataManager.GetBattleResult();
					m_GetCharacterData = result.m_aGetList[iCount];

					//フォームの最後の要素で更新でかつフォームの最後ではない場合はスクロール
					if( unitId == GET_CHARACTER_FORM_CHARACTER_NUM-1 && formId != m_aForm.Count - 1 )
					{
						m_bScroll = true;
					}
				}
			}
		}

		///<summary>
		///更新
		///</summary>
		public void SetActiveClickButton( bool bEnable )
		{
			// Passing true only shows buttons that lead to another page and never hides one.
			// Passing false hides both, which is why callers pass false and then true to refresh.
			if( bEnable )
			{
				if( m_iNowForm > 0 )
				{
					NGUITools.SetActive( m_PrevButton , true );
				}

				if( m_iNowForm < m_aForm.Count - 1 )
				{
					NGUITools.SetActive( m_NextButton , true );
				}
			}
			else
			{
				NGUITools.SetActive( m_NextButton , false );
				NGUITools.SetActive( m_PrevButton , false );
			}
		}

		///<summary>
		///更新
		///</summary>
		public void CheckButton()
		{
			// Follows drags. The centred child's name is the page index set in Setup, and a
			// missing or non-numeric name leaves the index unchanged.
			GameObject centerd = m_Grid.GetComponent<UICenterOnChild>().centeredObject;
			if( centerd != null )
			{
				string strForm = centerd.name;

				int iForm;
				if( int.TryParse( strForm , out iForm ) )
				{
					if( m_iNowForm != iForm )
					{
						m_iNowForm = iForm;
						SetActiveClickButton( false );
						SetActiveClickButton( true );
					}
				}
			}
		}

		///<summary>
		///前のグリッドへ移動
		///</summary>
		public void GridPrev()
		{
			// Bounded, so the index stays within the pages that exist.
			if( m_iNowForm > 0 )
			{
				--m_iNowForm;
				GridCenterOn( m_iNowForm );
			}
		}
		public void GridNext()
		{
			if( m_iNowForm < m_aForm.Count - 1 )
			{
				++m_iNowForm;
				GridCenterOn( m_iNowForm );
			}
		}

		private void GridCenterOn( int iFormId )
		{
			m_Grid.GetComponent<UICenterOnChild>().CenterOn( m_aForm[iFormId].m_GetCharacter_form_01.transform );
		}

		///<summary>
		///グリッド切り替え
		///</summary>
		public void GridSetActive( bool bEnable )
		{
			for( int iCount = 0 ; iCount < m_aForm.Count ; ++iCount )
			{
				// Turns dragging on every page on or off.
				m_aForm[iCount].m_GetCharacter_form_01.GetComponent<UIDragScrollView>().enabled = bEnable;
			}
		}
	}

	public class DancePointInfo : Base
	{
		public GameObject m_DancePoint;

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_DP_value = m_DancePoint.transform.FindChild("Label_DP_value").gameObject;
			// Shows the integer part of the dance point count.
			Label_DP_value.GetComponent<UILabel>().text = ( (long)dValue ).ToString();
		}
	}

	public class RateInfo : Base
	{
		public GameObject m_Rate;

		public int m_iBeforeRate = 0;

		///<summary>
		///現在のステップを取得
		///</summary>
		public eStep CheckStep()
		{
			// UP or DOWN is reported only for DANCE_HALL battles whose step field changed. The
			// sign of the rate change picks the direction, and a zero change counts as UP.
			eStep eStep = eStep.NONE;

			//ステップの判別
			UserDataStructures.User user = UserDataManager.GetUser();
			UserDataStructures.User result = UserDataManager.GetBattleResult().m_User;
			Constant.eBattleType battleType = UserDataManager.GetTransition().m_eBattleType;

			if( user.m_iDanceHallStep != result.m_iDanceHallStep && battleType == Constant.eBattleType.DANCE_HALL )
			{
				if( m_lDestinationValue >= 0 )
				{
					eStep = eStep.UP;
				}
				else
				{
					eStep = eStep.DOWN;
				}
			}

			return eStep;
		}

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_Rate_aftervalue = m_Rate.transform.FindChild("Label_Rate_aftervalue").gameObject;

			long lValue = (long)dValue;
			// The first part shows the final rate; the bracket shows the change counted so far.
			// For example, a before-rate of 1500, a change of -30 and a value of -12 give 1470 (
			// -12 ).
			long lAfterValue = m_iBeforeRate + m_lDestinationValue;

			string beforevalue = lAfterValue.ToString();
			string aftervalue;
			string label;

			// Non-negative changes get a plus sign and one colour tag; negative changes keep their
			// minus sign and get another.
			if( m_lDestinationValue >= 0 )
			{
				aftervalue = "( +" + lValue.ToString() + " )";
				label = string.Format( "[ffffff]{0}[-] [00ffff]{1}[-]" , beforevalue , aftervalue );
			}
			else
			{
				aftervalue = "( " + lValue.ToString() + " )";
				label = string.Format( "[ffffff]{0}[-] [ff0000]{1}[-]" , beforevalue , aftervalue );
			}

			Label_Rate_aftervalue.GetComponent<UILabel>().text = label;
		}
	}

	/// <summary>
	/// Same as RateInfo, but on the event rate fields and only for EVENT_DANCE_HALL battles.
	/// </summary>
	public class EventRateInfo : Base
	{
		public GameObject m_EventRate;

		public int m_iBeforeRate = 0;

		///<summary>
		///現在のステップを取得
		///</summary>
		public eStep CheckStep()
		{
			eStep eStep = eStep.NONE;

			//ステップの判別
			UserDataStructures.User user = UserDataManager.GetUser();
			UserDataStructures.User result = UserDataManager.GetBattleResult().m_User;
			Constant.eBattleType battleType = UserDataManager.GetTransition().m_eBattleType;

			if( user.m_iEventDanceHallStep != result.m_iEventDanceHallStep && battleType == Constant.eBattleType.EVENT_DANCE_HALL )
			{
				if( m_lDestinationValue >= 0 )
				{
					eStep = eStep.UP;
				}
				else
				{
					eStep = eStep.DOWN;
				}
			}

			return eStep;
		}

		public override void Callback_SetValue( double dValue )
		{
			GameObject Label_EventRate_aftervalue = m_EventRate.transform.FindChild("Label_EventRate_aftervalue").gameObject;

			long lValue = (long)dValue;
			// Same label rule as RateInfo: the final event rate followed by the change counted so
			// far.
			long lAfterValue = m_iBeforeRate + m_lDestinationValue;

			string beforevalue = lAfterValue.ToString();
			string aftervalue;
			string label;

			if( m_lDestinationValue >= 0 )
			{
				aftervalue = "( +" + lValue.ToString() + " )";
				label = string.Format( "[ffffff]{0}[-] [00ffff]{1}[-]" , beforevalue , aftervalue );
			}
			else
			{
				aftervalue = "( " + lValue.ToString() + " )";
				label = string.Format( "[ffffff]{0}[-] [ff0000]{1}[-]" , beforevalue , aftervalue );
			}

			Label_EventRate_aftervalue.GetComponent<UILabel>().text = label;
		}
	}

}
