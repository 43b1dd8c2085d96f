// Stand-in for the game server's player records: one in-memory state per account.
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>One owned character.</summary>
	public class Chara
	{
		public int m_iID, m_iHp, m_iAttack, m_iExp, m_iSkillAttack = 1, m_iSkillRecover = 1, m_iUseCount, m_iAccessoryID;
		public string m_strDate;
	}

	/// <summary>Something waiting to be taken: a present-box item, or a character/accessory gained in play.</summary>
	public class Gift
	{
		public long m_lID;
		public int m_iItemID, m_iNum;
		public string m_strMessage = "", m_strDetail = "", m_strDate;
		public bool m_bTaken;
	}

	/// <summary>A dance-hall season a player took part in: the rate reached in it, and whether its result was answered.</summary>
	public class HallSeason
	{
		public bool m_bEvent, m_bAnswered;
		public DateTime m_dtStart;
		public int m_iRate;
	}

	/// <summary>A player's state on the server.</summary>
	public class Player
	{
		public string m_strUuid;
		public long m_lPublicID;
		public bool m_bRegist;
		public string m_strName = "", m_strRegistDate = "";
		public bool m_bTutorialClear;
		public SortedDictionary<int, int> m_aTutorialStep = new SortedDictionary<int, int>();	// step -> chara id got
		public JsonObject m_FirstStage;
		public int m_iExp, m_iBerry = 1000, m_iGrowPower = 100, m_iDp, m_iCoin = 5, m_iTicket = 5, m_iCountChara = 50;
		public int m_iStamina = 30, m_iStaminaMax = 30, m_iBattleCount, m_iMaxCombo, m_iHallPlayCount, m_iLoginCount = 1;
		public long m_lMaxScore;
		public DateTime m_dtStamina;	// when the count to the next stamina point began
		public int m_iRate = 1000, m_iEventRate = 1000;
		public List<HallSeason> m_aHallSeason = new List<HallSeason>();
		public int m_iBerryGacha, m_iCoinGacha, m_iEventGacha;
		public string m_strFreeBerryDate = "";
		public string m_strBirthDate = "";
		public bool m_bConsent;
		public string m_strInviteCode, m_strInvited = "";
		public int m_iInviteCount;
		public SortedDictionary<int, Chara> m_aChara = new SortedDictionary<int, Chara>();
		public SortedDictionary<int, int[]> m_aTeam = new SortedDictionary<int, int[]>();	// team no -> leader, 5 supports
		public long m_lTeamNo = 1;
		public SortedDictionary<int, int> m_aAccessory = new SortedDictionary<int, int>();	// id -> exp
		public SortedDictionary<int, int> m_aItem = new SortedDictionary<int, int>();	// id -> count
		public SortedDictionary<int, JsonObject> m_aStage = new SortedDictionary<int, JsonObject>();	// played stages
		public SortedSet<int> m_aOpenStage = new SortedSet<int>(), m_aOpenArea = new SortedSet<int>(), m_aOpenWorld = new SortedSet<int>();
		public SortedDictionary<int, string> m_aMission = new SortedDictionary<int, string>();	// cleared -> date
		public List<int> m_aCharaLog = new List<int>();
		public SortedSet<long> m_aFriend = new SortedSet<long>(), m_aReceive = new SortedSet<long>();
		public List<Gift> m_aPresent = new List<Gift>();
		public Dictionary<long, Gift> m_aPending = new Dictionary<long, Gift>();	// chara/accessory gains (id 200/201)
		public HashSet<string> m_aSerial = new HashSet<string>();
		public string m_strLoginDate = "";
		public bool[] m_abLoginDay = new bool[7];
		public bool m_bLoginBonus;	// today's bonus is paid and not yet answered
		public string m_strTransferCode, m_strTransferToken;
		/// <summary>The platform the transfer code was issued on (1 Android, 2 iOS).</summary>
		public int m_iTransferPlatform;
		public string m_strBackupID = "", m_strHash;	// the backup ID of the device the account was made or kept on; the pending savedata choice
		public int m_iHelpedFriend, m_iHelpedOther;	// stage starts that took this player's leader as helper, since the last player info
		public int m_iDealFriend, m_iDealOther;	// of those, the ones paid and not yet answered
		public long m_lNextID = 1;
	}
}
