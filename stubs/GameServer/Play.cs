// Stand-in for the game server's play API: stages, characters, presents, friends, halls, gacha, missions.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>Seeded anew at each start, or with GAME_RANDOM_SEED.</summary>
		private Random m_Random = new Random();
		private const string SERIAL_CODE = "STANDIN0001";

		/// <summary>The server's campaigns in master/management: halls, gacha, invite and serial rewards.</summary>
		private void Events(JsonObject r)
		{
			const string op = "2015-01-01 00:00:00", ed = "2037-12-31 23:59:59";
			JsonObject rows = new JsonObject();
			for(int h = 1; h <= 2; h++)
			{
				string[] v = HallSong(h);
				JsonObject row = new JsonObject();
				for(int i = 1; i < 35; i++) row["c" + i] = v[i];
				rows[h.ToString()] = row;
			}
			DateTime season = Season(Clock());
			JsonObject steps = new JsonObject();
			for(int s = 1; s <= 3; s++) steps[s.ToString()] = new JsonObject { ["rate_min"] = (s - 1) * 500 + 500, ["title_text_id"] = s, ["dp"] = 1.0 + s * 0.5, ["enemy_hp"] = 1.0 * s, ["enemy_atk"] = 1.0 * s };
			r["hall_list"] = new JsonObject { ["1"] = new JsonObject {
				["name_text_id"] = HALL_NAME[0, 0], ["detail_text_id"] = HALL_NAME[0, 1], ["op_date"] = season.ToString("yyyy-MM-dd HH:mm:ss"), ["ed_date"] = season.AddDays(7).AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"),
				["ranking_list"] = new JsonObject { ["1"] = new JsonObject { ["start_rank"] = 1, ["end_rank"] = HALL_PAY_RANK, ["item_type_1"] = HALL_PAY_ITEM, ["num_1"] = HALL_PAY_NUM } },
				["list"] = rows, ["step_list"] = steps,
			} };
			// The event hall runs the same songs with the "bgm" limit, which every leader meets.
			JsonObject eventRows = (JsonObject)rows.DeepClone();
			foreach(var row in eventRows) row.Value["c1"] = "bgm";
			r["event_hall_list"] = new JsonObject { ["1"] = new JsonObject {
				["name_text_id"] = HALL_NAME[1, 0], ["detail_text_id"] = HALL_NAME[1, 1], ["op_date"] = r["hall_list"]["1"]["op_date"].DeepClone(), ["ed_date"] = r["hall_list"]["1"]["ed_date"].DeepClone(),
				["ranking_list"] = r["hall_list"]["1"]["ranking_list"].DeepClone(), ["list"] = eventRows, ["step_list"] = steps.DeepClone(),
			} };
			r["stage_week_list"] = Row("StageTable", 7) == null ? new JsonObject() : new JsonObject { ["1"] = new JsonObject {
				["week_no"] = ((int)Clock().DayOfWeek + 6) % 7 + 1, ["event_name"] = "Day stage", ["description"] = "Open today", ["banner_url"] = "",
				["stage_id_easy"] = 7, ["stage_id_normal"] = 7, ["stage_id_hard"] = 7, ["op_date"] = op, ["ed_date"] = ed,
			} };
			// Today's guerrilla for group 1 (every player's group), all day.
			string day = Clock().ToString("yyyy-MM-dd");
			r["stage_guerrilla_list"] = Row("StageTable", 8) == null ? new JsonObject() : new JsonObject { ["1"] = new JsonObject {
				["event_name"] = "Guerrilla stage", ["prefab"] = "", ["banner_url"] = "", ["stage_id_easy"] = 8, ["stage_id_normal"] = 8, ["stage_id_hard"] = 8,
				["group_id_list"] = new JsonObject { ["1"] = new JsonObject { ["1"] = new JsonObject { ["op_date"] = day + " 00:00:00", ["ed_date"] = day + " 23:59:59" } } },
			} };
			r["berry_galmetro_list"] = new JsonObject { ["1"] = new JsonObject {
				["once_berry"] = 1000, ["tentimes_berry"] = 10000, ["normal_list"] = Keys("BerryNormalTable"), ["rare_list"] = Keys("BerryRareTable"), ["op_date"] = op, ["ed_date"] = ed,
			} };
			r["coin_galmetro_list"] = new JsonObject { ["1"] = new JsonObject {
				["once_coin"] = 5, ["tentimes_coin"] = 50, ["leader_introduction"] = "", ["support_introduction"] = "",
				["normal_list"] = Keys("CoinNormalTable"), ["rare_list"] = Keys("CoinRareTable"),
				["standout_leader_list"] = Standout("CoinRareTable", true), ["standout_support_list"] = Standout("CoinRareTable", false), ["op_date"] = op, ["ed_date"] = ed,
			} };
			r["event_galmetro_list"] = new JsonObject { ["1"] = new JsonObject {
				["once_coin"] = 5, ["tentimes_coin"] = 50, ["event_name"] = "Event draw", ["banner_url"] = WebURL + "banner_event.png", ["prefab"] = "", ["leader_introduction"] = "", ["support_introduction"] = "",
				["normal_list"] = Keys("EventNormalTable"), ["rare_list"] = Keys("EventRareTable"),
				["standout_leader_list"] = Standout("EventRareTable", true), ["standout_support_list"] = Standout("EventRareTable", false), ["op_date"] = op, ["ed_date"] = ed,
			} };
			r["dpgasha_list"] = new JsonObject { ["1"] = new JsonObject { ["once_dp"] = 100, ["op_date"] = op, ["ed_date"] = ed } };
			r["invite_list"] = new JsonObject { ["limit_count"] = 10, ["item_id"] = 100, ["item_num"] = 5, ["op_date"] = op, ["ed_date"] = ed };
			r["invite_input_list"] = new JsonObject { ["item_id"] = 100, ["item_num"] = 5, ["op_date"] = op, ["ed_date"] = ed };
			r["serial_list"] = new JsonObject { ["1"] = new JsonObject { ["banner_url"] = WebURL + "banner_serial.png", ["item_id"] = 100, ["num"] = 5, ["op_date"] = op, ["ed_date"] = ed } };
			r["ad_list"] = new JsonObject { ["1"] = new JsonObject { ["link_url"] = WebURL + "ad.html", ["banner_url"] = WebURL + "banner.png", ["op_date"] = op, ["ed_date"] = ed } };
		}

		/// <summary>The normal and the event hall: name and description.</summary>
		private static readonly string[,] HALL_NAME = { { "Dance Hall", "Win battles to climb the steps. The season ends on Sunday night." }, { "Event Dance Hall", "Dance the event songs with any leader. The season ends on Sunday night." } };

		/// <summary>The season's ranking reward: ranks 1 to HALL_PAY_RANK get HALL_PAY_NUM of item HALL_PAY_ITEM.</summary>
		private const int HALL_PAY_RANK = 10, HALL_PAY_ITEM = 100, HALL_PAY_NUM = 5;

		/// <summary>A hall season: the week from Monday 00:00 that holds the time.</summary>
		private static DateTime Season(DateTime time)
		{
			return time.Date.AddDays(-(((int)time.DayOfWeek + 6) % 7));
		}

		/// <summary>
		/// Hall song h (1, 2) as the client's DanceHall columns: bgm00h on the first stage's map, motion and sounds;
		/// win exp, power, berry, DP at 24-27, the loss's at 28-31, the power and berry bonus at 32-33.
		/// </summary>
		private string[] HallSong(int h)
		{
			string[] stage = Rows("StageTable").FirstOrDefault() ?? new string[0];
			string[] v = new string[35];
			for(int i = 0; i < 35; i++) v[i] = "";
			v[0] = h.ToString(); v[8] = h.ToString(); v[9] = "1"; v[10] = stage.ElementAtOrDefault(5) ?? "";
			for(int i = 0; i < 3; i++) v[11 + i] = "bgm00" + h + "_0" + (i + 1);
			for(int i = 0; i < 8; i++) v[14 + i] = stage.ElementAtOrDefault(9 + i) ?? "";	// motion, SE
			v[4] = v[5] = stage.ElementAtOrDefault(18) ?? "";
			v[22] = stage.ElementAtOrDefault(21) ?? ""; v[23] = stage.ElementAtOrDefault(23) ?? "";
			v[24] = "10"; v[25] = "10"; v[26] = "100"; v[27] = "100"; v[28] = "5"; v[29] = "5"; v[30] = "50"; v[31] = "5"; v[32] = "10"; v[33] = "100";
			v[34] = stage.ElementAtOrDefault(3) ?? "";
			return v;
		}

		/// <summary>The featured characters of a draw table: leaders with their stats at the top level, or supports.</summary>
		private JsonArray Standout(string table, bool leader)
		{
			JsonArray a = new JsonArray();
			foreach(string[] row in Rows(table))
			{
				string[] c = Row("CharacterTable", Int(row, 0));
				if(c == null || IsLeader(Int(row, 0)) != leader) continue;
				int lv = Int(c, 8);
				a.Add(new JsonObject { ["chara_id"] = Int(c, 0), ["max_level"] = lv, ["max_hp"] = Grown(c, 9, lv), ["max_attack"] = Grown(c, 11, lv) });
			}
			return a;
		}

		private JsonObject Keys(string table)
		{
			JsonObject o = new JsonObject();
			foreach(string[] row in Rows(table)) o[row[0]] = new JsonObject();
			return o;
		}

		private JsonObject Play(string path, Player p, JsonObject post)
		{
			switch(path)
			{
			case "stage/cooperator": return Set(Reply(), "cooperator_list", Others(p));
			case "stage/start":
			case "stage/week/start":
			case "stage/guerrilla/start":
				return StageStart(p, post);
			case "stage/continue":
			case "hall/continue":
				if(p.m_iCoin < 1) return Reply(462);
				p.m_iCoin--;
				return Set(Reply(), "coin", p.m_iCoin);
			case "stage/result":
			case "stage/week/result":
			case "stage/guerrilla/result":
				return StageResult(p, post);
			case "stage/open": p.m_aOpenStage.Add(Int(post, "stage_id")); return Set(Reply(), "open_stage_list", IdList("stage_id", p.m_aOpenStage));
			case "area/open":
				int area = Int(post, "area_id");
				p.m_aOpenArea.Add(area);
				return Set(Reply(), "area_list", IdList("area_id", p.m_aOpenArea));
			case "chara/team":
				p.m_lTeamNo = Long(post, "team_no");
				if(post["team_list"] is JsonObject teams) foreach(var t in teams)
				{
					if(!int.TryParse(t.Key, out int no)) continue;
					JsonObject team = t.Value as JsonObject;
					int[] ids = new int[6];
					ids[0] = Int(team, "leader_chara_id");
					for(int j = 1; j <= 5; j++) ids[j] = Int(team, "support_chara_id_" + j);
					if(ids.Any(i => i > 0 && !p.m_aChara.ContainsKey(i))) return Reply(476);
					p.m_aTeam[no] = ids;
				}
				return Reply();
			case "chara/growth":
			{
				Chara c = p.m_aChara.GetValueOrDefault(Int(post, "chara_id"));
				int use = Int(post, "use_growth_power");
				if(c == null) return Reply(476);
				if(use > p.m_iGrowPower) return Reply(463);
				p.m_iGrowPower -= use;
				c.m_iExp += use;
				return Chara(p, c, Set(Reply(), "growth_power", p.m_iGrowPower));
			}
			case "chara/return":
			{
				int id = Int(post, "chara_id");
				if(!p.m_aChara.ContainsKey(id) || p.m_aTeam.Values.Any(t => t.Contains(id))) return Reply(400);
				// A leader gives the grow power, a support the berry, of the level its exp has reached.
				(int power, int berry, _) = Return(200, id, p.m_aChara[id].m_iExp);
				p.m_aChara.Remove(id);
				Give(p, 102, power); Give(p, 101, berry);
				return Set(Set(Reply(), "growth_power", p.m_iGrowPower), "berry", p.m_iBerry);
			}
			case "chara/accessory/set":
			{
				Chara c = p.m_aChara.GetValueOrDefault(Int(post, "chara_id"));
				int acc = Int(post, "accessory_id");
				if(c == null || (acc > 0 && !p.m_aAccessory.ContainsKey(acc))) return Reply(400);
				c.m_iAccessoryID = acc;
				return Set(Reply(), "accessory_list", AccessoryList(p));
			}
			case "present/list": return Set(Reply(), "present_list", Presents(p.m_aPresent.Where(g => !g.m_bTaken)));
			case "present/log": return Set(Reply(), "present_list", Presents(p.m_aPresent.Where(g => g.m_bTaken)));
			case "present/get":
			{
				long id = Long(post, "present_id");
				JsonArray taken = new JsonArray();
				foreach(Gift g in p.m_aPresent.Where(g => !g.m_bTaken && (id <= 0 || g.m_lID == id)).ToList())
				{
					if(g.m_iItemID == 200) AddChara(p, g.m_iNum);
					else if(g.m_iItemID == 201) p.m_aAccessory.TryAdd(g.m_iNum, 0);
					else Give(p, g.m_iItemID, g.m_iNum);
					g.m_bTaken = true;
					taken.Add(g.m_lID);
				}
				JsonObject r = Reply();
				r["berry"] = p.m_iBerry; r["growth_power"] = p.m_iGrowPower; r["dp"] = p.m_iDp; r["count_chara"] = p.m_iCountChara; r["coin"] = p.m_iCoin; r["ticket"] = p.m_iTicket;
				r["item_list"] = ItemList(p); r["get_present"] = taken;
				return r;
			}
			case "present/chara":
			case "present/accessory":
				return Take(p, post, path == "present/chara");
			case "friend/list": return Set(Set(Reply(), "friend_list", Friends(p, p.m_aFriend)), "receive_list", Friends(p, p.m_aReceive));
			case "friend/search":
			{
				string key = Str(post, "string");
				IEnumerable<Player> found = m_aPlayer.Values.Where(o => o != p && o.m_bRegist && (Int(post, "type") == 1 ? o.m_lPublicID.ToString() == key.Trim() : key.Length > 0 && o.m_strName.Contains(key)));
				return Set(Reply(), "player_list", Friends(p, found.Select(o => o.m_lPublicID)));
			}
			case "friend/request":
			{
				Player o = FindPublic(Long(post, "public_id"));
				if(o == null || o == p) return Reply(466);
				if(p.m_aFriend.Count >= 30 || o.m_aFriend.Count >= 30) return Reply(468);
				if(p.m_aReceive.Remove(o.m_lPublicID)) { p.m_aFriend.Add(o.m_lPublicID); o.m_aFriend.Add(p.m_lPublicID); }
				else if(!o.m_aFriend.Contains(p.m_lPublicID)) o.m_aReceive.Add(p.m_lPublicID);
				return Reply();
			}
			case "friend/agree":
			case "friend/reject":
			{
				long id = Long(post, "public_id");
				Player o = FindPublic(id);
				if(!p.m_aReceive.Remove(id) || o == null) return Reply(466);
				if(path == "friend/agree")
				{
					if(p.m_aFriend.Count >= 30) { p.m_aReceive.Add(id); return Reply(468); }
					p.m_aFriend.Add(id); o.m_aFriend.Add(p.m_lPublicID);
				}
				return Set(Reply(), "receive_list", Friends(p, p.m_aReceive));
			}
			case "friend/delete":
			{
				long id = Long(post, "public_id");
				p.m_aFriend.Remove(id);
				FindPublic(id)?.m_aFriend.Remove(p.m_lPublicID);
				return Set(Reply(), "friend_list", Friends(p, p.m_aFriend));
			}
			case "mission":
			{
				int id = Int(post, "mission_id");
				if(Row("MissionTable", id) != null && !p.m_aMission.ContainsKey(id))
				{
					p.m_aMission[id] = Now();
					p.m_aPresent.Add(new Gift { m_lID = p.m_lNextID++, m_iItemID = Int(Row("MissionTable", id), 66), m_iNum = Int(Row("MissionTable", id), 67), m_strMessage = "2", m_strDate = Now() });
				}
				JsonObject r = Reply();
				foreach(var m in p.m_aMission) r[m.Key.ToString()] = new JsonObject { ["mission_id"] = m.Key, ["in_date"] = m.Value };
				return r;
			}
			case "serial/input":
			{
				string code = Str(post, "serial_code").ToUpperInvariant();
				int result = code != SERIAL_CODE ? 3 : p.m_aSerial.Contains(code) ? 5 : 1;
				if(result == 1)
				{
					p.m_aSerial.Add(code);
					p.m_aPresent.Add(new Gift { m_lID = p.m_lNextID++, m_iItemID = 100, m_iNum = 5, m_strMessage = "4", m_strDate = Now() });
				}
				return Set(Reply(), "result", result);
			}
			case "invite/input":
			{
				int refused = Invite(p, Str(post, "invite_code"));
				return refused > 0 ? Reply(refused) : Reply();
			}
			}
			return Play2(path, p, post);
		}

		/// <summary>Takes an invite code (invite/input, or with player/regist): an unknown or own code is 466, a second one 464; else both get the invite reward.</summary>
		private int Invite(Player p, string code)
		{
			Player o = m_aPlayer.Values.FirstOrDefault(x => x.m_strInviteCode == code.Trim());
			if(o == null || o == p) return 466;
			if(p.m_strInvited.Length > 0 && p.m_strInvited != "-") return 464;
			p.m_strInvited = o.m_strInviteCode;
			o.m_iInviteCount++;
			p.m_aPresent.Add(new Gift { m_lID = p.m_lNextID++, m_iItemID = 100, m_iNum = 5, m_strMessage = "6", m_strDate = Now() });
			if(o.m_iInviteCount <= 10) o.m_aPresent.Add(new Gift { m_lID = o.m_lNextID++, m_iItemID = 100, m_iNum = 5, m_strMessage = "6", m_strDate = Now() });
			return 0;
		}

		private JsonObject StageStart(Player p, JsonObject post)
		{
			int stage = Int(post, "stage_id");
			bool special = post.ContainsKey("week_id") || post.ContainsKey("guerrilla_id");
			if(!special && !p.m_aOpenStage.Contains(stage)) return Reply(477);
			int cost = Int(Row("StageTable", stage), 4);
			Stamina(p);
			if(p.m_iStamina < cost) return Reply(459);
			p.m_iStamina -= cost;
			p.m_lTeamNo = Long(post, "team_no");
			Player helper = FindPublic(Long(post, "cooperator_public_id"));
			if(helper != null && helper.m_aFriend.Contains(p.m_lPublicID)) helper.m_iHelpedFriend++;
			else if(helper != null && helper != p) helper.m_iHelpedOther++;
			JsonObject r = Reply();
			r["next_recovery_time"] = Stamina(p); r["strength"] = p.m_iStamina; r["strength_max"] = p.m_iStaminaMax;
			return r;
		}

		/// <summary>Records a battle the client played: counts, best score, clear, next stage, rewards; caught characters wait as gifts.</summary>
		private JsonObject StageResult(Player p, JsonObject post)
		{
			int id = Int(post, "stage_id");
			bool giveUp = Int(post, "give_up_flag") == 1, win = Int(post, "win_flag") == 1 && !giveUp;
			long score = Long(post, "score");
			if(!p.m_aStage.TryGetValue(id, out JsonObject st)) p.m_aStage[id] = st = new JsonObject { ["get_trophy"] = 0, ["max_score"] = 0, ["count_play"] = 0, ["clear_flag"] = 0, ["enemy_get_flag"] = 0 };
			st["count_play"] = Int(st, "count_play") + 1;
			st["max_score"] = Math.Max(Long(st, "max_score"), score);
			// Trophies by score against the stage's three thresholds (StageTable Trophy1-3), counted until the first one missed.
			int trophy = win ? Enumerable.Range(46, 3).TakeWhile(c => score >= Int(Row("StageTable", id), c)).Count() : 0;
			if(win) { st["clear_flag"] = 1; st["get_trophy"] = Math.Max(Int(st, "get_trophy"), trophy); }
			p.m_iBattleCount++;
			p.m_lMaxScore = Math.Max(p.m_lMaxScore, score);
			p.m_iMaxCombo = Math.Max(p.m_iMaxCombo, Int(post, "combo"));
			// The stage's rewards (StageTable WinExp.. or LoseExp..), the bonus scaled by the share of Good and Perfect as the client counts it;
			// a given-up battle is counted as played and books none, as the client shows none.
			string[] row = giveUp ? null : Row("StageTable", id); int total = Int(post, "total_button_count");
			float rate = win && total > 0 ? (float)Int(post, "valid_button_count") / total : 0f;
			AddExp(p, Int(row, win ? 36 : 40));
			Give(p, 102, Int(row, win ? 37 : 41) + (int)(Int(row, 44) * rate));
			Give(p, 101, Int(row, win ? 38 : 42) + (int)(Int(row, 45) * rate));
			JsonArray got = new JsonArray();
			// Drops come with a win only: a lost or given-up battle posts the previous battle's list again.
			List<int> ids = win ? (post["get_chara_list"] as JsonArray ?? new JsonArray()).Select(n => Int(n as JsonObject, "chara_id")).ToList() : new List<int>();
			// The rival leader won by score (StageTable EnemyGetScore, EnemyCharacterID) is not posted: the server grants it, once.
			if(win && Int(st, "enemy_get_flag") == 0 && Int(row, 25) > 0 && score >= Int(row, 25)) { ids.Insert(0, Int(row, 17)); st["enemy_get_flag"] = 1; }
			foreach(int chara in ids)
			{
				if(Row("CharacterTable", chara) == null) continue;
				Gift g = new Gift { m_lID = p.m_lNextID++, m_iItemID = 200, m_iNum = chara, m_strDate = Now() };
				p.m_aPending[g.m_lID] = g;
				got.Add(new JsonObject { ["chara_id"] = chara, ["present_id"] = g.m_lID });
			}
			JsonObject r = Reply();
			r["exp"] = p.m_iExp; r["growth_power"] = p.m_iGrowPower; r["berry"] = p.m_iBerry; r["ticket"] = p.m_iTicket;
			r["this_time_get_trophy"] = trophy; r["max_score"] = Long(st, "max_score"); r["count_play"] = Int(st, "count_play"); r["clear_flag"] = Int(st, "clear_flag");
			r["get_chara_list"] = got;
			r["combination_skill_list"] = post["get_combination_skill_list"]?.DeepClone() ?? new JsonArray();
			int leader = p.m_aTeam.GetValueOrDefault((int)p.m_lTeamNo)?[0] ?? 0;
			if(p.m_aChara.TryGetValue(leader, out Chara c)) { c.m_iExp += Int(row, win ? 36 : 40); c.m_iUseCount++; Chara(p, c, r["leader_chara"] = new JsonObject()); }
			return r;
		}

		/// <summary>Adds player exp; a rank-up refills stamina to the new rank's maximum (the result screen refills it locally to match).</summary>
		private void AddExp(Player p, int exp)
		{
			int rank = UserRank(p);
			p.m_iExp += exp;
			Stamina(p);
			if(UserRank(p) > rank) p.m_iStamina = Math.Max(p.m_iStamina, p.m_iStaminaMax);
		}

		private JsonObject Chara(Player p, Chara c, JsonNode into)
		{
			JsonObject o = (JsonObject)into;
			foreach(var kv in CharaList(p, new[] { c.m_iID })[c.m_iID.ToString()].AsObject().ToList()) o[kv.Key] = kv.Value?.DeepClone();
			return o;
		}

		/// <summary>
		/// What returning a character (item 200) or an accessory (201) with that exp gives, as the client reads it from the
		/// tables: grow power (a leader) or berry (a support, an accessory), and the exp that a duplicate of it adds.
		/// </summary>
		private (int power, int berry, int exp) Return(int item, int id, int exp)
		{
			string[] c = Row("CharacterTable", id);
			bool leader = item == 200 && IsLeader(id);
			List<string[]> levels = Rows(item == 201 ? "Accessory_StatusTable" : leader ? "StatusTable" + Int(c, 20).ToString("D2") : "SupportSkill_StatusTable");
			string[] level = LevelRow(levels, exp);
			string[] first = levels.FirstOrDefault();
			if(leader) return (Int(level, 2), 0, Int(first, 4));
			string[] berry = item == 201 ? Row("AccessoryTable", id) : Row("SupportSkillTable", Int(c, 13));
			int col = item == 201 ? 15 : 11;
			return (0, Int(berry, col) + Int(berry, col + 1) * (Int(level, 0) - 1), Int(first, 2));
		}

		/// <summary>Settles gained characters or accessories: NEW keeps them, LEVEL_UP adds a duplicate's exp, RETURN gives the first level's return.</summary>
		private JsonObject Take(Player p, JsonObject post, bool chara)
		{
			if(post["present_list"] is JsonObject list) foreach(var e in list)
			{
				if(!long.TryParse(e.Key, out long id) || !p.m_aPending.TryGetValue(id, out Gift g)) continue;
				p.m_aPending.Remove(id);
				int type = Int(e.Value as JsonObject, "type");
				(int power, int berry, int up) = Return(g.m_iItemID, g.m_iNum, 0);
				if(type == 3) { Give(p, 102, power); Give(p, 101, berry); continue; }
				if(g.m_iItemID == 200) AddChara(p, g.m_iNum).m_iExp += type == 2 ? up : 0;
				else { p.m_aAccessory.TryGetValue(g.m_iNum, out int exp); p.m_aAccessory[g.m_iNum] = exp + (type == 2 ? up : 0); }
			}
			JsonObject r = Set(Set(Reply(), "berry", p.m_iBerry), "growth_power", p.m_iGrowPower);
			if(chara) r["chara_list"] = CharaList(p, p.m_aChara.Keys);
			else r["accessory_list"] = AccessoryList(p);
			return r;
		}

		private static JsonObject Presents(IEnumerable<Gift> gifts)
		{
			JsonObject list = new JsonObject();
			foreach(Gift g in gifts)
			{
				int.TryParse(g.m_strMessage, out int msg);
				list[g.m_lID.ToString()] = new JsonObject { ["message"] = "", ["message_id"] = msg, ["id"] = g.m_iItemID, ["num"] = g.m_iNum, ["detail"] = g.m_strDetail, ["detail_flag"] = g.m_strDetail.Length > 0 ? 1 : 0, ["in_date"] = g.m_strDate };
			}
			return list;
		}

		/// <summary>Players as friend records, keyed by public id, with their team leader.</summary>
		private JsonObject Friends(Player me, IEnumerable<long> ids)
		{
			JsonObject list = new JsonObject();
			foreach(long id in ids)
			{
				Player o = FindPublic(id);
				if(o == null) continue;
				list[id.ToString()] = new JsonObject { ["nickname"] = o.m_strName, ["rank"] = UserRank(o), ["chara"] = Leader(o) };
				if(me.m_aFriend.Contains(id)) list[id.ToString()]["status"] = 1;
			}
			return list;
		}

		/// <summary>
		/// A player's team leader as its owner's client shows it: the level its exp reaches in its StatusTable, HP and ATK
		/// of that level (CharacterTable) with the worn accessory's rise at the accessory's level.
		/// </summary>
		private JsonObject Leader(Player o)
		{
			int leader = o.m_aTeam.GetValueOrDefault((int)o.m_lTeamNo)?[0] ?? 0;
			Chara c = o.m_aChara.GetValueOrDefault(leader) ?? new Chara { m_iID = leader };
			string[] row = Row("CharacterTable", c.m_iID), acc = Row("AccessoryTable", c.m_iAccessoryID);
			int lv = Int(LevelRow(Rows("StatusTable" + Int(row, 20).ToString("D2")), c.m_iExp), 0), accLv = Int(LevelRow(Rows("Accessory_StatusTable"), o.m_aAccessory.GetValueOrDefault(c.m_iAccessoryID)), 0);
			return new JsonObject {
				["chara_id"] = c.m_iID, ["level"] = lv, ["attack"] = Grown(row, 11, lv) + (acc == null ? 0 : Grown(acc, 7, accLv)),
				["hp"] = Grown(row, 9, lv) + (acc == null ? 0 : Grown(acc, 9, accLv)), ["accessory_id"] = c.m_iAccessoryID, ["accessory_level"] = accLv,
			};
		}

		/// <summary>A status at a level: its level 1 value in a table's column, and the next column's rise for each level above.</summary>
		private static int Grown(string[] row, int column, int level)
		{
			return Int(row, column) + Int(row, column + 1) * (level - 1);
		}

		/// <summary>The row of a status table (Level, RequiredExperience, ...) that an exp reaches, as the client counts it: the first row below it.</summary>
		private static string[] LevelRow(List<string[]> levels, int exp)
		{
			return levels.TakeWhile(l => Int(l, 1) <= exp).LastOrDefault() ?? levels.FirstOrDefault();
		}

		/// <summary>Helpers for a stage: the friends, then up to three other players.</summary>
		private JsonObject Others(Player p)
		{
			List<long> ids = p.m_aFriend.ToList();
			ids.AddRange(m_aPlayer.Values.Where(o => o != p && o.m_bRegist && !p.m_aFriend.Contains(o.m_lPublicID)).Select(o => o.m_lPublicID).Take(3));
			return Friends(p, ids);
		}
	}
}
