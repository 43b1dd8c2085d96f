/*
 * Copies parsed server JSON into the game's user-data records, either into lists the caller passes
 * in or into the shared UserDataManager store. It reads two shapes of input: dictionaries keyed by
 * id strings and lists walked by index. Most dictionary readers parse each key as a number and
 * skip keys that do not parse. The character and accessory loaders rebuild the store and then link
 * records to each other, so whichever of the two runs second completes the links. The open-state
 * readers first mark every known record closed, then reopen only the ids the server lists.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zip;

public class NetworkUtility
{
	/// <summary>
	/// Fills one character's stats from its JSON entry, and "hp" sets both the base and the current
	/// hit points. The branch reads m_Character.leader, so m_Character must be set before the call.
	/// Leaders take "attack" and "exp". Other characters take the skill ratios and "skill_exp", so
	/// SetExperience is fed a different counter depending on the role.
	/// </summary>
	public static void			ReadCharacter( JsonDic dic, UserDataStructures.Character character )
	{
		// If either argument is null, nothing is written.
		if( dic == null || character == null ) {
			return;
		}

		character.m_iHitPointBase.Value			= dic.GetInt("hp");
		character.m_iHitPoint.Value				= dic.GetInt("hp");

		character.m_iUseCount					= dic.GetInt("use_count");

		if( character.m_Character.leader ) {
			character.m_iAttackBase.Value		= dic.GetInt("attack");
			character.m_iAttack.Value			= dic.GetInt("attack");

			character.SetExperience( dic.GetInt("exp") );
		} else {
			character.m_iSkillAttackRatio		= dic.GetInt("skill_attack");
			character.m_iSkillRecoverRatio		= dic.GetInt("skill_recover");

			character.SetExperience( dic.GetInt("skill_exp") );
		}
	}


	/// <summary>
	/// Rebuilds the stored characters from a dictionary keyed by character id string, so key "12"
	/// becomes character 12 from ParameterManager. It then attaches accessories and team membership
	/// from the store. For those links to appear, accessories and teams must already be loaded.
	/// </summary>
	public static void			ReadCharacterList( JsonDic list )
	{
		if( list == null ) {
			return;
		}

		// キャラクター削除
		UserDataManager.GetCharacterList( true );

		// 読み込み
		System.Collections.ICollection	list_keys = list.GetKeys();

		// At this point the store has already been emptied, so a missing key set leaves no
		// characters and skips both linking passes.
		if( list_keys == null ) {
			return;
		}

		foreach( string chara_id_value in list_keys )
		{
			JsonDic dic = list.GetJsonDic(chara_id_value);

			int chara_id = 0;

			// A key that is not numeric is skipped, even though its entry was fetched.
			if( int.TryParse(chara_id_value,out chara_id) == false ) {
				continue;
			}

			UserDataStructures.Character	character = new UserDataStructures.Character();

			// 詳しい情報は後でセットする
			character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(chara_id);

			// キャラクター追加
			UserDataManager.AddCharacter( character );

			// If in_date does not parse, TryParse leaves m_dtDateTime at the default DateTime.
			System.DateTime.TryParse(dic.GetString( "in_date", true ), out character.m_dtDateTime);

			// This runs after AddCharacter, so the stored object gets the stats. m_Character was
			// set just above, so ReadCharacter's leader check works.
			ReadCharacter( dic, character );
		}


		// アクセサリーの所属キャラクターを設定する
		var	accessory_list = UserDataManager.GetAccessoryList(false);

		// Each accessory lists the ids of the characters wearing it. Every id found in the store
		// is given that accessory, and ids that are not found are skipped.
		foreach( UserDataStructures.Accessory accessory in accessory_list )
		{
			for( var i=0; i<accessory.m_aiCharacterIDList.Count; i++ )
			{
				UserDataStructures.Character character = UserDataManager.GetCharacter( accessory.m_aiCharacterIDList[i] );

				if( character == null ) {
					continue;
				}

				character.SetAccessory( accessory );
			}
		}

		// チームのキャラクターをセット
		var	team_list = UserDataManager.GetTeamList();

		// Adds the team's unique id to its leader and to each support character. An id of zero or
		// less counts as an empty slot, and ids not in the store are skipped.
		foreach( UserDataStructures.Team team in team_list )
		{
			if( team.m_iLeaderCharacterID > 0 ) {
				UserDataStructures.Character character = UserDataManager.GetCharacter( team.m_iLeaderCharacterID );

				if( character != null ) {
					character.m_alTeamID.Add( team.m_lUniqueID );
				}
			}

			foreach( var char_id in team.m_aiSupportCharacterID ) {
				if( char_id > 0 ) {
					UserDataStructures.Character character = UserDataManager.GetCharacter( char_id );
	
					if( character != null ) {
						character.m_alTeamID.Add( team.m_lUniqueID );
					}
				}
			}

		}

	}




	/// <summary>
	/// Appends one record per present entry without clearing the target list. Each character gets
	/// only its master data from ParameterManager and no stats.
	/// </summary>
	public static void			ReadGetCharacterList( JsonList list, List<UserDataStructures.Present.GetCharacterInfo> getCharacterList )
	{
		if( list == null || getCharacterList == null ) {
			return;
		}

		for( int i=0; i<list.GetCount(); i++ )
		{
			JsonDic dic = list.GetJsonDic(i);

			UserDataStructures.Present.GetCharacterInfo	get_character_info = new UserDataStructures.Present.GetCharacterInfo();
			UserDataStructures.Character				character = new UserDataStructures.Character();

			// 詳しい情報は後でセットする
			character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( dic.GetInt("chara_id") );

			get_character_info.m_Character			= character;
			get_character_info.m_lPresentID			= dic.GetLong( "present_id" );

			getCharacterList.Add( get_character_info );
		}
	}


	/// <summary>
	/// Appends accessory id and present id pairs as received, with no lookup in the store and no
	/// clearing of the list.
	/// </summary>
	public static void			ReadGetAccessoryList( JsonList list, List<UserDataStructures.Present.GetAccessoryInfo> getAccessoryList )
	{
		if( list == null || getAccessoryList == null ) {
			return;
		}

		for( int i=0; i<list.GetCount(); i++ )
		{
			JsonDic dic = list.GetJsonDic(i);

			UserDataStructures.Present.GetAccessoryInfo get_accessory_info	= new UserDataStructures.Present.GetAccessoryInfo();

			get_accessory_info.m_iAccessoryID			= dic.GetInt( "accessory_id" );
			get_accessory_info.m_lPresentID				= dic.GetLong( "present_id" );

			getAccessoryList.Add( get_accessory_info );
		}
	}


	/// <summary>
	/// Rebuilds the stored accessories from a dictionary keyed by accessory id and sets each one's
	/// experience from "exp". It then walks the stored characters and records each wearer's charaID
	/// on its accessory. This is the reverse of the link ReadCharacterList makes.
	/// </summary>
	public static void			ReadAccessoryList( JsonDic list )
	{
		if( list == null ) {
			return;
		}

		// アクセサリー削除
		UserDataManager.GetAccessoryList( true );

		System.Collections.ICollection	list_keys = list.GetKeys();

		if( list_keys == null ) {
			return;
		}

		foreach( string accessory_id_value in list_keys )
		{
			JsonDic dic = list.GetJsonDic(accessory_id_value);

			int		accessory_id = 0;

			if( int.TryParse(accessory_id_value,out accessory_id) == false ) {
				continue;
			}

			
			UserDataStructures.Accessory	accessory = new UserDataStructures.Accessory();

			accessory.m_Accessory					= SingletonMonoBehaviour<ParameterManager>.Instance.GetAccessory(accessory_id);
			// The accessory is added to the store before its experience is set, so the stored
			// object is the one updated.
			UserDataManager.AddAccessory( accessory );

			accessory.SetExperience( dic.GetInt("exp") );
		}



		// キャラクターの装備アクセサリーを設定する
		var character_list = UserDataManager.GetCharacterList( false );

		// Characters with no accessory are skipped. Each other character adds its charaID to its
		// accessory's wearer list.
		foreach( UserDataStructures.Character character in character_list )
		{
			UserDataStructures.Accessory	accessory = character.GetAccessory();

			if( accessory == null ) {
				continue;
			}

			accessory.m_aiCharacterIDList.Add( character.m_Character.charaID );
		}
	}


	/// <summary>
	/// Applies equipment changes to characters already in the store without rebuilding anything.
	/// Ids that do not parse and characters that are not found are skipped.
	/// </summary>
	public static void			ReadCharacterAccessoryList( JsonDic list )
	{
		if( list == null ) {
			return;
		}


		System.Collections.ICollection	list_keys = list.GetKeys();

		if( list_keys == null ) {
			return;
		}

		foreach( string chara_id_value in list_keys )
		{
			JsonDic dic = list.GetJsonDic(chara_id_value);

			int			chara_id = 0;

			if( int.TryParse(chara_id_value,out chara_id) == false ) {
				continue;
			}

			UserDataStructures.Character	character = UserDataManager.GetCharacter( chara_id );

			if( character == null ) {
				continue;
			}

			// 以前の装備を削除する
			character.RemoveAccessory();


			// The old accessory is removed before this lookup. An accessory_id that is missing or
			// unknown therefore leaves the character with nothing equipped.
			int		accessory_id = dic.GetInt("accessory_id");

			UserDataStructures.Accessory	accessory = UserDataManager.GetAccessory( accessory_id );

			if( accessory == null ) {
				continue;
			}

			// アクセサリーを装備する
			character.SetAccessory( accessory );
			// Adds the character to the accessory's wearer list, the same link ReadAccessoryList
			// builds.
			accessory.m_aiCharacterIDList.Add( character.m_Character.charaID );
		}
	}


	/// <summary>
	/// Sets the held count of each item keyed by item id, which is cast to Constant.eItemID. Items
	/// with no key keep their previous counts.
	/// </summary>
	public static void			ReadItemList( JsonDic list )
	{
		if( list == null ) {
			return;
		}

		System.Collections.ICollection	list_keys = list.GetKeys();

		if( list_keys == null ) {
			return;
		}

		foreach( string item_id_value in list_keys )
		{
			JsonDic dic = list.GetJsonDic(item_id_value);

			int item_id = 0;

			if( int.TryParse(item_id_value,out item_id) == false ) {
				continue;
			}

			UserDataStructures.Item		item = UserDataManager.GetItem( (Constant.eItemID)item_id );

			item.m_iNumber				= dic.GetInt("item_num");
		}
	}

	/// <summary>
	/// Appends one friend per key, with the key parsed as a long into m_lUniqueID. Keys that do not
	/// parse are skipped. A "status" field in the entry overrides the state argument.
	/// </summary>
	public static void			ReadFriendList( JsonDic list, List<UserDataStructures.Friend> friendList, Constant.eFriendState state = Constant.eFriendState.NONE )
	{
		if( list == null ) {
			return;
		}

		System.Collections.ICollection	list_keys = list.GetKeys();

		if( list_keys == null ) {
			return;
		}

		foreach( string friend_id_value in list_keys )
		{
			JsonDic dic = list.GetJsonDic(friend_id_value);

			UserDataStructures.Friend	friend = new UserDataStructures.Friend();

			if( long.TryParse(friend_id_value, out friend.m_lUniqueID ) == false ) {
				continue;
			}

			friend.m_strName		= dic.GetString( "nickname", true );
			friend.m_iRank			= dic.GetInt( "rank" );

			if( dic.IsExist( "status" ) ) {
				// A status of 1 means a registered friend. Any other present value means none.
				friend.m_eFriendState	= dic.GetInt( "status" ) == 1 ? Constant.eFriendState.REGIST : Constant.eFriendState.NONE;
			}
			else {
				// With no status field, the caller's state is used, so one reader can fill lists
				// of different kinds.
				friend.m_eFriendState   = state;
			}

			// The nested "chara" dictionary describes the friend's leader character and supplies
			// the stats shown for it.
			JsonDic chara = dic.GetJsonDic( "chara" );
			friend.m_Character		= SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( chara.GetInt("chara_id") );
			friend.m_iLevel			= chara.GetInt( "level" );
			friend.m_iAttack		= chara.GetInt( "attack" );
			friend.m_iHitPoint		= chara.GetInt( "hp" );
			friend.m_iAccessoryID	= chara.GetInt( "accessory_id" );
			friend.m_iAccessoryLevel= chara.GetInt( "accessory_level" );

			friendList.Add( friend );
		}
	}



	/// <summary>
	/// Marks every known world map closed, then opens each one whose WorldID matches a "world_id"
	/// entry. The search stops at the first match, and ids that match nothing are ignored.
	/// </summary>
	public static void			ReadWorldMapList( JsonList list, List<UserDataStructures.WorldMap> worldmapList )
	{
		// A null list returns before the closing pass, so earlier states are kept. An empty list
		// instead leaves every map closed.
		if( list == null ) {
			return;
		}

		// 一応すべて閉じておく
		foreach( UserDataStructures.WorldMap worldmap in worldmapList )
		{
			worldmap.m_eState = Constant.eWorldMapState.CLOSE;
		}


		for( int i=0; i<list.GetCount(); i++ )
		{
			JsonDic dic = list.GetJsonDic(i);

			int	world_id = dic.GetInt( "world_id" );

			foreach( UserDataStructures.WorldMap worldmap in worldmapList )
			{
				if( worldmap.m_WorldMap.WorldID != world_id ) {
					continue;
				}

				worldmap.m_eState = Constant.eWorldMapState.OPEN;
				break;
			}
		}
	}

	/// <summary>
	/// Works the same way as ReadWorldMapList, but for areas matched on AreaID.
	/// </summary>
	public static void			ReadAreaList( JsonList list, List<UserDataStructures.Area> areaList )
	{
		if( list == null ) {
			return;
		}

		// 一応すべて閉じておく
		foreach( UserDataStructures.Area area in areaList )
		{
			area.m_eState = Constant.eAreaState.CLOSE;
		}


		for( int i=0; i<list.GetCount(); i++ )
		{
			JsonDic dic = list.GetJsonDic(i);

			int	area_id = dic.GetInt( "area_id" );

			foreach( UserDataStructures.Area area in areaList )
			{
				if( area.m_Area.AreaID != area_id ) {
					continue;
				}

				area.m_eState		= Constant.eAreaState.OPEN;

				break;
			}
		}
	}



	/// <summary>
	/// Works the same way for stages matched on StageID. A null list keeps the current states.
	/// </summary>
	public static void			ReadOpenStageList( JsonList list, List<UserDataStructures.Stage> stageList )
	{
		if( list == null ) {
			return;
		}

		// Every stage starts closed, so any stage the server does not list stays closed.
		foreach( UserDataStructures.Stage stage in stageList )
		{
			stage.m_eState		= Constant.eStageState.CLOSE;
		}


		for( int i=0; i<list.GetCount(); i++ )
		{
			JsonDic dic = list.GetJsonDic(i);

			int	stage_id		= dic.GetInt( "stage_id" );

			foreach( UserDataStructures.Stage stage in stageList )
			{
				if( stage.m_Stage.StageID != stage_id ) {
					continue;
				}

				stage.m_eState		= Constant.eStageState.OPEN;

				break;
			}
		}
	}



	/// <summary>
	/// Adds one group per table-id key to the guerrilla stage. Each cell inside a group adds its
	/// op_date and ed_date to two parallel lists, so index k in the start list and index k in the
	/// end list belong to the same cell.
	/// </summary>
	public static void ReadGroupIDList( JsonDic list, UserDataStructures.StageGuerrilla stage )
	{
		if( list == null ) {
			return;
		}

		System.Collections.ICollection	list_keys = list.GetKeys();

		if( list_keys == null ) {
			return;
		}

		foreach( string table_id_value in list_keys )
		{
			UserDataStructures.StageGuerrilla.Group	group = new UserDataStructures.StageGuerrilla.Group();

			// If the key does not parse, TryParse sets m_iID to 0. The empty group is still added
			// below.
			if( long.TryParse(table_id_value, out group.m_iID ) ) {

				JsonDic dic					= list.GetJsonDic(table_id_value);

				// A null entry returns from the whole method, so the current group and all
				// remaining keys are not added.
				if( dic == null ) {
					return;
				}

				System.Collections.ICollection	cell_id_list = dic.GetKeys();

				if( cell_id_list == null ) {
					return;
				}

				foreach( string cell_id_value in cell_id_list )
				{
					JsonDic cell_id_dic		= dic.GetJsonDic( cell_id_value );

					if( cell_id_dic == null ) {
						return;
					}
				
					DateTime	op_date		= new DateTime();
					DateTime	ed_date		= new DateTime();

					// If a date does not parse, the default DateTime is stored in that slot, which
					// keeps the two lists the same length.
					DateTime.TryParse(cell_id_dic.GetString( "op_date", true ), out op_date);
					DateTime.TryParse(cell_id_dic.GetString( "ed_date", true ), out ed_date);

					group.m_adtStartList.Add( op_date );
					group.m_adtEndList.Add( ed_date );
				}
			}

			stage.m_aGroup.Add( group );
		}
	}




	/// <summary>
	/// Appends ranking rows in list order. The position comes from "ranking", and the nested
	/// "chara" gives the leader's character and level.
	/// </summary>
	public static void			ReadRankingList( JsonList list, List<UserDataStructures.DanceHall.Ranking> rankingList )
	{
		if( list == null ) {
			return;
		}

		for( int i=0; i<list.GetCount(); i++ )
		{
			JsonDic dic = list.GetJsonDic(i);

			UserDataStructures.DanceHall.Ranking 	ranking = new UserDataStructures.DanceHall.Ranking();

			ranking.m_lUniqueID		= dic.GetLong("public_id");
			ranking.m_strName		= dic.GetString( "nickname", true );
			ranking.m_iRank			= dic.GetInt("rank");
			ranking.m_iRate			= dic.GetInt("rate");
			ranking.m_iOrder		= dic.GetInt("ranking");

			// リーダー
			JsonDic chara			= dic.GetJsonDic( "chara" );

			ranking.m_Character		= SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( chara.GetInt("chara_id"));
			ranking.m_iLevel		= chara.GetInt("level");

			rankingList.Add( ranking );
		}
	}


	/// <summary>
	/// Appends reward bands. Each band covers the ranks from start_rank to end_rank, and its keys
	/// are not parsed.
	/// </summary>
	public static void			ReadRankingPayList( JsonDic list, List<UserDataStructures.DanceHall.RankingPay> rankingpayList )
	{
		if( list == null ) {
			return;
		}

		System.Collections.ICollection	list_keys = list.GetKeys();

		if( list_keys == null ) {
			return;
		}

		foreach( string rankingpay_id_value in list_keys )
		{
			JsonDic dic = list.GetJsonDic(rankingpay_id_value);

			UserDataStructures.DanceHall.RankingPay	rankingpay = new UserDataStructures.DanceHall.RankingPay();

			rankingpay.m_iMinRank					= dic.GetInt("start_rank");
			rankingpay.m_iMaxRank					= dic.GetInt("end_rank");

			// There are up to three reward slots, read from item_type_1..3 with amounts from
			// num_1..3. A type of 0 or less is skipped. For example, item_type_2 = 5 with num_2 =
			// 100 adds item 5 ×100.
			for( int i=0; i<3; i++ )
			{
				int		item_type = dic.GetInt( "item_type_" + (i+1).ToString() );
	
				if( item_type > 0 ) {
					UserDataStructures.DanceHall.RankingPayItem	pay_item = new UserDataStructures.DanceHall.RankingPayItem();

					pay_item.m_eItemID			= (Constant.eItemID)item_type;
					pay_item.m_iItemNumber		= dic.GetInt( "num_" + (i+1).ToString() );

					rankingpay.m_aPayItem.Add( pay_item );
				}
			}

			rankingpayList.Add( rankingpay );
		}
	}



	/// <summary>
	/// Passes the dictionary to ParameterManager.Renewal for the given table and then reads the
	/// table back row by row. Each row adds one BGM to the list, which is not cleared first.
	/// </summary>
	public static void			ReadDanceHallParameterList( JsonDic list, List<UserDataStructures.DanceHall.BGM> bgmList, ParameterManager.eTable table )
	{
		SingletonMonoBehaviour<ParameterManager>.Instance.Renewal( table, list );

		// ダンスホール
		int		row_number = SingletonMonoBehaviour<ParameterManager>.Instance.GetRowNumber( table );

		for( int i=0; i<row_number; i++ )
		{
			// Column 0 of row i holds the hall id. InitializeFromHallID uses it, together with the
			// table, to fill the hall data.
			int		hall_id				= SingletonMonoBehaviour<ParameterManager>.Instance.GetInteger( table, 0, i ); 
			UserDataStructures.DanceHall.BGM	bgm = new UserDataStructures.DanceHall.BGM();

			bgm.m_DanceHall				= new ParameterStructures.DanceHall();
			bgm.m_DanceHall.InitializeFromHallID( hall_id, table );

			// データをロード
			bgm.Load();

			bgmList.Add( bgm );
		}
	}



	/// <summary>
	/// Appends one step per key, with the key parsed as a long. It reads the minimum rate, the
	/// title text id, and float multipliers for dance points, enemy HP and enemy attack.
	/// </summary>
	public static void			ReadStepList( JsonDic list, List<UserDataStructures.DanceHall.Step> stepList )
	{
		if( list == null ) {
			return;
		}

		System.Collections.ICollection	list_keys = list.GetKeys();

		if( list_keys == null ) {
			return;
		}

		foreach( string rank_id_value in list_keys )
		{
			JsonDic dic = list.GetJsonDic(rank_id_value);

			UserDataStructures.DanceHall.Step	rank = new UserDataStructures.DanceHall.Step();

			if( long.TryParse(rank_id_value, out rank.m_lUniqueID ) == false ) {
				continue;
			}

			rank.m_iRateMin			= dic.GetInt( "rate_min" );
			rank.m_iTextID			= dic.GetInt( "title_text_id" );

			rank.m_fDancePointRate	= dic.GetFloat( "dp" );
			rank.m_fEnemyHP			= dic.GetFloat( "enemy_hp" );
			rank.m_fEnemyAttack		= dic.GetFloat( "enemy_atk" );

			stepList.Add( rank );
		}
	}




	/// <summary>
	/// Appends one title per key, parsed as a long, with its rate range from rate_min to rate_max
	/// and its name.
	/// </summary>
	public static void			ReadTitleList( JsonDic list, List<UserDataStructures.DanceHall.Title> titleList )
	{
		if( list == null ) {
			return;
		}

		System.Collections.ICollection	list_keys = list.GetKeys();

		if( list_keys == null ) {
			return;
		}

		foreach( string title_id_value in list_keys )
		{
			JsonDic dic = list.GetJsonDic(title_id_value);

			UserDataStructures.DanceHall.Title title = new UserDataStructures.DanceHall.Title();

			if( long.TryParse(title_id_value, out title.m_lUniqueID ) == false ) {
				continue;
			}

			title.m_iMinRate		= dic.GetInt("rate_min");
			title.m_iMaxRate		= dic.GetInt("rate_max");

			title.m_strTitle		= dic.GetString( "title_name", true );

			titleList.Add( title );
		}
	}


	/// <summary>
	/// Each key maps to a list of rivals. A rival's leader stats come from "chara", and its support
	/// characters come from "support_chara_list" and fill a fixed-size array in key order.
	/// </summary>
	public static void			ReadRivalList( JsonDic list, List<UserDataStructures.DanceHall.Rival> rivalList, ParameterStructures.DanceHallGhost.eType ghosttype )
	{
		if( list == null ) {
			return;
		}

		System.Collections.ICollection	list_keys = list.GetKeys();

		if( list_keys == null ) {
			return;
		}

		foreach( string ghost_id_value in list_keys )
		{
			JsonList list_list		= list.GetJsonList( ghost_id_value );

			for( int i=0; i<list_list.GetCount(); i++ )
			{
				JsonDic dic = list_list.GetJsonDic(i);

				UserDataStructures.DanceHall.Rival rival = new UserDataStructures.DanceHall.Rival();

				Constant.eRivalType	type	= (Constant.eRivalType)dic.GetInt( "type" );
				int					id		= dic.GetInt("id");

				rival.m_eRivalType			= type;
				rival.m_iID					= id;
				rival.m_strName				= dic.GetString( "nickname", true );
				rival.m_iRank				= dic.GetInt( "rank" );

				rival.m_iRate				= dic.GetInt("rate");
				rival.m_iStep				= dic.GetInt("step");
				rival.m_iHitPoint			= dic.GetInt("hp");

				JsonDic leader				= dic.GetJsonDic( "chara" );

				rival.m_iLeaderCharacterID	= leader.GetInt("chara_id");
				rival.m_iLevel				= leader.GetInt("level");
				rival.m_iAttack				= leader.GetInt("attack");
				rival.m_iAccessoryID		= leader.GetInt("accessory_id");
				rival.m_iAccessoryLevel		= leader.GetInt("accessory_level");

				JsonDic support				= dic.GetJsonDic( "support_chara_list" );

				System.Collections.ICollection	support_keys = support.GetKeys();

				// If the support entry yields no keys, the rival is skipped and not added to the
				// list.
				if( support_keys == null ) {
					continue;
				}

				int		count = 0;
				foreach( string support_index in support_keys )
				{
					JsonDic s_dic = support.GetJsonDic(support_index);

					UserDataStructures.DanceHall.Rival.SupportCharacter	support_character = new UserDataStructures.DanceHall.Rival.SupportCharacter();

					support_character.m_iCharacterID	= s_dic.GetInt("chara_id");
					support_character.m_iLevel			= s_dic.GetInt("skill_level");
					support_character.m_iAttack			= s_dic.GetInt("skill_attack");

					rival.m_aSupportCharacterList[count] = support_character;
					count++;

					// When the array is full, the loop stops. Support keys beyond the array's
					// length are ignored.
					if( count >= rival.m_aSupportCharacterList.Length ) {
						break;
					}
				}
	
				rivalList.Add( rival );
			}
		}
	}


	/// <summary>
	/// Updates the shared mission list in place. It resets only CLEAR missions to NONE and keeps
	/// other states, then marks the listed missions CLEAR.
	/// </summary>
	public static void			ReadMissionList( JsonList list )
	{
		if( list == null ) {
			return;
		}

		List<UserDataStructures.Mission>	missionList = UserDataManager.GetMissionList( false );

		// 一応すべて閉じておく
		foreach( UserDataStructures.Mission mission in missionList )
		{
			if( mission.m_eMissionState == Constant.eMissionState.CLEAR ) {
				mission.m_eMissionState		= Constant.eMissionState.NONE;
			}
		}


		for( int i=0; i<list.GetCount(); i++ )
		{
			JsonDic dic = list.GetJsonDic(i);

			int	mission_id = dic.GetInt( "mission_id" );

			foreach( UserDataStructures.Mission mission in missionList )
			{
				if( mission.m_Mission.MissionID != mission_id ) {
					continue;
				}

				mission.m_eMissionState = Constant.eMissionState.CLEAR;
				// A clear time that does not parse leaves m_ClearTime at the default DateTime.
				DateTime.TryParse(dic.GetString( "in_date", true ), out mission.m_ClearTime );


				break;
			}
		}
	}


	/// <summary>
	/// Replaces the leader list with the entries received. A null list returns before the clear, so
	/// the old contents are kept.
	/// </summary>
	public static void			ReadLeaderList( JsonList list, List<UserDataStructures.GalmetroCard.LeaderCharacter> leaderList )
	{
		if( list == null ) {
			return;
		}

		// とりあえずクリア
		leaderList.Clear();

		for( int i=0; i<list.GetCount(); i++ )
		{
			JsonDic dic = list.GetJsonDic(i);

			UserDataStructures.GalmetroCard.LeaderCharacter	leader = new UserDataStructures.GalmetroCard.LeaderCharacter();

			leader.m_iCharacterID					= dic.GetInt( "chara_id" );
			leader.m_iMaxLevel						= dic.GetInt( "max_level" );
			leader.m_iMaxAttack						= dic.GetInt( "max_attack" );
			leader.m_iMaxHitPoint					= dic.GetInt( "max_hp" );

			leaderList.Add( leader );
		}
	}


	/// <summary>
	/// Replaces the support list with character ids only. As with leaders, a null list keeps the
	/// old contents.
	/// </summary>
	public static void			ReadSupportList( JsonList list, List<UserDataStructures.GalmetroCard.SupportCharacter> supportList )
	{
		if( list == null ) {
			return;
		}

		// とりあえずクリア
		supportList.Clear();


		for( int i=0; i<list.GetCount(); i++ )
		{
			JsonDic dic = list.GetJsonDic(i);

			UserDataStructures.GalmetroCard.SupportCharacter	support = new UserDataStructures.GalmetroCard.SupportCharacter();

			support.m_iCharacterID					= dic.GetInt( "chara_id" );

			supportList.Add( support );
		}
	}


	/// <summary>
	/// Only the keys matter here. Each numeric key becomes a character id, and the values are not
	/// read.
	/// </summary>
	public static void			ReadGalmetroCardGetList( JsonDic list, List<UserDataStructures.GalmetroCard.GetInfo> getList )
	{
		if( list == null ) {
			return;
		}

		System.Collections.ICollection	list_keys = list.GetKeys();

		if( list_keys == null ) {
			return;
		}

		// The list is cleared only after keys were found, so a null key set leaves the previous
		// list in place.
		getList.Clear();

		foreach( string character_id_value in list_keys )
		{
			int		character_id = 0;

			if( int.TryParse(character_id_value,out character_id) == false ) {
				continue;
			}

			UserDataStructures.GalmetroCard.GetInfo	get = new UserDataStructures.GalmetroCard.GetInfo();

			get.m_iCharacterID			= character_id;

			getList.Add( get );
		}
	}


	/// <summary>
	/// Replaces the purchase history list. A date that does not parse stays at the default
	/// DateTime.
	/// </summary>
	public static void			ReadPurchaseHistoryList( JsonList list, List<UserDataStructures.Purchase.History> getList )
	{
		if( list == null ) {
			return;
		}

		getList.Clear();

		for( int i=0; i<list.GetCount(); i++ )
		{
			JsonDic dic					= list.GetJsonDic( i );

			UserDataStructures.Purchase.History	get = new UserDataStructures.Purchase.History();

			System.DateTime.TryParse(dic.GetString( "get_date", true ), out get.get_date);
			get.item_id					= dic.GetInt( "item_id" );
			get.get_num					= dic.GetInt( "get_num" );

			get.purchase_price			= dic.GetInt( "purchase_price" );

			getList.Add( get );
		}
	}


	/// <summary>
	/// Copies the nickname, rank and last login time from a save summary. A login time that does
	/// not parse stays at the default DateTime.
	/// </summary>
	public static void			ReadSaveData( JsonDic savedata, UserDataStructures.Save.Temp.Data data )
	{
		if( savedata == null ) {
			return;
		}

		data.m_strName			= savedata.GetString( "nickname", true );
		data.m_iRank			= savedata.GetInt( "rank" );

		System.DateTime.TryParse(savedata.GetString( "last_login", true ), out data.m_dtLogin);
	}
};
