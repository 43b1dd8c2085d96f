/*
 * Holds the game's per-user runtime state in one singleton component: account records, lists built
 * from parameter tables, owned characters, accessories and items, missions, teams, shop, news and
 * options. Each piece is reached through a static getter that resolves the shared instance. Awake
 * runs Initialize when resource loading is enabled; Initialize fills the lists from
 * ParameterManager tables in a fixed order and seeds the starting unit's characters and first
 * team. Awake then seeds the clock kept in the Etc record. Each frame Update advances that clock,
 * moves missions between NONE and APPEAR, and regains stamina. The Check methods move APPEAR
 * missions to PENDING for their own mission kinds and then save mission data, while option and
 * first-dialog flags round-trip through PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユーザーデータ管理クラス.
/// </summary>
public class UserDataManager : SingletonMonoBehaviour<UserDataManager>
{
	/// <summary>
	/// キャラクター追加時エラー.
	/// </summary>
	public enum eAddCharacterResult
	{
		/// <summary>
		/// Returned by AddCharacter: ERROR_UNKNOWN for a null argument, ERROR_SAME when the charaID
		/// is already held, ERROR_LIMIT when the list is at the user's possession cap, SUCCESS
		/// otherwise.
		/// </summary>
		SUCCESS,
		ERROR_SAME,
		ERROR_LIMIT,
		ERROR_UNKNOWN,
	};

	/// <summary>
	/// みすてりー壷追加時エラー.
	/// </summary>
	public enum eAddAccessoryResult
	{
		/// <summary>
		/// Returned by AddAccessory, which checks a duplicate AccessoryID first and the possession
		/// cap second; there is no null case.
		/// </summary>
		SUCCESS,
		ERROR_SAME,
		ERROR_LIMIT,
	};

	private int m_iCheckIndex = 0;

	// フラグ
	private const string PREFERENCE_KEY_FIRST_DIALOG = "m_bFirstDialog";

	// サウンド
	private const string PREFERENCE_KEY_BGM_VOLUME = "m_fBGMVolume";
	private const string PREFERENCE_KEY_SE_VOLUME = "m_fSEVolume";

	// オプション
	private const string PREFERENCE_KEY_PUSH = "m_bPush";
	/// <summary>
	/// PlayerPrefs keys read and written by SaveOptionData and LoadOptionData; the two sort keys
	/// hold the integer value of a Constant.eCharacterSort, and the first-dialog key is only a
	/// prefix that gets an index appended.
	/// </summary>
	private const string PREFERENCE_KEY_BUTTON_TIMING = "m_iButtonTiming";
	private const string PREFERENCE_KEY_CHARACTER_SORT_1 = "m_eCharacterSort1";
	private const string PREFERENCE_KEY_CHARACTER_SORT_2 = "m_eCharacterSort2";
	private const string PREFERENCE_KEY_LANGUAGE = "m_eLanguage";

	// = 管理 =
	private UserDataStructures.Management		m_Management		= new UserDataStructures.Management();			/// @ref UserDataStructures.Management
	private UserDataStructures.Transition		m_Transition		= new UserDataStructures.Transition();			/// @ref UserDataStructures.Transition
	private UserDataStructures.Tutorial			m_Tutorial			= new UserDataStructures.Tutorial();			/// @ref UserDataStructures.Tutorial
	private UserDataStructures.User				m_User				= new UserDataStructures.User();				/// @ref UserDataStructures.User
	private UserDataStructures.Invite			m_Invite			= new UserDataStructures.Invite();				/// @ref UserDataStructures.Invite
	private UserDataStructures.Transfer			m_Transfer			= new UserDataStructures.Transfer();			/// @ref UserDataStructures.Transfer
	private UserDataStructures.LoginBonus		m_LoginBonus		= new UserDataStructures.LoginBonus();			/// @ref UserDataStructures.LoginBonus

	// = マスタ =
	private List<UserDataStructures.WorldMap>			m_aWorldMapList			= new List<UserDataStructures.WorldMap>();			/// @ref UserDataStructures.WorldMap
	/// <summary>
	/// Lists built from the parameter tables. A Get*List(true) call empties one in place, and the
	/// getters hand out these same list objects, so anything a caller adds or removes changes the
	/// manager's state.
	/// </summary>
	private List<UserDataStructures.Area>				m_aAreaList				= new List<UserDataStructures.Area>();				/// @ref UserDataStructures.Area
	private List<UserDataStructures.Stage>				m_aStageList			= new List<UserDataStructures.Stage>();				/// @ref UserDataStructures.Stage
	private List<UserDataStructures.StageWeek>			m_aStageWeekList		= new List<UserDataStructures.StageWeek>();			/// @ref UserDataStructures.StageWeek
	private List<UserDataStructures.StageGuerrilla>		m_aStageGuerrillaList	= new List<UserDataStructures.StageGuerrilla>();	/// @ref UserDataStructures.StageGuerrilla
	/// <summary>
	/// Created with TEAM_MAX null slots. Initialize replaces every slot with a Team, and GetTeam,
	/// GetSelectedTeam and the formation mission checks read members of each slot, so they need
	/// Initialize to have run first.
	/// </summary>
	private UserDataStructures.Team[]					m_aTeam					= new UserDataStructures.Team[Constant.TEAM_MAX];	/// @ref UserDataStructures.Team
	/// <summary>
	/// Owned characters in the order they were added; its Count is what AddCharacter compares with
	/// the possession cap, and the mission checks scan it by charaID.
	/// </summary>
	private List<UserDataStructures.Character>			m_aCharacterList		= new List<UserDataStructures.Character>();			/// @ref UserDataStructures.Character
	/// <summary>
	/// Mirror of m_aCharacterList keyed by charaID, used for the lookups in GetCharacter.
	/// AddCharacter, RemoveCharacter and GetCharacterList(true) update both collections together,
	/// so a character added straight to the returned list is not found by GetCharacter.
	/// </summary>
	private Dictionary<int, UserDataStructures.Character>	m_CharacterList		= new Dictionary<int, UserDataStructures.Character>();		/// @ref UserDataStructures.Character
	private List<UserDataStructures.CharacterLog>		m_aCharacterLogList		= new List<UserDataStructures.CharacterLog>();		/// @ref UserDataStructures.CharacterLog
	private List<UserDataStructures.Friend>				m_aFriendList			= new List<UserDataStructures.Friend>();			/// @ref UserDataStructures.Friend
	private List<UserDataStructures.Friend>				m_aFriendSearchList		= new List<UserDataStructures.Friend>();			/// @ref UserDataStructures.Friend
	private List<UserDataStructures.Friend>				m_aCooperatorList		= new List<UserDataStructures.Friend>();			/// @ref UserDataStructures.Friend
	private List<UserDataStructures.Mission>			m_aMissionList			= new List<UserDataStructures.Mission>();			/// @ref UserDataStructures.Mission
	private List<UserDataStructures.CombinationSkill>	m_aCombinationSkillList	= new List<UserDataStructures.CombinationSkill>();	/// @ref UserDataStructures.CombinationSkill
	private List<UserDataStructures.Present>			m_aPresentList			= new List<UserDataStructures.Present>();			/// @ref UserDataStructures.Present
	private List<UserDataStructures.Present>			m_aPresentLogList		= new List<UserDataStructures.Present>();			/// @ref UserDataStructures.Present
	private List<UserDataStructures.Accessory>			m_aAccessoryList		= new List<UserDataStructures.Accessory>();			/// @ref UserDataStructures.Accessory
	private List<UserDataStructures.Item>				m_aItemList				= new List<UserDataStructures.Item>();				/// @ref UserDataStructures.Item

	// = システム =
	private UserDataStructures.Shop			m_Shop			= new UserDataStructures.Shop();			/// @ref UserDataStructures.Shop
	private UserDataStructures.DanceHall	m_DanceHall		= new UserDataStructures.DanceHall();		/// @ref UserDataStructures.DanceHall
	private UserDataStructures.BattleResult	m_BattleResult	= new UserDataStructures.BattleResult();	/// @ref UserDataStructures.BattleResult
	private UserDataStructures.GalmetroCard	m_GalmetroCard		= new UserDataStructures.GalmetroCard();		/// @ref UserDataStructures.GalmetroCard
	private List<UserDataStructures.News>	m_aNewsList		= new List<UserDataStructures.News>();		/// @ref UserDataStructures.News
	private UserDataStructures.Save			m_Save			= new UserDataStructures.Save();			/// @ref UserDataStructures.Save
	private UserDataStructures.Purchase		m_Purchase		= new UserDataStructures.Purchase();		/// @ref UserDataStructures.Purchase
	private UserDataStructures.Temp			m_Temp			= new UserDataStructures.Temp();			/// @ref UserDataStructures.Temp
	/// <summary>
	/// Holds the game clock: Awake sets it, Update advances it through UpdateTime, and every date
	/// window in this class is compared with GetTime() rather than with the system clock.
	/// </summary>
	private UserDataStructures.Etc			m_Etc			= new UserDataStructures.Etc();				/// @ref UserDataStructures.Etc
	private UserDataStructures.Option		m_Option		= new UserDataStructures.Option();			/// @ref UserDataStructures.Option

	// = GET、SET =

	// = 管理 =
	/// <summary>
	/// 管理データ取得.
	/// @return UserDataStructures.Management.
	/// </summary>
	public static UserDataStructures.Management GetManagement()						{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_Management ); }
	/// <summary>
	/// 遷移データ取得.
	/// @return UserDataStructures.Transition.
	/// </summary>
	public static UserDataStructures.Transition GetTransition()						{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_Transition ); }
	/// <summary>
	/// チュートリアルデータ取得.
	/// @return UserDataStructures.Tutorial.
	/// </summary>
	public static UserDataStructures.Tutorial GetTutorial()	{ return (SingletonMonoBehaviour<UserDataManager>.Instance.m_Tutorial); }
	/// <summary>
	/// ユーザデータ取得.
	/// @return UserDataStructures.User.
	/// </summary>
	public static UserDataStructures.User GetUser() 								{ return(SingletonMonoBehaviour<UserDataManager>.Instance.m_User); }
	/// <summary>
	/// 招待用データ取得.
	/// @return UserDataStructures.Invite.
	/// </summary>
	public static UserDataStructures.Invite GetInvite()						{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_Invite ); }
	/// <summary>
	/// 引継用データ取得.
	/// @return UserDataStructures.Transfer.
	/// </summary>
	public static UserDataStructures.Transfer GetTransfer()						{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_Transfer ); }
	/// <summary>
	/// ログインボーナスデータ取得.
	/// @return UserDataStructures.LoginBonus.
	/// </summary>
	public static UserDataStructures.LoginBonus GetLoginBonus()				{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_LoginBonus ); }


	// = マスタ =
	/// <summary>
	/// ワールドマップIDからワールドマップ情報を取得.
	/// </summary>
	/// <returns>The world map from world map I.</returns>
	/// <param name="id">ID.</param>

	public static UserDataStructures.WorldMap GetWorldMapFromWorldMapID( int id )
	{
		// Linear scan; List.Find returns null when no entry has that WorldID, and the first match
		// wins if IDs repeat.
		List<UserDataStructures.WorldMap> list = GetWorldMapList();
		return list.Find
		(
			delegate( UserDataStructures.WorldMap worldmap )
			{
				return worldmap.m_WorldMap.WorldID == id;
			}
		);
	}
	/// <summary>
	/// ワールドマップリストを取得.
	/// @return UserDataStructures.WorldMap の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.WorldMap> GetWorldMapList( bool clear = false )
	{
		// Shared shape of every Get*List method: clear empties the live list before returning it,
		// which the Initialize methods use to rebuild a list without replacing the object other
		// code may hold.
		if( clear )	{ SingletonMonoBehaviour<UserDataManager>.Instance.m_aWorldMapList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aWorldMapList );
	}
	/// <summary>
	/// エリアIDからエリア情報を取得.
	/// </summary>
	/// <returns>The area from area ID.</returns>
	/// <param name="id">エリアID.</param>

	public static UserDataStructures.Area GetAreaFromAreaID( int id )
	{
		// Same linear scan by AreaID; null when no entry matches.
		List<UserDataStructures.Area> list = GetAreaList();
		return list.Find
		(
			delegate( UserDataStructures.Area area )
			{
				return area.m_Area.AreaID == id;
			}
		);
	}
	/// <summary>
	/// エリアリストを取得.
	/// @return UserDataStructures.Area の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Area> GetAreaList( bool clear = false )
	{
		if( clear )	{ SingletonMonoBehaviour<UserDataManager>.Instance.m_aAreaList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aAreaList );
	}
	/// <summary>
	/// ステージIDからステージ情報を取得.
	/// @param id ステージID.
	/// @return UserDataStructures.Stage.
	/// </summary>
	public static UserDataStructures.Stage GetStageFromStageID( int id )
	{
		// Same linear scan by StageID; null when no entry matches, which the mission checks treat
		// as the condition not being met.
		List<UserDataStructures.Stage> list = GetStageList();
		return list.Find
		(
			delegate( UserDataStructures.Stage stage )
			{
				return stage.m_Stage.StageID == id;
			}
		);
	}
	/// <summary>
	/// ステージリストを取得.
	/// @return @ref UserDataStructures.Stage の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Stage> GetStageList( bool clear = false )
	{
		if( clear )	{ SingletonMonoBehaviour<UserDataManager>.Instance.m_aStageList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aStageList );
	}
	/// <summary>
	/// 曜日ステージ情報を取得.
	/// @return UserDataStructures.StageWeek.
	/// </summary>
	public static UserDataStructures.StageWeek GetStageWeek()
	{
		// Uses the game clock from GetEtc rather than DateTime.Now, so the date window follows
		// whatever time was last set or advanced there.
		System.DateTime timeNow = UserDataManager.GetEtc().GetTime();
		Constant.eDayWeek eDayWeekNow = Constant.eDayWeek.MIN;

		// Converts System.DayOfWeek to Constant.eDayWeek so it can be compared with each entry's
		// m_eDayWeek.
		switch( timeNow.DayOfWeek )
		{
			case System.DayOfWeek.Sunday:
				eDayWeekNow = Constant.eDayWeek.SUNDAY;
				break;
			case System.DayOfWeek.Monday:
				eDayWeekNow = Constant.eDayWeek.MIN;
				break;
			case System.DayOfWeek.Tuesday:
				eDayWeekNow = Constant.eDayWeek.TUESDAY;
				break;
			case System.DayOfWeek.Wednesday:
				eDayWeekNow = Constant.eDayWeek.WEDNESDAY;
				break;
			case System.DayOfWeek.Thursday:
				eDayWeekNow = Constant.eDayWeek.THURSDAY;
				break;
			case System.DayOfWeek.Friday:
				eDayWeekNow = Constant.eDayWeek.FRIDAY;
				break;
			case System.DayOfWeek.Saturday:
				eDayWeekNow = Constant.eDayWeek.SATURDAY;
				break;
		}

		// Returns the first entry whose weekday matches and whose start and end both bound the
		// current time, inclusive at both ends. A later entry for the same day is reached only if
		// earlier ones are outside their date range, and null means none is active.
		foreach( UserDataStructures.StageWeek stageWeek in SingletonMonoBehaviour<UserDataManager>.Instance.m_aStageWeekList )
		{
			// 曜日
			if( stageWeek.m_eDayWeek != eDayWeekNow ){ continue; }
			// 日にち
			if( !( stageWeek.m_dtStart <= timeNow && timeNow <= stageWeek.m_dtEnd ) ){ continue; }

			return stageWeek;
		}

		return null;
	}
	/// <summary>
	/// 曜日ステージのリスト情報を取得.
	/// @return @ref UserDataStructures.StageWeek の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.StageWeek> GetStageWeekList( bool clear = false )
	{
		if( clear )	{ SingletonMonoBehaviour<UserDataManager>.Instance.m_aStageWeekList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aStageWeekList );
	}
	/// <summary>
	/// ゲリラステージの情報を取得.
	/// @return UserDataStructures.StageGuerrilla.
	/// </summary>
	public static UserDataStructures.StageGuerrilla GetStageGuerrilla()
	{
		// Finds the first guerrilla entry that has a group whose m_iID equals the user's
		// m_iGroupID and whose open window contains the current game time.
		System.DateTime timeNow = UserDataManager.GetEtc().GetTime();

		foreach( UserDataStructures.StageGuerrilla stageGuerrilla in SingletonMonoBehaviour<UserDataManager>.Instance.m_aStageGuerrillaList )
		{
			int id = UserDataManager.GetUser().m_iGroupID;

			foreach( UserDataStructures.StageGuerrilla.Group group in stageGuerrilla.m_aGroup )
			{
				if( group.m_iID != id ){ continue; }

				// m_adtStartList and m_adtEndList are read as parallel lists by index: window i
				// runs from start[i] to end[i] inclusive, so the end list must have at least as
				// many entries as the start list.
				for( int i = 0; i < group.m_adtStartList.Count; i++ )
				{
					if( group.m_adtStartList[i] <= timeNow && timeNow <= group.m_adtEndList[i] )
					{
						// Before returning, the matching window's end is written into
						// group.m_dtEnd and the group into stageGuerrilla.m_Group. The returned
						// shared entry therefore carries the active window, and these values stay
						// until a later call overwrites them.
						group.m_dtEnd = group.m_adtEndList[i];
						stageGuerrilla.m_Group = group;
						return stageGuerrilla;
					}
				}
			}
		}

		// null when the user's group has no window containing the current time.
		return null;
	}
	/// <summary>
	/// ゲリラステージの開始時間を取得.
	/// 現在時間がゲリラステージの開放時間であるかを判断し、その時のゲリラステージの開始時間を返す
	/// @return System.DateTime.
	/// </summary>
	public static System.DateTime GetStageGuerrillaStartTime()
	{
		// Runs the same search as GetStageGuerrilla but only reads, returning start[i] of the
		// first matching window and changing nothing.
		System.DateTime timeNow = UserDataManager.GetEtc().GetTime();

		foreach( UserDataStructures.StageGuerrilla stageGuerrilla in SingletonMonoBehaviour<UserDataManager>.Instance.m_aStageGuerrillaList )
		{
			int id = UserDataManager.GetUser().m_iGroupID;

			foreach( UserDataStructures.StageGuerrilla.Group group in stageGuerrilla.m_aGroup )
			{
				if( group.m_iID != id ){ continue; }

				for( int i = 0; i < group.m_adtStartList.Count; i++ )
				{
					if( group.m_adtStartList[i] <= timeNow && timeNow <= group.m_adtEndList[i] )
					{
						return group.m_adtStartList[i];					
					}
				}
			}
		}

		// default(DateTime) equals DateTime.MinValue, which a caller can compare against to tell
		// that no window is open.
		return new System.DateTime();
	}
	/// <summary>
	/// ゲリラステージリストを取得.
	/// @return UserDataStructures.StageGuerrilla の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.StageGuerrilla> GetStageGuerrillaList( bool clear = false )
	{
		if( clear )	{ SingletonMonoBehaviour<UserDataManager>.Instance.m_aStageGuerrillaList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aStageGuerrillaList );
	}

	/// <summary>
	/// 選択中のチーム情報をを取得.
	/// @return UserDataStructures.Team.
	/// </summary>
	public static UserDataStructures.Team GetSelectedTeam()									{ return( GetTeam( UserDataManager.GetUser().m_lSelectedTeamID ) ); }
	/// <summary>
	/// チーム情報のリストを取得.
	/// @return UserDataStructures.Team[].
	/// </summary>
	public static UserDataStructures.Team[] GetTeamList()									{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aTeam ); }
	/// <summary>
	/// ユニークID指定でチーム情報を取得.
	/// @return UserDataStructures.Team.
	/// </summary>
	public static UserDataStructures.Team GetTeam( long id )
	{
		// Matches on m_lUniqueID, not array position. Initialize assigns index + 1, so GetTeam(1)
		// returns the same slot as GetTeamFromIndex(0). Returns null when no slot has the ID.
		UserDataStructures.Team[] team = GetTeamList();

		for( int i=0; i<team.Length; i++ )
		{
			if( team[i].m_lUniqueID == id )
			{
				return team[i];
			}
		}

		return null;
	}
	/// <summary>
	/// インデックス指定でチーム情報を取得.
	/// @return UserDataStructures.Team.
	/// </summary>
	public static UserDataStructures.Team GetTeamFromIndex( int index )
	{
		UserDataStructures.Team[] team = GetTeamList();

		// An out-of-range index gives null instead of throwing; an in-range slot can still be null
		// before Initialize has run.
		if( index < 0 || index >= team.Length ){ return null; }

		return team[index];
	}
	/// <summary>
	/// キャラクターの削除.
	/// </summary>
	public static void RemoveCharacter( UserDataStructures.Character character )
	{
		// A null argument is ignored.
		if( character == null ){ return; }

		List<UserDataStructures.Character> list = GetCharacterList();

		for( int i = 0; i < list.Count; i++ )
		{
			// Matches by charaID, not by reference, so a different object with the same ID removes
			// the held one. Only the first match is removed, and its dictionary entry goes with
			// it; if the ID is not in the list, the dictionary is left as it is.
			if( list[i].m_Character.charaID == character.m_Character.charaID )
			{
				list.RemoveAt( i );

				// キャラクタリストから削除
				if( SingletonMonoBehaviour<UserDataManager>.Instance.m_CharacterList.ContainsKey( character.m_Character.charaID ) )
				{
					SingletonMonoBehaviour<UserDataManager>.Instance.m_CharacterList.Remove( character.m_Character.charaID );
				}

				break;
			}
		}
	}

	/// <summary>
	/// キャラクターの追加.
	/// </summary>
	public static eAddCharacterResult AddCharacter( UserDataStructures.Character character )
	{
		// The duplicate test below goes through GetCharacter, that is, the dictionary, not the
		// list.
		if( character == null ){ return eAddCharacterResult.ERROR_UNKNOWN; }

		// 同一キャラクター存在
		if( GetCharacter( character.m_Character.charaID ) != null ){ return eAddCharacterResult.ERROR_SAME; }

		// Experience is reset before the cap check, so the argument's experience is set to 0 even
		// when the call returns ERROR_LIMIT.
		character.SetExperience( 0 );

		// The cap is reached when Count equals m_iCharacterPossessionMax: with a cap of 100 and
		// 100 held, the next character is refused.
		List<UserDataStructures.Character> list = GetCharacterList();

		// 所持数オーバー
		if( list.Count >= UserDataManager.GetUser().m_iCharacterPossessionMax ){ return eAddCharacterResult.ERROR_LIMIT; }

		list.Add( character );

		// キャラクタリストに追加
		if( SingletonMonoBehaviour<UserDataManager>.Instance.m_CharacterList.ContainsKey( character.m_Character.charaID ) )
		{
			// Dictionary.Add throws on an existing key, so any entry already under this charaID is
			// removed first. The ERROR_SAME check has already rejected IDs found in the
			// dictionary, so this matters only if the list and dictionary no longer agree.
			SingletonMonoBehaviour<UserDataManager>.Instance.m_CharacterList.Remove( character.m_Character.charaID );
		}

		SingletonMonoBehaviour<UserDataManager>.Instance.m_CharacterList.Add( character.m_Character.charaID, character );

		return eAddCharacterResult.SUCCESS;
	}
	/// <summary>
	/// 指定したキャラクターを削除した時、キャラクターエラってしまわないか
	/// @return bool.
	/// </summary>
	public static bool IsCharacterReturnError( UserDataStructures.Character remove )
	{
		// Counts distinct values returned by GetCharacterID_UnderDigitNumber(4) over leader
		// characters other than the one named. It returns false as soon as two distinct values are
		// found, and true when zero or one remain. The argument must not be null.
		int											iBaseCharacterIDCount	= 0;

		List<UserDataStructures.Character>	list	= GetCharacterList();
		List<int>					checkIDList		= new List<int>();

		// 自キャラチェック
		foreach( UserDataStructures.Character character in list )
		{
			// The named character is skipped by charaID, so the count reflects the list as it
			// would be after its removal.
			if( character.m_Character.charaID == remove.m_Character.charaID )
			{
				continue;
			}

			// リーダー。子機は除外
			if( !character.m_Character.leader )
			{
				continue;
			}

			// リーダーID抽出
			int id = character.m_Character.GetCharacterID_UnderDigitNumber( 4 );

			// 重複除外
			if( checkIDList.FindIndex( delegate( int check ){ return check == id; } ) >= 0 ) { continue; }

			// checkIDList holds values already counted, so another leader with the same value adds
			// nothing. For remaining leaders giving 1001, 1001 and 2002, the count reaches 2 only
			// at 2002, and the method returns false.
			checkIDList.Add( id );

			// リーダーのベースID抽出
			iBaseCharacterIDCount++;

			// 2つ以上はエラー
			if( iBaseCharacterIDCount >= 2 )
			{
				return false;
			}
		}

		return true;
	}
	/// <summary>
	/// 指定したキャラクターを経験値にできるか
	/// @return bool.
	/// </summary>
	public static bool IsCharacterReturnEnable( int id )
	{
		// Returns true without further checks when no character has the ID or when it is below its
		// level cap; only a max-level character goes on to the item capacity check.
		UserDataStructures.Character character = GetCharacter( id );

		// 指定IDのキャラなし
		if( character == null ){ return true; }
		// こいつはMAXになってない
		if( character.GetLevel() < character.GetLevelMax() ){ return true; }

		// The return amount is read from a fresh character built from the same charaID with
		// experience 0, not from the held instance.
		UserDataStructures.Character clone = new UserDataStructures.Character();

		clone.m_Character = new ParameterStructures.Character();
		clone.m_Character.InitializeFromCharaID( character.m_Character.charaID );
		clone.SetExperience( 0 );

		Constant.eItemID	eItemID;
		int					iNumber;

		// Leaders return GROW_POWER using m_iReturnPower; other characters return BERRY using
		// m_iReturnBerry.
		if( character.m_Character.leader )
		{
			eItemID = Constant.eItemID.GROW_POWER;
			iNumber = clone.m_iReturnPower;
		}
		else
		{
			eItemID = Constant.eItemID.BERRY;
			iNumber = clone.m_iReturnBerry;
		}

		// 合成リターンでキャラ最大値にならないか
		int now = UserDataManager.GetItemNumber( eItemID );
		int max = UserDataManager.GetItemNumberMax( eItemID );

		// Refuses when the return would exceed the item's cap. Holding 990 with a cap of 1000 and
		// a return of 20 gives 1010, so the result is false; a return of exactly 10 reaches 1000
		// and is allowed.
		if( now + iNumber > max )
		{
			return false;
		}

		return true;
	}

	public static UserDataStructures.Character GetCharacter( int id )
	{
		UserDataStructures.Character character = null;

		// TryGetValue leaves character null when the ID is absent, so a missing ID returns null
		// rather than throwing.
		SingletonMonoBehaviour<UserDataManager>.Instance.m_CharacterList.TryGetValue( id, out character );

		return character;
	}

	/// <summary>
	/// キャラクターリストを取得.
	/// @return @ref UserDataStructures.Character の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Character> GetCharacterList( bool clear = false )
	{
		if( clear )
		{
			// アクセサリー解除
			for( int i = 0; i < SingletonMonoBehaviour<UserDataManager>.Instance.m_aCharacterList.Count; i++ )
			{
				// Each held character's accessory is detached through RemoveAccessory before both
				// collections are emptied together; clearing only one would leave GetCharacter and
				// the list disagreeing.
				SingletonMonoBehaviour<UserDataManager>.Instance.m_aCharacterList[i].RemoveAccessory();
			}

			SingletonMonoBehaviour<UserDataManager>.Instance.m_aCharacterList.Clear();
			SingletonMonoBehaviour<UserDataManager>.Instance.m_CharacterList.Clear();
		}

		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aCharacterList );
	}
	/// <summary>
	/// キャラクターの報告書取得済みかどうか.
	/// </summary>
	public static bool IsCharacterAlreadyGet( int id )
	{
		// True if any log entry has this character ID.
		int index = SingletonMonoBehaviour<UserDataManager>.Instance.m_aCharacterLogList.FindIndex( delegate( UserDataStructures.CharacterLog log ){ return log.m_iCharacterID == id; } );
		
		if( index < 0 ){ return false; }

		return true;
	}
	///<summary>
	/// 報告書にデータ追加.
	///</summary>
	public static void AddCharacterLog( int id )
	{
		// スカウト済み
		if( IsCharacterAlreadyGet( id ) ){ return; }

		// The check above keeps at most one log entry per character ID, so repeated calls for the
		// same ID add nothing.
		UserDataStructures.CharacterLog addLog = new UserDataStructures.CharacterLog();
		addLog.m_iCharacterID = id;

		SingletonMonoBehaviour<UserDataManager>.Instance.m_aCharacterLogList.Add( addLog );
	}
	/// <summary>
	/// 報告書のリストを取得.
	/// @return UserDataStructures.CharacterLog の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.CharacterLog> GetCharacterLogList( bool clear = false )
	{
		if( clear )	{ SingletonMonoBehaviour<UserDataManager>.Instance.m_aCharacterLogList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aCharacterLogList );
	}
	/// <summary>
	/// フレンド数取得.
	/// @return 現在のフレンド数.
	/// </summary>
	public static int GetFriendCount()
	{
		// Counts only entries in REGIST state; entries in any other friend state are in the list
		// but not counted.
		int iCount = 0;

		List<UserDataStructures.Friend> list = GetFriendList();

		foreach( UserDataStructures.Friend friend in list )
		{
			if( friend.m_eFriendState == Constant.eFriendState.REGIST ){ iCount++; }
		}

		return iCount;
	}

	/// <summary>
	/// フレンドリストを取得.
	/// @return @ref UserDataStructures.Friend の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Friend> GetFriendList( bool clear = false )
	{
		if( clear ) { SingletonMonoBehaviour<UserDataManager>.Instance.m_aFriendList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aFriendList );
	}
	/// <summary>
	/// フレンド候補リストを取得.
	/// @return @ref UserDataStructures.Friend の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Friend> GetFriendSearchList( bool clear = false )
	{
		if( clear ) { SingletonMonoBehaviour<UserDataManager>.Instance.m_aFriendSearchList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aFriendSearchList );
	}

	/// <summary>
	/// 協力者リストを取得.
	/// @return @ref UserDataStructures.Friend の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Friend> GetCooperatorList( bool clear = false )
	{
		if( clear ) { SingletonMonoBehaviour<UserDataManager>.Instance.m_aCooperatorList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aCooperatorList );
	}


	/// <summary>
	/// ミッション出現条件が達成したかのチェック.
	/// </summary>
	public static void UpdateMission()
	{
		// Called every frame from Update. NONE missions become APPEAR when every set condition
		// holds, APPEAR missions fall back to NONE once their EndDate has passed, and missions in
		// other states are left alone. A condition field of 0 means that condition is not set.
		List<UserDataStructures.Mission> list = GetMissionList();

		foreach( UserDataStructures.Mission mission in list )
		{
			//非達成
			if( mission.m_eMissionState == Constant.eMissionState.NONE )
			{
				//ミッション掲載期間が精査
				if( mission.m_Mission.StartDate != System.DateTime.MinValue && mission.m_Mission.StartDate > UserDataManager.GetEtc().GetTime() ){ continue; }
				// DateTime.MinValue in StartDate or EndDate means no bound on that side; otherwise
				// the mission stays NONE before its start and after its end.
				if( mission.m_Mission.EndDate != System.DateTime.MinValue && mission.m_Mission.EndDate < UserDataManager.GetEtc().GetTime() ){ continue; }

				//指定ミッション達成済みが精査
				if( mission.m_Mission.AppearMissionID != 0 )
				{
					UserDataStructures.Mission appearmission = null;

					// The prerequisite is looked up by MissionID in this same list and must be in
					// CLEAR state; a missing prerequisite keeps the mission hidden.
					for( int i = 0; i < list.Count; i++ )
					{
						if( mission.m_Mission.AppearMissionID == list[i].m_Mission.MissionID )
						{
							appearmission = list[i];
							break;
						}
					}

					if( appearmission == null || appearmission.m_eMissionState != Constant.eMissionState.CLEAR ){ continue; }
				}

				//指定ステージクリアが精査
				if( mission.m_Mission.AppearStageID != 0 )
				{
					// The required stage must be present in the stage list and have m_bClear set;
					// otherwise the mission stays NONE.
					List<UserDataStructures.Stage> stagelist = GetStageList();
					UserDataStructures.Stage stage = null;

					for( int i = 0; i < stagelist.Count; i++ )
					{
						if( mission.m_Mission.AppearStageID == stagelist[i].m_Stage.StageID )
						{
							stage = stagelist[i];
							break;
						}
					}

					if( stage == null ){ continue; }
					if( !stage.m_bClear ){ continue; }
				}

				//指定キャラクター所持が精査
				if( mission.m_Mission.AppearCharaID != 0 )
				{
					// Ownership is tested by scanning the character list for the charaID; if the
					// character is not held, the mission stays NONE.
					List<UserDataStructures.Character> list2 = GetCharacterList();
					UserDataStructures.Character character = null;

					for( int i = 0; i < list2.Count; i++ )
					{
						if( mission.m_Mission.AppearCharaID == list2[i].m_Character.charaID )
						{
							character = list2[i];
							break;
						}
					}

					if( character == null ){ continue; }
				}

				//ミッション掲載
				mission.m_eMissionState = Constant.eMissionState.APPEAR;
			}
			//見てる状態で
			else if( mission.m_eMissionState == Constant.eMissionState.APPEAR )
			{
				//ミッション掲載期間が精査
				if( mission.m_Mission.EndDate != System.DateTime.MinValue && mission.m_Mission.EndDate < UserDataManager.GetEtc().GetTime() )
				{
					//未掲載に
					mission.m_eMissionState = Constant.eMissionState.NONE;
				}
			}
		}
	}

	/// <summary>
	/// ミッション達成条件が達成したかのチェック.
	/// </summary>
	public static void CheckMission( int stageID = -1 )
	{
		// Promotes APPEAR missions to PENDING when every nonzero condition is met. Formation,
		// login and invite missions are left to CheckMissionCharacter, CheckMissionLogIn and
		// CheckMissionInvite. Mission data is saved once after the loop, whether or not any state
		// changed.
		List<UserDataStructures.Mission> list = GetMissionList();

		foreach( UserDataStructures.Mission mission in list )
		{
			//見てる状態以外
			if( mission.m_eMissionState != Constant.eMissionState.APPEAR ) { continue; }

			//パーティ編成、ログイン、招待ミッションは除外
			if( IsCharacterFormationMission( mission.m_Mission ) || IsLogInMission( mission.m_Mission ) || IsInviteMission( mission.m_Mission ) ){ continue; }

			// ClearStageID requires that stage to exist and have m_bClear; a missing stage skips
			// the mission.
			if( mission.m_Mission.ClearStageID != 0 )
			{
				List<UserDataStructures.Stage> stageList = GetStageList();
				UserDataStructures.Stage stage = null;

				foreach( UserDataStructures.Stage check in stageList )
				{
					if( mission.m_Mission.ClearStageID == check.m_Stage.StageID )
					{
						stage = check;
						break;
					}
				}

				if( stage == null ){ continue; }
				if( !stage.m_bClear ){ continue; }
			}

			// Formation conditions count only on the call made for the stage just cleared: the
			// mission is skipped unless FormationClearStageID equals stageID. With the default
			// stageID of -1, every mission with this field set is skipped unless the field is also
			// -1.
			if( mission.m_Mission.FormationClearStageID != 0 )
			{
				//指定したステージクリアしてたら
				if( mission.m_Mission.FormationClearStageID == stageID )
				{
					// Checks only the currently selected team, comparing exact character IDs.
					UserDataStructures.Team team = UserDataManager.GetTeam( UserDataManager.GetUser().m_lSelectedTeamID );

					//操作キャラの指定があって
					if( mission.m_Mission.FormationLeaderID != 0 && mission.m_Mission.FormationLeaderID != team.m_iLeaderCharacterID )
					{
						continue;
					}

					//援護キャラの指定があって
					bool sup = true;

					// Each nonzero FormationSupportID must equal some support slot. The same slot
					// can satisfy several required IDs, and a single miss clears sup.
					foreach( int supportID in mission.m_Mission.FormationSupportID )
					{
						bool find = true;

						if( supportID != 0 )
						{
							find = false;

							for( int i = 0; i < team.m_aiSupportCharacterID.Length; i++ )
							{
								if( supportID == team.m_aiSupportCharacterID[i] )
								{
									find = true;
									break;
								}
							}
						}

						if( !find ){ sup = false; }
					}

					if( !sup ){ continue; }
				}
				else
				{
					continue;
				}
			}

			//指定ステージクリアしてたら
			if( mission.m_Mission.FormationClearStageID != 0 )
			{
				if( mission.m_Mission.FormationClearStageID == stageID )
				{
					// A second check against the selected team compares type IDs by taking each
					// team ID modulo 10000, which keeps the last four decimal digits: a leader ID
					// of 12345 matches a FormationLeaderTypeID of 2345. When both sets of fields
					// are filled, both checks must pass.
					UserDataStructures.Team team = UserDataManager.GetTeam( UserDataManager.GetUser().m_lSelectedTeamID );

					//操作キャラの指定があって
					if( mission.m_Mission.FormationLeaderTypeID != 0 && mission.m_Mission.FormationLeaderTypeID != team.m_iLeaderCharacterID % 10000 )
					{
						continue;
					}

					//援護キャラの指定があって
					bool sup = true;
					// checkIndex records the support slots already matched, so each slot counts
					// once. Required type IDs [2345, 2345] need two slots whose IDs end in 2345,
					// such as 12345 and 22345; a team with only 12345 fails.
					List<int> checkIndex = new List<int>();

					foreach( int supportID in mission.m_Mission.FormationSupportTypeID )
					{
						bool find = true;

						if( supportID != 0 )
						{
							find = false;

							for( int i = 0; i < team.m_aiSupportCharacterID.Length; i++ )
							{
								if( checkIndex.Contains( i ) ){ continue; }

								if( supportID == team.m_aiSupportCharacterID[i] % 10000 )
								{
									find = true;
									checkIndex.Add( i );
									break;
								}
							}
						}

						if( !find ){ sup = false; }
					}

					if( !sup ){ continue; }
				}
				else
				{
					continue;
				}
			}
			
			//海賊歴（ギャレットつきで計算）
			if( mission.m_Mission.TotalTrophyGSCNum != 0 && mission.m_Mission.TotalTrophyGSCNum > UserDataManager.GetUser().GetTrophy() ){ continue; }

			//海賊歴（ギャレットはカウントしない）
			if( mission.m_Mission.TotalTrophyGSNum != 0 )
			{
				// Sums m_iTrophy - 1 over stages with at least 2; stage values 1, 2 and 3 give 0 +
				// 1 + 2 = 3.
				int trophy = 0;

				List<UserDataStructures.Stage> stageList = GetStageList();

				foreach( UserDataStructures.Stage stage in stageList )
				{
					if( stage.m_iTrophy >= 2 )
					{
						trophy += stage.m_iTrophy - 1;
					}
				}

				// Each requirement is a minimum: an equal count passes, here and in the counter
				// checks that follow.
				if( mission.m_Mission.TotalTrophyGSNum > trophy ){ continue; }
			}

			//海賊歴（ギャレットはカウントしない）
			if( mission.m_Mission.TotalTrophyGNum != 0 )
			{
				// Same sum with a threshold of 3 and m_iTrophy - 2; stage values 1, 2 and 3 give 0
				// + 0 + 1 = 1.
				int trophy = 0;

				List<UserDataStructures.Stage> stageList = GetStageList();

				foreach( UserDataStructures.Stage stage in stageList )
				{
					if( stage.m_iTrophy >= 3 )
					{
						trophy += stage.m_iTrophy - 2;
					}
				}

				if( mission.m_Mission.TotalTrophyGNum > trophy ){ continue; }
			}

			//戦闘回数
			if( mission.m_Mission.PlayBattleNum != 0 && mission.m_Mission.PlayBattleNum > UserDataManager.GetUser().m_iBattleCount ){ continue; }

			//ダンスホール参加回数
			if( mission.m_Mission.PlayHallNum != 0 && mission.m_Mission.PlayHallNum > UserDataManager.GetUser().m_iHallPlayCount ){ continue; }

			//ベリーガチャ回数
			if( mission.m_Mission.BellyGachaNum != 0 && mission.m_Mission.BellyGachaNum > UserDataManager.GetUser().m_iBerryGalmetroCount ){ continue; }

			//ベリー所持数
			if( mission.m_Mission.TotalBellyNum != 0 && mission.m_Mission.TotalBellyNum > UserDataManager.GetUser().m_iBerry ){ continue; }

			//プレイヤーランク
			if( mission.m_Mission.PlayerRankNum != 0 && mission.m_Mission.PlayerRankNum > UserDataManager.GetUser().GetRank() ){ continue; }

			//完了状態に
			mission.m_eMissionState = Constant.eMissionState.PENDING;
		}

		// ミッションデータのみ、別で保存しておく
		MissionSaveData.Save();
	}
	/// <summary>
	/// 編成ミッションのチェック.
	/// </summary>
	public static void CheckMissionCharacter()
	{
		// Completes APPEAR formation missions when any team in the team list meets the leader and
		// support conditions. Unlike CheckMission, no stage clear is needed and every team is
		// tried, not only the selected one; mission data is saved after the loop.
		List<UserDataStructures.Mission> list = GetMissionList();

		foreach( UserDataStructures.Mission mission in list )
		{
			//見てる状態以外
			if( mission.m_eMissionState != Constant.eMissionState.APPEAR ) { continue; }

			//パーティ編成以外は除外
			if( !IsCharacterFormationMission( mission.m_Mission ) ){ continue; }

			// ミッションで条件が設定されてる
			bool isMission = false;

			//指定ステージクリアがないなら
			if( mission.m_Mission.FormationClearStageID == 0 )
			{
				// Exact-ID pass. isMission records whether any exact-ID field is set; without it,
				// a mission with only type-ID fields would count as hit here, because an unset
				// leader and unset supports leave leader and support true for every team.
				bool isMissionHit = false;

				// The mission is hit when any single team satisfies both leader and support;
				// results are not combined across teams.
				foreach( UserDataStructures.Team team in UserDataManager.GetTeamList() )
				{
					bool leader = false;

					// 操作キャラが指定なし
					if( mission.m_Mission.FormationLeaderID == 0 )
					{
						leader = true;
					}
					else
					{
						// ミッションで条件が設定されてる
						isMission = true;

						//操作キャラの指定あり
						if( mission.m_Mission.FormationLeaderID == team.m_iLeaderCharacterID )
						{
							leader = true;
						}
					}

					//援護キャラの指定なし
					bool support = true;

					foreach( int supportID in mission.m_Mission.FormationSupportID )
					{
						bool find = true;

						if( supportID != 0 )
						{
							// ミッションで条件が設定されてる
							isMission = true;

							//援護キャラの指定あり
							find = false;

							for( int i = 0; i < team.m_aiSupportCharacterID.Length; i++ )
							{
								if( supportID == team.m_aiSupportCharacterID[i] )
								{
									find = true;
									break;
								}
							}
						}

						if( !find ){ support = false; }
					}

					// どちらも条件達成?
					if( leader && support )
					{
						isMissionHit = true;
					}
				}

				if( isMissionHit && isMission )
				{
					//完了状態に
					mission.m_eMissionState = Constant.eMissionState.PENDING;

					// continue skips the type-ID pass for a mission already completed by exact
					// IDs.
					continue;
				}
			}

			//指定ステージクリアがないなら
			if( mission.m_Mission.FormationClearStageID == 0 )
			{
				// Type-ID pass matching IDs modulo 10000, as in CheckMission; isMission is reset
				// so that only type-ID fields count here.
				bool isMissionHit = false;
				isMission = false;

				foreach( UserDataStructures.Team team in UserDataManager.GetTeamList() )
				{
					bool leader = false;

					// 操作キャラが指定なし
					if( mission.m_Mission.FormationLeaderTypeID == 0 )
					{
						leader = true;
					}
					else
					{
						// ミッションで条件が設定されてる
						isMission = true;

						//操作キャラの指定あり
						if( mission.m_Mission.FormationLeaderTypeID == ( team.m_iLeaderCharacterID % 10000 ) )
						{
							leader = true;
						}
					}

					//援護キャラの指定なし
					bool support = true;
					// checkIndex is rebuilt for each team, so each team's support slots are
					// matched once each, independently of the other teams.
					List<int> checkIndex = new List<int>();

					foreach( int supportID in mission.m_Mission.FormationSupportTypeID )
					{
						bool find = true;

						if( supportID != 0 )
						{
							// ミッションで条件が設定されてる
							isMission = true;

							//援護キャラの指定あり
							find = false;

							for( int i = 0; i < team.m_aiSupportCharacterID.Length; i++ )
							{
								if( checkIndex.Contains( i ) ){ continue; }

								if( supportID == team.m_aiSupportCharacterID[i] % 10000 )
								{
									find = true;
									checkIndex.Add( i );
									break;
								}
							}
						}

						if( !find ){ support = false; }
					}

					// どちらも条件達成
					if( leader && support )
					{
						isMissionHit = true;
					}
				}

				if( isMissionHit && isMission )
				{
					//完了状態に
					mission.m_eMissionState = Constant.eMissionState.PENDING;
				}
			}
		}

		// ミッションデータのみ、別で保存しておく
		MissionSaveData.Save();
	}

	/// <summary>
	/// ログインミッションのチェック.
	/// </summary>
	public static void CheckMissionLogIn()
	{
		// Completes APPEAR login missions once m_iLoginCount reaches LoginDayNum, inclusive: a
		// LoginDayNum of 7 completes when the count is 7. Mission data is saved after the loop.
		List<UserDataStructures.Mission> list = GetMissionList();

		foreach( UserDataStructures.Mission mission in list )
		{
			//見てる状態以外
			if( mission.m_eMissionState != Constant.eMissionState.APPEAR ) { continue; }

			//ログイン以外は除外
			if( !IsLogInMission( mission.m_Mission ) ){ continue; }

			//ログイン回数
			if( mission.m_Mission.LoginDayNum != 0 && mission.m_Mission.LoginDayNum <= UserDataManager.GetUser().m_iLoginCount )
			{
				//完了状態に
				mission.m_eMissionState = Constant.eMissionState.PENDING;
			}
		}

		// ミッションデータのみ、別で保存しておく
		MissionSaveData.Save();
	}

	/// <summary>
	/// 招待ミッションのチェック.
	/// </summary>
	public static void CheckMissionInvite( Constant.eFriendInviteType eInviteType )
	{
		// Completes APPEAR invite missions for the invite type just used and saves mission data
		// after the loop.
		List<UserDataStructures.Mission> list = GetMissionList();

		foreach( UserDataStructures.Mission mission in list )
		{
			//見てる状態以外
			if( mission.m_eMissionState != Constant.eMissionState.APPEAR ) { continue; }

			//招待以外は除外
			if( !IsInviteMission( mission.m_Mission ) ){ continue; }

			// Any nonzero count field for the matching invite type completes the mission on this
			// call. The count is not compared with a number of invites, so one invite of that type
			// is enough; an enum value without a case changes nothing.
			switch( eInviteType )
			{
				case Constant.eFriendInviteType.TWITTER:
					if( mission.m_Mission.InviteTwitterNum != 0 )
					{
						mission.m_eMissionState = Constant.eMissionState.PENDING;
					}
					break;
				case Constant.eFriendInviteType.LINE:
					if( mission.m_Mission.InviteLineNum != 0 )
					{
						mission.m_eMissionState = Constant.eMissionState.PENDING;
					}
					break;
				case Constant.eFriendInviteType.MAIL:
					if( mission.m_Mission.InviteMailNum != 0 )
					{
						mission.m_eMissionState = Constant.eMissionState.PENDING;
					}
					break;
			}
		}

		// ミッションデータのみ、別で保存しておく
		MissionSaveData.Save();
	}

	/// <summary>
	/// ミッションデータが編成ミッションかどうかを返す
	/// </summary>
	protected static bool IsCharacterFormationMission( ParameterStructures.Mission mission )
	{
		//ステージ指定がある
		if( mission.FormationClearStageID != 0 ){ return false; }

		//リーダーか援護いずれか入ってたら
		if( mission.FormationLeaderID != 0 || ( mission.FormationLeaderTypeID != 0 ) ){ return true; }

		// A mission bound to a stage belongs to CheckMission even if it sets leader or support
		// fields. Otherwise any nonzero leader, leader type, support or support type ID makes it a
		// formation mission.
		foreach( int id in mission.FormationSupportID )
		{
			if( id != 0 ){ return true; }
		}

		foreach( int id in mission.FormationSupportTypeID )
		{
			if( id != 0 ){ return true; }
		}

		return false;
	}

	/// <summary>
	/// ミッションデータがログインミッションかどうかを返す
	/// </summary>
	protected static bool IsLogInMission( ParameterStructures.Mission mission )
	{
		// A mission can satisfy more than one of these predicates; CheckMission skips it if any of
		// them holds.
		if( mission.LoginDayNum > 0 ){ return true; }

		return false;
	}

	/// <summary>
	/// ミッションデータが招待ミッションかどうかを返す
	/// </summary>
	protected static bool IsInviteMission( ParameterStructures.Mission mission )
	{
		if( mission.InviteTwitterNum > 0 || mission.InviteLineNum > 0 || mission.InviteMailNum > 0 ){ return true; }

		return false;
	}

	/// <summary>
	/// ミッションリストを取得.
	/// @return UserDataStructures.Mission の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Mission> GetMissionList( bool clear = false )
	{
		if( clear ){ SingletonMonoBehaviour<UserDataManager>.Instance.m_aMissionList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aMissionList );
	}

	/// <summary>
	/// 達成の完了しているミッションの数
	/// </summary>
	public static int GetPendingMissionNum()
	{
		// Counts missions currently in PENDING, the state the Check methods set.
		List<UserDataStructures.Mission> list = GetMissionList();
		int iNum = 0;

		foreach( UserDataStructures.Mission mission in list )
		{
			if( mission.m_eMissionState == Constant.eMissionState.PENDING )
			{
				iNum++;
			}
		}

		return iNum;
	}

	/// <summary>
	/// コンビネーションスキルを取得
	/// @return 取得したコンビネーションスキル.
	/// </summary>
	public static UserDataStructures.CombinationSkill GetCombinationSkill( int id )
	{
		List<UserDataStructures.CombinationSkill> list = GetCombinationSkillList();
		
		// First match by combinationSkillID, or null if none.
		return list.Find( combinationskill => combinationskill.m_CombinationSkill.combinationSkillID == id );
	}

	/// <summary>
	/// コンビネーションスキルのリストを取得.
	/// @return UserDataStructures.CombinationSkill の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.CombinationSkill> GetCombinationSkillList( bool clear = false )
	{
		if( clear ){ SingletonMonoBehaviour<UserDataManager>.Instance.m_aCombinationSkillList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aCombinationSkillList );
	}

	/// <summary>
	/// プレゼント情報のリストを取得.
	/// @return UserDataStructures.Present の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Present> GetPresentList( bool clear = false )
	{
		if( clear ){ SingletonMonoBehaviour<UserDataManager>.Instance.m_aPresentList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aPresentList );
	}
	/// <summary>
	/// プレゼント履歴のリストを取得.
	/// @return UserDataStructures.Present の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Present> GetPresentLogList( bool clear = false )
	{
		if( clear ){ SingletonMonoBehaviour<UserDataManager>.Instance.m_aPresentLogList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aPresentLogList );
	}
	/// <summary>
	/// ミステリー壷の追加.
	/// </summary>
	public static eAddAccessoryResult AddAccessory( UserDataStructures.Accessory accessory )
	{
		// The accessory must not be null: its AccessoryID is read in the duplicate scan and
		// SetExperience is called on it.
		List<UserDataStructures.Accessory> list = GetAccessoryList();

		// 同じもの
		for( int i = 0; i < list.Count; i++ )
		{
			if( list[i].m_Accessory.AccessoryID == accessory.m_Accessory.AccessoryID )
			{
				return eAddAccessoryResult.ERROR_SAME;
			}
		}

		// オーバー
		if( list.Count >= UserDataManager.GetUser().m_iAccessoryPossessionMax )
		{
			// As with characters, the cap is reached when Count equals m_iAccessoryPossessionMax.
			return eAddAccessoryResult.ERROR_LIMIT;
		}

		// Unlike AddCharacter, experience is reset only after both checks pass, so a refused
		// accessory is left unchanged.
		accessory.SetExperience( 0 );

		list.Add( accessory );

		return eAddAccessoryResult.SUCCESS;
	}
	/// <summary>
	/// みすてりー壷情報取得.
	/// @return みすてりー壷情報.
	/// </summary>
	public static UserDataStructures.Accessory GetAccessory( int id )
	{
		List<UserDataStructures.Accessory> list = GetAccessoryList();

		// First match by AccessoryID, or null; IsAccessoryReturnEnable treats null as allowed.
		return list.Find( accessory => accessory.m_Accessory.AccessoryID == id );
	}
	/// <summary>
	/// みすてりー壷のリストを取得.
	/// @return UserDataStructures.Accessory の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Accessory> GetAccessoryList( bool clear = false )
	{
		if( clear )
		{
			List<UserDataStructures.Accessory> acceList = SingletonMonoBehaviour<UserDataManager>.Instance.m_aAccessoryList;

			for( int i = 0; i < acceList.Count; i++ )
			{
				for( int j = 0; j < acceList[i].m_aiCharacterIDList.Count; j++ )
				{
					UserDataStructures.Character character = UserDataManager.GetCharacter( acceList[i].m_aiCharacterIDList[j] );
					if( character == null ){ continue; }
				}
			}

			// Clear empties the live list in place, so references obtained earlier also see it
			// empty.
			acceList.Clear();
		}

		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aAccessoryList );
	}
	/// <summary>
	/// 指定したみすてりー壷を経験値にできるか
	/// @return bool.
	/// </summary>
	public static bool IsAccessoryReturnEnable( int id )
	{
		// Same shape as IsCharacterReturnEnable, but the level cap comes from Max_AccessoryLv and
		// the return is always berries.
		UserDataStructures.Accessory acce = GetAccessory( id );

		// 指定IDのキャラなし
		if( acce == null ){ return true; }
		// こいつはMAXになってない
		if( acce.GetLevel() < acce.m_Accessory.Max_AccessoryLv ){ return true; }

		UserDataStructures.Accessory clone = new UserDataStructures.Accessory();

		clone.m_Accessory = new ParameterStructures.Accessory();
		clone.m_Accessory.InitializeFromAccessoryID( acce.m_Accessory.AccessoryID );
		clone.SetExperience( 0 );

		// 合成リターンでキャラ最大値にならないか
		int now = UserDataManager.GetItemNumber( Constant.eItemID.BERRY );
		int max = UserDataManager.GetItemNumberMax( Constant.eItemID.BERRY );

		// For example, 995 berries held with a cap of 1000 and a return of 10 gives 1005, so the
		// accessory cannot be returned.
		if( now + clone.m_iReturnBerry > max )
		{
			return false;
		}

		return true;
	}
	/// <summary>
	/// アイテム総数取得.
	/// </summary>
	public static int GetItemNumber( Constant.eItemID id )
	{
		int iNum = 0;

		// ユーザーが保持しているもの
		UserDataStructures.User user = UserDataManager.GetUser();

		// Currencies come from User fields. CHARA_BOX reports the character possession cap,
		// CHARACTER and ACCESSORY report list sizes, and any other ID reads the item list, giving
		// 0 when the item is absent.
		switch( id )
		{
			case Constant.eItemID.COIN:				iNum = user.m_iPirateCoin;				break;
			case Constant.eItemID.BERRY:			iNum = user.m_iBerry;					break;
			case Constant.eItemID.GROW_POWER:		iNum = user.m_iGrowPower;				break;
			case Constant.eItemID.DANCE_HALL_TICKET:iNum = user.m_iDanceHallTicket;			break;
			case Constant.eItemID.CHARA_BOX:		iNum = user.m_iCharacterPossessionMax;	break;
			case Constant.eItemID.DANCE_POINT:		iNum = user.m_iDancePoint;				break;
			case Constant.eItemID.CHARACTER:		iNum = UserDataManager.GetCharacterList().Count;break;
			case Constant.eItemID.ACCESSORY:		iNum = UserDataManager.GetAccessoryList().Count;break;

			default:
				UserDataStructures.Item item = UserDataManager.GetItem( id );
				if( item != null ){ iNum = item.m_iNumber; }
				break;
		}

		return iNum;
	}

	/// <summary>
	/// アイテム総数上限値取得.
	/// </summary>
	public static int GetItemNumberMax( Constant.eItemID id )
	{
		int iMax = 0;

		// ユーザーが保持しているもの
		UserDataStructures.User user = UserDataManager.GetUser();

		// Paired with GetItemNumber: the CHARACTER and ACCESSORY caps are the user's possession
		// caps, and CHARA_BOX, which counts that character cap, is itself capped by
		// CHARACTER_POSESSION_MAX.
		switch( id )
		{
			case Constant.eItemID.COIN:				iMax = Constant.PIRATE_COIN_MAX;			break;
			case Constant.eItemID.BERRY:			iMax = Constant.BERRY_MAX;					break;
			case Constant.eItemID.GROW_POWER:		iMax = Constant.GROW_POWER_MAX;				break;
			case Constant.eItemID.DANCE_HALL_TICKET:iMax = Constant.DANCE_HALL_TICKET_MAX;		break;
			case Constant.eItemID.CHARA_BOX:		iMax = Constant.CHARACTER_POSESSION_MAX;	break;
			case Constant.eItemID.DANCE_POINT:		iMax = Constant.DANCE_POINT_MAX;			break;
			case Constant.eItemID.CHARACTER:		iMax = user.m_iCharacterPossessionMax;		break;
			case Constant.eItemID.ACCESSORY:		iMax = user.m_iAccessoryPossessionMax;		break;

			default:
				iMax = Constant.ITEM_MAX;
				break;
		}

		return iMax;
	}

	/// <summary>
	/// アイテム獲得.
	/// </summary>
	public static void AddItem( Constant.eItemID id, int value )
	{
		// ユーザーが保持しているもの
		UserDataStructures.User user = UserDataManager.GetUser();

		int iMax = GetItemNumberMax( id );

		switch( id )
		{
			case Constant.eItemID.COIN:
				// The compound assignment first adds value to the field, and Mathf.Min then caps
				// the result: 900 berries plus 200 with a cap of 1000 stores 1000. A negative
				// value subtracts and has no lower bound here.
				user.m_iPirateCoin = Mathf.Min( user.m_iPirateCoin += value, iMax );
				break;
			case Constant.eItemID.BERRY:
				user.m_iBerry = Mathf.Min( user.m_iBerry += value, iMax );
				break;
			case Constant.eItemID.GROW_POWER:
				user.m_iGrowPower = Mathf.Min( user.m_iGrowPower += value, iMax );
				break;
			case Constant.eItemID.DANCE_HALL_TICKET:
				user.m_iDanceHallTicket = Mathf.Min( user.m_iDanceHallTicket += value, iMax );
				break;
			case Constant.eItemID.CHARA_BOX:
				user.m_iCharacterPossessionMax = Mathf.Min( user.m_iCharacterPossessionMax += value, iMax );
				break;
			case Constant.eItemID.DANCE_POINT:
				user.m_iDancePoint = Mathf.Min( user.m_iDancePoint += value, iMax );
				break;

			// CHARACTER and ACCESSORY have no case here and reach the default branch, which
			// changes only an item-list entry with that ID and returns silently when none exists.
			default:
				// アイテムの所持数取得
				UserDataStructures.Item item = UserDataManager.GetItem( id );
				if( item == null ){ return; }

				// Capped at ITEM_MAX, the same value GetItemNumberMax returns for the default
				// case.
				item.m_iNumber = Mathf.Min( item.m_iNumber += value, Constant.ITEM_MAX );

				break;
		}
	}

	/// <summary>
	/// スタミナ回復アイテムを所持しているかどうか
	/// </summary>
	public static bool IsHaveStaminaRecoverItem()
	{
		List<UserDataStructures.Item>	list	= GetItemList();
		// True if at least one item is a stamina recovery item and has a positive count.
		return list.FindIndex( item => item.m_Item.IsStaminaRecoverItem() && item.m_iNumber > 0 ) >= 0 ? true : false;
	}

	/// <summary>
	/// アイテム情報取得.
	/// @return UserDataStructures.Item.
	/// </summary>
	public static UserDataStructures.Item GetItem( Constant.eItemID id )
	{
		List<UserDataStructures.Item> list = GetItemList();

		// First item whose ItemID equals id; null if InitializeItem did not load that ID.
		return list.Find( item => item.m_Item.ItemID == id );
	}

	/// <summary>
	/// アイテムリストを取得.
	/// @return UserDataStructures.Item の List.
	/// @param clear 取得前にクリアしておくかするかのフラグ.
	/// </summary>
	public static List<UserDataStructures.Item> GetItemList( bool clear = false )
	{
		if( clear )	{ SingletonMonoBehaviour<UserDataManager>.Instance.m_aItemList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aItemList );
	}

	// = システム =
	/// <summary>
	/// 戦闘結果データ取得.
	/// @return UserDataStructures.BattleResult.
	/// </summary>
	public static UserDataStructures.BattleResult GetBattleResult()							{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_BattleResult ); }
	/// <summary>
	/// 海賊商店データ取得.
	/// @return UserDataStructures.Shop.
	/// </summary>
	public static UserDataStructures.Shop GetShop()											{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_Shop ); }
	/// <summary>
	/// ダンスホールデータ取得.
	/// @return UserDataStructures.DanceHall.
	/// </summary>
	public static UserDataStructures.DanceHall GetDanceHall()								{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_DanceHall ); }
	/// <summary>
	/// ビブルカードデータ取得.
	/// @return UserDataStructures.GalmetroCard.
	/// </summary>
	public static UserDataStructures.GalmetroCard GetGalmetroCard()								{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_GalmetroCard ); }
	/// <summary>
	/// ニュースデータ取得.
	/// @return @ref UserDataStructures.News のList.
	/// </summary>
	public static List<UserDataStructures.News> GetNewsList( bool clear = false )
	{
		if( clear ){ SingletonMonoBehaviour<UserDataManager>.Instance.m_aNewsList.Clear(); }
		return( SingletonMonoBehaviour<UserDataManager>.Instance.m_aNewsList );
	}
	/// <summary>
	/// セーブデータ取得.
	/// @return UserDataStructures.Save.
	/// </summary>
	public static UserDataStructures.Save GetSave()											{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_Save ); }
	/// <summary>
	/// 購入済み情報取得.
	/// @return UserDataStructures.Purchase.
	/// </summary>
	public static UserDataStructures.Purchase GetPurchase()									{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_Purchase ); }
	/// <summary>
	/// テンポラリデータ取得.
	/// @return UserDataStructures.Temp.
	/// </summary>
	public static UserDataStructures.Temp GetTemp()											{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_Temp ); }
	/// <summary>
	/// 時間関連取得.
	/// @return UserDataStructures.Etc.
	/// </summary>
	public static UserDataStructures.Etc GetEtc()											{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_Etc ); }
	/// <summary>
	/// オプションデータ取得.
	/// @return UserDataStructures.Option.
	/// </summary>
	public static UserDataStructures.Option GetOption()										{ return( SingletonMonoBehaviour<UserDataManager>.Instance.m_Option ); }

	// = マスタ初期化 =
	/// <summary>
	/// 起動時処理.
	/// </summary>
	protected override void Awake()
	{
		// Initialize runs only when ApplicationSettings.Resource.m_LoadResources is set. The clock
		// below is seeded either way, so GetEtc().GetTime() has a value before the first Update
		// uses it.
		base.Awake();

		// リソース読み込み設定時のみ
		if( ApplicationSettings.Resource.m_LoadResources )
		{
			// 初期化
			Initialize();
		}
		UserDataStructures.Etc Etc = UserDataManager.GetEtc();

		Etc.SetTime( System.DateTime.Now );
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public bool Initialize()
	{
		// ユーザー固有の値を初期化
		UserDataStructures.User user = UserDataManager.GetUser();
		// Resets user experience and fills stamina to its maximum before any lists are rebuilt.
		user.SetExperience( 0 );
		user.m_iStamina = user.m_iStaminaMax;

		// ワールドマップ初期化
		InitializeWorldMap();

		// エリア初期化
		InitializeArea();

		// ステージ初期化
		InitializeStage();

		// アイテム初期化
		InitializeItem();

		// ミッション初期化
		InitializeMission();

		// コンビネーションスキル初期化
		List<UserDataStructures.CombinationSkill> combinationSkillList = GetCombinationSkillList( true );

		// Column 0 of each row is the combination skill ID passed to GetCombinationSkill; unlike
		// the other tables, the entry is added even when that lookup returns null.
		int infom_combination_skill_row = SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( ParameterManager.eTable.COMBINATION_SKILL );
		for( int i = 0; i < infom_combination_skill_row; ++i )
		{
			int combination_skill_id = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.COMBINATION_SKILL, 0, i );

			UserDataStructures.CombinationSkill combinationSkill = new UserDataStructures.CombinationSkill();
			combinationSkill.m_CombinationSkill = SingletonMonoBehaviour<ParameterManager>.Instance.GetCombinationSkill( combination_skill_id );
			combinationSkillList.Add( combinationSkill );
		}

		ParameterStructures.Unit aUnit = new ParameterStructures.Unit();
		// キャラ情報取得
		List<UserDataStructures.Character> characterList = GetCharacterList( true );
		// The user's m_iSelectedUnitID is used as the row index into the UNIT table, and column 0
		// of that row is the unit ID. The character list was cleared just above, which also
		// detached accessories.
		int iUnitId = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.UNIT, 0, user.m_iSelectedUnitID );

		aUnit.InitializeFromUnitID( iUnitId );

		// Six slots: slot 0 is the unit's leader, and slots 1 to 5 read support_chara_ID[0] to
		// [4]. An ID of 0 or less leaves the slot empty.
		for( int i = 0; i < 6; i++ )
		{
			UserDataStructures.Character character = new UserDataStructures.Character();

			if( i == 0 )
			{
				if( aUnit.leader_chara_ID <= 0 ) continue;
				// リーダーID参照
				character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( aUnit.leader_chara_ID );
			}
			else
			{
				if( aUnit.support_chara_ID[i - 1] <= 0 ) continue;
				// サポーターID参照
				character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( aUnit.support_chara_ID[i - 1] );
			}

			// The result is not checked. A repeated ID is refused with ERROR_SAME and a slot
			// beyond the possession cap with ERROR_LIMIT, so the list can end up with fewer than
			// six characters.
			AddCharacter( character );
		}

		// 海賊商店
		UserDataStructures.Shop shop = GetShop();

		// コイン
		List<UserDataStructures.Shop.Coin.Article> coinList = shop.m_Coin.m_aArticleList;
		// Clearing before adding keeps a repeated Initialize from doubling the catalogue; six
		// fixed coin packs follow as count and price pairs.
		coinList.Clear();

		UserDataStructures.Shop.Coin.Article coin1;
		coin1		= new UserDataStructures.Shop.Coin.Article();
		coin1.m_iNumber= 5;
		coin1.m_iPrice = 100;
		coinList.Add( coin1 );

		UserDataStructures.Shop.Coin.Article coin2;
		coin2		= new UserDataStructures.Shop.Coin.Article();
		coin2.m_iNumber= 11;
		coin2.m_iPrice = 200;
		coinList.Add( coin2 );

		UserDataStructures.Shop.Coin.Article coin3;
		coin3		= new UserDataStructures.Shop.Coin.Article();
		coin3.m_iNumber= 35;
		coin3.m_iPrice = 300;
		coinList.Add( coin3 );

		UserDataStructures.Shop.Coin.Article coin4;
		coin4		= new UserDataStructures.Shop.Coin.Article();
		coin4.m_iNumber= 110;
		coin4.m_iPrice = 1000;
		coinList.Add( coin4 );

		UserDataStructures.Shop.Coin.Article coin5;
		coin5		= new UserDataStructures.Shop.Coin.Article();
		coin5.m_iNumber= 330;
		coin5.m_iPrice = 3000;
		coinList.Add( coin5 );

		UserDataStructures.Shop.Coin.Article coin6;
		coin6		= new UserDataStructures.Shop.Coin.Article();
		coin6.m_iNumber= 550;
		coin6.m_iPrice = 5000;
		coinList.Add( coin6 );

		// アイテム
		List<UserDataStructures.Shop.Item.Article> itemList = shop.m_Item.m_aArticleList;
		itemList.Clear();

		// Five item articles with shop item IDs 1000 to 1004.
		for( int i = 0; i < 5; i++ )
		{
			UserDataStructures.Shop.Item.Article item;
			item = new UserDataStructures.Shop.Item.Article();
			item.m_iShopItemID = 1000 + i;
			itemList.Add( item );
		}

		// チーム構成初期化
		for( int i = 0; i < m_aTeam.Length; i++ )
		{
			// The names come from dialog messages 30 to 34, indexed by i, so this loop relies on
			// Constant.TEAM_MAX being at most five.
			string[] TeamName = new string[]{
				UIManager.GetDialogMessage( 30 ),
				UIManager.GetDialogMessage( 31 ),
				UIManager.GetDialogMessage( 32 ),
				UIManager.GetDialogMessage( 33 ),
				UIManager.GetDialogMessage( 34 ) };

			m_aTeam[i] = new UserDataStructures.Team();
			m_aTeam[i].m_strName = TeamName[i];
			// Unique IDs start at 1, giving slot i the ID i + 1; GetTeam searches by this value.
			m_aTeam[i].m_lUniqueID = i + 1;

			// Only the first team is given members; the others stay empty.
			if( i != 0 ) continue;

			// Copies the same six unit slots used to build the character list, including IDs of 0
			// or less for empty slots.
			for( int j = 0; j < 6; j++ )
			{
				if( j == 0 )
				{
					// リーダー
					m_aTeam[i].m_iLeaderCharacterID = aUnit.leader_chara_ID;
				}
				else
				{
					// サポーター
					m_aTeam[i].m_aiSupportCharacterID[j - 1] = aUnit.support_chara_ID[j - 1];
				}
			}

			// キャラクタID-TeamID ペアリング
			UserDataStructures.Character leader = GetCharacter( m_aTeam[i].m_iLeaderCharacterID );
			// Each member character records the team's unique ID in m_alTeamID. IDs with no held
			// character, such as empty slots, are skipped because GetCharacter returns null for
			// them.
			if( leader != null )	{ leader.m_alTeamID.Add( m_aTeam[i].m_lUniqueID ); }

			for( int j = 0; j < m_aTeam[i].m_aiSupportCharacterID.Length; j++ )
			{
				UserDataStructures.Character support = GetCharacter( m_aTeam[i].m_aiSupportCharacterID[j] );
				if( support != null )	{ support.m_alTeamID.Add( m_aTeam[i].m_lUniqueID ); }
			}
		}

		// バトルアイテムを初期化
		for( int id = 150; id <= 153; id++ )
		{
			// Item IDs 150 to 153 that exist in the item list are set to a count of 1; this needs
			// InitializeItem to have run earlier in this method.
			UserDataStructures.Item item = UserDataManager.GetItem( (Constant.eItemID)id );

			if( item != null )
			{
				item.m_iNumber = 1;
			}
		}

		// ニュースデータ生成
		List<UserDataStructures.News> newsList = GetNewsList( true );

		// Three sample news entries follow, one for each Constant.eNewsType used here;
		// GetNewsList(true) emptied the list first.
		UserDataStructures.News text = new UserDataStructures.News();
		text.m_eNewsType	= Constant.eNewsType.TEXT;
		text.m_strBody		= "テキストのみ";
		newsList.Add( text );

		UserDataStructures.News text_picture = new UserDataStructures.News();
		text_picture.m_eNewsType			= Constant.eNewsType.TEXT_PICTURE;
		text_picture.m_strBody				= "テキストと画像";
		text_picture.m_astrBanner_URL.Add( "http://203.0.113.10:13200/resource/Android/Banners/select_banner_0001.png" );
		newsList.Add( text_picture );

		UserDataStructures.News picture = new UserDataStructures.News();
		picture.m_eNewsType	= Constant.eNewsType.PICTURE;
		picture.m_strBody	= "画像";
		picture.m_astrBanner_URL.Add( "http://203.0.113.10:13200/resource/Android/Banners/select_banner_0001.png" );
		newsList.Add( picture );

		// Initialize has no other return path, so it always returns true.
		return true;
	}

	/// <summary>
	/// ワールドマップ初期化.
	/// </summary>
	public void InitializeWorldMap()
	{
		// データをクリア
		List<UserDataStructures.WorldMap> list = GetWorldMapList( true );

		// ワールドマップインデックスからワールドマップ情報括り
		int infom_stage_col_row = SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( ParameterManager.eTable.WORLDMAP );
		// Column 0 of row j is the world map ID. Rows for which GetWorldMap returns null are
		// skipped, so the list can be shorter than the table.
		for( int j = 0; j < infom_stage_col_row; ++j )
		{
			int ckeck_type = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.WORLDMAP, 0, j );
			UserDataStructures.WorldMap worldMap = new UserDataStructures.WorldMap();
			worldMap.m_WorldMap = SingletonMonoBehaviour<ParameterManager>.Instance.GetWorldMap( ckeck_type );

			if( worldMap.m_WorldMap == null )
			{
				continue;
			}

			list.Add( worldMap );
		}

		// ユーザーが保持している状態を更新
		UserDataStructures.User user = GetUser();
		// The user starts on world map ID 1; if no loaded entry has that ID, m_WorldMap becomes
		// null.
		user.m_WorldMap						= UserDataManager.GetWorldMapFromWorldMapID( 1 );
	}

	/// <summary>
	/// エリア初期化.
	/// </summary>
	public void InitializeArea()
	{
		// データをクリア
		List<UserDataStructures.Area> list = GetAreaList( true );

		// エリアインデックスからエリア括り
		int infom_stage_col_row = SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( ParameterManager.eTable.AREA );
		// Row 0 is the heading row, not an area.
		for( int j = 1; j < infom_stage_col_row; ++j )
		{
			// Column 0 is the area ID passed to GetArea; rows for which it returns null are
			// skipped.
			int ckeck_type = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.AREA, 0, j );
			UserDataStructures.Area area = new UserDataStructures.Area();
			area.m_Area = SingletonMonoBehaviour<ParameterManager>.Instance.GetArea( ckeck_type );

			if( area.m_Area == null )
			{
				continue;
			}

			list.Add( area );
		}

		// ユーザーが保持している状態を更新
		UserDataStructures.User user = GetUser();
		// The user starts in area ID 1, or null if no loaded area has that ID.
		user.m_Area							= UserDataManager.GetAreaFromAreaID( 1 );
	}

	/// <summary>
	/// ステージ初期化.
	/// </summary>
	public void InitializeStage()
	{
		// データをクリア
		List<UserDataStructures.Stage> list = GetStageList( true );

		// ステージインデックスからステージ情報括り
		int infom_stage_col_row = SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( ParameterManager.eTable.STAGE );
		for( int j = 0; j < infom_stage_col_row; ++j )
		{
			// Only the stage whose ID is 1 is set to OPEN below; every other stage keeps the state
			// a new Stage starts with.
			int ckeck_type = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.STAGE, 0, j );
			UserDataStructures.Stage stage = new UserDataStructures.Stage();
			stage.m_Stage = SingletonMonoBehaviour<ParameterManager>.Instance.GetStage( ckeck_type );

			if( stage.m_Stage == null )
			{
				continue;
			}

			// 最初は開放
			if( ckeck_type == 1 ) { stage.m_eState = Constant.eStageState.OPEN; }

			list.Add( stage );
		}

		// ユーザーが保持している状態を更新
		UserDataStructures.User user = GetUser();
		// The user starts at stage ID 1, or null if that stage was not loaded.
		user.m_Stage							= UserDataManager.GetStageFromStageID( 1 );
	}

	/// <summary>
	/// アイテム初期化.
	/// </summary>
	public void InitializeItem()
	{
		// データをクリア
		List<UserDataStructures.Item> list = GetItemList( true );

		// アイテムインデックスからアイテム情報括り
		int infom_item_col_row = SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( ParameterManager.eTable.ITEM );
		for( int j = 0; j < infom_item_col_row; ++j )
		{
			int ckeck_type = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.ITEM, 0, j );
			UserDataStructures.Item item = new UserDataStructures.Item();
			// Column 0 is cast to Constant.eItemID before the lookup, so a table ID with no
			// matching enum name is still passed through as a number.
			item.m_Item = SingletonMonoBehaviour<ParameterManager>.Instance.GetItem( (Constant.eItemID)ckeck_type );
			
			if( item.m_Item == null )
			{
				continue;
			}

			list.Add( item );
		}
	}

	/// <summary>
	/// ミッション初期化.
	/// </summary>
	public void InitializeMission()
	{
		// データをクリア
		List<UserDataStructures.Mission> list = GetMissionList( true );

		
		// ミッションインデックスからミッション情報括り
		int infom_mission_col_row = SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( ParameterManager.eTable.MISSION );
		for( int j = 0; j < infom_mission_col_row; ++j )
		{
			int ckeck_type = SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( ParameterManager.eTable.MISSION, 0, j );
			UserDataStructures.Mission mission = new UserDataStructures.Mission();
			// Missions are added in table order, which is the order UpdateMission and the Check
			// methods walk them.
			mission.m_Mission = SingletonMonoBehaviour<ParameterManager>.Instance.GetMission( ckeck_type );
			
			if( mission.m_Mission == null )
			{
				continue;
			}

			list.Add( mission );
		}
	}

	/// <summary>
	/// フレーム毎の更新.
	/// </summary>
	private void Update()
	{
		// 時間を更新
		UserDataStructures.Etc etc = UserDataManager.GetEtc();

		// 更新処理
		long lDifTime = etc.UpdateTime();

		// ミッション出現チェック
		UpdateMission();

		// Stamina is regained only while this component updates, by way of the elapsed amount
		// returned by UpdateTime above.
		UserDataStructures.User user = UserDataManager.GetUser();

		// ***** スタミナ回復計算 ***** //
		// => アプリが実行中の時のみ行われる！！！ <=

		if( user.m_iStamina < user.m_iStaminaMax )
		{
			// The elapsed amount is subtracted from the remaining recovery time only while stamina
			// is below its maximum.
			user.m_lStaminaRecoveryTime -= lDifTime;
			
			if( user.m_lStaminaRecoveryTime <= 0 )
			{
				// At most one point is gained per frame, and the timer restarts at the full
				// m_Management.m_lStaminaRecoveryTime, dropping any overshoot. With 100 left and a
				// difference of 150, stamina rises by 1 and the timer is reset to the full value,
				// not the full value minus 50.
				user.m_iStamina++;
				user.m_lStaminaRecoveryTime = m_Management.m_lStaminaRecoveryTime;
			}
		}
	}
	/// <summary>
	/// 初回説明時表示.
	/// </summary>
	public void SaveFirstDialogData( UserDataStructures.Save.eFirst first )
	{
		UserDataStructures.Save save = GetSave();

		// The key is the prefix followed by the enum's integer: index 2 writes "m_bFirstDialog2"
		// with 1 for true or 0 for false. Only this one flag is written.
		PlayerPrefs.SetInt( PREFERENCE_KEY_FIRST_DIALOG + ( (int)first ), save.m_abFirst[(int)first] ? 1 : 0 );
	}
	/// <summary>
	/// 初回説明時表示.
	/// </summary>
	public void LoadFirstDialogData()
	{
		UserDataStructures.Save save = GetSave();

		for( int i = 0; i < save.m_abFirst.Length; i++ )
		{
			// Reads every index of m_abFirst with a default of 0, so a flag that was never saved
			// loads as false.
			save.m_abFirst[i] = ( PlayerPrefs.GetInt( PREFERENCE_KEY_FIRST_DIALOG + i, 0 ) == 1 ) ? true : false;
		}
	}

	/// <summary>
	/// オプションデータを保存.
	/// </summary>
	public void SaveOptionData()
	{
		UserDataStructures.Option option = GetOption();

		// Volumes are stored as floats, the push flag as 1 or 0, and the sort orders as enum
		// integers.
		PlayerPrefs.SetFloat( PREFERENCE_KEY_BGM_VOLUME, option.m_fBGMVolume );
		PlayerPrefs.SetFloat( PREFERENCE_KEY_SE_VOLUME, option.m_fSEVolume );

		PlayerPrefs.SetInt( PREFERENCE_KEY_PUSH, option.m_bPush ? 1 : 0 );
		PlayerPrefs.SetInt( PREFERENCE_KEY_BUTTON_TIMING, option.m_iButtonTiming );
		PlayerPrefs.SetInt( PREFERENCE_KEY_CHARACTER_SORT_1, (int)option.m_eCharacterSort1 );
		PlayerPrefs.SetInt( PREFERENCE_KEY_CHARACTER_SORT_2, (int)option.m_eCharacterSort2 );
	}

	/// <summary>
	/// オプションデータを読み出し.
	/// </summary>
	public void LoadOptionData()
	{
		UserDataStructures.Option option = GetOption();

		// Defaults for keys never saved: VOLUME_DEFAULT for both volumes, push on, button timing
		// 0, a first sort value of 1 and a second of 0.
		option.m_fBGMVolume		= PlayerPrefs.GetFloat( PREFERENCE_KEY_BGM_VOLUME, UserDataStructures.Option.VOLUME_DEFAULT );
		option.m_fSEVolume		= PlayerPrefs.GetFloat( PREFERENCE_KEY_SE_VOLUME, UserDataStructures.Option.VOLUME_DEFAULT );

		option.m_bPush			= ( PlayerPrefs.GetInt( PREFERENCE_KEY_PUSH ,1 ) == 1 ) ? true : false;
		option.m_iButtonTiming	= PlayerPrefs.GetInt( PREFERENCE_KEY_BUTTON_TIMING, 0 );
		option.m_eCharacterSort1 = (Constant.eCharacterSort)PlayerPrefs.GetInt( PREFERENCE_KEY_CHARACTER_SORT_1, 1 );
		option.m_eCharacterSort2 = (Constant.eCharacterSort)PlayerPrefs.GetInt( PREFERENCE_KEY_CHARACTER_SORT_2, 0 );
	}

	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pauseStatus">Pause status.</param>
	private void OnApplicationPause( bool pauseStatus )
	{
		// Forwards every pause and resume to the Etc record first.
		UserDataManager.GetEtc().OnApplicationPause( pauseStatus );

        if ( !pauseStatus )
        {
            // 広告SDK
            NetworkElement_master_applisdk network = SingletonMonoBehaviour<NetworkManager>.Instance.gameObject.AddComponent<NetworkElement_master_applisdk>();
            // On resume only, when pauseStatus is false, a new request component is added to the
            // NetworkManager's GameObject and sent, so each resume adds another component.
            SingletonMonoBehaviour<NetworkManager>.Instance.Request( network );
        }
	}
}
