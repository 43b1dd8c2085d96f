/*
 * Holds game-wide limits, enumerations and small lookup helpers as static members of one class, so
 * other code reads them without an instance. Several enums come in pairs that must stay in step:
 * eTag with the Tags string array used by FindWithTag, eCondition bit flags with eConditionIndex
 * through aConditions, and eSkillSort flags with eSkillSortIndex. ConvLevelToInt and
 * ConvLevelToStr translate between the same five level names and the numbers 0 to 4. Both, like
 * GetBGMID, log a warning and fall back on unknown input rather than throw. The limit fields are
 * static but neither const nor readonly, so any code can overwrite them at runtime.
 */
using UnityEngine;
using System.Collections.Generic;



public class Constant
{
	/// <summary>
	/// 上限下限系
	/// </summary>
	/// <remarks>
	/// クエストなどの
	/// プレイヤーの整数値の上限下限。
	/// </remarks>
	public static int UNIQUE_ID_MIN              = 1;	
    /// <summary>
    /// Together with UNIQUE_ID_MIN, this is one of only two lower bounds here; the rest of the
    /// block are upper caps.
    /// </summary>
    public static int LEVEL_MIN                  = 1;
    /// <summary>
    /// 999999999 stays below int.MaxValue (2147483647), so adding one to a capped value still fits
    /// in an int.
    /// </summary>
    public static int EXPERIENCE_MAX             = 999999999;
    public static int BERRY_MAX                  = 999999999;
    public static int GROW_POWER_MAX             = 999999999;
    public static int PIRATE_COIN_MAX            = 9999;
	public static int DANCE_POINT_MAX			 = 9999;
    public static int DANCE_HALL_TICKET_MAX      = 9999;
    public static int CHARACTER_POSESSION_MAX    = 400;
    public static int ACCESSORY_POSESSION_MAX    = 9999;
    public static int GALMETRO_CARD_SEVERAL_NUM     = 11;
    public static int DP_GASYA_SEVERAL_MAX		 = 10;
    /// <summary>
    /// TEAM_MAX is 5, the same count as the position names in aSupportPos.
    /// </summary>
    public static int TEAM_MAX                   = 5;
    public static int STAGE_TROPHY_MAX           = 3;
    public static int ITEM_MAX                   = 99;
    public static int RANK_MAX                   = 99;
    public static int AREA_MAX                   = 10;
    public static int FRIEND_MAX                 = 30;
    public static int PRESENT_MAX                = 50;
    /// <summary>
    /// Eleven nines exceed the range of int, so this cap is a long; its digit count matches
    /// SCORE_DIGIT_MAX (11).
    /// </summary>
    public static long SCORE_MAX                 = 99999999999;
    public static int SCORE_DIGIT_MAX            = 11;
    /// <summary>
    /// COMBO_MAX has three digits, matching COMBO_DIGIT_MAX; change each cap and its digit count
    /// together.
    /// </summary>
    public static int COMBO_MAX                  = 999;
    public static int COMBO_DIGIT_MAX            = 3;
    public static int TURN_MAX                   = 999;



    /// <summary>
    /// 列挙型
    /// </summary>
    /// <remarks>
    /// RESULT;
    /// </remarks>
    public enum eResult
    {
        /// <summary>
        /// NONE is -1 so it cannot collide with WIN (0) or LOSE (1).
        /// </summary>
        NONE                        = -1,
        WIN                         = 0,
        LOSE,
    }



    /// <summary>
    /// 判定 (BattleResult.m_aiJudge の添字).
    /// </summary>
    public enum eJudge
    {
        MISS                        = 0,
        BAD,
        GOOD,
        PERFECT,
    }

    /// <summary>
    /// 列挙型
    /// </summary>
    /// <remarks>
    /// SKILL;
    /// </remarks>
    public enum eSkillResult
    {
        /// <summary>
        /// Values 0 to 6 follow the same order as eConditionIndex, not the bit values of
        /// eCondition.
        /// </summary>
        NONE                        = 0,    //通常
        ATTACK_UP                   = 1,    //攻撃UP
        ATTACK_DOWN                 = 2,    //攻撃DOWN
        DAMAGE_UP                   = 3,    //被ダメUP
        DAMAGE_DOWN                 = 4,    //被ダメDOWN
        ELEMENT_UP                  = 5,    //属性UP
        ELEMENT_INVALID             = 6,    //属性無効
    }

    /// <summary>
    /// バトル.
    /// </summary>
    public class Battle
    {
        /// <summary>
        /// Indices 0 to 2 for the three combination skill sorts; COMBINATION_SKILL_SORT_MAX is
        /// their count, one past the last index.
        /// </summary>
        public const int COMBINATION_SKILL_SORT_ATTACK     = 0;    // 攻撃のコンビスキル
        public const int COMBINATION_SKILL_SORT_RECOVER    = 1;    // 回復のコンビスキル
        public const int COMBINATION_SKILL_SORT_CONDITION  = 2;    // 補助のコンビスキル
        public const int COMBINATION_SKILL_SORT_MAX        = 3;
    }

    /// <summary>
    /// 名前で鳴らす効果音.
    /// </summary>
    public enum AllSound
    {
        se003,
        se050,
        se074,
        se075,
        se076,
    }

    /// <summary>
    /// Bit flags, so sorts combine with | and are tested with &amp;: ATTACK | SUPPORT is 1 + 4 = 5.
    /// eSkillSortIndex numbers the same sorts 0 to 3, and index i above zero corresponds to flag 1
    /// &lt;&lt; (i - 1).
    /// </summary>
    public enum eSkillSort
    {
        NONE                        = 0,            //NONE
        ATTACK                      = ( 1 << 0 ),    //攻撃
        RECOVER                     = ( 1 << 1 ),    //回復
        SUPPORT                     = ( 1 << 2 ),    //補助
    }




    //////////////////////////////////////////////////////////////////
    // ゲーム.
    //////////////////////////////////////////////////////////////////
    /// <summary>
    /// 列挙型
    /// </summary>
    /// <remarks>
    /// LANGUAGE;
    /// 言語:
    /// </remarks>
    public enum eLanguage
    {
        JPN                         = 0,
        /// <summary>
        /// NUM counts the languages (1 while only JPN exists), so new languages go before it.
        /// </summary>
        NUM
    }

    /// <summary>
    /// Each member before MAX is the position of its string in Tags, so both lists must keep the
    /// same order even though the spellings differ (PanelMainMenuTop is "Panel_mainmenu_Top"). MAX
    /// has no string of its own.
    /// </summary>
    public enum eTag
    {
        LevelManager,
        DiscoLevelManager,
        ChallengeLevelManager,
        EffectManager,
        Player,
        Rival,
        Stage,
        UIPanelRoot,
        SkitFadeIn,
        SkitFadeOut,
        ShadowCube,
        PanelMainMenuTop,
        PanelMainMenuCenter,
        PanelMainMenuBottom,
        PanelResult,
        PanelSkitwindow,
        PanelOption,
        PanelChangeMessage,
        Skydome,
        TensionGroup,
        TnsHyperBk,
        CutInEffect,
        ClearedMission,
		ChallengeMusic,
        GameManager,
        MayaCameraTarget,
        MAX,
    }

    /// <summary>
    /// カメラのターゲット.
    /// </summary>
    public enum eMayaCamTarget
    {
        None = 0,
        Player,
        Rival,
        Space,
    }

    /// <summary>
    /// Tag strings in eTag order; each must also be defined as a tag in the Unity project for the
    /// lookup to work.
    /// </summary>
    private static string[] Tags = new string[] {
        "LevelManager",
        "DiscoLevelManager",
        "ChallengeLevelManager",
        "EffectManager",
        "Player",
        "Rival",
        "Stage",
        "UIPanelRoot",
        "SkitFadeIn",
        "SkitFadeOut",
        "ShadowCube",
        "Panel_mainmenu_Top",
        "Panel_mainmenu_Center",
        "Panel_mainmenu_Bottom",
        "Panel_Result",
        "Panel_Skit_window",
        "Panel_Option",
        "Panel_change_message",
        "Skydome",
        "TensionGroup",
        "TnsHyperBk",
        "CutInEffect",
        "ClearedMission",
		"ChallengeMusic",
        "GameManager",
		"MayaCameraTarget"
    };
    
    /// <summary>
    /// Casts the enum to its position in Tags and asks Unity for an active object with that tag.
    /// Unity returns null when no such object exists and throws when the tag is not defined. Only
    /// members before eTag.MAX have an entry.
    /// </summary>
    public static GameObject FindWithTag( eTag tag )
    {
        return GameObject.FindWithTag( Tags[ ( int )tag ] );
    }


    /// <summary>
    /// The match is case-sensitive and uses the exact spellings below, including "extream". "Hard"
    /// or any unknown name logs a warning and returns 0, the same as "easy", so a caller cannot
    /// tell a bad name from easy.
    /// </summary>
    public static int ConvLevelToInt(string level)
    {
        switch (level)
        {
            case "easy"    : return 0;
            case "normal"  : return 1;
            case "hard"    : return 2;
            case "extream" : return 3;
            case "hell"    : return 4;
        }

        Debug.LogWarning("Invalid Level : " + level);
        return 0;
    }

    /// <summary>
    /// Reverses ConvLevelToInt for 0 to 4. Any other number logs a warning and yields "easy", so
    /// ConvLevelToInt(ConvLevelToStr(n)) returns n only inside that range; for 7 it returns 0.
    /// </summary>
    public static string ConvLevelToStr(int level)
    {
        switch (level)
        {
            case 0 : return "easy";
            case 1 : return "normal";
            case 2 : return "hard";
            case 3 : return "extream";
            case 4 : return "hell";
        }

        Debug.LogWarning("Invalid Level : " + level);
        return "easy";
    }


	/// <summary>
	/// Maps IDs 1 to 5 through the fixed table. Any other value logs a warning and is returned
	/// unchanged, so GetBGMID(7) is 7 while GetBGMID(4) is 11.
	/// </summary>
	public static int GetBGMID( int bgmID )
	{
		switch( bgmID )
		{
		case 1 : return 4;
		case 2 : return 5;
		case 3 : return 6;
		case 4 : return 11;
		case 5 : return 12;
		}
		
		Debug.LogWarning("Invalid BGMID : " + bgmID);
		return bgmID;
	}


	/// <summary>
	/// 街、島のエリア.
	/// </summary>
	public enum eAreaState
	{
		CLOSE = 0,
		OPEN,
	}
	
	/// <summary>
	/// エリアシーンのカメラ.
	/// </summary>
	public enum eAreaCamera
	{
		NONE = 0,
		LAST_STAGE,
	}
	
	/// <summary>
	/// ステージの種類.
	/// </summary>
	public enum eStageDifficulty
	{
		/// <summary>
		/// NUM is 3, the count of difficulties; these three share the values 0 to 2 with the first
		/// three level names in ConvLevelToInt.
		/// </summary>
		EASY = 0,
		NORMAL,
		HARD,
		
		NUM	
	}

	/// <summary>
	/// ステージのロック状態.
	/// </summary>
	public enum eStageState
	{
		CLOSE = 0,
		OPEN,
	}

	
	/// <summary>
	/// ワールドマップのロック状態.
	/// </summary>
	public enum eWorldMapState
	{
		CLOSE = 0,
		OPEN,
	}

	/// <summary>
	/// ミッションの種類
	/// </summary>
	public enum eMissionType
	{
		NORMAL  = 0,
		DAILY   = 1,
		WEEKLY  = 2,
	}
	
	/// <summary>
	/// ミッションの状態
	/// </summary>
	public enum eMissionState
	{
		NONE = 0,
		APPEAR,
		PENDING,
		CLEAR,
	}
	
	/// <summary>
	/// 曜日
	/// </summary>
	public enum eDayWeek
	{
		/// <summary>
		/// C# lets MIN refer to MONDAY although it is declared later, so MIN is 1 and MAX is 7, and
		/// an inclusive loop from MIN to MAX visits all seven days. MIN, MAX and NUM reuse other
		/// members' values, so converting 1 or 7 back to a name may give either alias.
		/// </summary>
		MIN      = MONDAY,
		MONDAY   = 1,
		TUESDAY  = 2,
		WEDNESDAY= 3,
		THURSDAY = 4,
		FRIDAY   = 5,
		SATURDAY = 6,
		SUNDAY   = 7,
		MAX      = SUNDAY,
		NUM      = 7,
	}
	
	
	/// <summary>
	/// 属性
	/// </summary>
	public enum eElement
	{
		/// <summary>
		/// INVALID is -1, outside MIN..MAX. MIN is FIRE (0) and MAX is DARKNESS (5), so an
		/// inclusive loop from MIN to MAX covers the NUM = 6 elements.
		/// </summary>
		INVALID = -1,
		MIN     = FIRE,
		
		FIRE    = 0,   //0_炎
		THUNDER,       //1_雷
		WATER,         //2_水
		PHYSICS,       //3_物理
		LIGHT,         //4_光
		DARKNESS,      //5_闇
		
		MAX     = DARKNESS,
		NUM     = 6,
	}


	/// <summary>
	/// 活性状態.
	/// </summary>
	public enum eCondition
	{
		/// <summary>
		/// Bit flags, so several conditions can hold at once: ATTACK_UP | DAMAGE_DOWN is 1 + 8 = 9.
		/// </summary>
		NONE            = 0,			//通常
		ATTACK_UP       = 1 << 0,		//攻撃UP
		ATTACK_DOWN     = 1 << 1,		//攻撃DOWN
		DAMAGE_UP       = 1 << 2,		//被ダメUP
		DAMAGE_DOWN     = 1 << 3,		//被ダメDOWN
		ELEMENT_UP      = 1 << 4,		//属性UP
		ELEMENT_INVALID = 1 << 5,		//属性無効
	}
	/// <summary>
	/// Turns an eConditionIndex into its flag. aConditions[(int)eConditionIndex.DAMAGE_UP] is entry
	/// 3, which is 1 &lt;&lt; 2 = 4. The order must match eConditionIndex, and its seven entries
	/// equal eConditionIndex.NUM. The array is public and not readonly, so its entries can be
	/// replaced.
	/// </summary>
	public static eCondition[] aConditions = new eCondition[] {
		eCondition.NONE,
		eCondition.ATTACK_UP,
		eCondition.ATTACK_DOWN,
		eCondition.DAMAGE_UP,
		eCondition.DAMAGE_DOWN,
		eCondition.ELEMENT_UP,
		eCondition.ELEMENT_INVALID,
	};

	public enum eConditionIndex
	{
		NONE            = 0,			//通常
		ATTACK_UP,						//攻撃UP
		ATTACK_DOWN,					//攻撃DOWN
		DAMAGE_UP,						//被ダメUP
		DAMAGE_DOWN,					//被ダメDOWN
		ELEMENT_UP,						//属性UP
		ELEMENT_INVALID,				//属性無効
		
		NUM,
	}
	
	/// <summary>
	/// サポート.
	/// </summary>
	public enum eSkillSortIndex
	{
		NONE            = 0,
		ATTACK,
		RECOVER,
		SUPPORT,
		
		NUM
	}
	
	/// <summary>
	/// Five names, indexed 0 to 4.
	/// </summary>
	public static string[] aSupportPos = new string[] {
		"pos_1st",
		"pos_2nd",
		"pos_3rd",
		"pos_4th",
		"pos_5th",
	};
	
	
	/// <summary>
	/// モーションタイプ.
	/// </summary>
	public enum eMotionType
	{
		M = 0,          // male
		W,              // female
		C,              // child
	}
	
	/// <summary>
	/// モデルのサイズ.
	/// </summary>
	public enum eModelSize
	{
		S = 0,
		M,
		L,
		O,
	}
	
	
	
	/// <summary>
	/// キャラクターの登録場所.
	/// </summary>
	public enum ePlace
	{
		AREA_MAP_TOP = 0,
		AREA_MAP_STAGE,
		EVENT_MAP_TOP,
		EVENT_MAP_STAGE
	};
	

	
	/// <summary>
	/// キャラクターのソートタイプ
	/// </summary>
	public enum eCharacterSort
	{
		/// <summary>
		/// NONE (0) lies outside MIN..MAX, which runs from TURN (1) to RARE (6). NUM is 7 because
		/// it also counts NONE.
		/// </summary>
		NONE    = 0,
		MIN     = TURN,
		
		TURN    = 1,
		LEVEL   = 2,
		ATTACK  = 3,
		HITPOINT= 4,
		ELEMENT = 5,
		RARE    = 6,
		
		MAX     = RARE,
		NUM     = 7,
	}
	
	/// <summary>
	/// 悪魔の実
	/// </summary>
	public enum eDevilFruit
	{
		NONE = 0,
		
		LOGIA,
		ZOAN,
		PARAMECIA,
	}
	
	/// <summary>
	/// セリフ発言内容
	/// </summary>
	public enum eWho
	{
		MYSELF = 0,
		RIVAL,
		ALL,
	}
	
	/// <summary>
	/// アイテムID
	/// </summary>
	public enum eItemID
	{
		/// <summary>
		/// IDs fall into bands: currencies from 100, stamina items 150 to 153, and CHARACTER and
		/// ACCESSORY at 200 and 201. STAMINA_MIN equals STAMINA_25 and STAMINA_MAX equals
		/// STAMINA_100, so a stamina test is STAMINA_MIN &lt;= id &lt;= STAMINA_MAX. NUM (202) is
		/// one past the highest ID, not a count.
		/// </summary>
		INVALID             = -1,
		
		COIN                = 100,	
		BERRY               = 101,
		GROW_POWER          = 102,
		DANCE_HALL_TICKET   = 103,
		CHARA_BOX           = 104,	
		DANCE_POINT			= 105,		
		
		STAMINA_MIN         = 150,
		STAMINA_25          = 150,
		STAMINA_50          = 151,
		STAMINA_75          = 152,
		STAMINA_100         = 153,
		STAMINA_MAX         = STAMINA_100,
		
		CHARACTER           = 200,
		ACCESSORY           = 201,
		
		NUM                 = 202
	}
	
	/// <summary>
	/// アイテムタイプ
	/// </summary>
	public enum eItemType
	{
		/// <summary>
		/// Numbered 1 to 12 in the same order as the eItemID members, without the gaps between
		/// eItemID's bands.
		/// </summary>
		NONE                = 0,
		
		COIN                = 1,
		BERRY               = 2,
		POWER               = 3,
		TICKET              = 4,
		CHARA_BOX           = 5,
		DP					= 6,
		
		STAMINA_25          = 7,
		STAMINA_50          = 8,
		STAMINA_75          = 9,
		STAMINA_100         = 10,
		
		CHARACTER           = 11,
		ACCESSORY           = 12,
	};

	/// <summary>
	/// ダンスホールのタイプ
	/// </summary>
	public enum eDanceHallType
	{
		NORMAL  = 0,
		EVENT   = 1,
	};
	
	/// <summary>
	/// イベントダンスホールキャラエントリー制限
	/// </summary>
	public enum eEventDanceHallLimit
	{
		CHARACTER   = 0,
		ELEMENT     = 1,
		BELONG      = 2,
		BGM         = 3
	};
	
	/// <summary>
    /// バトルの種類. 
	/// </summary>
	public enum eBattleType
	{
		/// <summary>
		/// NULL is -1, below every real battle type.
		/// </summary>
		NULL = -1,
		NORMAL = 0,
		DANCE_HALL,
		EVENT_DANCE_HALL,
	};
	
	
	public enum ePresentReceiveType
	{
		NONE          = 0,
		NEW           = 1,
		LEVEL_UP      = 2,
		RETURN        = 3
	}
	
	public enum eSerialCodeResult
	{
		/// <summary>
		/// Starts at 1, so the default value 0 of an unset field matches no result.
		/// </summary>
		OK          = 1,
		NG          = 2,
		INVALID     = 3,
		SPENT       = 4,
		ENTERED     = 5,
		LIMIT       = 6,
		MAINTENANCE = 7,
	};
	
	public enum eRivalType
	{
		/// <summary>
		/// Starts at 1, so a default 0 is neither USER nor GHOST.
		/// </summary>
		USER  = 1,
		GHOST = 2,
	}
	
	public enum ePlatform
	{
		ANDROID = 1,
		IOS,
	}
	
	public enum eNewsType
	{
		NONE         = 0,
		TEXT         = 1,
		TEXT_PICTURE = 2,
		PICTURE      = 3,
	}
	
	
	public enum eFriendInviteType
	{
		TWITTER = 0,
		LINE    = 1,
		MAIL    = 2
	}
	
	public enum eFriendSearchType
	{
		NAME = 0,
		ID   = 1,
	}
	
	public enum eFriendState
	{
		NONE    = 0,
		REGIST  = 1,
		PENDING = 2,
	}
	
	public enum eSaveDataType
	{
		/// <summary>
		/// INVALID is -1, kept apart from NEW, which is 0 and so also the default value.
		/// </summary>
		INVALID  = -1,
		NEW      = 0,
		BACKUPID = 1,
		UUID     = 2
	}
	
	public enum eGender
	{
		MAN     = 0,
		WOMAN,
		TWINKIE,
		UNKNOWN,
	}


    /// <summary>
    /// Vibeカードで表示する演出へのシーン情報
    /// </summary>
    public enum eGalmetroCard
    {
        NONE = 0,
        BERRY,
        COIN,
        EVENT_COIN,
    }
    /// <summary>
    /// Vibeカードの残り枚数
    /// </summary>
    public enum eGalmetroCardLeaves
    {
        NONE = 0,
        BERRY_FREE,
        BERRY_ONCE,
        BERRY_SEVERAL,
        COIN_ONCE,
        COIN_SEVERAL,
        EVENT_ONCE,
        EVENT_SEVERAL,
    }
    /// <summary>
    /// Vibeカードのランク
    /// </summary>
    public enum eGalmetroCardRank
    {
        COPPER = 0,
        SILVER,
        GOLD,
        PLATINUM,
    }
    /// <summary>
    /// Vibeカードの判定
    /// </summary>
    public enum eGalmetroCardJudge
    {
        /// <summary>
        /// MISS to PERFECT share the values 0 to 3 of eJudge, so a judge casts between the two
        /// enums; NONE sits at -1 and SKIP at 4.
        /// </summary>
        NONE = -1,
        MISS = 0,
        BAD,
        GOOD,
        PERFECT,
        SKIP,

        /// <summary>
        /// NUM is 5, counting MISS through SKIP but not NONE.
        /// </summary>
        NUM,
    }
    public enum eGalmetroCardSeveral
    {
        /// <summary>
        /// NONE is 0, and NUM (5) counts every member before it, NONE included.
        /// </summary>
        NONE,
        MINI,
        MIDDLE,
        LARGE,
        SAME,

        NUM,
    }


    /// <summary>
    /// DPガシャの残り枚数
    /// </summary>
    public enum eDPgasyaLeaves
    {
        NONE = 0,
        ONCE,
        SEVERAL,
    }


    /// <summary>
    /// 一時保存
    /// </summary>
    private static Dictionary<string, int> rr;
}
