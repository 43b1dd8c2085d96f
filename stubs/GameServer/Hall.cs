// Stand-in for the game server's dance hall and gacha API.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		private JsonObject Play2(string path, Player p, JsonObject post)
		{
			bool ev = path.StartsWith("hall/event/");
			switch(path)
			{
			case "hall/rival":
			case "hall/event/rival":
			{
				JsonObject r = HallSteps(p, ev, Reply());
				JsonArray rivals = new JsonArray();
				foreach(string[] g in Rows(ev ? "EventHallGhostTable" : "DanceHallGhostTable"))
				{
					JsonObject sup = new JsonObject();
					// All five slots, an empty one with chara_id 0: the battle reads every slot.
					for(int i = 0; i < 5; i++) sup[(i + 1).ToString()] = new JsonObject { ["chara_id"] = Int(g, 9 + i * 2), ["skill_level"] = Int(g, 9 + i * 2) > 0 ? 1 : 0, ["skill_attack"] = Int(g, 10 + i * 2) };
					rivals.Add(new JsonObject {
						["type"] = 2, ["id"] = Int(g, 0), ["nickname"] = g.ElementAtOrDefault(2) ?? "", ["rank"] = Int(g, 3), ["rate"] = Int(g, 1), ["step"] = rivals.Count + 1, ["hp"] = Int(g, 5),
						["chara"] = new JsonObject { ["chara_id"] = Int(g, 6), ["level"] = Int(g, 7), ["attack"] = Int(g, 8), ["accessory_id"] = 0, ["accessory_level"] = 0 },
						["support_chara_list"] = sup,
					});
				}
				r["rival_list"] = new JsonObject { ["1"] = rivals };
				return r;
			}
			case "hall/start":
			case "hall/event/start":
				if(p.m_iTicket < 1) return Reply(460);
				p.m_iTicket--;
				p.m_lTeamNo = Long(post, "team_no");
				return Set(Reply(), "ticket", p.m_iTicket);
			case "hall/result":
			case "hall/event/result":
			{
				bool win = Int(post, "win_flag") == 1;
				p.m_iHallPlayCount++;
				// The song's rewards (win or loss exp, power, berry, DP), the bonus scaled by the share of Good and Perfect, as the client counts them.
				string[] v = HallSong(Int(post, "hall_id"));
				int total = Int(post, "total_button_count"), exp = Int(v, win ? 24 : 28);
				float rate = win && total > 0 ? (float)Int(post, "valid_button_count") / total : 0f;
				AddExp(p, exp);
				Give(p, 102, Int(v, win ? 25 : 29) + (int)(Int(v, 32) * rate)); Give(p, 101, Int(v, win ? 26 : 30) + (int)(Int(v, 33) * rate)); Give(p, 105, Int(v, win ? 27 : 31));
				if(ev) p.m_iEventRate = Math.Max(0, p.m_iEventRate + (win ? 20 : -10));
				else p.m_iRate = Math.Max(0, p.m_iRate + (win ? 20 : -10));
				// The player takes part in this week's season, with the rate reached.
				DateTime season = Season(Clock());
				HallSeason taken = p.m_aHallSeason.FirstOrDefault(h => h.m_bEvent == ev && h.m_dtStart == season);
				if(taken == null) p.m_aHallSeason.Add(taken = new HallSeason { m_bEvent = ev, m_dtStart = season });
				taken.m_iRate = ev ? p.m_iEventRate : p.m_iRate;
				JsonObject r = HallSteps(p, ev, Reply());
				r["exp"] = p.m_iExp; r["growth_power"] = p.m_iGrowPower; r["berry"] = p.m_iBerry; r["dp"] = p.m_iDp;
				r["combination_skill_list"] = post["get_combination_skill_list"]?.DeepClone() ?? new JsonArray();
				int leader = p.m_aTeam.GetValueOrDefault((int)p.m_lTeamNo)?[0] ?? 0;
				if(p.m_aChara.TryGetValue(leader, out Chara c)) { c.m_iExp += exp; Chara(p, c, r["leader_chara"] = new JsonObject()); }
				return r;
			}
			case "hall/ranking":
			case "hall/event/ranking":
			{
				List<Player> all = m_aPlayer.Values.Where(o => o.m_bRegist).OrderByDescending(o => ev ? o.m_iEventRate : o.m_iRate).ThenBy(o => o.m_lPublicID).ToList();
				JsonArray Ranking(IEnumerable<Player> list) => new JsonArray(list.Select(o => (JsonNode)new JsonObject {
					["public_id"] = o.m_lPublicID, ["nickname"] = o.m_strName, ["rank"] = UserRank(o), ["rate"] = ev ? o.m_iEventRate : o.m_iRate, ["ranking"] = all.IndexOf(o) + 1,
					["chara"] = Leader(o),
				}).ToArray());
				int me = Math.Max(0, all.IndexOf(p));
				return Set(Set(Reply(), "top_list", Ranking(all.Take(10))), "ranking_list", Ranking(all.Skip(Math.Max(0, me - 5)).Take(11)));
			}
			case "dpgasha/result":
			{
				int count = Math.Max(1, Int(post, "count"));
				if(p.m_iDp < 100 * count) return Reply(458);
				p.m_iDp -= 100 * count;
				List<string[]> table = Rows("DPGasyaTable");
				JsonArray got = new JsonArray();
				for(int i = 0; i < count && table.Count > 0; i++)
				{
					int acc = Int(table[m_Random.Next(table.Count)], 0);
					Gift g = new Gift { m_lID = p.m_lNextID++, m_iItemID = 201, m_iNum = acc, m_strDate = Now() };
					p.m_aPending[g.m_lID] = g;
					got.Add(new JsonObject { ["accessory_id"] = acc, ["present_id"] = g.m_lID });
				}
				return Set(Set(Reply(), "dp", p.m_iDp), "get_accessory_list", got);
			}
			case "galmetro/berry/temporary":
			case "galmetro/coin/temporary":
			case "galmetro/event/temporary":
			{
				bool berry = path.Contains("berry");
				int count = Math.Max(1, Int(post, "count"));
				if(berry)
				{
					int cost = Int(post, "status") == 1 ? 0 : count > 1 ? 10000 : 1000;
					if(cost == 0 && p.m_strFreeBerryDate.StartsWith(Clock().ToString("yyyy-MM-dd"))) return Reply(464);
					if(p.m_iBerry < cost) return Reply(461);
					p.m_iBerry -= cost;
					if(cost == 0) p.m_strFreeBerryDate = Now();
					p.m_iBerryGacha++;
				}
				else
				{
					int cost = count > 1 ? 50 : 5;
					if(p.m_iCoin < cost) return Reply(462);
					p.m_iCoin -= cost;
					if(path.Contains("coin")) p.m_iCoinGacha++; else p.m_iEventGacha++;
				}
				int rare = m_Random.Next(10) == 0 ? 2 : 1;
				p.m_aPending[-1] = new Gift { m_iNum = count, m_iItemID = rare };	// the draw the result call settles
				JsonObject r = Set(Reply(), "probability_result", rare);
				return berry ? Set(r, "berry", p.m_iBerry) : Set(r, "coin", p.m_iCoin);
			}
			case "galmetro/berry/result":
			case "galmetro/coin/result":
			case "galmetro/event/result":
			{
				bool berry = path.Contains("berry");
				if(!p.m_aPending.Remove(-1, out Gift draw)) return Reply(466);
				string kind = berry ? "Berry" : path.Contains("coin") ? "Coin" : "Event";
				JsonArray got = new JsonArray();
				for(int i = 0; i < draw.m_iNum; i++)
				{
					List<string[]> table = Rows(kind + (draw.m_iItemID == 2 && i == 0 ? "RareTable" : "NormalTable"));
					if(table.Count == 0) continue;
					int chara = Int(table[m_Random.Next(table.Count)], 0);
					Gift g = new Gift { m_lID = p.m_lNextID++, m_iItemID = 200, m_iNum = chara, m_strDate = Now() };
					p.m_aPending[g.m_lID] = g;
					got.Add(new JsonObject { ["chara_id"] = chara, ["present_id"] = g.m_lID });
				}
				JsonObject r = Set(Reply(), "get_chara_list", got);
				return berry ? Set(r, "berry", p.m_iBerry) : Set(r, "coin", p.m_iCoin);
			}
			}
			return null;
		}

		/// <summary>The step of a rate as the client counts it (DanceHall.GetStep on the step_list's rate_min 500, 1000, 1500): the steps reached, at least 1.</summary>
		private static int Step(int rate)
		{
			return Math.Clamp(rate / 500, 1, 3);
		}

		private JsonObject HallSteps(Player p, bool ev, JsonObject r)
		{
			if(ev) { r["rate_event"] = p.m_iEventRate; r["step_event"] = Step(p.m_iEventRate); r["rank_event"] = Rank(p, true); }
			else { r["rate_normal"] = p.m_iRate; r["step_normal"] = Step(p.m_iRate); r["rank_normal"] = Rank(p); }
			return r;
		}

		/// <summary>
		/// The results of the hall seasons the player took part in that have ended, answered once: the ranking among
		/// that season's players by the rate each reached, its step title, and the ranking reward sent as a present.
		/// </summary>
		private JsonArray HallResults(Player p)
		{
			JsonArray list = new JsonArray();
			foreach(HallSeason s in p.m_aHallSeason.Where(h => !h.m_bAnswered && h.m_dtStart.AddDays(7) <= Clock()))
			{
				s.m_bAnswered = true;
				int ranking = 1 + m_aPlayer.Values.Count(o => o.m_aHallSeason.Any(h => h.m_bEvent == s.m_bEvent && h.m_dtStart == s.m_dtStart && h.m_iRate > s.m_iRate));
				if(ranking <= HALL_PAY_RANK) p.m_aPresent.Add(new Gift { m_lID = p.m_lNextID++, m_iItemID = HALL_PAY_ITEM, m_iNum = HALL_PAY_NUM, m_strMessage = "5", m_strDate = Now() });
				list.Add(new JsonObject {
					["hall_type"] = s.m_bEvent ? 2 : 1, ["id"] = 1, ["name_text_id"] = HALL_NAME[s.m_bEvent ? 1 : 0, 0], ["ranking"] = ranking, ["rate"] = s.m_iRate, ["title_text_id"] = Step(s.m_iRate),
					["op_date"] = s.m_dtStart.ToString("yyyy-MM-dd HH:mm:ss"), ["ed_date"] = s.m_dtStart.AddDays(7).AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"),
				});
			}
			return list;
		}
	}
}
