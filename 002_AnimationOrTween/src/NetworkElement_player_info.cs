/*
 * Applies the whole player snapshot from the info request to the shared UserDataManager state in
 * one success callback. Plain user fields are copied first. Then come cooperator items,
 * characters, teams, accessories, items, character logs, stage progress, hall standings, map
 * unlocks, hall results and missions. Characters must be read before teams because each team slot
 * is checked by looking up its character. Item counts and stage clear flags are reset before their
 * lists are read, so only this response sets them. The login bonus flag, the friend request
 * baseline and the hall result list are merged with existing state rather than replaced.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレイヤー情報
/// </summary>
public class NetworkElement_player_info : NetworkElement_player
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "info";
	}

	/// <summary>
	/// 通信成功時のコールバック
	/// </summary>
	protected override bool Callback_OnSuccess()
	{
		JsonDic data1 = this.GetJson();

		UserDataStructures.User user = UserDataManager.GetUser();
		user.m_lUniqueID              = data1.GetLong("public_id");
		user.m_strName                = data1.GetString("nickname");
		// Experience goes through SetExperience rather than a direct field write, so any values
		// the user record derives from it are handled there.
		user.SetExperience(            data1.GetInt("exp"));
		user.m_iBerry                 = data1.GetInt("berry");
		user.m_iGrowPower             = data1.GetInt("growth_power");
		user.m_iDancePoint            = data1.GetInt("dp");
		user.m_iCharacterPossessionMax = data1.GetInt("count_chara");
		user.m_iDanceHallRate         = data1.GetInt("rate_normal");
		user.m_iGroupID               = data1.GetInt("group_id");
		user.m_iPirateCoin            = data1.GetInt("coin");

		UserDataStructures.LoginBonus loginBonus = UserDataManager.GetLoginBonus();
		// This only ever raises the flag: once m_bUpdate is true, a later response with
		// loginbonus_flag 0 leaves it true.
		if( !loginBonus.m_bUpdate ) { loginBonus.m_bUpdate = (data1.GetInt("loginbonus_flag") == 1)?(true):(false); }

		user.m_strBirthDate       = data1.GetString("birthdate");
		user.m_bPurchaseConsent   = (data1.GetInt("purchase_consent_flag") == 1)?(true):(false);
		user.m_iDanceHallTicket   = data1.GetInt("ticket");
		user.m_iFriendRequestCount = data1.GetInt("friend_request");

		// The baseline is seeded only while it is zero or below; a positive baseline from an
		// earlier call is kept, so new requests can be measured against it.
		if ( user.m_iFriendRequestCountTemp <= 0 ) {
			user.m_iFriendRequestCountTemp = user.m_iFriendRequestCount;
		}
		user.m_iStamina               = data1.GetInt("strength");
		user.m_iStaminaMax            = data1.GetInt("strength_max");
		user.m_lStaminaRecoveryTime   = data1.GetLong("next_recovery_time");
		user.m_iHitPoint              = data1.GetInt("hp");
		user.m_iBattleCount           = data1.GetInt("count_battle");
		user.m_lBestScore             = data1.GetLong("max_score");
		user.m_iBestCombo             = data1.GetInt("max_combo");
		user.m_iHallPlayCount         = data1.GetInt("hall_play_count");
		user.m_iBerryGalmetroCount       = data1.GetInt("berry_galmetro_count");
		user.m_iCoinGalmetroCount        = data1.GetInt("coin_galmetro_count");
		user.m_iEventGalmetroCount       = data1.GetInt("event_galmetro_count");
		user.m_iLoginCount            = data1.GetInt("login_count");
		user.m_bMojaLinkStatus        = (data1.GetInt("link_status") == 1)?(true):(false);

		UserDataStructures.Invite invite = UserDataManager.GetInvite();
		invite.m_strInviteCode = data1.GetString("invite_code");
		invite.m_iInviteCount = data1.GetInt   ("invite_count");

		UserDataStructures.GalmetroCard galmetroCard = UserDataManager.GetGalmetroCard();
		// Starts false, then becomes true if the stored date cannot be parsed or at least one
		// whole day has passed. TimeSpan.Days truncates: last free draw at 10:00 yesterday and now
		// 09:59 gives 0 days and false, while 10:00 gives 1 day and true.
		galmetroCard.m_bOnceFree = false;
		DateTime dt;
		if ( DateTime.TryParse(data1.GetString("free_berry_galmetro_date"), out dt) == true ) {
			TimeSpan ts = UserDataManager.GetEtc().GetTime() - dt;
			if ( ts.Days >= 1 ) {
				galmetroCard.m_bOnceFree = true;
			}
		} else {
			galmetroCard.m_bOnceFree = true;
		}

		// Appends one empty Present per waiting present, so the list's Count carries the waiting
		// count while the entries hold no data; a count of 0 or less adds none.
		List<UserDataStructures.Present> presentList = UserDataManager.GetPresentList(true);
		int presentWaitingCount = data1.GetInt   ("present_count");
		for(int i = 0; i < presentWaitingCount; i++ ) {
			UserDataStructures.Present present = new UserDataStructures.Present();
			presentList.Add(present);
		}

		UserDataStructures.Shop shop = UserDataManager.GetShop();
		shop.m_Coin.m_bSale = (data1.GetInt("sale_flag_coin") == 1)?(true):(false);
		shop.m_Item.m_bSale = (data1.GetInt("sale_flag_item") == 1)?(true):(false);

		JsonDic cooperatorJson = data1.GetJsonDic("cooperator");
		if (cooperatorJson != null) {

			user.m_Cooperator.m_iFriendCount = cooperatorJson.GetInt("count_friend");
			user.m_Cooperator.m_iOtherCount = cooperatorJson.GetInt("count_other");
			// Cleared before refilling so that items dropped by the server do not linger from an
			// earlier response.
			user.m_Cooperator.m_aItemList.Clear();

			JsonDic itemJson = cooperatorJson.GetJsonDic("item_list");
			if (itemJson != null) {

				ICollection keys = itemJson.GetKeys();       // アイテムIDを取得できる
				if (keys != null) {
					foreach (string key in keys) {

						int itemId = 0;
						// Item keys that are not numeric are skipped rather than mapped to an
						// item.
						if (int.TryParse(key, out itemId)) {

							UserDataStructures.User.Cooperator.Item ci = new UserDataStructures.User.Cooperator.Item();

							JsonDic itemParamJson = itemJson.GetJsonDic(key);
							ci.m_Item = SingletonMonoBehaviour<ParameterManager>.Instance.GetItem((Constant.eItemID)itemId);
							ci.m_iFriendNumber = itemParamJson.GetInt("friend_num");
							ci.m_iOtherNumber = itemParamJson.GetInt("other_num");

							user.m_Cooperator.m_aItemList.Add(ci);
						}
					}
				}
			}
		}
		
		JsonDic characterData = data1.GetJsonDic("chara_list");
		// This must run before the team block, which resolves leader and support IDs through
		// UserDataManager.GetCharacter.
		NetworkUtility.ReadCharacterList(characterData);

		JsonDic teamData = data1.GetJsonDic("team_list");
		if (teamData != null) {

			ICollection keys = teamData.GetKeys();       // チームIDを取得できる
			if (keys != null) {

				foreach (string teamID in keys) {

					JsonDic data = teamData.GetJsonDic(teamID);

					// Team keys must be numeric, because int.Parse throws on anything else; teams
					// with no local record are skipped.
					UserDataStructures.Team team = UserDataManager.GetTeam(int.Parse(teamID));
					if ( team == null ) { continue; }

					// リーダーの設定
					int leaderCharacterID = data.GetInt("leader_chara_id");
					UserDataStructures.Character leaderCharacter = UserDataManager.GetCharacter(leaderCharacterID);
					// If the leader is not known locally, the team keeps its previous leader ID.
					// The Exists check stops the same team ID from being added to a character
					// twice across repeated calls.
					if (leaderCharacter != null)
					{
						team.m_iLeaderCharacterID = leaderCharacterID;
						if (leaderCharacter.m_alTeamID.Exists(item => { return item == team.m_lUniqueID; }) == false)
						{
							leaderCharacter.m_alTeamID.Add(team.m_lUniqueID);
						}
					}

					// サポートキャラの設定
					for(int j = 0; j < team.m_aiSupportCharacterID.Length; j++)
					{
						// Slot keys are one-based: with three support slots the keys read are
						// support_chara_id_1, _2 and _3.
						int supportCharacterID = data.GetInt("support_chara_id_" + (j + 1).ToString());
						UserDataStructures.Character supportCharacter = UserDataManager.GetCharacter(supportCharacterID);
						if (supportCharacter != null)
						{
							team.m_aiSupportCharacterID[j] = supportCharacterID;
							if (supportCharacter.m_alTeamID.Exists(item => { return item == team.m_lUniqueID; }) == false)
							{
								supportCharacter.m_alTeamID.Add(team.m_lUniqueID);
							}
						}
						else
						{
							// An unknown support character empties the slot by writing 0, unlike
							// the leader, which keeps its old value.
							team.m_aiSupportCharacterID[j] = 0;
						}
					}
				}
			}
		}

		JsonDic accessoryJson = data1.GetJsonDic("accessory_list");
		NetworkUtility.ReadAccessoryList(accessoryJson);

		JsonDic charaAccJson = data1.GetJsonDic("chara_accessory_list");
		NetworkUtility.ReadCharacterAccessoryList( charaAccJson );

        // Every held count is zeroed first, so the counts come from this response's item_list
        // rather than from an earlier one.
        List<UserDataStructures.Item> itemList = UserDataManager.GetItemList(false);
        foreach( UserDataStructures.Item item in itemList ) {
            item.m_iNumber = 0;
        }
		JsonDic itemData = data1.GetJsonDic("item_list");
		NetworkUtility.ReadItemList(itemData);

        // Called for its effect with true before the log entries are added; the returned list is
        // not used.
        UserDataManager.GetCharacterLogList(true);

        JsonList characterLogData = data1.GetJsonList("chara_get_log_list");
		for(int i = 0; i < characterLogData.GetCount(); i++)
		{
			JsonDic data = characterLogData.GetJsonDic(i);
			string charaIDStr = data.GetString("chara_id");

			int charaID = 0;
			// Log entries whose chara_id is not numeric are dropped.
			if (int.TryParse(charaIDStr, out charaID))
			{
				UserDataManager.AddCharacterLog(charaID);
			}
		}

		List<UserDataStructures.Stage> stageList = UserDataManager.GetStageList(false);
		// Clear flags are reset so that stages missing from every stage list below read as not
		// cleared.
		foreach (UserDataStructures.Stage stage in stageList) {
			stage.m_bClear = false;
		}

		JsonDic stageData = data1.GetJsonDic("stage_list");
		if (stageData != null) {

			ICollection keys = stageData.GetKeys();
			if (keys != null) {
				foreach (string id in keys) {

					JsonDic data = stageData.GetJsonDic(id);

					int stageId;
					// The parse result is ignored, so a non-numeric key leaves stageId at 0 and is
					// kept only if a stage with ID 0 exists.
					int.TryParse(id, out stageId);

					UserDataStructures.Stage stage = UserDataManager.GetStageFromStageID(stageId);
					if (stage == null) continue;

					stage.m_iTrophy = data.GetInt("get_trophy");
					stage.m_iBestScore = data.GetInt("max_score");
					stage.m_iPlayCount = data.GetInt("count_play");
					stage.m_bClear = (data.GetInt("clear_flag") == 1) ? (true) : (false);
					stage.m_bEnemyGet = (data.GetInt("enemy_get_flag") == 1) ? (true) : (false);
				}
			}
		}

		JsonDic weekStageData = data1.GetJsonDic("week_stage_list");
		if (weekStageData != null) {

			ICollection keys = weekStageData.GetKeys();
			if (keys != null) {
				foreach (string week in keys) {

					// Nested by week and then by stage ID; the week key only selects the inner
					// table. The same fields as stage_list are written, so a stage listed in
					// several tables keeps the values from the last one read.
					JsonDic weekStageList = weekStageData.GetJsonDic(week);

					ICollection childKeys = weekStageList.GetKeys();
					if (childKeys != null) {
						foreach (string id in childKeys) {
							JsonDic data = weekStageList.GetJsonDic(id);

							int stageId;
							int.TryParse(id, out stageId);

							UserDataStructures.Stage stage = UserDataManager.GetStageFromStageID(stageId);
							if (stage == null) continue;

							stage.m_iTrophy = data.GetInt("get_trophy");
							stage.m_iBestScore = data.GetInt("max_score");
							stage.m_iPlayCount = data.GetInt("count_play");
							stage.m_bClear = (data.GetInt("clear_flag") == 1) ? (true) : (false);
							stage.m_bEnemyGet = (data.GetInt("enemy_get_flag") == 1) ? (true) : (false);
						}
					}
				}
			}
		}

		// Same two-level shape and field writes as the week stages, and it runs after them, so
		// these values win for any shared stage ID.
		JsonDic guerrillaStageData = data1.GetJsonDic("guerrilla_stage_list");
		if (guerrillaStageData != null) {

			ICollection keys = guerrillaStageData.GetKeys();
			if (keys != null) {
				foreach (string week in keys) {

					JsonDic guerrillaStageList = guerrillaStageData.GetJsonDic(week);

					ICollection childKeys = guerrillaStageList.GetKeys();
					if (childKeys != null) {
						foreach (string id in childKeys) {
							JsonDic data = guerrillaStageList.GetJsonDic(id);

							int stageId;
							int.TryParse(id, out stageId);

							UserDataStructures.Stage stage = UserDataManager.GetStageFromStageID(stageId);
							if (stage == null) continue;

							stage.m_iTrophy = data.GetInt("get_trophy");
							stage.m_iBestScore = data.GetInt("max_score");
							stage.m_iPlayCount = data.GetInt("count_play");
							stage.m_bClear = (data.GetInt("clear_flag") == 1) ? (true) : (false);
							stage.m_bEnemyGet = (data.GetInt("enemy_get_flag") == 1) ? (true) : (false);
						}
					}
				}
			}
		}

		JsonDic hallStepData = data1.GetJsonDic("hall_step_list");
		if (hallStepData != null) {
			// When present, this overwrites the rate_normal value already taken from the top
			// level.
			user.m_iDanceHallRate = hallStepData.GetInt("rate_normal");
			user.m_iDanceHallStep = hallStepData.GetInt("step_normal");
			user.m_iDanceHallOrder = hallStepData.GetInt("rank_normal");
		}

		JsonDic eventHallStepData = data1.GetJsonDic("hall_event_step_list");
		if (eventHallStepData != null) {
			user.m_iEventDanceHallRate = eventHallStepData.GetInt("rate_event");
			user.m_iEventDanceHallStep = eventHallStepData.GetInt("step_event");
			user.m_iEventDanceHallOrder = eventHallStepData.GetInt("rank_event");
		}


		List<UserDataStructures.WorldMap> worldMapList = UserDataManager.GetWorldMapList(false);
		JsonList worldMapData = data1.GetJsonList("world_list");
		NetworkUtility.ReadWorldMapList( worldMapData, worldMapList );

		List<UserDataStructures.Area> areaList = UserDataManager.GetAreaList(false);
		JsonList areaData = data1.GetJsonList("area_list");
		NetworkUtility.ReadAreaList(areaData, areaList);

		List<UserDataStructures.Stage> stageList2 = UserDataManager.GetStageList(false);
		JsonList openStageData = data1.GetJsonList("open_stage_list");
		NetworkUtility.ReadOpenStageList(openStageData, stageList2);

		UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();
		JsonList danceHallResultData = data1.GetJsonList("hall_result_list");
		// Results load only while the local list is empty, so repeated info calls do not append
		// duplicates.
		if (danceHallResultData != null && danceHall.m_aResultList.Count <= 0) {
			for(int i=0; i<danceHallResultData.GetCount(); i++) {
				JsonDic data = danceHallResultData.GetJsonDic(i);
				UserDataStructures.DanceHall.Result result = new UserDataStructures.DanceHall.Result();
				// Only hall_type 2 maps to EVENT; every other value becomes NORMAL.
				result.m_eDanceHallType = (data.GetInt("hall_type") == 2) ? (Constant.eDanceHallType.EVENT) : (Constant.eDanceHallType.NORMAL);
				result.m_lUniqueID = data.GetLong("id");
				result.m_strEventName = data.GetString("name_text_id");
				// If a date cannot be parsed, TryParse leaves DateTime.MinValue in the field.
				DateTime.TryParse(data.GetString("op_date"), out result.m_dtStart);
				DateTime.TryParse(data.GetString("ed_date"), out result.m_dtEnd);
				result.m_iOrder = data.GetInt("ranking");
				result.m_iRate = data.GetInt("rate");
				result.m_iTitleTextID = data.GetInt("title_text_id");
				danceHall.m_aResultList.Add(result);
			}
		}

		// Missions are read last, after all the other user state has been applied.
		JsonList members = data1.GetJsonList("mission_list");
		NetworkUtility.ReadMissionList(members);
		return true;
	}
}
