// Stand-in for the game server's account recovery: the device's UUID and backup ID against the accounts kept.
using System.Text.Json.Nodes;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>
		/// The title's first request meets a choice when the device's IDs disagree with the accounts: a new UUID with the
		/// backup ID of a registered account (a reinstall) 485, a registered UUID with another account's backup ID 483, a
		/// registered UUID whose backup ID changed 484. The hash names the choice for the savedata request that settles it.
		/// </summary>
		private JsonObject Conflict(Player p, string backup)
		{
			Player o = m_aPlayer.Values.FirstOrDefault(a => a != p && a.m_bRegist && backup != "" && a.m_strBackupID == backup);
			int status = o != null ? (p.m_bRegist ? 483 : 485) : (p.m_bRegist && p.m_strBackupID != backup ? 484 : 0);
			if(status == 0) return null;
			p.m_strHash = Guid.NewGuid().ToString("N");
			JsonObject r = Set(Reply(status), "hash", p.m_strHash);
			if(o != null) r["savedata"] = new JsonObject { ["backupid"] = Account(o), ["uuid"] = Account(p) };
			return r;
		}

		private JsonObject Account(Player p)
		{
			return new JsonObject { ["nickname"] = p.m_strName, ["rank"] = UserRank(p), ["last_login"] = p.m_strLoginDate != "" ? p.m_strLoginDate : p.m_strRegistDate };
		}

		/// <summary>
		/// Settles the choice: "backupid" moves the backup ID's account to this UUID, "uuid" or "new" keeps this UUID's
		/// account and takes the backup ID from the other one; change (no type) records the device's new backup ID.
		/// </summary>
		private JsonObject SaveData(Player p, string uuid, string backup, string type, string hash)
		{
			if(p.m_strHash == null || p.m_strHash != hash) return Set(Reply(400), "error_message", "no such choice");
			p.m_strHash = null;
			Player o = m_aPlayer.Values.FirstOrDefault(a => a != p && a.m_bRegist && backup != "" && a.m_strBackupID == backup);
			if(type == "backupid" && o != null)
			{
				m_aPlayer.Remove(o.m_strUuid);
				o.m_strUuid = uuid;
				m_aPlayer[uuid] = o;
				return Reply();
			}
			if(o != null) o.m_strBackupID = "";
			if(p.m_bRegist) p.m_strBackupID = backup;
			return Reply();
		}
	}
}
