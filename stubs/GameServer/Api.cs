// Stand-in for the game server's API: answers each NetworkElement_* path from the player states.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		private readonly Dictionary<string, Player> m_aPlayer = new Dictionary<string, Player>();
		private readonly Dictionary<string, List<string[]>> m_aMaster = new Dictionary<string, List<string[]>>();
		private long m_lNextPublicID = 100000001;

		/// <summary>Data rows (first cell an integer) of each Text/*.csv, by file name without extension.</summary>
		private void LoadMaster(string dir)
		{
			if(!Directory.Exists(dir)) return;
			foreach(string file in Directory.GetFiles(dir, "*.csv"))
			{
				m_aMaster[Path.GetFileNameWithoutExtension(file)] = File.ReadAllLines(file).Select(l => l.TrimEnd('\r').Split(','))
					.Where(c => int.TryParse(c[0], out _)).ToList();
			}
		}

		private List<string[]> Rows(string table)
		{
			return m_aMaster.TryGetValue(table, out List<string[]> rows) ? rows : new List<string[]>();
		}

		private string[] Row(string table, int id)
		{
			return Rows(table).FirstOrDefault(r => r[0] == id.ToString());
		}

		private static int Int(string[] row, int col)
		{
			return (row != null && col < row.Length && int.TryParse(row[col], out int v)) ? v : 0;
		}

		private static int Int(JsonObject o, string key)
		{
			JsonNode n = o?[key];
			if(n == null) return 0;
			if(n.GetValueKind() == System.Text.Json.JsonValueKind.String) { int.TryParse(n.GetValue<string>(), out int s); return s; }
			if(n.GetValueKind() == System.Text.Json.JsonValueKind.True) return 1;
			return (int)Long(o, key);
		}

		private static long Long(JsonObject o, string key)
		{
			JsonNode n = o?[key];
			if(n == null) return 0;
			if(n.GetValueKind() == System.Text.Json.JsonValueKind.String) { long.TryParse(n.GetValue<string>(), out long s); return s; }
			return n.GetValueKind() == System.Text.Json.JsonValueKind.Number && double.TryParse(n.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture, out double d) ? (long)d : 0;
		}

		private static string Str(JsonObject o, string key)
		{
			JsonNode n = o?[key];
			return n == null ? "" : n.GetValueKind() == System.Text.Json.JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
		}

		/// <summary>The server's clock: its start time plus the seconds its clock has counted since.</summary>
		private static DateTime m_dtStart;
		private static Func<double> m_Clock;

		private static DateTime Clock()
		{
			return m_dtStart.AddSeconds(m_Clock());
		}

		private static string Now()
		{
			return Clock().ToString("yyyy-MM-dd HH:mm:ss");
		}

		private static JsonObject Reply(int status = 200)
		{
			return new JsonObject { ["status_code"] = status, ["X-Serve-Date"] = Now() };
		}

		/// <summary>The player for a device UUID; a new UUID gets a fresh, unregistered player.</summary>
		private Player GetPlayer(string uuid)
		{
			if(m_aPlayer.TryGetValue(uuid, out Player p)) return p;
			p = new Player { m_strUuid = uuid, m_lPublicID = m_lNextPublicID++ };
			p.m_strInviteCode = "I" + p.m_lPublicID;
			for(int t = 1; t <= 5; t++) p.m_aTeam[t] = new int[6];
			string[] world = Rows("WorldMapTable").FirstOrDefault();
			if(world != null)
			{
				p.m_aOpenWorld.Add(Int(world, 0));
				int area = Int(world, 2) > 0 ? Int(world, 2) : Int(world, 3);
				p.m_aOpenArea.Add(area);
				int stage = Int(Row("AreaTable", area), 4);
				if(stage > 0) p.m_aOpenStage.Add(stage);
			}
			Gift gift = new Gift { m_lID = p.m_lNextID++, m_iItemID = 100, m_iNum = 5, m_strMessage = "3", m_strDetail = "Welcome! Here are some coins to start with.", m_strDate = Now() };
			p.m_aPresent.Add(gift);
			Stamina(p);
			p.m_iStamina = p.m_iStaminaMax;
			foreach(string name in STAFF) if(m_aPlayer.TryGetValue("staff-" + name, out Player s)) p.m_aReceive.Add(s.m_lPublicID);
			m_aPlayer[uuid] = p;
			return p;
		}

		/// <summary>The server's own registered players, there from its start: each new player finds their friend requests waiting.</summary>
		private static readonly string[] STAFF = { "Mika", "Rui" };

		private void AddStaff()
		{
			foreach(string name in STAFF)
			{
				Player s = GetPlayer("staff-" + name);
				s.m_bRegist = true;
				s.m_strName = name;
				StarterTeam(s, 0);
			}
		}

		private Player FindPublic(long id)
		{
			return m_aPlayer.Values.FirstOrDefault(p => p.m_lPublicID == id && p.m_bRegist);
		}

		/// <summary>Gives a character: new ones join the box with level 1 stats from CharacterTable.</summary>
		private Chara AddChara(Player p, int id)
		{
			if(p.m_aChara.TryGetValue(id, out Chara c)) return c;
			string[] row = Row("CharacterTable", id);
			c = new Chara { m_iID = id, m_iHp = Int(row, 9), m_iAttack = Int(row, 11), m_strDate = Now() };
			p.m_aChara[id] = c;
			if(!p.m_aCharaLog.Contains(id)) p.m_aCharaLog.Add(id);
			return c;
		}

		private bool IsLeader(int id)
		{
			return Row("CharacterTable", id)?.ElementAtOrDefault(2) == "●";
		}

		/// <summary>
		/// Adds an amount of an item id: currencies go to their counters, others to the item list; each total stops at the
		/// client's maximum for it (Constant's coin, berry, growth power, ticket, box, DP and item maxima).
		/// </summary>
		private static void Give(Player p, int item, int num)
		{
			switch(item)
			{
			case 100: p.m_iCoin = Math.Min(p.m_iCoin + num, 9999); break;
			case 101: p.m_iBerry = Math.Min(p.m_iBerry + num, 999999999); break;
			case 102: p.m_iGrowPower = Math.Min(p.m_iGrowPower + num, 999999999); break;
			case 103: p.m_iTicket = Math.Min(p.m_iTicket + num, 9999); break;
			case 104: p.m_iCountChara = Math.Min(p.m_iCountChara + num, 400); break;
			case 105: p.m_iDp = Math.Min(p.m_iDp + num, 9999); break;
			default:
				p.m_aItem.TryGetValue(item, out int n);
				p.m_aItem[item] = Math.Clamp(n + num, 0, 99);
				break;
			}
		}

		private JsonObject Api(string path, string uuid, string backup, JsonObject post)
		{
			Player p = GetPlayer(uuid);
			switch(path)
			{
			case "master/applisdk":
				// The SDK switches: both SDKs on.
				return Set(Reply(), "appli_sdk_list", new JsonObject { ["1"] = new JsonObject { ["sdk_name"] = "Growth Push", ["enable_flag"] = 1 }, ["2"] = new JsonObject { ["sdk_name"] = "F.O.X", ["enable_flag"] = 1 } });
			case "master/management": return Conflict(p, backup) ?? Management(p);
			case "player/info": p.m_iLoginCount = Math.Max(1, p.m_iLoginCount); Login(p); return Info(p, Reply());
			case "player/regist":
				if(Str(post, "invite_code").Trim().Length > 0)
				{
					int refused = Invite(p, Str(post, "invite_code"));
					if(refused > 0) return Reply(refused);
				}
				p.m_bRegist = true;
				p.m_strName = Str(post, "nickname");
				p.m_strRegistDate = Now();
				p.m_strBackupID = backup;
				StarterTeam(p, Int(post, "get_chara_id"));
				return Set(Reply(), "nickname", p.m_strName);
			case "player/edit":
				p.m_strName = Str(post, "nickname");
				return Set(Reply(), "nickname", p.m_strName);
			case "player/birthdate":
				p.m_strBirthDate = Str(post, "birthdate");
				return Set(Reply(), "birthdate", p.m_strBirthDate);
			case "player/consent":
				p.m_bConsent = true;
				return Set(Reply(), "purchase_consent_flag", 1);
			case "tutorial/regist": return TutorialRegist(p, post);
			case "savedata/continued":
			case "savedata/select":
			case "savedata/change":
				return SaveData(p, uuid, backup, Str(post, "type"), Str(post, "hash"));
			case "transfer/issue":
				p.m_strTransferCode = m_Random.Next(100000000).ToString("D8");
				p.m_iTransferPlatform = m_strPlatform == "ios" ? 2 : 1;
				return Set(Reply(), "transfer_code", p.m_strTransferCode);
			case "transfer/input": return TransferInput(p, post);
			case "transfer/execute": return TransferExecute(p, post, uuid, backup);
			case "shop/androidverify":
			case "shop/iosverify":
				// Purchases are never paid here, so every receipt is refused.
				return Set(Reply(471), "error_message", "the purchase is not paid");
			case "shop/androidcheck":
			case "shop/ioscheck":
				return Set(Reply(), "token", "T" + p.m_lPublicID + "-" + p.m_lNextID++);
			case "shop/list": return ShopList();
			case "shop/item/purchase": return ItemPurchase(p, post);
			case "shop/recovery": return Recovery(p, post);
			case "shop/extension":
				if(p.m_iCoin < 1) return Reply(462);
				p.m_iCoin -= 1; Give(p, 104, 5);
				return Set(Set(Reply(), "count_chara", p.m_iCountChara), "coin", p.m_iCoin);
			case "purchase/history":
				return Set(Set(Set(Reply(), "free", p.m_iCoin), "purchase", 0), "purchase_history_list", new JsonArray());
			case "news": return News();
			case "loginbonus": return LoginBonus(p);
			case "cheat/send": return Reply();
			}
			JsonObject more = Play(path, p, post);
			return more ?? Reply(404);
		}

		private static JsonObject Set(JsonObject o, string key, JsonNode value)
		{
			o[key] = value;
			return o;
		}

		/// <summary>Team 1 of a newly registered player: the first leader, the chosen character, and the starting supports.</summary>
		private void StarterTeam(Player p, int got)
		{
			List<int> leaders = Rows("CharacterTable").Select(r => Int(r, 0)).Where(IsLeader).ToList();
			List<int> supports = Rows("CharacterTable").Select(r => Int(r, 0)).Where(i => !IsLeader(i)).ToList();
			int[] team = p.m_aTeam[1];
			if(team[0] == 0 && leaders.Count > 0) { team[0] = leaders[0]; AddChara(p, leaders[0]); }
			for(int i = 0; i < 2 && i < supports.Count; i++) { if(team[1 + i] == 0) { team[1 + i] = supports[i]; AddChara(p, supports[i]); } }
			if(got > 0)
			{
				AddChara(p, got);
				int free = Array.IndexOf(team, 0, 3);
				if(!team.Contains(got) && free > 0) team[free] = got;
			}
		}

		private JsonObject TutorialRegist(Player p, JsonObject post)
		{
			JsonObject steps = post["step_list"] as JsonObject;
			JsonObject got = post["get_chara_list"] as JsonObject;
			if(steps != null) foreach(var s in steps) { if(int.TryParse(s.Key, out int st) && !p.m_aTutorialStep.ContainsKey(st)) p.m_aTutorialStep[st] = 0; }
			if(post.ContainsKey("step")) { int st = Int(post, "step"); if(!p.m_aTutorialStep.ContainsKey(st)) p.m_aTutorialStep[st] = 0; }
			if(post.ContainsKey("win_flag"))
			{
				p.m_FirstStage = new JsonObject();
				foreach(string k in new[] { "win_flag", "combo", "score", "total_button_count", "valid_button_count" }) p.m_FirstStage[k] = Long(post, k);
			}
			if(got != null)
			{
				foreach(var g in got)
				{
					int id = Int(g.Value as JsonObject, "chara_id");
					if(int.TryParse(g.Key, out int st)) p.m_aTutorialStep[st] = id;
					if(id > 0) StarterTeam(p, id);
				}
				// The whole script has run: the tutorial is over.
				p.m_bTutorialClear = true;
			}
			return Reply();
		}

		private JsonObject Management(Player p)
		{
			JsonObject r = Reply();
			r["env_flag"] = 1;
			r["cipher_key"] = "StandInCipher000";
			r["decryption_key"] = Packs.LIST_KEY;
			r["strength_recovery_time"] = RECOVERY;
			r["nickname"] = p.m_strName;
			r["X-Resource-Date"] = "2015-01-01 00:00:00";
			r["shop_open"] = new JsonObject { ["enable_flag"] = 1 };
			r["hall_open"] = new JsonObject { ["hall_enable_flag"] = 1, ["hall_event_enable_flag"] = 1 };
			r["galmetro_open"] = new JsonObject { ["berry_enable_flag"] = 1, ["coin_enable_flag"] = 1, ["event_enable_flag"] = 1 };
			r["tutorial_flag"] = p.m_bTutorialClear ? 1 : 0;
			JsonArray steps = new JsonArray();
			foreach(var s in p.m_aTutorialStep) steps.Add(new JsonObject { ["step"] = s.Key, ["get_chara_id"] = s.Value, ["clear_flag"] = 1 });
			r["tutorial_list"] = steps;
			if(p.m_FirstStage != null) r["first_stage"] = p.m_FirstStage.DeepClone();
			Events(r);
			return r;
		}

		private JsonObject Info(Player p, JsonObject r)
		{
			r["public_id"] = p.m_lPublicID;
			r["nickname"] = p.m_strName;
			r["exp"] = p.m_iExp;
			r["berry"] = p.m_iBerry;
			r["growth_power"] = p.m_iGrowPower;
			r["dp"] = p.m_iDp;
			r["count_chara"] = p.m_iCountChara;
			r["rate_normal"] = p.m_iRate;
			r["group_id"] = 1;
			r["coin"] = p.m_iCoin;
			r["loginbonus_flag"] = p.m_bLoginBonus || p.m_iDealFriend + p.m_iDealOther > 0 ? 1 : 0;
			r["birthdate"] = p.m_strBirthDate;
			r["purchase_consent_flag"] = p.m_bConsent ? 1 : 0;
			r["ticket"] = p.m_iTicket;
			r["friend_request"] = p.m_aReceive.Count;
			r["next_recovery_time"] = Stamina(p);
			r["strength"] = p.m_iStamina;
			r["strength_max"] = p.m_iStaminaMax;
			r["hp"] = Int(Rows("RankTable").ElementAtOrDefault(UserRank(p) - 1), 2);
			r["count_battle"] = p.m_iBattleCount;
			r["max_score"] = p.m_lMaxScore;
			r["max_combo"] = p.m_iMaxCombo;
			r["hall_play_count"] = p.m_iHallPlayCount;
			r["berry_galmetro_count"] = p.m_iBerryGacha;
			r["coin_galmetro_count"] = p.m_iCoinGacha;
			r["event_galmetro_count"] = p.m_iEventGacha;
			r["login_count"] = p.m_iLoginCount;
			r["link_status"] = 0;
			r["invite_code"] = p.m_strInviteCode;
			r["invite_count"] = p.m_iInviteCount;
			r["free_berry_galmetro_date"] = p.m_strFreeBerryDate;
			r["present_count"] = p.m_aPresent.Count(g => !g.m_bTaken);
			r["sale_flag_coin"] = 0;
			r["sale_flag_item"] = 0;
			r["cooperator"] = new JsonObject { ["count_friend"] = p.m_iDealFriend, ["count_other"] = p.m_iDealOther, ["item_list"] = new JsonObject { ["101"] = new JsonObject { ["friend_num"] = HELP_FRIEND, ["other_num"] = HELP_OTHER } } };
			r["chara_list"] = CharaList(p, p.m_aChara.Keys);
			JsonObject teams = new JsonObject();
			foreach(var t in p.m_aTeam)
			{
				JsonObject team = new JsonObject { ["leader_chara_id"] = t.Value[0] };
				for(int j = 1; j <= 5; j++) team["support_chara_id_" + j] = t.Value[j];
				teams[t.Key.ToString()] = team;
			}
			r["team_list"] = teams;
			r["accessory_list"] = AccessoryList(p);
			JsonObject equip = new JsonObject();
			foreach(Chara c in p.m_aChara.Values) if(c.m_iAccessoryID > 0) equip[c.m_iID.ToString()] = new JsonObject { ["accessory_id"] = c.m_iAccessoryID };
			r["chara_accessory_list"] = equip;
			r["item_list"] = ItemList(p);
			r["chara_get_log_list"] = new JsonArray(p.m_aCharaLog.Select(i => (JsonNode)new JsonObject { ["chara_id"] = i.ToString() }).ToArray());
			JsonObject stages = new JsonObject();
			foreach(var s in p.m_aStage) stages[s.Key.ToString()] = s.Value.DeepClone();
			r["stage_list"] = stages;
			r["week_stage_list"] = new JsonObject();
			r["guerrilla_stage_list"] = new JsonObject();
			r["hall_step_list"] = new JsonObject { ["rate_normal"] = p.m_iRate, ["step_normal"] = Step(p.m_iRate), ["rank_normal"] = Rank(p) };
			r["hall_event_step_list"] = new JsonObject { ["rate_event"] = p.m_iEventRate, ["step_event"] = Step(p.m_iEventRate), ["rank_event"] = Rank(p, true) };
			r["world_list"] = IdList("world_id", p.m_aOpenWorld);
			r["area_list"] = IdList("area_id", p.m_aOpenArea);
			r["open_stage_list"] = IdList("stage_id", p.m_aOpenStage);
			r["hall_result_list"] = HallResults(p);
			r["mission_list"] = new JsonArray(p.m_aMission.Select(m => (JsonNode)new JsonObject { ["mission_id"] = m.Key, ["in_date"] = m.Value }).ToArray());
			return r;
		}

		private int Rank(Player p, bool ev = false)
		{
			return 1 + m_aPlayer.Values.Count(o => o.m_bRegist && (ev ? o.m_iEventRate > p.m_iEventRate : o.m_iRate > p.m_iRate));
		}

		/// <summary>A player's rank: the RankTable rows the exp has reached, as the client counts it.</summary>
		private int UserRank(Player p)
		{
			return Rows("RankTable").Count(k => Int(k, 3) <= p.m_iExp);
		}

		/// <summary>The seconds one stamina point takes to come back (strength_recovery_time).</summary>
		private const int RECOVERY = 300;

		/// <summary>
		/// Brings the stamina up to now as the client counts it: the rank's maximum (RankTable Stamina), and below it one
		/// point every RECOVERY seconds since the count began. Returns the seconds to the next point.
		/// </summary>
		private int Stamina(Player p)
		{
			DateTime now = Clock();
			p.m_iStaminaMax = Int(Rows("RankTable").ElementAtOrDefault(UserRank(p) - 1), 1);
			if(p.m_iStamina >= p.m_iStaminaMax || p.m_dtStamina > now) { p.m_dtStamina = now; return RECOVERY; }
			int n = (int)((now - p.m_dtStamina).TotalSeconds / RECOVERY);
			p.m_iStamina = Math.Min(p.m_iStaminaMax, p.m_iStamina + n);
			p.m_dtStamina = p.m_iStamina >= p.m_iStaminaMax ? now : p.m_dtStamina.AddSeconds(n * RECOVERY);
			return RECOVERY - (int)(now - p.m_dtStamina).TotalSeconds;
		}

		private static JsonArray IdList(string key, IEnumerable<int> ids)
		{
			return new JsonArray(ids.Select(i => (JsonNode)new JsonObject { [key] = i }).ToArray());
		}

		private JsonObject CharaList(Player p, IEnumerable<int> ids)
		{
			JsonObject list = new JsonObject();
			foreach(int id in ids)
			{
				Chara c = p.m_aChara[id];
				list[id.ToString()] = new JsonObject {
					["chara_id"] = id, ["hp"] = c.m_iHp, ["attack"] = c.m_iAttack, ["exp"] = c.m_iExp, ["skill_exp"] = c.m_iExp,
					["skill_attack"] = c.m_iSkillAttack, ["skill_recover"] = c.m_iSkillRecover, ["use_count"] = c.m_iUseCount, ["in_date"] = c.m_strDate,
				};
			}
			return list;
		}

		private static JsonObject AccessoryList(Player p)
		{
			JsonObject list = new JsonObject();
			foreach(var a in p.m_aAccessory) list[a.Key.ToString()] = new JsonObject { ["exp"] = a.Value };
			return list;
		}

		private static JsonObject ItemList(Player p)
		{
			JsonObject list = new JsonObject();
			foreach(var i in p.m_aItem) list[i.Key.ToString()] = new JsonObject { ["item_num"] = i.Value };
			return list;
		}

		private JsonObject TransferInput(Player p, JsonObject post)
		{
			Player from = FindPublic(Long(post, "public_id"));
			if(from == null || from == p || from.m_strTransferCode == null || from.m_strTransferCode != Str(post, "transfer_code").Trim())
			{
				return Set(Reply(457), "error_message", "wrong user id or transfer code");
			}
			from.m_strTransferToken = "K" + from.m_lPublicID + "-" + from.m_lNextID++;
			return Set(Set(Reply(), "platform_id", from.m_iTransferPlatform), "token", from.m_strTransferToken);
		}

		/// <summary>Moves the account with that id and token to the requesting UUID; the old device's UUID starts afresh.</summary>
		private JsonObject TransferExecute(Player p, JsonObject post, string uuid, string backup)
		{
			Player from = FindPublic(Long(post, "public_id"));
			if(from == null || from == p || from.m_strTransferToken == null || from.m_strTransferToken != Str(post, "token"))
			{
				return Set(Reply(457), "error_message", "wrong transfer token");
			}
			m_aPlayer.Remove(from.m_strUuid);
			m_aPlayer.Remove(uuid);
			from.m_strUuid = uuid;
			from.m_strTransferCode = from.m_strTransferToken = null;
			from.m_strBackupID = backup;
			m_aPlayer[uuid] = from;
			return Reply();
		}

		private JsonObject ShopList()
		{
			JsonObject r = Reply();
			r["shop_coin"] = new JsonObject {
				["sale_flag"] = 0, ["sale_op_date"] = "", ["sale_ed_date"] = "",
				["list"] = new JsonObject {
					["1"] = new JsonObject { ["text_id"] = "10 coins", ["coin_num"] = 10, ["coin_free"] = 0, ["price"] = 120, ["product_id"] = "coin_001" },
					["2"] = new JsonObject { ["text_id"] = "60 coins", ["coin_num"] = 60, ["coin_free"] = 5, ["price"] = 600, ["product_id"] = "coin_002" },
				},
			};
			JsonObject items = new JsonObject();
			foreach(string[] row in Rows("ShopItemTable"))
			{
				items[row[0]] = new JsonObject { ["set_id"] = Int(row, 0), ["consume_item_id"] = 100, ["consume_item_num"] = 1 };
			}
			r["shop_item"] = new JsonObject { ["sale_flag"] = 0, ["sale_op_date"] = "", ["sale_ed_date"] = "", ["list"] = items };
			r["shop_extension_list"] = new JsonObject { ["1"] = new JsonObject { ["coin"] = 1, ["extension_num"] = 5 } };
			return r;
		}

		private JsonObject ItemPurchase(Player p, JsonObject post)
		{
			string[] row = Row("ShopItemTable", Int(post, "seq"));
			if(row == null) return Reply(466);
			if(p.m_iCoin < 1) return Reply(462);
			p.m_iCoin -= 1;
			for(int i = 0; i < 4; i++) if(Int(row, 4 + i * 2) > 0) Give(p, Int(row, 4 + i * 2), Int(row, 5 + i * 2));
			JsonObject r = Reply();
			r["coin"] = p.m_iCoin; r["berry"] = p.m_iBerry; r["growth_power"] = p.m_iGrowPower; r["ticket"] = p.m_iTicket; r["dp"] = p.m_iDp;
			r["item_list"] = ItemList(p);
			return r;
		}

		/// <summary>Uses one stamina item (150..153: 25..100 %), or one coin for item id 100.</summary>
		private JsonObject Recovery(Player p, JsonObject post)
		{
			int item = Int(post, "item_id");
			Stamina(p);
			if(p.m_iStamina >= p.m_iStaminaMax) return Reply(475);
			if(item >= 150 && item <= 153)
			{
				p.m_aItem.TryGetValue(item, out int n);
				if(n <= 0) return Reply(463);
				p.m_aItem[item] = n - 1;
				p.m_iStamina = Math.Min(p.m_iStaminaMax, p.m_iStamina + (p.m_iStaminaMax * (item - 149) + 3) / 4);
			}
			else
			{
				if(p.m_iCoin < 1) return Reply(462);
				p.m_iCoin -= 1;
				p.m_iStamina = p.m_iStaminaMax;
			}
			JsonObject r = Reply();
			r["next_recovery_time"] = Stamina(p); r["strength"] = p.m_iStamina; r["strength_max"] = p.m_iStaminaMax; r["item_list"] = ItemList(p);
			return r;
		}

		/// <summary>The news after the welcome: title, details and the place its banner jumps to (UINoticeForm.eTransition 1..6).</summary>
		private static readonly string[,] NEWS = {
			{ "The event draw is on", "Featured dancers join the event draw. Tap the banner to draw." },
			{ "New stages", "Win the stages of the map to open new areas." },
			{ "Dance hall season", "Climb the steps of the dance hall this week. The top ten win coins." },
			{ "Invite your friends", "When a friend enters your invite code, both of you get 5 coins." },
			{ "Coins", "Coins buy rare draws, continues and items." },
			{ "Items", "Stamina drinks and tickets wait in the item shop." },
		};

		private JsonObject News()
		{
			JsonObject list = new JsonObject();
			for(int i = 0; i <= NEWS.GetLength(0); i++)
			{
				// The article is the title, the body its details; a picture entry's banner jumps.
				list[(i + 1).ToString()] = new JsonObject {
					["type"] = i == 0 ? 1 : 2, ["article"] = i == 0 ? "Welcome" : NEWS[i - 1, 0], ["body"] = i == 0 ? "Welcome to the local stand-in server." : NEWS[i - 1, 1],
					["transitions_no_1"] = i, ["transitions_no_2"] = 0, ["transitions_no_3"] = 0, ["transitions_no_4"] = 0,
					["op_date"] = "2015-01-01 00:00:00", ["banner_url_1"] = i == 0 ? "" : WebURL + "banner_news_" + i + ".png", ["banner_url_2"] = "", ["banner_url_3"] = "", ["banner_url_4"] = "",
				};
			}
			return Set(Reply(), "news_list", list);
		}

		private static readonly int[,] LOGIN_BONUS = { { 101, 1000 }, { 102, 100 }, { 103, 1 }, { 101, 2000 }, { 102, 200 }, { 103, 2 }, { 100, 1 } };

		/// <summary>The reward for taking every day's bonus of a week.</summary>
		private const int COMPLETE_ITEM = 100, COMPLETE_NUM = 5;

		/// <summary>Berry for each use of a player's leader as helper, by a friend or by another player; paid at the next player info.</summary>
		private const int HELP_FRIEND = 20, HELP_OTHER = 10;

		/// <summary>
		/// The day's first player info pays today's bonus (days of the week are Monday 1 .. Sunday 7), and the completion
		/// reward when that takes the week's last day; a new week starts its days afresh. Each one pays the helper rewards
		/// counted since; both wait for the login bonus request to answer them, once.
		/// </summary>
		private static void Login(Player p)
		{
			int day = ((int)Clock().DayOfWeek + 6) % 7;
			DateTime last = p.m_strLoginDate == "" ? DateTime.MinValue : DateTime.Parse(p.m_strLoginDate);
			p.m_strLoginDate = Now();
			if(last.Date != Clock().Date)
			{
				if(Season(last) != Season(Clock())) p.m_abLoginDay = new bool[7];
				p.m_iLoginCount++;
				p.m_abLoginDay[day] = true;
				Give(p, LOGIN_BONUS[day, 0], LOGIN_BONUS[day, 1]);
				if(p.m_abLoginDay.All(d => d)) Give(p, COMPLETE_ITEM, COMPLETE_NUM);
				p.m_bLoginBonus = true;
			}
			Give(p, 101, p.m_iHelpedFriend * HELP_FRIEND + p.m_iHelpedOther * HELP_OTHER);
			p.m_iDealFriend += p.m_iHelpedFriend; p.m_iDealOther += p.m_iHelpedOther;
			p.m_iHelpedFriend = p.m_iHelpedOther = 0;
		}

		/// <summary>Today's bonus and the completion reward if they are paid and not yet answered, else no item (-1); the helper rewards are answered too.</summary>
		private static JsonObject LoginBonus(Player p)
		{
			int day = ((int)Clock().DayOfWeek + 6) % 7;
			JsonObject r = Reply();
			r["item_id"] = p.m_bLoginBonus ? LOGIN_BONUS[day, 0] : -1; r["item_num"] = p.m_bLoginBonus ? LOGIN_BONUS[day, 1] : 0; r["week_no"] = day + 1;
			bool complete = p.m_bLoginBonus && p.m_abLoginDay.All(d => d);
			r["complete"] = new JsonObject { ["item_id"] = complete ? COMPLETE_ITEM : -1, ["item_num"] = complete ? COMPLETE_NUM : 0 };
			p.m_bLoginBonus = false;
			p.m_iDealFriend = p.m_iDealOther = 0;
			JsonObject dates = new JsonObject();
			for(int i = 0; i < 7; i++) dates[(i + 1).ToString()] = new JsonObject { ["get_flag"] = p.m_abLoginDay[i] ? 1 : 0 };
			r["login_date_list"] = dates;
			string[] names = { "mon", "tue", "wed", "thu", "fri", "sat", "sun" };
			JsonObject list = new JsonObject { ["complete_item_id"] = COMPLETE_ITEM, ["complete_item_num"] = COMPLETE_NUM };
			for(int i = 0; i < 7; i++) { list[names[i] + "_item_id"] = LOGIN_BONUS[i, 0]; list[names[i] + "_item_num"] = LOGIN_BONUS[i, 1]; }
			r["login_bonus_list"] = list;
			return r;
		}
	}
}
