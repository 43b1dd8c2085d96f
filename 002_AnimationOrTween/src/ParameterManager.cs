/*
 * Keeps the game's parameter tables as ResourceCSV objects, one per eTable value, and serves typed
 * parameter objects built from them. Awake reads the dialog-symbol table and the version text from
 * Resources, then calls Load when the application setting allows it; Load fills the other tables
 * through ResourceManager. Readers pass an eTable to GetCSV, which uses the enum value as an index
 * into a fixed array, so the enum order and that array's order must stay in step. The Get methods
 * build each parameter object once per id and keep it; Renewal rebuilds a table from JSON rows and
 * clears the matching cache so objects are rebuilt from the new data.
 */
using System.Collections.Generic;

/// <summary>
///	各種パラメーター管理クラス.
/// </summary>
public class ParameterManager : SingletonMonoBehaviour<ParameterManager>
{
    /// <summary>
    /// テーブルの識別ID.
    /// </summary>
    public enum eTable
    {
        /// <summary>
        /// Each distinct value is an index into the array built in GetCSV, counting from zero.
        /// Adding, removing or moving a member shifts every later index, so the GetCSV array must
        /// change the same way.
        /// </summary>
        ACCESSORY = 0,    // アクセサリーテーブル.
        ACCESSORY_STATUS, // アクセサリーステータス送出テーブル.
        AREA,             // エリアテーブル.
        BATTLE_CAMERA,    // バトルパートカメラ用テーブル.
        CHARACTER_CAMERA, // リザルトキャラクターカメラ用テーブル.
        CHARACTER,        // キャラクターテーブル.
        COMBINATION_SKILL,// コンビネーションスキルテーブル.
        /// <summary>
        /// DANCE_HALL_MIN and DANCE_HALL_01 share one value, so this pair takes a single array
        /// slot. The MIN and MAX aliases mark the first and last numbered hall, for example 7 to 9,
        /// so callers can step through the halls in a range.
        /// </summary>
        DANCE_HALL_MIN,
        DANCE_HALL_01= DANCE_HALL_MIN,     // ダンスホールテーブル.
        DANCE_HALL_02,    // ダンスホールテーブル.
        DANCE_HALL_03,    // ダンスホールテーブル.
        /// <summary>
        /// Because MAX is an alias of DANCE_HALL_03, DANCE_HALL_GHOST takes the next value after it
        /// rather than the one after MAX.
        /// </summary>
        DANCE_HALL_MAX = DANCE_HALL_03, // 最後のダンスホールテーブル.
        DANCE_HALL_GHOST, // ダンスホールテーブル(ゴーストタイム).
        /// <summary>
        /// Same scheme as the dance halls: EVENT_HALL_01 aliases MIN, EVENT_HALL_MAX aliases 03,
        /// and the ghost table follows at the next value.
        /// </summary>
        EVENT_HALL_MIN,
        EVENT_HALL_01= EVENT_HALL_MIN,     // ダンスホールテーブル.
        EVENT_HALL_02,    // ダンスホールテーブル.
        EVENT_HALL_03,    // ダンスホールテーブル.
        EVENT_HALL_MAX = EVENT_HALL_03, // 最後のダンスホールテーブル.
        EVENT_HALL_GHOST, // ダンスホールテーブル(ゴーストタイム).
        ITEM,             // アイテムテーブル.
        MISSION,          // ミッションテーブル.
        MOTION,           // モーションテーブル.
        PHYSX_MOTION,     // PhysXモーションテーブル
        SHOP_ITEM,        // ショップアイテムテーブル.
        SPECIAL_MOTION,   // スペシャルモーションテーブル.
        SPECIAL_SKILL,    // スペシャルスキルテーブル(単体スキル威力、周りへの効果).
        STAGE,            // ステージテーブル.
        /// <summary>
        /// STATUS_MIN and STATUS_01 share a value, so the nine status tables fill nine consecutive
        /// slots.
        /// </summary>
        STATUS_MIN,       // ステータステーブル.
        STATUS_01 = STATUS_MIN, // ステータステーブル.
        STATUS_02,        // ステータステーブル.
        STATUS_03,        // ステータステーブル.
        STATUS_04,        // ステータステーブル.
        STATUS_05,        // ステータステーブル.
        STATUS_06,        // ステータステーブル.
        STATUS_07,        // ステータステーブル.
        STATUS_08,        // ステータステーブル.
        STATUS_09,        // ステータステーブル.
        SUPPORT_SKILL,    // サポートスキルテーブル.
        SUPPORT_SKILL_STATUS,// サポートスキル送出テーブル.
        RANK,             // 級テーブル.
        UNIT,             // ユニット曲管理テーブル.
        WORLDMAP,         // ワールドマップ管理テーブル.
        BERRY_NORMAL,     // 大太鼓ベリー抽選テーブル(通常).
        BERRY_RARE,       // 大太鼓ベリー抽選テーブル(レア).
        COIN_NORMAL,      // 深海ガシャメダル抽選テーブル(通常).
        COIN_RARE,        // 深海ガシャメダル抽選テーブル(レア).
        EVENT_NORMAL,     // 深海イベントメダル抽選テーブル(通常).
        EVENT_RARE,       // 深海イベントメダル抽選テーブル(レア).
        DP_GASYA,         // ドキペラガシャテーブル.
        /// <summary>
        /// MESSAGE_MIN shares its value with CHARACTER_MESSAGE and marks where the message tables
        /// start. Every member from here to the end is a message table.
        /// </summary>
        MESSAGE_MIN,
        CHARACTER_MESSAGE = MESSAGE_MIN, // 各キャラのメッセージ.
        COMBINATION_SKILL_MESSAGE,// コンビネーションスキルメッセージテーブル.
        SPECIAL_SKILL_MESSAGE,    // スペシャルスキルメッセージテーブル.
        SUPPORT_SKILL_MESSAGE,    // サポートスキルメッセージテーブル.
        DIALOG_MESSAGE,   // ダイアログメッセージテーブル
        TIPS_MESSAGE,     // ヒントメッセージテーブル.
        ONE_WORD_HELP_MESSAGE,    // 一言アイコン内容テーブル.
        BGM_MESSAGE,      //BGM名称.
        ACCESSORY_MESSAGE,
        STAGEMESSAGE_MESSAGE,
        AREA_MESSAGE,
        DIALOG_CONTAIN_MESSAGE, // ダイアログメッセージ記号テーブル
        ITEM_MESSAGE,
        PRESENT_MESSAGE,
        DANCE_HALL_MESSAGE,
        MISSION_MESSAGE,   // ミッションメッセージテーブル
    }

    /// <summary>
    /// Filled in Awake from the first cell of the Version text asset. It is null until Awake runs.
    /// </summary>
    private string m_strVersion;
    /// <summary>
    /// Each table starts empty, and Attach replaces its contents later, in Load, Awake or Renewal.
    /// These fields are listed in GetCSV in enum order, and a new table needs a field, an enum
    /// member and an array entry in matching positions.
    /// </summary>
    private ResourceCSV m_AccessoryTableCSV 				    = new ResourceCSV();
    private ResourceCSV m_AccessoryStatusTableCSV			    = new ResourceCSV();
    private ResourceCSV m_AreaTableCSV                          = new ResourceCSV(); 
    private ResourceCSV m_BattleCameraTableCSV                  = new ResourceCSV(); 
    private ResourceCSV m_CharacterCameraTableCSV               = new ResourceCSV(); 
    private ResourceCSV m_CharacterTableCSV                     = new ResourceCSV(); 
    private ResourceCSV m_CombinationSkillCSV                   = new ResourceCSV();
    private ResourceCSV m_DanceHall01CSV                        = new ResourceCSV(); 
    private ResourceCSV m_DanceHall02CSV                        = new ResourceCSV(); 
    private ResourceCSV m_DanceHall03CSV                        = new ResourceCSV(); 
    private ResourceCSV m_DanceHallGhostCSV                     = new ResourceCSV(); 
    private ResourceCSV m_EventDanceHall01CSV                   = new ResourceCSV();
    private ResourceCSV m_EventDanceHall02CSV                   = new ResourceCSV();
    private ResourceCSV m_EventDanceHall03CSV                   = new ResourceCSV();
    private ResourceCSV m_EventDanceHallGhostCSV                = new ResourceCSV();
    private ResourceCSV m_ItemCSV                               = new ResourceCSV(); 
    private ResourceCSV m_MissionTableCSV                       = new ResourceCSV();
    private ResourceCSV m_MotionTableCSV                        = new ResourceCSV(); 
    private ResourceCSV m_PhysxMotionTableCSV                   = new ResourceCSV();
    private ResourceCSV m_ShopItemTableCSV                      = new ResourceCSV(); 
    private ResourceCSV m_SpecialMotionTableCSV                 = new ResourceCSV(); 
    private ResourceCSV m_SpecialSkillTableCSV                  = new ResourceCSV(); 
    private ResourceCSV m_StageTableCSV                         = new ResourceCSV(); 
    private ResourceCSV m_StatusTable01CSV                      = new ResourceCSV();
    private ResourceCSV m_StatusTable02CSV                      = new ResourceCSV();
    private ResourceCSV m_StatusTable03CSV                      = new ResourceCSV();
    private ResourceCSV m_StatusTable04CSV                      = new ResourceCSV();
    private ResourceCSV m_StatusTable05CSV                      = new ResourceCSV();
    private ResourceCSV m_StatusTable06CSV                      = new ResourceCSV();
    private ResourceCSV m_StatusTable07CSV                      = new ResourceCSV();
    private ResourceCSV m_StatusTable08CSV                      = new ResourceCSV();
    private ResourceCSV m_StatusTable09CSV                      = new ResourceCSV();
    private ResourceCSV m_SupportSkillTableCSV                  = new ResourceCSV(); 
    private ResourceCSV m_SupportSkillStatusTableCSV			= new ResourceCSV();
	private ResourceCSV m_RankTableCSV                          = new ResourceCSV();
	private ResourceCSV m_UnitTableCSV		                    = new ResourceCSV();
	private ResourceCSV m_WorldMapTableCSV	                    = new ResourceCSV();
    private ResourceCSV m_BerryNormalTableCSV                   = new ResourceCSV();
    private ResourceCSV m_BerryRareTableCSV                     = new ResourceCSV();
	private ResourceCSV m_CoinNormalTableCSV                    = new ResourceCSV();
    private ResourceCSV m_CoinRareTableCSV                      = new ResourceCSV();
    private ResourceCSV m_EventNormalTableCSV                   = new ResourceCSV();
    private ResourceCSV m_EventRareTableCSV		                = new ResourceCSV();
    private ResourceCSV m_DPGasyaTableCSV                       = new ResourceCSV(); 
	private ResourceCSV m_CharacterMessageCSV		            = new ResourceCSV();
	private ResourceCSV m_CombinationSkillMessageCSV            = new ResourceCSV();
	private ResourceCSV m_SpecialSkillMessageCSV                = new ResourceCSV();
	private ResourceCSV m_SupportSkillMessageCSV                = new ResourceCSV();
	private ResourceCSV m_DialogMessageCSV                      = new ResourceCSV();
	private ResourceCSV m_TipsMessageCSV                        = new ResourceCSV();
	private ResourceCSV m_OneWordHelpMessageCSV                 = new ResourceCSV();
	private ResourceCSV m_BGMMessageCSV                         = new ResourceCSV();
	private ResourceCSV m_AccessoryMessageCSV                   = new ResourceCSV();
	private ResourceCSV m_StageMessageMessageCSV                = new ResourceCSV();
	private ResourceCSV m_AreaMessageCSV                        = new ResourceCSV();
	private ResourceCSV m_DialogContainMessageCSV               = new ResourceCSV();
	private ResourceCSV m_ItemMessageCSV                        = new ResourceCSV();
	private ResourceCSV m_PresentMessageCSV                     = new ResourceCSV();
	private ResourceCSV m_DancehallMessageCSV                   = new ResourceCSV();
	private ResourceCSV m_MissionMessageCSV                     = new ResourceCSV();

    // アクセサリーリスト.
    private Dictionary<int, ParameterStructures.Accessory> m_AccessoryList = new Dictionary<int, ParameterStructures.Accessory>();
    // キャラクターリスト.
    private Dictionary<int, ParameterStructures.Character> m_CharacterList = new Dictionary<int, ParameterStructures.Character>();
    // スペシャルスキルリスト.
    private Dictionary<int, ParameterStructures.SpecialSkill> m_SpecialSkillList = new Dictionary<int, ParameterStructures.SpecialSkill>();
    // サポートスキルリスト.
    private Dictionary<int, ParameterStructures.SupportSkill> m_SupportSkillList = new Dictionary<int, ParameterStructures.SupportSkill>();
    // ミッションリスト.
    private Dictionary<int, ParameterStructures.Mission> m_MissionList = new Dictionary<int, ParameterStructures.Mission>();
    // ワールドマップリスト.
    private Dictionary<int, ParameterStructures.WorldMap> m_WorldMapList = new Dictionary<int, ParameterStructures.WorldMap>();
    // エリアリスト.
    private Dictionary<int, ParameterStructures.Area> m_AreaList = new Dictionary<int, ParameterStructures.Area>();
    // ステージリスト.
    private Dictionary<int, ParameterStructures.Stage> m_StageList = new Dictionary<int, ParameterStructures.Stage>();
    // コンビネーションスキルリスト.
    private List<ParameterStructures.CombinationSkill> m_aCombinationSkillList = new List<ParameterStructures.CombinationSkill>();
    // 一言メッセージリスト.
    private List<ParameterStructures.Message> m_aOneWordHelpList				= new List<ParameterStructures.Message>();
    // アイテムリスト.
    private List<ParameterStructures.Item> m_aItemList							= new List<ParameterStructures.Item>();
    // ショップアイテムリスト.
    private List<ParameterStructures.ShopItem> m_aShopItemList					= new List<ParameterStructures.ShopItem>();

    /// <summary>
    /// CSVのバージョンを取得.
    /// </summary>
    /// <returns>CSVのバージョン.</returns>
    public string GetVersion()
    {
        // Returns the value read in Awake, so a call made before Awake gets null.
        return m_strVersion;
    }

    /// <summary>
    /// アクセサリーパラメーターの取得.
    /// </summary>
    /// <param name="id">アクセサリーID.</param>
    /// <returns>アクセサリーパラメーター.</returns>
    public ParameterStructures.Accessory GetAccessory(int id)
    {
        ParameterStructures.Accessory p = null;
        // On a cache hit the same object is returned each time, so callers share one instance per
        // id.
        if (m_AccessoryList.TryGetValue(id, out p)) {
            return p;
        }

        // On a miss the object is built and initialized from the id. The result of initialization
        // is not checked here, so whatever it produces is cached for that id until Renewal clears
        // the dictionary for the ACCESSORY table.
        p = new ParameterStructures.Accessory();
        p.InitializeFromAccessoryID(id);
        m_AccessoryList.Add(id, p);
        return p;
    }

    /// <summary>
    /// キャラクターパラメーターの取得.
    /// </summary>
    /// <param name="id">キャラクターID.</param>
    /// <returns>キャラクターパラメーター.</returns>
    public ParameterStructures.Character GetCharacter(int id)
    {
        ParameterStructures.Character p = null;
        // Cached per id, just as in GetAccessory. Renewal of the CHARACTER table clears this
        // dictionary, and the next call rebuilds the object from the updated table.
        if (m_CharacterList.TryGetValue(id, out p)) {
            return p;
        }

        // The first request for an id creates and stores the object. Any later request returns
        // that stored object.
        p = new ParameterStructures.Character();
        p.InitializeFromCharaID(id);
        m_CharacterList.Add(id, p);
        return p;
    }

    /// <summary>
    /// スペシャルスパラメーターの取得.
    /// </summary>
    /// <param name="id">スペシャルID.</param>
    /// <returns>スペシャルパラメーター.</returns>
    public ParameterStructures.SpecialSkill GetSpecialSkill(int id)
    {
        ParameterStructures.SpecialSkill p = null;
        // Cached per id. Renewal clears this cache only when the SUPPORT_SKILL table is renewed,
        // so a special skill object built earlier stays as it is for the life of the manager.
        if (m_SpecialSkillList.TryGetValue(id, out p)) {
            return p;
        }

        p = new ParameterStructures.SpecialSkill();
        p.InitializeFromSpecialSkillID(id);
        m_SpecialSkillList.Add(id, p);
        return p;
    }

    /// <summary>
    /// サポートスキルパラメーターの取得.
    /// </summary>
    /// <param name="id">サポートスキルID.</param>
    /// <returns>サポートスキルパラメーター.</returns>
    public ParameterStructures.SupportSkill GetSupportSkill(int id)
    {
        ParameterStructures.SupportSkill p = null;
        // Cached per id. Renewal of SUPPORT_SKILL clears this dictionary, but callers that already
        // hold an object keep the one built from the old table.
        if (m_SupportSkillList.TryGetValue(id, out p)) {
            return p;
        }

        p = new ParameterStructures.SupportSkill();
        p.InitializeFromSupportSkillID(id);
        m_SupportSkillList.Add(id, p);
        return p;
    }

	/// <summary>
	/// ミッションパラメーターの取得.
	/// </summary>
	/// <param name="id">ミッションID.</param>
	/// <returns>ミッションパラメーター.</returns>
	public ParameterStructures.Mission GetMission(int id)
	{
		ParameterStructures.Mission p = null;
		// Cached per id. Renewal has no case for this dictionary, so mission objects stay as first
		// built.
		if (m_MissionList.TryGetValue(id, out p)) {
			return p;
		}

		p = new ParameterStructures.Mission();
		p.InitializeFromMissionID(id);
		m_MissionList.Add(id, p);
		return p;
	}

	/// <summary>
	/// ワールドマップパラメーターの取得.
	/// </summary>
	/// <param name="id">ワールドマップID.</param>
	/// <returns>ワールドマップパラメーター.</returns>
	public ParameterStructures.WorldMap GetWorldMap(int id)
	{
		ParameterStructures.WorldMap p = null;
		// Cached per id in the same way, and never cleared by Renewal.
		if (m_WorldMapList.TryGetValue(id, out p)) {
			return p;
		}
		
		p = new ParameterStructures.WorldMap();
		p.InitializeFromWorldMapID(id);
		m_WorldMapList.Add(id, p);
		return p;
	}

	/// <summary>
	/// エリアパラメーターの取得.
	/// </summary>
	/// <param name="id">エリアID.</param>
	/// <returns>エリアパラメーター.</returns>
	public ParameterStructures.Area GetArea(int id)
	{
		ParameterStructures.Area p = null;
		// Cached per id in the same way, and never cleared by Renewal.
		if (m_AreaList.TryGetValue(id, out p)) {
			return p;
		}
		
		p = new ParameterStructures.Area();
		p.InitializeFromAreaID(id);
		m_AreaList.Add(id, p);
		return p;
	}

	/// <summary>
	/// ステージパラメーターの取得.
	/// </summary>
	/// <param name="id">ステージID.</param>
	/// <returns>ステージパラメーター.</returns>
	public ParameterStructures.Stage GetStage(int id)
	{
		ParameterStructures.Stage p = null;
		// Renewal of the STAGE table clears this cache, and later calls rebuild stage objects from
		// the new rows.
		if (m_StageList.TryGetValue(id, out p)) {
			return p;
		}
		
		p = new ParameterStructures.Stage();
		p.InitializeFromStageID(id);
		m_StageList.Add(id, p);
		return p;
	}

	/// <summary>
	/// コンビネーションスキル情報リストを取得.
	/// </summary>
	/// <returns>コンビネーションスキル情報リスト.</returns>
	public List<ParameterStructures.CombinationSkill> GetCombinationSkillList()
	{
		// Returns the live cache list rather than a copy. It holds only the skills already
		// requested through GetCombinationSkill, and changes made by the caller change the cache.
		return m_aCombinationSkillList;
	}

	/// <summary>
	/// コンビネーションスキルの取得.
	/// </summary>
	/// <returns>コンビネーションスキル.</returns>
	/// <param name="id">コンビネーションスキルID.</param>
	public ParameterStructures.CombinationSkill GetCombinationSkill(int id)
	{
		// すでに生成済みなら使いまわす.
		int index = m_aCombinationSkillList.FindIndex((ParameterStructures.CombinationSkill parameter) => { return parameter.combinationSkillID == id; });
		// FindIndex scans the list in order, so a lookup takes time that grows with the number of
		// skills cached. FindIndex gives -1 when no entry has this id.
		if (index >= 0) {
			return m_aCombinationSkillList[index];
		}
		
		// On a miss the skill is initialized from the id and appended, so a later call with the
		// same id finds it.
		ParameterStructures.CombinationSkill combinationSkill = new ParameterStructures.CombinationSkill ();
		combinationSkill.InitializeFromCombinationSkillID (id);
		
		m_aCombinationSkillList.Add (combinationSkill);
		return combinationSkill;
	}

	/// <summary>
	/// 一言アイコンメッセージの取得.
	/// </summary>
	/// <returns>一言アイコンメッセージ.</returns>
	/// <param name="id">一言アイコンメッセージID.</param>
	public ParameterStructures.Message GetOneWordHelp(int id)
	{
		// すでに生成済みなら使いまわす.
		int index = m_aOneWordHelpList.FindIndex((ParameterStructures.Message parameter) => { return parameter.msg_id == id; });
		// Entries are matched on msg_id, which is read from the object after Initialize has run.
		// If Initialize stores a different id, repeated calls would miss and append duplicates.
		if (index >= 0) {
			return m_aOneWordHelpList[index];
		}
		
		// The message is initialized from the one-word-help message table, using this id.
		ParameterStructures.Message message = new ParameterStructures.Message ();
		message.Initialize(ParameterManager.eTable.ONE_WORD_HELP_MESSAGE, id);
		m_aOneWordHelpList.Add (message);
		return message;
	}

	/// <summary>
	/// アイテムの取得.
	/// </summary>
	/// <returns>アイテム.</returns>
	/// <param name="id">アイテムID.</param>
	public ParameterStructures.Item GetItem(Constant.eItemID id)
	{
		// すでに生成済みなら使いまわす.
		int index = m_aItemList.FindIndex((ParameterStructures.Item parameter) => { return parameter.ItemID == id; });
		// Entries are matched on ItemID using a linear scan of the cached items.
		if (index >= 0) {
			return m_aItemList[index];
		}
		
		ParameterStructures.Item item = new ParameterStructures.Item ();
		// A failed initialization is not cached, so every later call with that id tries again and
		// gets null again.
		if (!item.InitializeFromItemID (id)) {
			// アイテムが見つからなかった時はnull.
			return null;
		}
		
		// Only items that initialized successfully are added to the cache.
		m_aItemList.Add (item);
		return item;
	}

	/// <summary>
	/// ショップアイテムの取得.
	/// </summary>
	/// <returns>ショップアイテム.</returns>
	/// <param name="id">セットID.</param>
	public ParameterStructures.ShopItem GetShopItem(int id)
	{
		// すでに生成済みなら使いまわす.
		int index = m_aShopItemList.FindIndex((ParameterStructures.ShopItem parameter) => { return parameter.SetID == id; });
		// Shop items are matched by set ID with a linear scan. No cache clear happens for them in
		// Renewal.
		if (index >= 0) {
			return m_aShopItemList[index];
		}
		
		// Unlike GetItem, the result of initialization is not checked, so the object is cached and
		// returned either way.
		ParameterStructures.ShopItem shopItem = new ParameterStructures.ShopItem ();
		shopItem.InitializeFromSetID (id);
		
		m_aShopItemList.Add (shopItem);
		return shopItem;
	}

    /// <summary>
    /// SingletonMonoBehaviour override
    /// </summary>
    protected override void Awake()
    {
        // Runs the singleton base setup before any table is touched.
        base.Awake();

        // 最初の1回はDonotText読まないと呪いの言葉が表示できない.
        m_DialogContainMessageCSV.Attach(UnityEngine.Resources.Load<UnityEngine.TextAsset>("Text/DialogContain"));

        // バージョン情報読み込む.
        ResourceCSV versionCSV = new ResourceCSV();
        // Read into a local ResourceCSV that is not kept after the version string is taken.
        versionCSV.Attach(UnityEngine.Resources.Load<UnityEngine.TextAsset>("Text/Version"));
        // Column 0 and row 0 name the first cell of the version table.
        m_strVersion = versionCSV.GetString(0, 0);

        // When this setting is false, every table except DialogContain stays empty until Load is
        // called from elsewhere.
        if( ApplicationSettings.Resource.m_LoadResources )
        Load();
    }

    /// <summary>
    ///	使用したいテーブルの行数を取得.
    /// </summary>
    /// <param name="table">テーブル.</param>
    /// <returns>テーブルの行数 総行数 ( 見出し行含む ).</returns>
    public int GetRowNumber(eTable table)
    {
        // GetCSV does no range check, so an eTable value outside 0 to 59 makes the array index
        // throw an IndexOutOfRangeException.
        ResourceCSV csv = GetCSV(table);
        if (csv == null)
        {
            // Zero stands for "no table". The row count from a table includes its heading row.
            return 0;
        }
        return csv.GetRowNumber();
    }

    /// <summary>
    /// 指定したカラムから値を指定した行を返す.
    /// </summary>
    /// <param name="table">テーブル.</param>
    /// <param name="column">列（欄）.</param>
    /// <param name="value">文字列.</param>
    /// <returns>行（引数が見つからなかったら-1）.</returns>
    public int FindRowString(eTable table, int column, string value)
    {
        // Passes the search on to the table's own FindRowString, which gives -1 when nothing
        // matches.
        ResourceCSV csv = GetCSV(table);
        if (csv == null)
        {
            return -1;
        }
        return csv.FindRowString(column, value);
    }

    /// <summary>
    /// 指定したカラムたちから値を指定した行を返す.
    /// </summary>
    /// <param name="table">テーブル.</param>
    /// <param name="column">列（欄）.</param>
    /// <param name="value">文字列.</param>
    /// <returns>行（引数が見つからなかったら-1）.</returns>
    public int FindRowString(eTable table, int[] column, string[] value)
    {
        // Overload that matches on several columns at once, taking the column and value arrays as
        // given.
        ResourceCSV csv = GetCSV(table);
        if (csv == null)
        {
            return -1;
        }
        return csv.FindRowString(column, value);
    }

    /// <summary>
    /// 引数から文字列パラメーターを取得.
    /// </summary>
    /// <returns>文字列パラメーター.</returns>
    /// <param name="table">テーブル.</param>
    /// <param name="column">列( 欄 ).</param>
    /// <param name="row">行.</param>
    public string GetString(eTable table, int column, int row)
    {
        // Yields an empty string when there is no table. Otherwise the cell is read from the table
        // itself.
        ResourceCSV csv = GetCSV(table);
        if (csv == null)
        {
            return string.Empty;
        }
        return csv.GetString(column, row);
    }

    /// <summary>
    /// 引数から整数値パラメーターを取得.
    /// </summary>
    /// <returns>整数値パラメーター.</returns>
    /// <param name="table">テーブル.</param>
    /// <param name="column">列( 欄 ).</param>
    /// <param name="row">行.</param>
    public int GetInteger(eTable table, int column, int row)
    {
        // Yields zero when there is no table, so a zero result does not tell a missing table apart
        // from a stored 0.
        ResourceCSV csv = GetCSV(table);
        if (csv == null)
        {
            return 0;
        }
        return csv.GetInteger(column, row);
    }

    /// <summary>
    /// 引数から整数値パラメーターを取得.
    /// </summary>
    /// <returns>整数値パラメーター.</returns>
    /// <param name="table">テーブル.</param>
    /// <param name="column">列( 欄 ).</param>
    /// <param name="row">行.</param>
    public long GetLong(eTable table, int column, int row)
    {
        // Same lookup as GetInteger but as a long, with zero when there is no table.
        ResourceCSV csv = GetCSV(table);
        if (csv == null)
        {
            return 0;
        }
        return csv.GetLong(column, row);
    }

    /// <summary>
    /// 引数から少数値パラメーターを取得.
    /// </summary>
    /// <returns>少数値パラメーター.</returns>
    /// <param name="table">テーブル.</param>
    /// <param name="column">列( 欄 ).</param>
    /// <param name="row">行.</param>
    public float GetFloat(eTable table, int column, int row)
    {
        // Yields 0.0f when there is no table. Otherwise the table parses the cell.
        ResourceCSV csv = GetCSV(table);
        if (csv == null)
        {
            return 0.0f;
        }
        return csv.GetFloat(column, row);
    }

    /// <summary>
    /// Maps a table id to its ResourceCSV object by position. For example, eTable.ITEM is 15, and
    /// entry 15 below is m_ItemCSV.
    /// </summary>
    public ResourceCSV GetCSV(eTable table)
    {
        // The array is rebuilt on every call, so each lookup allocates a 60-element array. Its
        // order must match the distinct enum values exactly, with aliases such as DANCE_HALL_01
        // taking no slot of their own.
        ResourceCSV[] resourceList =
        {
            m_AccessoryTableCSV,
            m_AccessoryStatusTableCSV,
            m_AreaTableCSV,
            m_BattleCameraTableCSV,
            m_CharacterCameraTableCSV,
            m_CharacterTableCSV,
            m_CombinationSkillCSV,
            m_DanceHall01CSV,
            m_DanceHall02CSV,
            m_DanceHall03CSV,
            m_DanceHallGhostCSV,
            m_EventDanceHall01CSV,
            m_EventDanceHall02CSV,
            m_EventDanceHall03CSV,
            m_EventDanceHallGhostCSV,
            m_ItemCSV,
            m_MissionTableCSV,
            m_MotionTableCSV,
            m_PhysxMotionTableCSV,
            m_ShopItemTableCSV,
            m_SpecialMotionTableCSV,
            m_SpecialSkillTableCSV,
            m_StageTableCSV,
            m_StatusTable01CSV,
            m_StatusTable02CSV,
            m_StatusTable03CSV,
            m_StatusTable04CSV,
            m_StatusTable05CSV,
            m_StatusTable06CSV,
            m_StatusTable07CSV,
            m_StatusTable08CSV,
            m_StatusTable09CSV,
            m_SupportSkillTableCSV,
            m_SupportSkillStatusTableCSV,
            m_RankTableCSV,
            m_UnitTableCSV,
            m_WorldMapTableCSV,
            m_BerryNormalTableCSV,
            m_BerryRareTableCSV,
            m_CoinNormalTableCSV,
            m_CoinRareTableCSV,
            m_EventNormalTableCSV,
            m_EventRareTableCSV,
            m_DPGasyaTableCSV,
            m_CharacterMessageCSV,
            m_CombinationSkillMessageCSV,
            m_SpecialSkillMessageCSV,
            m_SupportSkillMessageCSV,
            m_DialogMessageCSV,
            m_TipsMessageCSV,
            m_OneWordHelpMessageCSV,
            m_BGMMessageCSV,
            m_AccessoryMessageCSV,
            m_StageMessageMessageCSV,
            m_AreaMessageCSV,
            m_DialogContainMessageCSV,
            m_ItemMessageCSV,
			m_PresentMessageCSV,
			m_DancehallMessageCSV,
			m_MissionMessageCSV
        };
        // The enum value is used directly as the array index, with no check of its range.
        return resourceList[(int)table];
    }

    /// <summary>
    ///	必要なパラメーターを読み込みます.
    /// </summary>
    public void Load()
    {
		// Fills each table from a named CSV through ResourceManager, replacing whatever was
		// attached before.
		UnityEngine.Debug.Log ("ParameterManager.Load Start.");
        m_AccessoryTableCSV.Attach(ResourceManager.Instance.LoadCSV("AccessoryTable"));
		m_AccessoryStatusTableCSV.Attach(ResourceManager.Instance.LoadCSV("Accessory_StatusTable"));
        m_AreaTableCSV.Attach(ResourceManager.Instance.LoadCSV("AreaTable"));
        m_BattleCameraTableCSV.Attach(ResourceManager.Instance.LoadCSV("BattleCameraTable"));
        m_CharacterCameraTableCSV.Attach(ResourceManager.Instance.LoadCSV("CharacterCameraTable"));
        m_CharacterTableCSV.Attach(ResourceManager.Instance.LoadCSV("CharacterTable"));
        m_CombinationSkillCSV.Attach(ResourceManager.Instance.LoadCSV("CombinationSkillTable"));
		// Numbered dance-hall and event-hall tables are not loaded here. They keep their earlier
		// contents unless Renewal supplies rows for them.
		m_DanceHallGhostCSV.Attach(ResourceManager.Instance.LoadCSV("DanceHallGhostTable"));
		m_EventDanceHallGhostCSV.Attach(ResourceManager.Instance.LoadCSV("EventHallGhostTable"));
        m_ItemCSV.Attach(ResourceManager.Instance.LoadCSV("ItemTable"));
        m_MissionTableCSV.Attach(ResourceManager.Instance.LoadCSV("MissionTable"));
        m_MotionTableCSV.Attach(ResourceManager.Instance.LoadCSV("MotionTable"));
        m_PhysxMotionTableCSV.Attach(ResourceManager.Instance.LoadCSV("PhysxMotionTable"));
        m_ShopItemTableCSV.Attach(ResourceManager.Instance.LoadCSV("ShopItemTable"));
        m_SpecialMotionTableCSV.Attach(ResourceManager.Instance.LoadCSV("SpecialMotionTable"));
        m_SpecialSkillTableCSV.Attach(ResourceManager.Instance.LoadCSV("SpecialSkillTable"));
        m_StageTableCSV.Attach(ResourceManager.Instance.LoadCSV("StageTable"));
        m_StatusTable01CSV.Attach(ResourceManager.Instance.LoadCSV("StatusTable01"));
        m_StatusTable02CSV.Attach(ResourceManager.Instance.LoadCSV("StatusTable02"));
        m_StatusTable03CSV.Attach(ResourceManager.Instance.LoadCSV("StatusTable03"));
        m_StatusTable04CSV.Attach(ResourceManager.Instance.LoadCSV("StatusTable04"));
        m_StatusTable05CSV.Attach(ResourceManager.Instance.LoadCSV("StatusTable05"));
        m_StatusTable06CSV.Attach(ResourceManager.Instance.LoadCSV("StatusTable06"));
        m_StatusTable07CSV.Attach(ResourceManager.Instance.LoadCSV("StatusTable07"));
        m_StatusTable08CSV.Attach(ResourceManager.Instance.LoadCSV("StatusTable08"));
        m_StatusTable09CSV.Attach(ResourceManager.Instance.LoadCSV("StatusTable09"));
        m_SupportSkillTableCSV.Attach(ResourceManager.Instance.LoadCSV("SupportSkillTable"));
		m_SupportSkillStatusTableCSV.Attach(ResourceManager.Instance.LoadCSV("SupportSkill_StatusTable"));
        m_RankTableCSV.Attach(ResourceManager.Instance.LoadCSV("RankTable"));
		m_UnitTableCSV.Attach(ResourceManager.Instance.LoadCSV("UnitTable"));
		m_WorldMapTableCSV.Attach(ResourceManager.Instance.LoadCSV("WorldMapTable"));
		m_BerryNormalTableCSV.Attach(ResourceManager.Instance.LoadCSV("BerryNormalTable"));
		m_BerryRareTableCSV.Attach(ResourceManager.Instance.LoadCSV("BerryRareTable"));
		m_CoinNormalTableCSV.Attach(ResourceManager.Instance.LoadCSV("CoinNormalTable"));
		m_CoinRareTableCSV.Attach(ResourceManager.Instance.LoadCSV("CoinRareTable"));
        m_EventNormalTableCSV.Attach(ResourceManager.Instance.LoadCSV("EventNormalTable"));
        m_EventRareTableCSV.Attach(ResourceManager.Instance.LoadCSV("EventRareTable"));
        m_DPGasyaTableCSV.Attach(ResourceManager.Instance.LoadCSV("DPGasyaTable"));
		// Message tables load from names without the Table suffix. DialogContain is not loaded
		// here because Awake already attaches it from Resources.
		m_AccessoryMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Accessory"));
		m_BGMMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Bgm"));
		m_CharacterMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Character"));
		m_CombinationSkillMessageCSV.Attach(ResourceManager.Instance.LoadCSV("CombinationSkill"));
		m_SpecialSkillMessageCSV.Attach(ResourceManager.Instance.LoadCSV("SpecialSkill"));
		m_SupportSkillMessageCSV.Attach(ResourceManager.Instance.LoadCSV("SupportSkill"));
        m_DialogMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Dialog"));
		m_TipsMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Tips"));
		m_OneWordHelpMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Onewordhelp"));
		m_StageMessageMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Stagemessage"));
		m_AreaMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Area"));
		m_ItemMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Item"));
		m_PresentMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Present"));
		m_DancehallMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Dancehall"));
		m_MissionMessageCSV.Attach(ResourceManager.Instance.LoadCSV("Mission"));
		
		UnityEngine.Debug.Log ("ParameterManager.Load End.");
    }

    //------------------------------------------------------------
    /// <summary>
    /// 更新.
    /// </summary>
    /// <param name="table">テーブル.</param>
    /// <param name="list">リスト.</param>
    public void Renewal(eTable table, JsonDic list)
    {
        // Replaces one table with rows from JSON. The outer keys become column 0 of each row, and
        // each inner JsonDic supplies the remaining cells.
        if (list == null)
        {
            return;
        }
        // No keys means nothing to rebuild, and the table is left as it was.
        System.Collections.ICollection keysCollection = list.GetKeys();
        if (keysCollection == null)
        {
            return;
        }

        // 更新が想定されているCSVの列数.
        int column = 0;
        // Sets the expected cell count per row, including the key column. Tables without a case
        // keep 0, and then any row with keys fails the check below, so only the listed tables can
        // be renewed.
        switch (table)
        {
            case eTable.ACCESSORY:
                // For example, an accessory row needs 22 inner values, because 22 plus the key
                // column makes 23.
                column = 23;
                break;
            case eTable.CHARACTER:
                column = 25;
                break;
            case eTable.RANK:
                column = 6;
                break;
            case eTable.STAGE:
                column = 51;
                break;
            case eTable.SUPPORT_SKILL:
                column = 13;
                break;
            // STATUS_MIN has the same value as STATUS_01, so this label covers the first status
            // table.
            case eTable.STATUS_MIN:
            case eTable.STATUS_02:
            case eTable.STATUS_03:
            case eTable.STATUS_04:
            case eTable.STATUS_05:
            case eTable.STATUS_06:
            case eTable.STATUS_07:
            case eTable.STATUS_08:
            case eTable.STATUS_09:
                column = 5;
                break;
            // DANCE_HALL_MIN and EVENT_HALL_MIN are the 01 tables. All six numbered hall tables
            // expect 35 cells per row.
            case eTable.DANCE_HALL_MIN:
            case eTable.DANCE_HALL_02:
            case eTable.DANCE_HALL_03:
            case eTable.EVENT_HALL_MIN:
            case eTable.EVENT_HALL_02:
            case eTable.EVENT_HALL_03:
                column = 35;
                break;
            case eTable.DANCE_HALL_GHOST:
            case eTable.EVENT_HALL_GHOST:
                column = 19;
                break;

            // Column stays 0, and the check below rejects such tables when a row has keys.
            default:
                break;
        }
        // Builds the whole replacement CSV text in memory before anything is attached.
        string resultCsv = string.Empty;

        foreach (string key in keysCollection)
        {
            // Each outer key names one row, and its value is a nested JsonDic with that row's
            // fields.
            JsonDic json = list.GetJsonDic(key);
            System.Collections.ICollection collection = json.GetKeys();
            // A row whose inner collection is null is skipped and adds no text.
            if (collection == null)
            {
                continue;
            }
            
            // One added for the key column. For example, a RANK row with 5 inner keys gives 6 and
            // passes, while 4 inner keys gives 5 and stops the update.
            if (collection.Count + 1 != column)
            {
                // カラム数が違ったら、何かおかしいので処理を辞めます.
                UnityEngine.Debug.LogWarning("table = " + table + " keys = " + (collection.Count + 1) + " column = " + column);
                // Leaving here discards every row built so far, so the table and all caches stay
                // unchanged. A single bad row blocks the whole update.
                return;
            }
            
            // Each row is written as the key, then each value after a comma, then a newline, for
            // example "10,a,b\n". Values are written in the order GetValues returns them, and no
            // heading row is added here.
            resultCsv += key;
            System.Collections.ICollection valuesCollection = json.GetValues();
            foreach(string value in valuesCollection)
            {
                resultCsv += ",";
                resultCsv += value;
            }
            resultCsv += "\n";
        }

        // If every row was skipped for a null collection, the string is still empty and nothing is
        // attached.
        if (resultCsv != string.Empty)
        {
            // 更新.
            ResourceCSV csv = GetCSV(table);
            // Attach replaces the table's contents with the rebuilt text, and later reads through
            // GetCSV see the new rows.
            csv.Attach(resultCsv);

            // 最新の情報でパラメーター再生成.
            switch (table)
            {
                // Clearing the cache makes the next GetAccessory rebuild from the new table.
                // Objects handed out earlier keep their old values.
                case eTable.ACCESSORY:
                    m_AccessoryList.Clear();
                    break;
                case eTable.CHARACTER:
                    m_CharacterList.Clear();
                    break;
                // RANK, STATUS and hall tables have no cache case here, so only the CSV changes
                // for them.
                case eTable.STAGE:
                    m_StageList.Clear();
                    break;
                case eTable.SUPPORT_SKILL:
                    m_SupportSkillList.Clear();
                    break;
            }
        }
    }
}
