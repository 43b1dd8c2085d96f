/*
 * Sends an MD5 hash of the app signature to the management endpoint and, on success, loads the
 * management payload into the shared user-data stores. These cover environment and key settings,
 * feature open flags, tutorial progress, normal and event dance halls, stages, card pools, DP
 * gacha, invites, serials and ads. Most lists are cleared, then rebuilt from JSON objects keyed by
 * numeric ID, and keys that are not longs are skipped. Dance halls also take sequential parameter
 * table IDs from a bounded range. Last, the callback sets a device browser flag, stores the server
 * and resource times and clears the update flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

//------------------------------------------------------------
// サーバーから必要なデータを取得します.
//------------------------------------------------------------
public class NetworkElement_master_management : NetworkElement_master
{
	//============================================================
	// 生成と破棄.
	//============================================================
	public NetworkElement_master_management() : base()
	{
	}

	//============================================================
	// 通信.
	//============================================================
	//------------------------------------------------------------
	//------------------------------------------------------------
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "management";
	}

	//------------------------------------------------------------
	//------------------------------------------------------------
	protected override Dictionary<string, object> GetPost()
	{
		// The POST body has one field, hash. It holds the MD5 digest of the UTF-8 bytes of the
		// native app signature, written as hex by Utility.Bin2Hex.
		Dictionary<string, object> table = new Dictionary<string, object>();
		byte[] hash = null;
		string signature = NativePlugin.GetSignature();

		// The using block disposes the provider right after hashing. MD5 yields a 16-byte digest
		// whatever the input length.
		using (MD5 md5 = new MD5CryptoServiceProvider()) {
			hash = md5.ComputeHash(Encoding.UTF8.GetBytes(signature));
		}
		if (hash == null) {
			TextAsset text = Resources.Load<TextAsset>("Text/DialogContain");

			using (MD5 md5 = new MD5CryptoServiceProvider()) {
				hash = md5.ComputeHash(text.bytes);
			}
		}
		table.Add("hash",		Utility.Bin2Hex(hash, -1));

		return table;
	}

	//------------------------------------------------------------
	//------------------------------------------------------------
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();

		UserDataStructures.Management management = UserDataManager.GetManagement();
		// The flag is inverted: env_flag 0 marks a test environment, and any other value, such as
		// 1, marks a non-test one.
		management.m_bEnvironmentTest	= (json.GetInt("env_flag") == 0) ? true : false;
		management.m_strCipherKey		= json.GetString("cipher_key", true);
		management.m_strPackListKey		= json.GetString("decryption_key", true);
		management.m_lStaminaRecoveryTime = json.GetLong("strength_recovery_time");

		UserDataStructures.User user = UserDataManager.GetUser();
		user.m_strName					= json.GetString("nickname", true);

		// Each open-flag block is optional. When its object is missing, the earlier enable flags
		// stay as they were, unlike the lists below, which are cleared first.
		JsonDic shop = json.GetJsonDic("shop_open");
		if (shop != null) {
			management.m_Shop.m_bEnable	= (shop.GetInt("enable_flag") == 1) ? true : false;
		}

		JsonDic hall = json.GetJsonDic("hall_open");
		if (hall != null) {
			management.m_DanceHall.m_bEnable			= (hall.GetInt("hall_enable_flag") == 1) ? true : false;
			management.m_DanceHall.m_bEventEnable		= (hall.GetInt("hall_event_enable_flag") == 1) ? true : false;
		}

		JsonDic galmetro = json.GetJsonDic("galmetro_open");
		if (galmetro != null) {
			management.m_GalmetroCard.m_bBerryEnable		= (galmetro.GetInt("berry_enable_flag") == 1) ? true : false;
			management.m_GalmetroCard.m_bCoinEnable		= (galmetro.GetInt("coin_enable_flag") == 1) ? true : false;
			management.m_GalmetroCard.m_bEventEnable		= (galmetro.GetInt("event_enable_flag") == 1) ? true : false;
		}

		// チュートリアルリスト.
		UserDataStructures.Tutorial tutorial = UserDataManager.GetTutorial();
		// A tutorial_flag of 1 marks the whole tutorial cleared. The step list is then cleared and
		// rebuilt in the order the server sends.
		tutorial.m_bClear	= (json.GetInt("tutorial_flag") == 1) ? true : false;
		List<UserDataStructures.Tutorial.Step> stepList = tutorial.m_aStepList;
		stepList.Clear();
		JsonList list4 = json.GetJsonList("tutorial_list");
		if (list4 != null) {
			for (int i = 0; i < list4.GetCount(); i++) {
				JsonDic temp4 = list4.GetJsonDic(i);
				UserDataStructures.Tutorial.Step step = new UserDataStructures.Tutorial.Step();
				step.m_iStep			= temp4.GetInt("step");
				step.m_iCharacterID		= temp4.GetInt("get_chara_id");
				step.m_bClear			= (temp4.GetInt("clear_flag") == 1) ? true : false;
				stepList.Add(step);
			}
		}

		// first_stage is optional. When it is present, it overwrites the shared battle result with
		// the outcome of the first stage.
		JsonDic tutorial_first = json.GetJsonDic("first_stage");
		if (tutorial_first != null) {
			UserDataStructures.BattleResult tutorial_result = UserDataManager.GetBattleResult();
			// win_flag is cast straight into Constant.eResult, so the server's numbers must match
			// the enum's values.
			tutorial_result.m_eResult	= (Constant.eResult)tutorial_first.GetInt("win_flag");
			tutorial_result.m_iCombo	= tutorial_first.GetInt("combo");
			tutorial_result.m_lScore	= tutorial_first.GetLong("score");
			int button_all				= tutorial_first.GetInt("total_button_count");
			int button_hit				= tutorial_first.GetInt("valid_button_count");
			// Hits go into judge slot 3 and the remainder into slot 0. For example,
			// total_button_count 120 with valid_button_count 100 gives slot 3 = 100 and slot 0 =
			// 20. Other slots are not touched.
			tutorial_result.m_aiJudge[3]	= button_hit;
			tutorial_result.m_aiJudge[0]	= button_all - button_hit;
		}

		// 定時ダンスホールリスト.
		List<UserDataStructures.DanceHall.DanceHallInfo> temp_hall_list = UserDataManager.GetDanceHall().m_aNormalDanceHallList;
		temp_hall_list.Clear();
		JsonDic list5 = json.GetJsonDic("hall_list");
		if (list5 != null) {
			ICollection keys = list5.GetKeys();
			if (keys != null) {
				// Each accepted hall takes the next parameter table ID, starting at
				// DANCE_HALL_MIN. That ID is passed to ReadDanceHallParameterList, which links the
				// hall's parameters to that table slot.
				ParameterManager.eTable id_dance = ParameterManager.eTable.DANCE_HALL_MIN;
				foreach (string key in keys) {
					// Once the ID passes DANCE_HALL_MAX, the remaining halls are dropped with a
					// warning. If MIN to MAX spans three IDs, a fourth valid hall stops the loop.
					if (id_dance > ParameterManager.eTable.DANCE_HALL_MAX) {
						Debug.LogWarning("dance hall list over.");
						break;
					}

					JsonDic temp5 = list5.GetJsonDic(key);
					UserDataStructures.DanceHall.DanceHallInfo hall_date = new UserDataStructures.DanceHall.DanceHallInfo();
					// A key that does not parse as a long skips the hall without using up a table
					// ID, because id_dance only advances after a hall is added.
					if (long.TryParse(key, out hall_date.m_lUniqueID) == true) {
						hall_date.m_strEventName	= temp5.GetString("name_text_id", true);
						hall_date.m_strDescription	= temp5.GetString("detail_text_id", true);
						// When a date string does not parse, DateTime.TryParse leaves
						// DateTime.MinValue in the field, so a bad op_date or ed_date becomes the
						// earliest possible date.
						System.DateTime.TryParse(temp5.GetString("op_date", true), out hall_date.m_dtStart);
						System.DateTime.TryParse(temp5.GetString("ed_date", true), out hall_date.m_dtEnd);

						// ランキング報酬リスト.
						JsonDic list5_1 = temp5.GetJsonDic("ranking_list");
						NetworkUtility.ReadRankingPayList(list5_1, hall_date.m_aRankingPayList);

						// ダンスホールのパラメーターリスト.
						JsonDic list5_2 = temp5.GetJsonDic("list");
						NetworkUtility.ReadDanceHallParameterList(list5_2, hall_date.m_aBGMList, id_dance);
						// The ticket cost comes from the first BGM entry of each hall that has
						// one. With several halls, the last such hall sets m_iNormalConsumeTicket.
						if (hall_date.m_aBGMList.Count > 0) {
							UserDataManager.GetDanceHall().m_iNormalConsumeTicket = hall_date.m_aBGMList[0].m_DanceHall.consume_ticket;
						}

						// ターン別設定情報リスト.
						JsonDic list5_3 = temp5.GetJsonDic("step_list");
						NetworkUtility.ReadStepList(list5_3, hall_date.m_aStepList);

						temp_hall_list.Add(hall_date);
						id_dance++;
					}
				}
			}
		}


		// Event halls follow the same steps as normal halls. They use their own ID range,
		// EVENT_HALL_MIN to EVENT_HALL_MAX, and their own ticket field, which the last event hall
		// with a BGM entry sets.
		List<UserDataStructures.DanceHall.DanceHallInfo> temp_hall_event_list = UserDataManager.GetDanceHall().m_aEventDanceHallList;
		temp_hall_event_list.Clear();

		JsonDic event_hall_list = json.GetJsonDic("event_hall_list");
		if (event_hall_list != null) {
			ICollection keys = event_hall_list.GetKeys();
			if (keys != null) {
				ParameterManager.eTable id_event = ParameterManager.eTable.EVENT_HALL_MIN;
				foreach (string key in keys) {
					if (id_event > ParameterManager.eTable.EVENT_HALL_MAX) {
						Debug.LogWarning("event dance hall list over.");
						break;
					}

					JsonDic temp5 = event_hall_list.GetJsonDic(key);
					UserDataStructures.DanceHall.DanceHallInfo hall_date = new UserDataStructures.DanceHall.DanceHallInfo();
					if (long.TryParse(key, out hall_date.m_lUniqueID) == true) {
						hall_date.m_strEventName	= temp5.GetString("name_text_id", true);
						hall_date.m_strDescription	= temp5.GetString("detail_text_id", true);
						System.DateTime.TryParse(temp5.GetString("op_date", true), out hall_date.m_dtStart);
						System.DateTime.TryParse(temp5.GetString("ed_date", true), out hall_date.m_dtEnd);

						// ランキング報酬リスト.
						JsonDic list5_1 = temp5.GetJsonDic("ranking_list");
						NetworkUtility.ReadRankingPayList(list5_1, hall_date.m_aRankingPayList);

						// ダンスホールのパラメーターリスト.
						JsonDic list5_2 = temp5.GetJsonDic("list");
						NetworkUtility.ReadDanceHallParameterList(list5_2, hall_date.m_aBGMList, id_event);
						if (hall_date.m_aBGMList.Count > 0) {
							UserDataManager.GetDanceHall().m_iEventConsumeTicket = hall_date.m_aBGMList[0].m_DanceHall.consume_ticket;
						}

						// ターン別設定情報リスト.
						JsonDic list5_3 = temp5.GetJsonDic("step_list");
						NetworkUtility.ReadStepList(list5_3, hall_date.m_aStepList);

						temp_hall_event_list.Add(hall_date);
						id_event++;
					}
				}
			}
		}


		// 期間限定ステージリスト.
		List<UserDataStructures.StageWeek> stageWeek_list = UserDataManager.GetStageWeekList(true);
		// This list is not cleared here. Entries are appended to whatever GetStageWeekList(true)
		// returns.
		JsonDic list7 = json.GetJsonDic("stage_week_list");
		if (list7 != null) {
			ICollection keys = list7.GetKeys();
			if (keys != null) {
				foreach (string key in keys) {
					UserDataStructures.StageWeek stageWeek = new UserDataStructures.StageWeek();
					if (long.TryParse(key, out stageWeek.m_lUniqueID) == true) {
						JsonDic temp7 = list7.GetJsonDic(key);

						stageWeek.m_eDayWeek			= (Constant.eDayWeek)temp7.GetInt("week_no");
						stageWeek.m_strName				= temp7.GetString("event_name", true);
						stageWeek.m_strDescription		= temp7.GetString("description", true);
						stageWeek.m_strBannerURL		= temp7.GetString("banner_url", true);
						// The three stage IDs fill slots 0, 1 and 2 in easy, normal, hard order.
						// The guerrilla stages below use the same layout.
						stageWeek.m_aiStage[0]			= temp7.GetInt("stage_id_easy");
						stageWeek.m_aiStage[1]			= temp7.GetInt("stage_id_normal");
						stageWeek.m_aiStage[2]			= temp7.GetInt("stage_id_hard");
						System.DateTime.TryParse(temp7.GetString("op_date", true), out stageWeek.m_dtStart);
						System.DateTime.TryParse(temp7.GetString("ed_date", true), out stageWeek.m_dtEnd);

						stageWeek_list.Add(stageWeek);
					}
				}
			}
		}

		// ゲリラステージリスト.
		List<UserDataStructures.StageGuerrilla> guerrilla_list = UserDataManager.GetStageGuerrillaList(true);
		JsonDic guerrilla = json.GetJsonDic("stage_guerrilla_list");
		if (guerrilla != null) {
			ICollection keys = guerrilla.GetKeys();
			if (keys != null) {
				foreach (string key in keys) {
					UserDataStructures.StageGuerrilla stageGuerrilla = new UserDataStructures.StageGuerrilla();
					if (long.TryParse(key, out stageGuerrilla.m_lUniqueID) == true) {
						JsonDic temp7 = guerrilla.GetJsonDic(key);

						stageGuerrilla.m_strName		= temp7.GetString("event_name", true);
						stageGuerrilla.m_strPrefab		= temp7.GetString("prefab", true);
						stageGuerrilla.m_strBannerURL	= temp7.GetString("banner_url", true);
						stageGuerrilla.m_aiStage[0]		= temp7.GetInt("stage_id_easy");
						stageGuerrilla.m_aiStage[1]		= temp7.GetInt("stage_id_normal");
						stageGuerrilla.m_aiStage[2]		= temp7.GetInt("stage_id_hard");

						JsonDic list7_1 = temp7.GetJsonDic("group_id_list");
						// ReadGroupIDList receives the whole stageGuerrilla object rather than one
						// of its lists.
						NetworkUtility.ReadGroupIDList(list7_1, stageGuerrilla);

						guerrilla_list.Add(stageGuerrilla);
					}
				}
			}
		}

		// ベリー.
		List<UserDataStructures.GalmetroCard.BerryInfo> berry_list = UserDataManager.GetGalmetroCard().m_aBerryList;
		// The berry, coin and event card pools are each cleared and rebuilt. Every entry reads its
		// normal and rare lists through ReadGalmetroCardGetList.
		berry_list.Clear();
		JsonDic list8 = json.GetJsonDic("berry_galmetro_list");
		if (list8 != null) {
			ICollection keys = list8.GetKeys();
			if (keys != null) {
				foreach (string key in keys) {
					UserDataStructures.GalmetroCard.BerryInfo berry = new UserDataStructures.GalmetroCard.BerryInfo();
					if (long.TryParse(key, out berry.m_lUniqueID) == true) {
						JsonDic temp8 = list8.GetJsonDic(key);
						berry.m_iBerry1					= temp8.GetInt("once_berry");
						berry.m_iBerry11				= temp8.GetInt("tentimes_berry");

						JsonDic list8_0 = temp8.GetJsonDic("normal_list");
						NetworkUtility.ReadGalmetroCardGetList(list8_0, berry.m_aNormalList);

						JsonDic list8_1 = temp8.GetJsonDic("rare_list");
						NetworkUtility.ReadGalmetroCardGetList(list8_1, berry.m_aRareList);

						System.DateTime.TryParse(temp8.GetString("op_date", true), out berry.m_dtStart);
						System.DateTime.TryParse(temp8.GetString("ed_date", true), out berry.m_dtEnd);

						berry_list.Add(berry);
					}
				}
			}
		}

		// コイン.
		List<UserDataStructures.GalmetroCard.CoinInfo> coin_list = UserDataManager.GetGalmetroCard().m_aCoinList;
		coin_list.Clear();
		JsonDic list9 = json.GetJsonDic("coin_galmetro_list");
		if (list9 != null) {
			ICollection keys = list9.GetKeys();
			if (keys != null) {
				foreach (string key in keys) {
					UserDataStructures.GalmetroCard.CoinInfo coin = new UserDataStructures.GalmetroCard.CoinInfo();
					if (long.TryParse(key, out coin.m_lUniqueID) == true) {
						JsonDic temp9 = list9.GetJsonDic(key);
						coin.m_iCoin1					= temp9.GetInt("once_coin");
						coin.m_iCoin11					= temp9.GetInt("tentimes_coin");
						coin.m_strLeaderIntroduction	= temp9.GetString("leader_introduction", true);
						coin.m_strSupportIntroduction	= temp9.GetString("support_introduction", true);

						JsonDic list9_0 = temp9.GetJsonDic("normal_list");
						NetworkUtility.ReadGalmetroCardGetList(list9_0, coin.m_aNormalList);

						JsonDic list9_1 = temp9.GetJsonDic("rare_list");
						NetworkUtility.ReadGalmetroCardGetList(list9_1, coin.m_aRareList);

						// The standout lists are JSON arrays read with GetJsonList, while the
						// normal and rare lists are keyed objects read with GetJsonDic.
						JsonList list9_2 = temp9.GetJsonList("standout_leader_list");
						NetworkUtility.ReadLeaderList(list9_2, coin.m_aLeaderList);

						JsonList list9_3 = temp9.GetJsonList("standout_support_list");
						NetworkUtility.ReadSupportList(list9_3, coin.m_aSupportList);

						System.DateTime.TryParse(temp9.GetString("op_date", true), out coin.m_dtStart);
						System.DateTime.TryParse(temp9.GetString("ed_date", true), out coin.m_dtEnd);

						coin_list.Add(coin);
					}
				}
			}
		}

		// コインイベント.
		List<UserDataStructures.GalmetroCard.EventInfo> event_list = UserDataManager.GetGalmetroCard().m_aEventList;
		event_list.Clear();
		JsonDic list10 = json.GetJsonDic("event_galmetro_list");
		if (list10 != null) {
			ICollection keys = list10.GetKeys();
			if (keys != null) {
				foreach (string key in keys) {
					// Event card entries read the same fields as coin entries, plus event name,
					// banner URL and prefab.
					UserDataStructures.GalmetroCard.EventInfo even_coin = new UserDataStructures.GalmetroCard.EventInfo();
					if (long.TryParse(key, out even_coin.m_lUniqueID) == true) {
						JsonDic temp10 = list10.GetJsonDic(key);
						even_coin.m_iCoin1					= temp10.GetInt("once_coin");
						even_coin.m_iCoin11					= temp10.GetInt("tentimes_coin");
						even_coin.m_strEventName			= temp10.GetString("event_name", true);
						even_coin.m_strBannerURL			= temp10.GetString("banner_url", true);
						even_coin.m_strPrefab				= temp10.GetString("prefab", true);
						even_coin.m_strLeaderIntroduction	= temp10.GetString("leader_introduction", true);
						even_coin.m_strSupportIntroduction	= temp10.GetString("support_introduction", true);

						JsonDic list10_0 = temp10.GetJsonDic("normal_list");
						NetworkUtility.ReadGalmetroCardGetList(list10_0, even_coin.m_aNormalList);

						JsonDic list10_1 = temp10.GetJsonDic("rare_list");
						NetworkUtility.ReadGalmetroCardGetList(list10_1, even_coin.m_aRareList);

						JsonList list10_2 = temp10.GetJsonList("standout_leader_list");
						NetworkUtility.ReadLeaderList(list10_2, even_coin.m_aLeaderList);

						JsonList list10_3 = temp10.GetJsonList("standout_support_list");
						NetworkUtility.ReadSupportList(list10_3, even_coin.m_aSupportList);

						System.DateTime.TryParse(temp10.GetString("op_date", true), out even_coin.m_dtStart);
						System.DateTime.TryParse(temp10.GetString("ed_date", true), out even_coin.m_dtEnd);

						event_list.Add(even_coin);
					}
				}
			}
		}

		// DPガシャ.
		List<UserDataStructures.DanceHall.DPgasyaInfo> dance_point_list = UserDataManager.GetDanceHall().m_aDPgasyaList;
		dance_point_list.Clear();

		JsonDic dpgasha_list = json.GetJsonDic("dpgasha_list");
		if (dpgasha_list != null) {
			ICollection keys = dpgasha_list.GetKeys();
			if (keys != null) {
				foreach (string key in keys) {
					UserDataStructures.DanceHall.DPgasyaInfo dance_point_date = new UserDataStructures.DanceHall.DPgasyaInfo();
					if (long.TryParse(key, out dance_point_date.m_lUniqueID) == true) {
						JsonDic temp_dance_point = dpgasha_list.GetJsonDic(key);
						// A DP gacha entry holds only its once_dp cost and its open window.
						dance_point_date.m_iConsumeDancePoint = temp_dance_point.GetInt("once_dp");
						System.DateTime.TryParse(temp_dance_point.GetString("op_date", true), out dance_point_date.m_dtStart);
						System.DateTime.TryParse(temp_dance_point.GetString("ed_date", true), out dance_point_date.m_dtEnd);

						dance_point_list.Add(dance_point_date);
					}
				}
			}
		}

		// 招待.
		UserDataStructures.Invite invite = UserDataManager.GetInvite();
		// invite_list and invite_input_list are single objects, not keyed lists, so each reward
		// list ends up with zero or one entry.
		invite.m_aReward.Clear();
		JsonDic invite_list = json.GetJsonDic("invite_list");
		if (invite_list != null) {
			UserDataStructures.Invite.Reward reward = new UserDataStructures.Invite.Reward();
			reward.m_iLimitCount							= invite_list.GetInt("limit_count");
			reward.m_eItemID								= (Constant.eItemID)invite_list.GetInt("item_id");
			reward.m_iItemNumber							= invite_list.GetInt("item_num");
			System.DateTime.TryParse(invite_list.GetString("op_date", true), out reward.m_dtStart);
			System.DateTime.TryParse(invite_list.GetString("ed_date", true), out reward.m_dtEnd);
			invite.m_aReward.Add(reward);
		}
		invite.m_aInputReward.Clear();
		JsonDic invite_input_list = json.GetJsonDic("invite_input_list");
		if (invite_input_list != null) {
			UserDataStructures.Invite.InputReward input = new UserDataStructures.Invite.InputReward();
			input.m_eItemID								= (Constant.eItemID)invite_input_list.GetInt("item_id");
			input.m_iItemNumber							= invite_input_list.GetInt("item_num");
			System.DateTime.TryParse(invite_input_list.GetString("op_date", true), out input.m_dtStart);
			System.DateTime.TryParse(invite_input_list.GetString("ed_date", true), out input.m_dtEnd);
			invite.m_aInputReward.Add(input);
		}

		// プレゼント.
		management.m_aSerialList.Clear();
		// Serial entries are stored on management.m_aSerialList and rebuilt the same way as the
		// other keyed lists.
		JsonDic serial_list = json.GetJsonDic("serial_list");
		if (serial_list != null) {
			ICollection keys = serial_list.GetKeys();
			if (keys != null) {
				foreach (string key in keys) {
					UserDataStructures.Present.Serial present = new UserDataStructures.Present.Serial();
					if (long.TryParse(key, out present.m_lUniqueID) == true) {
						JsonDic temp13 = serial_list.GetJsonDic(key);
						present.m_strBannerURL		= temp13.GetString("banner_url", true);
						present.m_eItemID			= (Constant.eItemID)temp13.GetInt("item_id");
						present.m_iItemNumber		= temp13.GetInt("num");
						System.DateTime.TryParse(temp13.GetString("op_date", true), out present.m_dtStart);
						System.DateTime.TryParse(temp13.GetString("ed_date", true), out present.m_dtEnd);

						management.m_aSerialList.Add(present);
					}
				}
			}
		}

		// 広告.
		management.m_aAdList.Clear();
		// Ads are rebuilt the same way, each with a link URL, a banner URL and an open window.
		JsonDic ad_list = json.GetJsonDic("ad_list");
		if (ad_list != null) {
			ICollection keys = ad_list.GetKeys();
			if (keys != null) {
				foreach (string key in keys) {
					UserDataStructures.Management.Ad ad = new UserDataStructures.Management.Ad();
					if (long.TryParse(key, out ad.m_lUniqueID) == true) {
						JsonDic temp14 = ad_list.GetJsonDic(key);
						ad.m_strLinkURL				= temp14.GetString("link_url", true);
						ad.m_strBannerURL			= temp14.GetString("banner_url", true);
						System.DateTime.TryParse(temp14.GetString("op_date", true), out ad.m_dtStart);
						System.DateTime.TryParse(temp14.GetString("ed_date", true), out ad.m_dtEnd);

						management.m_aAdList.Add(ad);
					}
				}
			}
		}

		// 問題のある端末(外部ブラウザを一時的に使用)
		string[] blackList = {
			"samsung SC-01F",
			"samsung SCL22",
		};
		// The match is a substring test: a model string that contains a listed name anywhere turns
		// on opening links through UIWebView.SetOpenURL(true). The first match ends the loop, and
		// nothing here sets the flag back to false.
		string model = Utility.GetDeviceModel();
		foreach (string target in blackList)
		{
			if (model.IndexOf(target) >= 0)
			{
				UIWebView.SetOpenURL(true);
				break;
			}
		}

		// サーバー日時.
		System.DateTime serve_date;
		// The server time is stored only when X-Serve-Date parses; otherwise the earlier static
		// time is kept.
		if (System.DateTime.TryParse(
			json.GetString("X-Serve-Date", true),
			out serve_date))
		{
			UserDataManager.GetEtc().SetStaticTime(serve_date);
		}

		// リソース更新日時.
		System.DateTime resource_date;
		// The resource time is stored under the same rule, so an unparsable X-Resource-Date keeps
		// the earlier value.
		if (System.DateTime.TryParse(
			json.GetString("X-Resource-Date", true),
			out resource_date))
		{
			UserDataManager.GetEtc().SetResourceTime(resource_date);
		}

		// m_bUpdate is cleared only after every section has been read, so an exception raised
		// earlier leaves it unchanged.
		management.m_bUpdate	= false;

		// Any response that gets this far counts as success; missing sections do not cause a
		// failure.
		return true;
	}
}
