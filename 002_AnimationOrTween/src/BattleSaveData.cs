/*
 * Saves an in-progress battle as one flat dictionary of dotted string keys and restores it piece
 * by piece. Save collects stage, friend, transition, score, level position, player, enemy, drop
 * and dance-hall state, then hands the dictionary and the user's cipher key to SaveData for
 * writing. Load reads the file back into the static m_JsonDic cache and rejects it if its stored
 * file name differs. A set of Load* restore methods then each copy their own part of that cache
 * into live objects, and each does nothing while the cache is null, so Load has to run first.
 * Delete removes the file and clears the cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//====================================================================================================
/*!
@brief	[バトル Global] BattleSaveData.cs
@note
*/
//====================================================================================================

//====================================================================================================
/*!
@brief	[バトル Global] バトルデータ保存
@note
*/
//====================================================================================================
public class BattleSaveData {
	//====================================================================================================
	//--------- static 変数 ---------
	private static JsonDic		m_JsonDic;							//!< JSON 辞書

	//--------------------------------------------------
	//--------- コンストラクタ ---------
	public BattleSaveData() {
	}


	//====================================================================================================
	/*!
	 @brief	[Save 用] ファイル名
	*/
	//====================================================================================================
	static string	FILENAME	= "BattleSaveData.dat";			//!< ファイル名

	//====================================================================================================
	/*!
	 @brief	[Save 用] ファイル名キー
	*/
	//====================================================================================================
	static string	FILENAME_KEY	= "FileName";			//!< ファイル名キー


	//====================================================================================================
	/*!
	 @brief	セーブ

	 セーブできた場合は true が返る

	 @return	戻り値
	*/
	//====================================================================================================
	public static bool	Save() {
		// チュートリアルの場合
		if ( TutorialManager.IsTutorial() ) {
			// セーブしない
			return false;
		}
		// バトルObjectクラスがない場合
		if ( BattleGlobalInterface.Instance == null ) {
			// セーブしない
			return false;
		}

		//--------------------------------------------------
		// 保存する辞書を生成する
		Dictionary<string, object>	data = new Dictionary<string, object>();

		// 暗号キー取得
		string	cipherKey	= UserDataManager.GetManagement().m_strCipherKey;

		// ファイル名をセットする
		data.Add( FILENAME_KEY, FILENAME );

		// UserDataManager.User取得
		UserDataStructures.User	user	= UserDataManager.GetUser();

		// 選択対象をセットする
		data.Add( "UserDataStructures.User.m_Stage", user.m_Stage.m_Stage.StageID );
		// Every key written here is read back by a Load* method under exactly the same text, so
		// renaming a key on only one side breaks the round trip for that value.
		data.Add( "UserDataStructures.User.m_lSelectedTeamID", user.m_lSelectedTeamID );
		// A null weekly stage is stored as 0. LoadStage treats only values above 0 as present and
		// otherwise leaves the user's current StageWeek untouched. This key's text must stay
		// identical to the one read there, character for character.
		data.Add( "UserDataStrucrures.User.m_StageWeek", ((user.m_StageWeek != null) ? user.m_StageWeek.m_lUniqueID : 0 ) );
		// This follows the same 0-for-null rule as the weekly stage, and its key text must also
		// match LoadStage exactly.
		data.Add( "UserDataStrucrures.User.m_StageGuerrilla", ((user.m_StageGuerrilla != null) ? user.m_StageGuerrilla.m_lUniqueID : 0 ) );

		// Dictionary.Add throws on a key that is already present, so every key in this method must
		// be unique. The friend keys are written either as this full set or as the single
		// unique-ID entry in the else branch, never both.
		if ( user.m_BattleFriend != null ) {
			data.Add( "UserDataStructures.Friend.m_iCharacterID", user.m_BattleFriend.m_Character.charaID );
			data.Add( "UserDataStructures.Friend.m_lUniqueID", user.m_BattleFriend.m_lUniqueID );
			data.Add( "UserDataStructures.Friend.m_strName", user.m_BattleFriend.m_strName );
			data.Add( "UserDataStructures.Friend.m_iRank", user.m_BattleFriend.m_iRank );
			data.Add( "UserDataStructures.Friend.m_iLevel", user.m_BattleFriend.m_iLevel );
			data.Add( "UserDataStructures.Friend.m_iHitPoint", user.m_BattleFriend.m_iHitPoint );
			data.Add( "UserDataStructures.Friend.m_iAttack", user.m_BattleFriend.m_iAttack );
			data.Add( "UserDataStructures.Friend.m_iAccessoryID", user.m_BattleFriend.m_iAccessoryID );
			data.Add( "UserDataStructures.Friend.m_iAccessoryLevel", user.m_BattleFriend.m_iAccessoryLevel );
			data.Add( "UserDataStructures.Friend.m_iRegist", user.m_BattleFriend.m_iRegist );
			data.Add( "UserDataStructures.Friend.m_eFriendState", (int)user.m_BattleFriend.m_eFriendState );
			// The flag is stored as 1 or 0. LoadStage turns only exactly 1 back into true.
			data.Add( "UserDataStructures.Friend.m_bSelected", (user.m_BattleFriend.m_bSelected ? 1 : 0) );
		}
		else {
			// With no battle friend, only the unique ID is written, as 0. That is the marker
			// LoadStage checks, so such a save holds no other friend key.
			data.Add( "UserDataStructures.Friend.m_lUniqueID", 0 );
		}

		// バトルタイプを取得する
		UserDataStructures.Transition	transition	= UserDataManager.GetTransition();

		// バトルタイプをセットする
		data.Add( "UserDataStructures.Transition.m_eBattleType", (int)transition.m_eBattleType );

		//--------------------------------------------------
		// BattleParameterを取得する
		BattleParameter	parameter	= BattleGlobalInterface.Parameter;

		// BattleParameterを保存する
		data.Add( "BattleParameter.m_eTurnType", (int)parameter.GetTurnType() );
		// Score is the one BattleParameter value that LoadParameter reads back with GetLong. The
		// other counters go through GetInt.
		data.Add( "BattleParameter.m_lScore", parameter.GetScore() );
		data.Add( "BattleParameter.m_iTurn", parameter.GetTurn() );
		data.Add( "BattleParameter.m_iTurnTotal", parameter.GetTurnTotal() );
		data.Add( "BattleParameter.m_iDanceTurn", parameter.GetDanceTurn() );
		data.Add( "BattleParameter.m_iAttackTurnTotal", parameter.GetAttackTurnTotal() );
		data.Add( "BattleParameter.m_iCombo", parameter.GetCombo() );
		data.Add( "BattleParameter.m_iComboMax", parameter.GetComboMax() );
		// The four judge counts are stored by fixed index: 0 MISS, 1 BAD, 2 GOOD, 3 PERFECT.
		// LoadParameter and the support-character keys use the same index-to-judge mapping, so
		// both sides must keep this order.
		data.Add( "BattleParameter.m_aiJudgeCount[0]", parameter.GetJudgeCount( LevelManager.eJudge.MISS ) );
		data.Add( "BattleParameter.m_aiJudgeCount[1]", parameter.GetJudgeCount( LevelManager.eJudge.BAD ) );
		data.Add( "BattleParameter.m_aiJudgeCount[2]", parameter.GetJudgeCount( LevelManager.eJudge.GOOD ) );
		data.Add( "BattleParameter.m_aiJudgeCount[3]", parameter.GetJudgeCount( LevelManager.eJudge.PERFECT ) );

		// LevelManagerを取得する
		LevelManager	levelManager	= BattleGlobalInterface.LevelManager;

		// LevelManagerを保存する
		data.Add( "LevelManager.m_iLevelIndex", levelManager.GetLevelIndex() );
		// Both indexes are restored by LoadLevelManager through the matching setters.
		data.Add( "LevelManager.m_iPhraseIndex", levelManager.GetPhraseIndex() );

		// BattlePlayerを取得する
		BattlePlayer	player	= BattleGlobalInterface.Player;	

		// BattlePlayerを保存する
		data.Add( "BattlePlayer.m_iHitPoint", player.GetHitPoint() );
		// The gauge is a float and is read back with GetFloat in LoadPlayer.
		data.Add( "BattlePlayer.m_fSpecialSkillGauge", player.GetSpecialSkillGauge() );
		// Five support slots are probed by index, and a null slot writes no keys. Example: with
		// slots 0 and 2 filled, the save holds only the m_aSupportCharacter[0]. and
		// m_aSupportCharacter[2]. key groups.
		for ( int i = 0; i < 5; i++ ) {
			// BattleCharacterがあれば保存する
			BattleSupportCharacter	supportCharacter	= player.GetSupportCharacter( i );

			if ( supportCharacter != null ) {
				// The prefix embeds the slot index. Slot 3 gives
				// "BattlePlayer.m_aSupportCharacter[3]." followed by the field name.
				string	prefix	= "BattlePlayer.m_aSupportCharacter[" + i + "].";

				data.Add( prefix + "m_fAttackPowerTotal", supportCharacter.GetAttackPowerTotal() );
				data.Add( prefix + "m_fSkillGauge", supportCharacter.GetSkillGauge() );
				data.Add( prefix + "m_aiJudgeCount[0]", supportCharacter.GetJudgeCount( LevelManager.eJudge.MISS ) );
				data.Add( prefix + "m_aiJudgeCount[1]", supportCharacter.GetJudgeCount( LevelManager.eJudge.BAD ) );
				data.Add( prefix + "m_aiJudgeCount[2]", supportCharacter.GetJudgeCount( LevelManager.eJudge.GOOD ) );
				data.Add( prefix + "m_aiJudgeCount[3]", supportCharacter.GetJudgeCount( LevelManager.eJudge.PERFECT ) );
			}
		}

		// コンディションを保存する
		BattleCharacter.ConditionData	playerConditionData	= player.GetConditionData();

		// The condition value is stored as the uint itself. LoadPlayer reads it with GetLong and
		// casts it back to uint.
		data.Add( "BattlePlayer.ConditionData.m_uiCondition", playerConditionData.m_uiCondition );
		// One key is written per term entry, as many as the live array holds now. LoadPlayer reads
		// as many entries as its own array holds, so both lengths must agree for the values to
		// line up.
		for ( int i = 0; i < playerConditionData.m_aiTerm.Length; i++ ) {
			data.Add( "BattlePlayer.ConditionData.m_aiTerm[" + i + "]", playerConditionData.m_aiTerm[i] );
		}
		data.Add( "BattlePlayer.ConditionData.m_fAttackUp", playerConditionData.m_fAttackUp );
		data.Add( "BattlePlayer.ConditionData.m_fAttackDown", playerConditionData.m_fAttackDown );
		data.Add( "BattlePlayer.ConditionData.m_fDamageUp", playerConditionData.m_fDamageUp );
		data.Add( "BattlePlayer.ConditionData.m_fDamageDown", playerConditionData.m_fDamageDown );
		data.Add( "BattlePlayer.ConditionData.m_fElementUp", playerConditionData.m_fElementUp );

		// BattleEnemyを取得する
		BattleEnemy	enemy	= BattleGlobalInterface.Enemy;	

		// BattleEnemyを保存する
		data.Add( "BattleEnemy.m_iHitPoint", enemy.GetHitPoint() );
		data.Add( "BattleEnemy.m_fSpecialSkillGauge", enemy.GetSpecialSkillGauge() );

		// コンディションを保存する
		BattleCharacter.ConditionData	enemyConditionData	= enemy.GetConditionData();

		// Enemy conditions use the same layout as the player's, under the BattleEnemy prefix, and
		// LoadEnemy reads them back.
		data.Add( "BattleEnemy.ConditionData.m_uiCondition", enemyConditionData.m_uiCondition );
		for ( int i = 0; i < enemyConditionData.m_aiTerm.Length; i++ ) {
			data.Add( "BattleEnemy.ConditionData.m_aiTerm[" + i + "]", enemyConditionData.m_aiTerm[i] );
		}
		data.Add( "BattleEnemy.ConditionData.m_fAttackUp", enemyConditionData.m_fAttackUp );
		data.Add( "BattleEnemy.ConditionData.m_fAttackDown", enemyConditionData.m_fAttackDown );
		data.Add( "BattleEnemy.ConditionData.m_fDamageUp", enemyConditionData.m_fDamageUp );
		data.Add( "BattleEnemy.ConditionData.m_fDamageDown", enemyConditionData.m_fDamageDown );
		data.Add( "BattleEnemy.ConditionData.m_fElementUp", enemyConditionData.m_fElementUp );

		// BattleDropManagerを取得する
		BattleDropManager	dropManager	= BattleGlobalInterface.DropManager;	

		// BattleDropManagerを辞書化する
		data.Add( "BattleDropManager.m_iLeaderCharacterID", dropManager.GetLeaderCharacterID() );

		// The drop list is the only nested value in the save. It is a dictionary keyed by list
		// index as a string, and each entry is itself a dictionary with a single "id" field.
		Dictionary<string, object>	characterIDListDictionary	= new Dictionary<string, object>();

		List<int>	characterIDList	= dropManager.GetCharacterIDList();

		// Example: a list [12, 7] becomes {"0": {"id": 12}, "1": {"id": 7}}. An empty list still
		// writes an empty dictionary under the key below.
		for ( int i = 0; i < characterIDList.Count; i++ ) {
			Dictionary<string, object>	characterIDDictionary	= new Dictionary<string, object>();
			characterIDDictionary.Add( "id", characterIDList[i] );
			characterIDListDictionary.Add( i.ToString(), characterIDDictionary );
		}
 
		// The whole list sits under one key, which LoadDropManager fetches with GetJsonDic.
		data.Add( "BattleDropManager.m_aiCharacterIDList", characterIDListDictionary );

		//--------------------------------------------------
		// UserDataManager.DanceHall取得
		UserDataStructures.DanceHall	danceHall	= UserDataManager.GetDanceHall();

		// バトルタイプによって保存対象を変える
		switch ( transition.m_eBattleType ) {
		// Both dance-hall battle types share the selected hall and rival keys. Any other battle
		// type writes no dance-hall keys in either switch.
		case	Constant.eBattleType.DANCE_HALL:
		case	Constant.eBattleType.EVENT_DANCE_HALL:
			// 選択中のダンス場をセットする
			data.Add( "UserDataStructures.DanceHall.m_SelectDanceHall", danceHall.m_SelectDanceHall.Hall_ID );

			// 選択中ライバルをセットする
			UserDataStructures.DanceHall.Rival	selectDanceHallRival	= danceHall.m_SelectDanceHallRival;

			// The rival type enum is stored as its int value and cast back in LoadTransition.
			data.Add( "UserDataStructures.DanceHall.Rival.m_eRivalType", (int)selectDanceHallRival.m_eRivalType );
			data.Add( "UserDataStructures.DanceHall.Rival.m_iID", selectDanceHallRival.m_iID );
			data.Add( "UserDataStructures.DanceHall.Rival.m_strName", selectDanceHallRival.m_strName );
			data.Add( "UserDataStructures.DanceHall.Rival.m_strTitle", selectDanceHallRival.m_strTitle );
			data.Add( "UserDataStructures.DanceHall.Rival.m_iRank", selectDanceHallRival.m_iRank );
			data.Add( "UserDataStructures.DanceHall.Rival.m_iRate", selectDanceHallRival.m_iRate );
			data.Add( "UserDataStructures.DanceHall.Rival.m_iHitPoint", selectDanceHallRival.m_iHitPoint );
			data.Add( "UserDataStructures.DanceHall.Rival.m_iLeaderCharacterID", selectDanceHallRival.m_iLeaderCharacterID );
			data.Add( "UserDataStructures.DanceHall.Rival.m_iLevel", selectDanceHallRival.m_iLevel );
			data.Add( "UserDataStructures.DanceHall.Rival.m_iAttack", selectDanceHallRival.m_iAttack );
			data.Add( "UserDataStructures.DanceHall.Rival.m_iAccessoryID", selectDanceHallRival.m_iAccessoryID );
			data.Add( "UserDataStructures.DanceHall.Rival.m_iAccessoryLevel", selectDanceHallRival.m_iAccessoryLevel );
			// Support entries are written for every element of the saved rival's array.
			// LoadTransition reads back as many as a newly created Rival's array holds.
			for ( int i = 0; i < selectDanceHallRival.m_aSupportCharacterList.Length; i++ ) {
				string	prefix	= "UserDataStructures.DanceHall.Rival.m_aSupportCharacterList[" + i + "].";

				data.Add( prefix + "m_iCharacterID", selectDanceHallRival.m_aSupportCharacterList[i].m_iCharacterID );
				data.Add( prefix + "m_iLevel", selectDanceHallRival.m_aSupportCharacterList[i].m_iLevel );
				data.Add( prefix + "m_iAttack", selectDanceHallRival.m_aSupportCharacterList[i].m_iAttack );
			}
			break;
		}

		// バトルタイプによって保存対象を変える
		switch ( transition.m_eBattleType ) {
		// This second switch stores the hall's steps under one DanceHallInfo key set shared by
		// both types. LoadTransition uses the saved battle type to decide whether they came from
		// the normal or the event hall.
		case	Constant.eBattleType.DANCE_HALL:
			// ダンス場情報をセットする
			if ( danceHall.m_NormalDanceHall != null ) {
				// If the hall info is null, nothing is written here. LoadTransition then finds no
				// step key at index 0 and adds no steps.
				data.Add( "UserDataStructures.DanceHall.DanceHallInfo.m_lUniqueID", danceHall.m_NormalDanceHall.m_lUniqueID );
				// Steps are keyed by position with no count entry. The load side stops at the
				// first index whose m_lUniqueID key is missing, so the indexes must run without
				// gaps from 0.
				for ( int i = 0; i < danceHall.m_NormalDanceHall.m_aStepList.Count; i++ ) {
 					string	prefix	= "UserDataStructures.DanceHall.DanceHallInfo.m_aStepList[" + i + "].";

					data.Add( prefix + "m_lUniqueID", danceHall.m_NormalDanceHall.m_aStepList[i].m_lUniqueID );
					data.Add( prefix + "m_iRateMin", danceHall.m_NormalDanceHall.m_aStepList[i].m_iRateMin );
					data.Add( prefix + "m_iTextID", danceHall.m_NormalDanceHall.m_aStepList[i].m_iTextID );
					data.Add( prefix + "m_fDancePointRate", danceHall.m_NormalDanceHall.m_aStepList[i].m_fDancePointRate );
					data.Add( prefix + "m_fEnemyHP", danceHall.m_NormalDanceHall.m_aStepList[i].m_fEnemyHP );
					data.Add( prefix + "m_fEnemyAttack", danceHall.m_NormalDanceHall.m_aStepList[i].m_fEnemyAttack );
				}
			}
			break;
		case	Constant.eBattleType.EVENT_DANCE_HALL:
			// ダンス場情報をセットする
			if ( danceHall.m_EventDanceHall != null ) {
				// The key names match the normal-hall branch, so a save holds the step data of at
				// most one hall.
				data.Add( "UserDataStructures.DanceHall.DanceHallInfo.m_lUniqueID", danceHall.m_EventDanceHall.m_lUniqueID );
				for ( int i = 0; i < danceHall.m_EventDanceHall.m_aStepList.Count; i++ ) {
 					string	prefix	= "UserDataStructures.DanceHall.DanceHallInfo.m_aStepList[" + i + "].";

					data.Add( prefix + "m_lUniqueID", danceHall.m_EventDanceHall.m_aStepList[i].m_lUniqueID );
					data.Add( prefix + "m_iRateMin", danceHall.m_EventDanceHall.m_aStepList[i].m_iRateMin );
					data.Add( prefix + "m_iTextID", danceHall.m_EventDanceHall.m_aStepList[i].m_iTextID );
					data.Add( prefix + "m_fDancePointRate", danceHall.m_EventDanceHall.m_aStepList[i].m_fDancePointRate );
					data.Add( prefix + "m_fEnemyHP", danceHall.m_EventDanceHall.m_aStepList[i].m_fEnemyHP );
					data.Add( prefix + "m_fEnemyAttack", danceHall.m_EventDanceHall.m_aStepList[i].m_fEnemyAttack );
				}
			}
			break;
		}

		//--------------------------------------------------
		// ファイルに書き込む
		SaveData.Save( GetFilePath(), data, cipherKey );

		// セーブ成功
		return	true;
	}


	//====================================================================================================
	/*!
	 @brief	ロード

	 ロードできた場合は true が返る

	 @return	戻り値
	*/
	//====================================================================================================
	public static bool	Load() {
		// バトルObjectクラスがない場合
		if ( BattleGlobalInterface.Instance == null ) {
			// ロードしない
			return false;
		}

		// データがなければ何もしない
		if ( IsExist() == false ) {
			// No file means there is nothing to restore, and m_JsonDic keeps whatever it held
			// before this call.
			return false;
		}

		// 復号キー取得
		string	cipherKey	= UserDataManager.GetManagement().m_strCipherKey;

		// ファイルから読み込む
		m_JsonDic	= SaveData.Load( GetFilePath(), cipherKey );

		// ファイル名が異なる場合
		if ( ( m_JsonDic != null ) && ( m_JsonDic.IsExist( FILENAME_KEY ) ) && ( m_JsonDic.GetString( FILENAME_KEY, true ) != FILENAME ) ) {
			// A file whose stored name differs from FILENAME is rejected by dropping the cache. A
			// file with no name key at all passes this test.
			m_JsonDic	= null;

			// A debug log is the only trace of the rejection; the caller just sees false from the
			// return below.
			Debug.Log( "filename is invalid." );
		}

		// This is true only when a dictionary was read and kept. That cache then feeds every Load*
		// restore method until Delete or the next Load replaces it.
		return (m_JsonDic != null) ? true : false;
	}


	//====================================================================================================
	/*!
	 @brief	ステージの復帰
	*/
	//====================================================================================================
	public static void	LoadStage() {
		// Like the other restore methods, this acts only after a Load call has filled m_JsonDic;
		// otherwise it returns without touching user data.
		if ( ( BattleGlobalInterface.Instance == null ) ||  ( m_JsonDic == null ) ) {
			return;
		}

		UserDataStructures.User	user	= UserDataManager.GetUser();

		// The stage is rebuilt from its saved ID through GetStageFromStageID, since Save stored
		// only the StageID.
		user.m_Stage			= UserDataManager.GetStageFromStageID( m_JsonDic.GetInt( "UserDataStructures.User.m_Stage" ) );
		user.m_lSelectedTeamID	= m_JsonDic.GetLong( "UserDataStructures.User.m_lSelectedTeamID" );
		long	uniqueID		= m_JsonDic.GetLong( "UserDataStrucrures.User.m_StageWeek" );
		// Only IDs above 0 are restored, matching the 0 written for a null stage. The new
		// StageWeek carries just the unique ID and no other field.
		if ( uniqueID > 0 ) {
			UserDataStructures.StageWeek	stageWeek	= new UserDataStructures.StageWeek();
			stageWeek.m_lUniqueID	= uniqueID;
			user.m_StageWeek		= stageWeek;
		}
		uniqueID		= m_JsonDic.GetLong( "UserDataStrucrures.User.m_StageGuerrilla" );
		if ( uniqueID > 0 ) {
			UserDataStructures.StageGuerrilla	stageGuerrilla	= new UserDataStructures.StageGuerrilla();
			stageGuerrilla.m_lUniqueID	= uniqueID;
			user.m_StageGuerrilla		= stageGuerrilla;
		}
		
		// FriendUniqueIDがセットされていたら
		uniqueID		= m_JsonDic.GetLong( "UserDataStructures.Friend.m_lUniqueID" );
		// The friend is rebuilt only when the saved unique ID is above 0. With the 0 marker, the
		// user's current m_BattleFriend stays in place.
		if ( uniqueID > 0 ) {
			UserDataStructures.Friend	friend	= new UserDataStructures.Friend();
			// Only the character ID was saved, so the character object is looked up again through
			// ParameterManager.
			friend.m_Character		= SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( m_JsonDic.GetInt( "UserDataStructures.Friend.m_iCharacterID" ) );
			friend.m_lUniqueID		= uniqueID;
			friend.m_strName		= m_JsonDic.GetString( "UserDataStructures.Friend.m_strName", true );
			friend.m_iRank			= m_JsonDic.GetInt( "UserDataStructures.Friend.m_iRank" );
			friend.m_iLevel			= m_JsonDic.GetInt( "UserDataStructures.Friend.m_iLevel" );
			friend.m_iHitPoint		= m_JsonDic.GetInt( "UserDataStructures.Friend.m_iHitPoint" );
			friend.m_iAttack		= m_JsonDic.GetInt( "UserDataStructures.Friend.m_iAttack" );
			friend.m_iAccessoryID	= m_JsonDic.GetInt( "UserDataStructures.Friend.m_iAccessoryID" );
			friend.m_iAccessoryLevel	= m_JsonDic.GetInt( "UserDataStructures.Friend.m_iAccessoryLevel" );
			friend.m_iRegist		= m_JsonDic.GetInt( "UserDataStructures.Friend.m_iRegist" );
			friend.m_eFriendState	= (Constant.eFriendState)m_JsonDic.GetInt( "UserDataStructures.Friend.m_eFriendState" );
			// This converts the 1/0 int back: 1 gives true, any other value gives false.
			friend.m_bSelected		= (m_JsonDic.GetInt( "UserDataStructures.Friend.m_bSelected" ) == 1) ? true : false;
			user.m_BattleFriend		= friend;
		}
	}


	//====================================================================================================
	/*!
	 @brief	トランジションの復帰
	*/
	//====================================================================================================
	public static void	LoadTransition() {
		// バトルObjectクラスがない場合
		if ( BattleGlobalInterface.Instance == null ) {
			// ロードしない
			return;
		}

		// JsonDicがない場合
		if ( m_JsonDic == null ) {
			// ロードしない
			return;
		}

		// バトルタイプをセットする
		UserDataStructures.Transition	transition	= UserDataManager.GetTransition();

		// The battle type is restored first because both switches below branch on it.
		transition.m_eBattleType	= (Constant.eBattleType)m_JsonDic.GetInt( "UserDataStructures.Transition.m_eBattleType" );

		// ダンス場と選択中のライバルをセットする
		UserDataStructures.DanceHall	danceHall	= UserDataManager.GetDanceHall();

		// バトルタイプによって保存対象を変える
		switch ( transition.m_eBattleType ) {
		case	Constant.eBattleType.DANCE_HALL:
		case	Constant.eBattleType.EVENT_DANCE_HALL:
			// A new hall object replaces the selected one and is filled from the saved hall ID.
			danceHall.m_SelectDanceHall	= new ParameterStructures.DanceHall();

			// The hall table passed in depends on the battle type: the normal hall uses the first dance
			// hall table, and the event hall the first event hall table.
			danceHall.m_SelectDanceHall.InitializeFromHallID( m_JsonDic.GetInt( "UserDataStructures.DanceHall.m_SelectDanceHall" ), ( ( transition.m_eBattleType == Constant.eBattleType.DANCE_HALL ) ? ParameterManager.eTable.DANCE_HALL_MIN : ParameterManager.eTable.EVENT_HALL_MIN ) );

			// The rival is built fresh, field by field, and assigned to the dance hall only after
			// its support list is filled.
			UserDataStructures.DanceHall.Rival	selectDanceHallRival	= new UserDataStructures.DanceHall.Rival();

			selectDanceHallRival.m_eRivalType		= (Constant.eRivalType)m_JsonDic.GetInt( "UserDataStructures.DanceHall.Rival.m_eRivalType" );
			selectDanceHallRival.m_iID				= m_JsonDic.GetInt( "UserDataStructures.DanceHall.Rival.m_iID" );
			selectDanceHallRival.m_strName			= m_JsonDic.GetString( "UserDataStructures.DanceHall.Rival.m_strName", true );
			selectDanceHallRival.m_strTitle			= m_JsonDic.GetString( "UserDataStructures.DanceHall.Rival.m_strTitle", true );
			selectDanceHallRival.m_iRank			= m_JsonDic.GetInt( "UserDataStructures.DanceHall.Rival.m_iRank" );
			selectDanceHallRival.m_iRate			= m_JsonDic.GetInt( "UserDataStructures.DanceHall.Rival.m_iRate" );
			selectDanceHallRival.m_iHitPoint		= m_JsonDic.GetInt( "UserDataStructures.DanceHall.Rival.m_iHitPoint" );
			selectDanceHallRival.m_iLeaderCharacterID		= m_JsonDic.GetInt( "UserDataStructures.DanceHall.Rival.m_iLeaderCharacterID" );
			selectDanceHallRival.m_iLevel			= m_JsonDic.GetInt( "UserDataStructures.DanceHall.Rival.m_iLevel" );
			selectDanceHallRival.m_iAttack			= m_JsonDic.GetInt( "UserDataStructures.DanceHall.Rival.m_iAttack" );
			selectDanceHallRival.m_iAccessoryID		= m_JsonDic.GetInt( "UserDataStructures.DanceHall.Rival.m_iAccessoryID" );
			selectDanceHallRival.m_iAccessoryLevel	= m_JsonDic.GetInt( "UserDataStructures.DanceHall.Rival.m_iAccessoryLevel" );
			// The loop length comes from the array the new Rival already holds, not from how many
			// entries Save wrote.
			for ( int i = 0; i < selectDanceHallRival.m_aSupportCharacterList.Length; i++ ) {
				string	prefix	= "UserDataStructures.DanceHall.Rival.m_aSupportCharacterList[" + i + "].";

				UserDataStructures.DanceHall.Rival.SupportCharacter	supportCharacter	= new UserDataStructures.DanceHall.Rival.SupportCharacter();
				supportCharacter.m_iCharacterID	= m_JsonDic.GetInt( prefix + "m_iCharacterID" );
				supportCharacter.m_iLevel		= m_JsonDic.GetInt( prefix + "m_iLevel" );
				supportCharacter.m_iAttack		= m_JsonDic.GetInt( prefix + "m_iAttack" );

				// Each slot gets a new SupportCharacter, so none of the array's previous elements
				// are kept.
				selectDanceHallRival.m_aSupportCharacterList[i]	= supportCharacter;
			}
			danceHall.m_SelectDanceHallRival	= selectDanceHallRival;
			break;
		}

		// バトルタイプによって保存対象を変える
		switch ( transition.m_eBattleType ) {
		case	Constant.eBattleType.DANCE_HALL:
			// For a normal hall, steps are read from index 0 upward into a new info object that
			// replaces m_NormalDanceHall.
			UserDataStructures.DanceHall.DanceHallInfo	danceHallInfo	= new UserDataStructures.DanceHall.DanceHallInfo();

			danceHallInfo.m_lUniqueID	= m_JsonDic.GetLong( "UserDataStructures.DanceHall.DanceHallInfo.m_lUniqueID" );
			// The loop has no upper bound and ends at the first index without an m_lUniqueID key.
			// Example: a save with steps 0, 1 and 2 adds three steps and stops when index 3 is
			// missing.
			for ( int i = 0; ; i++ ) {
 				string	prefix	= "UserDataStructures.DanceHall.DanceHallInfo.m_aStepList[" + i + "].";

				if ( m_JsonDic.IsExist( prefix + "m_lUniqueID" ) == false ) {
					break;
				}

				UserDataStructures.DanceHall.Step	step	= new UserDataStructures.DanceHall.Step();

				step.m_lUniqueID		= m_JsonDic.GetLong( prefix + "m_lUniqueID" );
				step.m_iRateMin			= m_JsonDic.GetInt( prefix + "m_iRateMin" );
				step.m_iTextID			= m_JsonDic.GetInt( prefix + "m_iTextID" );
				// The rate and the enemy HP and attack values are floats, read with GetFloat to
				// match what Save wrote.
				step.m_fDancePointRate	= m_JsonDic.GetFloat( prefix + "m_fDancePointRate" );
				step.m_fEnemyHP			= m_JsonDic.GetFloat( prefix + "m_fEnemyHP" );
				step.m_fEnemyAttack		= m_JsonDic.GetFloat( prefix + "m_fEnemyAttack" );

				danceHallInfo.m_aStepList.Add( step );
			}
			danceHall.m_NormalDanceHall		= danceHallInfo;
			break;
		// For an event hall, the same step keys are restored into m_EventDanceHall instead.
		case	Constant.eBattleType.EVENT_DANCE_HALL:
			UserDataStructures.DanceHall.DanceHallInfo	eventDanceHallInfo	= new UserDataStructures.DanceHall.DanceHallInfo();

			eventDanceHallInfo.m_lUniqueID	= m_JsonDic.GetLong( "UserDataStructures.DanceHall.DanceHallInfo.m_lUniqueID" );
			for ( int i = 0; ; i++ ) {
 				string	prefix	= "UserDataStructures.DanceHall.DanceHallInfo.m_aStepList[" + i + "].";

				if ( m_JsonDic.IsExist( prefix + "m_lUniqueID" ) == false ) {
					break;
				}

				UserDataStructures.DanceHall.Step	step	= new UserDataStructures.DanceHall.Step();

				step.m_lUniqueID		= m_JsonDic.GetLong( prefix + "m_lUniqueID" );
				step.m_iRateMin			= m_JsonDic.GetInt( prefix + "m_iRateMin" );
				step.m_iTextID			= m_JsonDic.GetInt( prefix + "m_iTextID" );
				step.m_fDancePointRate	= m_JsonDic.GetFloat( prefix + "m_fDancePointRate" );
				step.m_fEnemyHP			= m_JsonDic.GetFloat( prefix + "m_fEnemyHP" );
				step.m_fEnemyAttack		= m_JsonDic.GetFloat( prefix + "m_fEnemyAttack" );

				eventDanceHallInfo.m_aStepList.Add( step );
			}
			danceHall.m_EventDanceHall		= eventDanceHallInfo;
			break;
		}
	}


	//====================================================================================================
	/*!
	 @brief	BattleParameterの復帰
	*/
	//====================================================================================================
	public static void	LoadParameter() {
		// バトルObjectクラスがない場合
		if ( BattleGlobalInterface.Instance == null ) {
			// ロードしない
			return;
		}

		// JsonDicがない場合
		if ( m_JsonDic == null ) {
			// ロードしない
			return;
		}

		// BattleParameterを取得する
		BattleParameter	parameter	= BattleGlobalInterface.Parameter;

		// BattleParameterに読み込む
		parameter.SetTurnType( (BattleParameter.eTurnType)m_JsonDic.GetInt( "BattleParameter.m_eTurnType" ) );
		// Score is read as a long. The turn, combo and judge values that follow are ints.
		parameter.SetScore( m_JsonDic.GetLong( "BattleParameter.m_lScore" ) );
		parameter.SetTurn( m_JsonDic.GetInt( "BattleParameter.m_iTurn" ) );
		parameter.SetTurnTotal( m_JsonDic.GetInt( "BattleParameter.m_iTurnTotal" ) );
		parameter.SetDanceTurn( m_JsonDic.GetInt( "BattleParameter.m_iDanceTurn" ) );
		parameter.SetAttackTurnTotal( m_JsonDic.GetInt( "BattleParameter.m_iAttackTurnTotal" ) );
		parameter.SetCombo( m_JsonDic.GetInt( "BattleParameter.m_iCombo" ) );
		parameter.SetComboMax( m_JsonDic.GetInt( "BattleParameter.m_iComboMax" ) );
		parameter.SetJudgeCount( LevelManager.eJudge.MISS, m_JsonDic.GetInt( "BattleParameter.m_aiJudgeCount[0]" ) );
		parameter.SetJudgeCount( LevelManager.eJudge.BAD, m_JsonDic.GetInt( "BattleParameter.m_aiJudgeCount[1]" ) );
		parameter.SetJudgeCount( LevelManager.eJudge.GOOD, m_JsonDic.GetInt( "BattleParameter.m_aiJudgeCount[2]" ) );
		parameter.SetJudgeCount( LevelManager.eJudge.PERFECT, m_JsonDic.GetInt( "BattleParameter.m_aiJudgeCount[3]" ) );
	}


	//====================================================================================================
	/*!
	 @brief	LevelManagerの復帰
	*/
	//====================================================================================================
	public static void	LoadLevelManager() {
		// バトルObjectクラスがない場合
		if ( BattleGlobalInterface.Instance == null ) {
			// ロードしない
			return;
		}

		// JsonDicがない場合
		if ( m_JsonDic == null ) {
			// ロードしない
			return;
		}

		// LevelManagerを取得する
		LevelManager	levelManager	= BattleGlobalInterface.LevelManager;

		// LevelManagerに読み込む
		levelManager.SetLevelIndex( m_JsonDic.GetInt( "LevelManager.m_iLevelIndex" ) );
		// Both indexes are set straight from the save, with no range check in this method.
		levelManager.SetPhraseIndex( m_JsonDic.GetInt( "LevelManager.m_iPhraseIndex" ) );
	}


	//====================================================================================================
	/*!
	 @brief	BattlePlayerの復帰
	*/
	//====================================================================================================
	public static void	LoadPlayer() {
		// バトルObjectクラスがない場合
		if ( BattleGlobalInterface.Instance == null ) {
			// ロードしない
			return;
		}

		// JsonDicがない場合
		if ( m_JsonDic == null ) {
			// ロードしない
			return;
		}

		// BattlePlayerを取得する
		BattlePlayer	player	= BattleGlobalInterface.Player;	

		// BattlePlayerを読み込む
		player.SetHitPoint( m_JsonDic.GetInt( "BattlePlayer.m_iHitPoint" ) );
		player.SetSpecialSkillGauge( m_JsonDic.GetFloat( "BattlePlayer.m_fSpecialSkillGauge" ) );

		// BattleSupportCharacterがあれば読み込む
		for ( int i = 0; i < 5; i++ ) {
			// The same five slots as in Save are probed. A slot that is empty now is skipped even
			// if the save holds data for it.
			BattleSupportCharacter	supportCharacter	= player.GetSupportCharacter( i );

			if ( supportCharacter != null ) {
				string	prefix	= "BattlePlayer.m_aSupportCharacter[" + i + "].";

				supportCharacter.SetAttackPowerTotal( m_JsonDic.GetFloat( prefix + "m_fAttackPowerTotal" ) );
				supportCharacter.SetSkillGauge( m_JsonDic.GetFloat( prefix + "m_fSkillGauge" ) );
				supportCharacter.SetJudgeCount( LevelManager.eJudge.MISS, m_JsonDic.GetInt( prefix + "m_aiJudgeCount[0]" ) );
				supportCharacter.SetJudgeCount( LevelManager.eJudge.BAD, m_JsonDic.GetInt( prefix + "m_aiJudgeCount[1]" ) );
				supportCharacter.SetJudgeCount( LevelManager.eJudge.GOOD, m_JsonDic.GetInt( prefix + "m_aiJudgeCount[2]" ) );
				supportCharacter.SetJudgeCount( LevelManager.eJudge.PERFECT, m_JsonDic.GetInt( prefix + "m_aiJudgeCount[3]" ) );
			}
		}

		// コンディションを取得する
		BattleCharacter.ConditionData	playerConditionData	= player.GetConditionData();

		// The value is read as a long and then cast, which leaves room for the full uint range of
		// condition bits.
		playerConditionData.m_uiCondition	= (uint)m_JsonDic.GetLong( "BattlePlayer.ConditionData.m_uiCondition" );
		// The number of terms restored comes from the current array's length, not from the saved
		// key count.
		for ( int i = 0; i < playerConditionData.m_aiTerm.Length; i++ ) {
			playerConditionData.m_aiTerm[i]	= m_JsonDic.GetInt( "BattlePlayer.ConditionData.m_aiTerm[" + i + "]" );
		}
		playerConditionData.m_fAttackUp		= m_JsonDic.GetFloat( "BattlePlayer.ConditionData.m_fAttackUp" );
		playerConditionData.m_fAttackDown	= m_JsonDic.GetFloat( "BattlePlayer.ConditionData.m_fAttackDown" );
		playerConditionData.m_fDamageUp		= m_JsonDic.GetFloat( "BattlePlayer.ConditionData.m_fDamageUp" );
		playerConditionData.m_fDamageDown	= m_JsonDic.GetFloat( "BattlePlayer.ConditionData.m_fDamageDown" );
		playerConditionData.m_fElementUp	= m_JsonDic.GetFloat( "BattlePlayer.ConditionData.m_fElementUp" );
	}


	//====================================================================================================
	/*!
	 @brief	BattleEnemyの復帰
	*/
	//====================================================================================================
	public static void	LoadEnemy() {
		// バトルObjectクラスがない場合
		if ( BattleGlobalInterface.Instance == null ) {
			// ロードしない
			return;
		}

		// JsonDicがない場合
		if ( m_JsonDic == null ) {
			// ロードしない
			return;
		}

		// BattleEnemyを取得する
		BattleEnemy	enemy	= BattleGlobalInterface.Enemy;	

		// BattleEnemyを読み込む
		enemy.SetHitPoint( m_JsonDic.GetInt( "BattleEnemy.m_iHitPoint" ) );
		enemy.SetSpecialSkillGauge( m_JsonDic.GetFloat( "BattleEnemy.m_fSpecialSkillGauge" ) );

		// コンディションを取得する
		BattleCharacter.ConditionData	enemyConditionData	= enemy.GetConditionData();

		// This uses the same layout and uint cast as the player's conditions, under the
		// BattleEnemy prefix.
		enemyConditionData.m_uiCondition	= (uint)m_JsonDic.GetLong( "BattleEnemy.ConditionData.m_uiCondition" );
		for ( int i = 0; i < enemyConditionData.m_aiTerm.Length; i++ ) {
			enemyConditionData.m_aiTerm[i]	= m_JsonDic.GetInt( "BattleEnemy.ConditionData.m_aiTerm[" + i + "]" );
		}
		enemyConditionData.m_fAttackUp		= m_JsonDic.GetFloat( "BattleEnemy.ConditionData.m_fAttackUp" );
		enemyConditionData.m_fAttackDown	= m_JsonDic.GetFloat( "BattleEnemy.ConditionData.m_fAttackDown" );
		enemyConditionData.m_fDamageUp		= m_JsonDic.GetFloat( "BattleEnemy.ConditionData.m_fDamageUp" );
		enemyConditionData.m_fDamageDown	= m_JsonDic.GetFloat( "BattleEnemy.ConditionData.m_fDamageDown" );
		enemyConditionData.m_fElementUp		= m_JsonDic.GetFloat( "BattleEnemy.ConditionData.m_fElementUp" );
	}


	//====================================================================================================
	/*!
	 @brief	BattleDropManagerの復帰
	*/
	//====================================================================================================
	public static void	LoadDropManager() {
		// バトルObjectクラスがない場合
		if ( BattleGlobalInterface.Instance == null ) {
			// ロードしない
			return;
		}

		// JsonDicがない場合
		if ( m_JsonDic == null ) {
			// ロードしない
			return;
		}

		// BattleDropManagerを取得する
		BattleDropManager	dropManager	= BattleGlobalInterface.DropManager;	

		// BattleDropManagerを読み込む
		dropManager.SetLeaderCharacterID( m_JsonDic.GetInt( "BattleDropManager.m_iLeaderCharacterID" ) );

		// The nested drop list is read as its own JsonDic. When GetJsonDic gives null, no IDs are
		// added.
		JsonDic	jsonDic	= m_JsonDic.GetJsonDic( "BattleDropManager.m_aiCharacterIDList" );
		if ( jsonDic != null ) {
			ICollection	collection	= jsonDic.GetKeys();
			if ( collection != null ) {
				// Each entry holds one "id", which is passed to AddCharacterID. This method does
				// not clear the drop manager's list first.
				foreach ( string key in collection ) {
					JsonDic jsonDic2	= jsonDic.GetJsonDic( key );
					dropManager.AddCharacterID( jsonDic2.GetInt( "id" ) );
				}
			}
		}
	}



	//====================================================================================================
	//--------------------------------------------------
	//--------- 公開メソッド ---------
	//====================================================================================================
	/*!
	 @brief	削除
	 
	 ファイルを削除する
	*/
	//====================================================================================================
	public static void	Delete() {
		// This removes the file and drops the cache, so IsValid turns false and the Load* restore
		// methods do nothing until the next successful Load.
		SaveData.Delete( GetFilePath() );

		m_JsonDic	= null;
	}


	//====================================================================================================
	/*!
	 @brief	存在チェック

	 ファイルの存在チェックをする

	 @return	true : 存在している false : 存在していない
	*/
	//====================================================================================================
	public static bool	IsExist() {
		// This checks only that the file exists, not that it can be read back with the right name;
		// Load handles that.
		return System.IO.File.Exists( GetFilePath() );
	}


	//====================================================================================================
	/*!
	 @brief	バリッドチェック

	 ロードして使える状態かをチェックする

	 @return	戻り値
	*/
	//====================================================================================================
	public static bool	IsValid() {
		// This is true from a Load that kept its dictionary until the next Delete. Save alone
		// never fills the cache.
		return (m_JsonDic != null) ? true : false;
	}

	
	//====================================================================================================
	/*!
	 @brief	ファイルパス取得

	 @return	戻り値
	*/
	//====================================================================================================
	public static string	GetFilePath() {
		// Every file operation in this class uses this path, which SaveData builds from the fixed
		// FILENAME.
		return SaveData.GetFilePath( FILENAME );
	}
}
