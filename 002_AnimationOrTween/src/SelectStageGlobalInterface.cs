/*
 * Builds the stage-selection screen's UI panels as components on the scene's GameObject and
 * exposes them through static accessors on one shared instance. CreateInstance attaches that
 * instance, then Initialize adds and initializes the panels one after another, waiting for each
 * panel's Initialize coroutine to finish. It then picks which panels to show from the user's saved
 * place and moves the camera. The Create* coroutines later rebuild or reuse on-demand panels on
 * the scene stored at the end of Initialize. UnInitialize destroys every held component and clears
 * the shared instance so that CreateInstance can attach a new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// UI の全体調整
/// </summary>
public class SelectStageGlobalInterface : BaseMonoBehaviour
{
  /// <summary>
  /// 唯一のインスタンス
  /// </summary>
  static private SelectStageGlobalInterface instance = null;

  /// <summary>
  /// シーン
  /// </summary>
  private SceneBase m_Scene = null;

  /// <summary>
  /// 共通 UI Left Top
  /// </summary>
  private UICommonTopLeft m_CommonTopLeft = null;

  /// <summary>
  /// お知らせ
  /// </summary>
  private UINotices m_Notices = null;

  /// <summary>
  /// フレンド選択
  /// </summary>
  private UISelectFriend m_SelectFriend = null;

  /// <summary>
  /// BG ベース
  /// </summary>
  private UIBGbase m_BGbase = null;

  /// <summary>
  /// チーム編成
  /// </summary>
  private UITeamEdit m_TeamEdit = null;

  /// <summary>
  /// キャラクタリスト
  /// </summary>
  private UICharacterList m_CharacterList = null;

  /// <summary>
  /// キャラクタ詳細
  /// </summary>
  private UICharacterInformation m_CharacterInformation = null;

  /// <summary>
  /// ダイアログ
  /// </summary>
  private UIDialogFirst m_DialogFirst = null;

  /// <summary>
  /// アイテム使用確認
  /// </summary>
  private UIUseItem m_UseItem = null;

  /// <summary>
  /// カメラ管理
  /// </summary>
  private SelectStageCameraManager m_CameraManager = null;

  /// <summary>
  /// バディ
  /// </summary>
  private SelectStageUIBuddy m_Buddy = null;

  /// <summary>
  /// バディ許可
  /// </summary>
  private SelectStageUIBuddyApply m_BuddyApply = null;

  /// <summary>
  /// ギルド
  /// </summary>
  private SelectStageUIDeal m_Deal = null;

  /// <summary>
  /// ログインボーナス
  /// </summary>
  private SelectStageUILoginBonus m_LoginBonus = null;

  /// <summary>
  /// ランキング
  /// </summary>
  private SelectStageUIRankingResult m_RankingResult = null;

  /// <summary>
  /// ワールドマップ
  /// </summary>
  private SelectStageUIWorldMap m_WorldMap = null;

  /// <summary>
  /// エリアのステージ表示
  /// </summary>
  private SelectStageUIEventArea m_EventArea = null;

  /// <summary>
  /// バナー
  /// </summary>
  private SelectStageUIEventsBanner m_EventsBanner = null;

  /// <summary>
  /// イベントタイトル
  /// </summary>
  private SelectStageUIEventTitle m_EventTitle = null;

  /// <summary>
  /// 遷移ボタン
  /// </summary>
  private SelectStageUIGotoEventMap m_GotoEventMap = null;

  /// <summary>
  /// 遷移ボタン
  /// </summary>
  private SelectStageUIGotoWorldMap m_GotoWorldMap = null;

  /// <summary>
  /// スタート
  /// </summary>
  private SelectStageUIStart m_Start = null;

  /// <summary>
  /// ゲリライベント出現通知
  /// </summary>
  private SelectStageUIGuerrillaAppear m_GuerrillaAppear = null;

	
	/// <summary>
	/// ウィックリー
	/// </summary>
	private UserDataStructures.StageWeek m_StageWeek = null;
	
	/// <summary>
	/// ゲリライベント
	/// </summary>
	private UserDataStructures.StageGuerrilla m_StageGuerrilla = null;



  /// <summary>
  /// 選択
  /// </summary>
  public class SelectedInfo
  {
    /// <summary>
    /// Pairs a selected area with a selected stage; both fields start null and the parameterless
    /// constructor sets nothing.
    /// </summary>
    public UserDataStructures.Area m_Area = null;
    public UserDataStructures.Stage m_Stage = null;

    public SelectedInfo()
    {
    }
  }



  /// <summary>
  /// 唯一のインスタンス
  /// </summary>
  static public SelectStageGlobalInterface Instance
  {
    get
    {
      // Returns null before CreateInstance has run and again after UnInitialize has cleared the
      // field.
      return instance;
    }
  }

  /// <summary>
  /// インスタンスの生成
  /// </summary>
  /// <param name="scene">シーン</param>
  static public void CreateInstance(SceneBase scene)
  {
    // Attaching only while the field is null keeps a single instance, so repeated calls return
    // without adding a second component until UnInitialize resets it.
    if (instance == null)
    {	
      // The component lives on the scene's own GameObject, so destroying that object also removes
      // this instance.
      instance = scene.gameObject.AddComponent<SelectStageGlobalInterface>();
      if (instance	== null)
      {
        Debug.LogError("SelectStageGlobalInterface Instance Error");
      }
    }
  }

  /// <summary>
  /// 共通 UI Left Top
  /// </summary>
  static public UICommonTopLeft CommonTopLeft
  {
    get
    {
      // This and every static accessor below read through instance with no null check, so they may
      // be used only between CreateInstance and UnInitialize; otherwise they throw
      // NullReferenceException.
      return instance.m_CommonTopLeft;
    }
  }

  /// <summary>
  /// お知らせ
  /// </summary>
  static public UINotices Notices
  {
    get
    {
      return instance.m_Notices;
    }
  }

  /// <summary>
  /// フレンド選択
  /// </summary>
  static public UISelectFriend SelectFriend
  {
    get
    {
      return instance.m_SelectFriend;
    }
  }

  /// <summary>
  /// BG ベース
  /// </summary>
  static public UIBGbase BGbase
  {
		get
		{
			return instance.m_BGbase;
		}
  }

  /// <summary>
  /// チーム編成
  /// </summary>
  static public UITeamEdit TeamEdit
  {
    get
    {
      return instance.m_TeamEdit;
    }
  }

  /// <summary>
  /// キャラクタリスト
  /// </summary>
  static public UICharacterList CharacterList
  {
    get
    {
      return instance.m_CharacterList;
    }
  }

  /// <summary>
  /// キャラクタ詳細
  /// </summary>
  static public UICharacterInformation CharacterInformation
  {
    get
    {
      return instance.m_CharacterInformation;
    }
  }

  /// <summary>
  /// ダイアログ
  /// </summary>
  static public UIDialogFirst DialogFirst
  {
    get
    {
      return instance.m_DialogFirst;
    }
  }

  /// <summary>
  /// アイテム使用確認
  /// </summary>
  static public UIUseItem UseItem
  {
    get
    {
      return instance.m_UseItem;
    }
  }

  /// <summary>
  /// カメラ管理
  /// </summary>
  static public SelectStageCameraManager CameraManager
  {
    get
    {
      return instance.m_CameraManager;
    }
  }

  /// <summary>
  /// バディ
  /// </summary>
  static public SelectStageUIBuddy Buddy
  {
    get
    {
      // Stays null when the user had no pending friend requests during Initialize, so callers must
      // check before use.
      return instance.m_Buddy;
    }
  }

  /// <summary>
  /// バディ許可
  /// </summary>
  static public SelectStageUIBuddyApply BuddyApply
  {
    get
    {
      return instance.m_BuddyApply;
    }
  }

  /// <summary>
  /// ギルド
  /// </summary>
  static public SelectStageUIDeal Deal
  {
    get
    {
      // Null unless Initialize found a nonzero cooperator count.
      return instance.m_Deal;
    }
  }

  /// <summary>
  /// ログインボーナス
  /// </summary>
  static public SelectStageUILoginBonus LoginBonus
  {
    get
    {
      return instance.m_LoginBonus;
    }
  }

  /// <summary>
  /// ランキング
  /// </summary>
  static public SelectStageUIRankingResult RankingResult
  {
    get
    {
      return instance.m_RankingResult;
    }
  }

  /// <summary>
  /// ワールドマップ
  /// </summary>
  static public SelectStageUIWorldMap WorldMap
  {
    get
    {
      return instance.m_WorldMap;
    }
  }

  /// <summary>
  /// エリアのステージ表示
  /// </summary>
  static public SelectStageUIEventArea EventArea
  {
    get
    {
      return instance.m_EventArea;
    }
  }

  /// <summary>
  /// バナー
  /// </summary>
  static public SelectStageUIEventsBanner EventsBanner
  {
    get
    {
      return instance.m_EventsBanner;
    }
  }

  /// <summary>
  /// イベントタイトル
  /// </summary>
  static public SelectStageUIEventTitle EventTitle
  {
    get
    {
      return instance.m_EventTitle;
    }
  }

  /// <summary>
  /// 遷移ボタン
  /// </summary>
  static public SelectStageUIGotoEventMap GotoEventMap
  {
    get
    {
      return instance.m_GotoEventMap;
    }
  }

  /// <summary>
  /// 遷移ボタン
  /// </summary>
  static public SelectStageUIGotoWorldMap GotoWorldMap
  {
    get
    {
      return instance.m_GotoWorldMap;
    }
  }

  /// <summary>
  /// スタート
  /// </summary>
  static public SelectStageUIStart Start
  {
    get
    {
      // Null until Initialize runs for a stage place or CreateStart has built the panel.
      return instance.m_Start;
    }
  }

  /// <summary>
  /// ゲリライベント出現通知
  /// </summary>
  static public SelectStageUIGuerrillaAppear GuerrillaAppear
  {
    get
    {
      // Null until CreateGuerrillaAppear has run once.
      return instance.m_GuerrillaAppear;
    }
  }
	
	/// <summary>
	/// ウィックリー
	/// </summary>
	static public UserDataStructures.StageWeek StageWeek
	{
		get
		{
			// Holds the value fetched at the start of Initialize and does not refresh afterwards.
			return instance.m_StageWeek;
		}
	}
	
	/// <summary>
	/// ゲリライベント
	/// </summary>
	static public UserDataStructures.StageGuerrilla StageGuerrilla
	{
		get
		{
			return instance.m_StageGuerrilla;
		}
	}



  /// <summary>
  /// 初期化
  /// </summary>
  /// <param name="scene">シーン</param>
  /// <returns></returns>
  public	IEnumerator	Initialize(SceneBase scene)
  {
		// Both stage snapshots are read first because the guerrilla check below depends on one of
		// them.
		m_StageWeek = UserDataManager.GetStageWeek();
		m_StageGuerrilla = UserDataManager.GetStageGuerrilla();

		if(m_StageGuerrilla != null)
		{
			// If guerrilla data exists, the user's recorded guerrilla start differs from the
			// current start time, and no tutorial is running, the saved place is forced to
			// AREA_MAP_TOP. This runs before the place switch further down reads m_ePlace.
			if(UserDataManager.GetUser().m_dtGuerrillaStart != UserDataManager.GetStageGuerrillaStartTime() && TutorialManager.IsTutorial() == false)
			{
				UserDataManager.GetUser().m_ePlace = Constant.ePlace.AREA_MAP_TOP;
			}
		}

    // 共通UIを作成(フレンド申請、戦支度から戻り、1TOUCH系) 
    m_CommonTopLeft = scene.gameObject.AddComponent<UICommonTopLeft>();
    // Each panel's Initialize is awaited before the next panel is added, so every panel is fully
    // set up in this fixed order.
    yield return StartCoroutine(m_CommonTopLeft.Initialize(null));

    // カメラ管理
    m_CameraManager = scene.gameObject.AddComponent<SelectStageCameraManager>();

    // バディ
    UserDataStructures.User user = UserDataManager.GetUser();
    // The buddy panel is created only when the temporary friend-request count is above zero. A
    // count of 0 skips it and leaves Buddy null, while a count of 3 creates it.
    if (user.m_iFriendRequestCountTemp > 0)
    {
      m_Buddy = scene.gameObject.AddComponent<SelectStageUIBuddy>();
      yield return StartCoroutine(m_Buddy.Initialize(null));
    }

    // ギルド

    if (user.m_Cooperator.m_iFriendCount > 0 || user.m_Cooperator.m_iOtherCount > 0)
    {
      m_Deal = scene.gameObject.AddComponent<SelectStageUIDeal>();
      yield return StartCoroutine(m_Deal.Initialize(null));
    }


    // ワールドマップ
    m_WorldMap = scene.gameObject.AddComponent<SelectStageUIWorldMap>();
    yield return StartCoroutine(m_WorldMap.Initialize(null));
    // The world map is built with SetIn(false); the place switch below never sets it in.
    m_WorldMap.SetIn(false);
    // エリアのステージ表示
    m_EventArea = scene.gameObject.AddComponent<SelectStageUIEventArea>();
    yield return StartCoroutine(m_EventArea.Initialize(null));

    // バナー
    m_EventsBanner = scene.gameObject.AddComponent<SelectStageUIEventsBanner>();
    // The banner is the one panel here set in immediately after creation, as its own comment
    // explains.
    yield return StartCoroutine(m_EventsBanner.Initialize(null));
    // 最初だけ画面外にしないため
    m_EventsBanner.SetIn(true);

    // イベントタイトル
    m_EventTitle = scene.gameObject.AddComponent<SelectStageUIEventTitle>();
    yield return StartCoroutine(m_EventTitle.Initialize(null));

    // 遷移ボタン
    m_GotoEventMap = scene.gameObject.AddComponent<SelectStageUIGotoEventMap>();
    yield return StartCoroutine(m_GotoEventMap.Initialize(null));

    // 遷移ボタン
    m_GotoWorldMap = scene.gameObject.AddComponent<SelectStageUIGotoWorldMap>();
    yield return StartCoroutine(m_GotoWorldMap.Initialize(null));

    // BG ベース
		m_BGbase = scene.gameObject.AddComponent<UIBGbase>();
    yield return StartCoroutine(m_BGbase.Initialize(null));

    // チーム編成
    m_TeamEdit = scene.gameObject.AddComponent<UITeamEdit>();
    yield return StartCoroutine(m_TeamEdit.Initialize(null));
      
    // キャラクタリスト
    m_CharacterList = scene.gameObject.AddComponent<UICharacterList>();
    yield return StartCoroutine(m_CharacterList.Initialize(null));
      
    // キャラクタ詳細
    m_CharacterInformation = scene.gameObject.AddComponent<UICharacterInformation>();
    yield return StartCoroutine(m_CharacterInformation.Initialize(null));

    // 遷移場所のアップデート
    switch (user.m_ePlace)
    {
      // Each saved place selects which panels get SetIn(true). A place not listed here matches no
      // case and leaves all of them as created.
      case Constant.ePlace.AREA_MAP_TOP:
        m_GotoEventMap.SetIn(true);
        break;
      case Constant.ePlace.AREA_MAP_STAGE:
        m_GotoEventMap.SetIn(true);
        // The start panel is built only for stage places. Its stage and stamina come from the
        // user's current stage, with stamina taken from that stage's consume_strength.
        m_Start = scene.gameObject.AddComponent<SelectStageUIStart>();
        yield return StartCoroutine(m_Start.Initialize(null));
        {
          SelectStageUIStart.StageInfo stage = new SelectStageUIStart.StageInfo();
          stage.m_Stage = UserDataManager.GetUser().m_Stage;
          stage.m_iStamina = UserDataManager.GetUser().m_Stage.m_Stage.consume_strength;
          // Start is the static accessor reading instance.m_Start, so it is the panel just created
          // only when Initialize runs on the shared instance.
          Start.SetStage(stage);
        }
        m_Start.SetIn(true);
        break;
      // The event-map top shows the event area, the world-map button and the event title, but no
      // start panel.
      case Constant.ePlace.EVENT_MAP_TOP:
        m_EventArea.SetIn(true);
        m_GotoWorldMap.SetIn(true);
        m_EventTitle.SetIn(true);
        break;
      case Constant.ePlace.EVENT_MAP_STAGE:
        m_EventArea.SetIn(true);
        // The event-stage place combines the event area and world-map button with a freshly built
        // start panel. Unlike the area-stage case, the button is set in after the start panel is
        // initialized.
        m_Start = scene.gameObject.AddComponent<SelectStageUIStart>();
        yield return StartCoroutine(m_Start.Initialize(null));
        m_GotoWorldMap.SetIn(true);
        {
          SelectStageUIStart.StageInfo stage = new SelectStageUIStart.StageInfo();
          stage.m_Stage = UserDataManager.GetUser().m_Stage;
          stage.m_iStamina = UserDataManager.GetUser().m_Stage.m_Stage.consume_strength;
          Start.SetStage(stage);
        }
        m_Start.SetIn(true);
        break;
    }

    // カメラ位置を変更
    if (UserDataManager.GetTransition().m_eAreaCamera == Constant.eAreaCamera.NONE)
    {
      // With no area camera recorded in the transition data, the camera goes to the world map's
      // minimum stage. The second argument to Switch is 0.0f in every branch here.
      CameraManager.Switch(m_WorldMap.GetStageMin(), 0.0f);
    }
    // ステージがいる場所を調べて移動
    else
    {
      // When an area camera is recorded, the camera moves to the user's current stage, found by
      // its StageID. If the user has no stage, it falls back to the minimum stage.
      if (user.m_Stage != null)
      {
        CameraManager.Switch(m_WorldMap.GetStageFromStageID(user.m_Stage.m_Stage.StageID), 0.0f);
      }
      else
      {
        CameraManager.Switch(m_WorldMap.GetStageMin(), 0.0f);
      }
    }


    // Drag force is turned off on the world map only after the camera has been positioned.
    m_WorldMap.SetEnableDragForce(false);


    // The scene is stored last, so the Create* methods below, which all add components through
    // m_Scene, must not run before Initialize has finished.
    m_Scene = scene;
  }

  /// <summary>
  /// スタート作成
  /// </summary>
  /// <param name="info">ステージ情報</param>
  /// <returns></returns>
  public IEnumerator CreateStart(SelectStageUIStart.StageInfo info)
  {
    // 削除
    Destroy(m_Start);

    // 作成
    m_Start = m_Scene.gameObject.AddComponent<SelectStageUIStart>();
    // The previous start panel was passed to Destroy, which Unity defers to the end of the frame.
    // For that short time both the old and new components exist on the object.
    yield return StartCoroutine(m_Start.Initialize(null));
    m_Start.SetStage(info);
    m_Start.SetFriend(UserDataManager.GetUser().m_BattleFriend);
    // The stage, battle friend and selected team are applied in this order, once the new panel's
    // Initialize has completed.
    m_Start.SetSelectedTeam();

    // Waiting one frame lets the deferred Destroy of the old panel complete before the new one is
    // set out.
    yield return null;

    m_Start.SetIn(false);
  }

  /// <summary>
  /// お知らせ作成
  /// </summary>
  /// <returns></returns>
  public IEnumerator CreateNotices()
  {
    // 削除
    Destroy(m_Notices);

    // 作成
    m_Notices = m_Scene.gameObject.AddComponent<UINotices>();
    // Follows the same destroy, recreate, wait one frame, SetIn(false) pattern as CreateStart.
    yield return StartCoroutine(m_Notices.Initialize(null));

    yield return null;

    m_Notices.SetIn(false);
  }

  /// <summary>
  /// フレンド作成
  /// </summary>
  /// <returns></returns>
  public IEnumerator CreateSelectFriend()
  {
    // 削除
    Destroy(m_SelectFriend);

    // 作成
    m_SelectFriend = m_Scene.gameObject.AddComponent<UISelectFriend>();
    // The friend list is filled only after the panel has initialized, using the cooperator list
    // requested with false and the SELECT_FRIEND mode.
    yield return StartCoroutine(m_SelectFriend.Initialize(null));

		//協力者を設定する
		yield return StartCoroutine(SelectFriend.SetFriendList(UserDataManager.GetCooperatorList(false), UISelectFriend.eMode.SELECT_FRIEND));
	
    // By the time this frame wait ends, the friend-list coroutine has already finished.
    yield return null;

    // 使わない
    SelectFriend.SetIn(false);
  }

  /// <summary>
  /// ライブ結果
  /// </summary>
  /// <param name="result">結果</param>
  /// <returns></returns>
  public IEnumerator CreateRankingResult(UserDataStructures.DanceHall.Result result)
  {
    // 削除
    Destroy(m_RankingResult);

    // 作成
    m_RankingResult = m_Scene.gameObject.AddComponent<SelectStageUIRankingResult>();
    // The result is applied only after Initialize completes, because SetResult is also a coroutine
    // and is awaited here.
    yield return StartCoroutine(m_RankingResult.Initialize(null));
    yield return StartCoroutine(m_RankingResult.SetResult(result));

    yield return null;

    // 使わない
    m_RankingResult.SetIn(false);
  }

  /// <summary>
  /// アイテム使用確認作成
  /// </summary>
  /// <returns></returns>
  public IEnumerator CreateUseItem()
  {
    // 削除
    Destroy(m_UseItem);

    // 作成
    m_UseItem = m_Scene.gameObject.AddComponent<UIUseItem>();
    // Rebuilt from scratch on every call, so any state the previous item-use panel held is
    // discarded.
    yield return StartCoroutine(m_UseItem.Initialize(null));

    yield return null;

    m_UseItem.SetIn(false);
  }

  /// <summary>
  /// ログインボーナス作成
  /// </summary>
  /// <returns></returns>
  public IEnumerator CreateLoginBonus()
  {
    // 削除
    Destroy(m_LoginBonus);

    // 作成
    m_LoginBonus = m_Scene.gameObject.AddComponent<SelectStageUILoginBonus>();
    yield return StartCoroutine(m_LoginBonus.Initialize(null));
    // After the frame wait the panel is set out, and its Start method is called last.
    yield return null;

    m_LoginBonus.SetIn(false);
    m_LoginBonus.Start();
  }

  /// <summary>
  /// バディ許可作成
  /// </summary>
  /// <returns></returns>
  public IEnumerator CreateBuddyApply()
  {
    // 削除
    Destroy(m_BuddyApply);

    // 作成
    m_BuddyApply = m_Scene.gameObject.AddComponent<SelectStageUIBuddyApply>();
    // Rebuilt from scratch on every call, in the same way as the notices panel.
    yield return StartCoroutine(m_BuddyApply.Initialize(null));

    yield return null;

    m_BuddyApply.SetIn(false);
  }

  /// <summary>
  /// ゲリライベント出現通知を作成
  /// </summary>
  /// <returns></returns>
  public IEnumerator CreateGuerrillaAppear()
  {
    // Unlike the other builders, this one reuses an existing panel. Only the first call creates
    // and initializes it; later calls go straight to the frame wait.
    if(m_GuerrillaAppear == null)
    {
      // 作成
      m_GuerrillaAppear = m_Scene.gameObject.AddComponent<SelectStageUIGuerrillaAppear>();
      yield return StartCoroutine(m_GuerrillaAppear.Initialize(null));
    }

    yield return null;

    m_GuerrillaAppear.SetIn(false);
  }

  /// <summary>
  /// ダイアログ作成
  /// </summary>
  /// <param name="subtitle_id">サブタイトル</param>
  /// <param name="contents_id">本文</param>
  /// <returns></returns>
  public IEnumerator CreateDialogFirst(int subtitle_id, int contents_id)
  {
    // The dialog is also reused once created, but the message ids are applied on every call.
    // Calling it twice with different ids therefore shows the second pair.
    if (m_DialogFirst == null)
    {
      // 作成
      m_DialogFirst = m_Scene.gameObject.AddComponent<UIDialogFirst>();
      yield return StartCoroutine(m_DialogFirst.Initialize(null));
    }

    // The message is set before the frame wait and SetIn(false), whether or not the dialog was
    // just created.
    m_DialogFirst.SetMessage(subtitle_id, contents_id);

    yield return null;

    m_DialogFirst.SetIn(false);
  }

  /// <summary>
  /// 開放
  /// </summary>
  public void	UnInitialize()
  {
    // 共通 UI Left Top
    Destroy(m_CommonTopLeft);

    // お知らせ
    Destroy(m_Notices);

    // フレンド選択
    Destroy(m_SelectFriend);

    // BG ベース
    Destroy(m_BGbase);

    // チーム編成
    Destroy(m_TeamEdit);

    // キャラクタリスト
    Destroy(m_CharacterList);

    // キャラクタ詳細
    Destroy(m_CharacterInformation);

    // ダイアログ
    Destroy(m_DialogFirst);

    // アイテム使用確認UI
    Destroy(m_UseItem);

    // カメラ管理
    Destroy(m_CameraManager);

    // バディ
    Destroy(m_Buddy);

    // バディ許可
    Destroy(m_BuddyApply);

    // ギルド
    Destroy(m_Deal);

    // ログインボーナス
    Destroy(m_LoginBonus);

    // ランキング
    Destroy(m_RankingResult);

    // ワールドマップ
    Destroy(m_WorldMap);

    // エリアのステージ表示
    Destroy(m_EventArea);

    // バナー
    Destroy(m_EventsBanner);

    // イベントタイトル
		Destroy(m_EventTitle);

    // 遷移ボタン
    Destroy(m_GotoEventMap);

    // 遷移ボタン
    Destroy(m_GotoWorldMap);

    // スタート
    Destroy(m_Start);

    // ゲリライベント
    Destroy(m_GuerrillaAppear);

    // Clearing the shared instance lets the next CreateInstance attach a fresh component. Panels
    // that were never created are still null when passed to Destroy above.
    instance = null;
  }
}
