/*
 * Gives the battle objects one static entry point. CreateInstance adds a single component to the
 * scene's GameObject; it holds the managers, the player, the enemy and the scene's anchor objects,
 * and the static properties read them through Instance. CreateInstance must run before any
 * property is read, because every property dereferences Instance. Initialize is a coroutine that
 * builds each part in a fixed order, calling the matching BattleSaveData load right after that
 * part exists; each property returns null until its part is built. UnInitialize tears the parts
 * down and destroys the component itself.
 */
using UnityEngine;
using System.Collections;

public class BattleGlobalInterface : BaseMonoBehaviour
{
    /// <summary>
    /// This is set by CreateInstance. After UnInitialize destroys the component, Unity's overloaded
    /// null comparison lets a later CreateInstance create a new one.
    /// </summary>
    private static BattleGlobalInterface instance = null;

    SceneBase m_Scene = null;
    LevelManager m_LevelManager = null;
    BattleLogManager m_LogManager = null;
    BattleParameter m_Parameter = null;
    BattleCameraManager m_CameraManager = null;
    BattleSkillManager m_SkillManager = null;
    BattleDropManager m_DropManager = null;
    BattleUIManager m_UIManager = null;
    BattleContinueManager m_ContinueManager = null;
	BattlePauseManager	m_PauseManager	= null;

	BattleBackground m_Background = null;
    BattlePlayer m_Player = null;
    BattleEnemy m_Enemy = null;

    GameObject m_Position_Ending = null;
    GameObject m_Position_enemy = null;
    GameObject m_Position_enemy_Prelude = null;
    GameObject m_Position_player = null;
    GameObject m_Position_player_Prelude = null;
    GameObject m_Position_SPM = null;
    GameObject m_Light_Character = null;
    BattleScene.eState m_eSceneState;

    #region Singleton

    public static BattleGlobalInterface Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// A second call while an instance exists does nothing, even when it passes a different scene.
    /// </summary>
    public static void CreateInstance(SceneBase scene)
    {
        if (instance == null)
        {
            instance = scene.gameObject.AddComponent<BattleGlobalInterface>();
            if (instance == null)
            {
                Debug.LogError("BattleGlobalInterface Instance Error");
            }
        }
    }

    #endregion

    #region Property

    public static SceneBase Scene { get { return Instance.m_Scene; } }
    public static LevelManager LevelManager { get { return Instance.m_LevelManager; } }
    public static BattleLogManager LogManager { get { return Instance.m_LogManager; } }
    public static BattleParameter Parameter { get { return Instance.m_Parameter; } }
    public static BattleCameraManager CameraManager { get { return Instance.m_CameraManager; } }
    public static BattleSkillManager SkillManager { get { return Instance.m_SkillManager; } }
    public static BattleDropManager DropManager { get { return Instance.m_DropManager; } }
    public static BattleUIManager UIManager { get { return Instance.m_UIManager; } }
    public static BattleContinueManager ContinueManager { get { return Instance.m_ContinueManager; } }
    public static BattlePauseManager PauseManager { get { return Instance.m_PauseManager; } }

	/// <summary>
	/// These UI shortcuts go through m_UIManager, so they throw until Initialize has created it.
	/// </summary>
	public static BattleUIBottom UIBottom { get { return Instance.m_UIManager.Bottom; } }
    public static BattleUIBottomDamages UIBottomDamages { get { return Instance.m_UIManager.BottomDamages; } }
    public static BattleUICenter UICenter { get { return Instance.m_UIManager.Center; } }
    public static BattleUICutin UICutin { get { return Instance.m_UIManager.Cutin; } }
    public static BattleUIJudgement UIJudgement { get { return Instance.m_UIManager.Judgement; } }
    public static BattleUIVS UIVS { get { return Instance.m_UIManager.VS; } }
    public static BattleUISkip UISkip { get { return Instance.m_UIManager.Skip; } }
    public static BattleUISpecialMove UISpecialMove { get { return Instance.m_UIManager.SpecialMove; } }
    public static BattleUIShutter UIShutter { get { return Instance.m_UIManager.Shutter; } }
    public static BattleUITop UITop { get { return Instance.m_UIManager.Top; } }

    public static BattleBackground Background { get { return Instance.m_Background; } }
    public static BattlePlayer Player { get { return Instance.m_Player; } }
    public static BattleEnemy Enemy { get { return Instance.m_Enemy; } }

    public static GameObject Position_Ending { get { return Instance.m_Position_Ending; } }
    public static GameObject Position_enemy { get { return Instance.m_Position_enemy; } }
    public static GameObject Position_enemy_Prelude { get { return Instance.m_Position_enemy_Prelude; } }
    public static GameObject Position_player { get { return Instance.m_Position_player; } }
    public static GameObject Position_player_Prelude { get { return Instance.m_Position_player_Prelude; } }
    public static GameObject Position_SPM { get { return Instance.m_Position_SPM; } }
    public static GameObject Light_Character { get { return Instance.m_Light_Character; } }

    /// <summary>
    /// This is an instance property, but it reads and writes the singleton's field, so it behaves
    /// the same on any BattleGlobalInterface.
    /// </summary>
    public BattleScene.eState SceneState
    {
        get { return Instance.m_eSceneState; }
        set { Instance.m_eSceneState = value; }
    }
    #endregion

    public IEnumerator Initialize(SceneBase scene)
    {
        // データセーブ
        BattleSaveData.Load();
        BattleSaveData.LoadStage();
        BattleSaveData.LoadTransition();

        m_Parameter = new BattleParameter();
        // If parameter setup fails, the coroutine stops and every later field stays null.
        if (m_Parameter.Initialize() == false)
        {
            yield break;
        }
        BattleSaveData.LoadParameter();

        m_LevelManager = scene.gameObject.AddComponent<LevelManager>();
        // The level data comes from the stage parameters, so m_Parameter must exist first.
        yield return StartCoroutine(m_LevelManager.Initialize(m_Parameter.GetStageParameter().level_data));
        BattleSaveData.LoadLevelManager();

        m_LogManager = scene.gameObject.AddComponent<BattleLogManager>();

        // GameObject.Find sees only active objects and returns null when nothing matches. A
        // missing or inactive anchor therefore makes .gameObject throw and halts Initialize.
        m_Position_Ending = GameObject.Find("Position_Ending").gameObject;
        m_Position_enemy = GameObject.Find("Position_enemy").gameObject;
        m_Position_enemy_Prelude = GameObject.Find("Position_enemy_Prelude").gameObject;
        m_Position_player = GameObject.Find("Position_player").gameObject;
        m_Position_player_Prelude = GameObject.Find("Position_player_Prelude").gameObject;
        m_Position_SPM = GameObject.Find("Position_SPM").gameObject;
        GameObject Battle = GameObject.Find("Battle").gameObject;
        // This light is looked up through the Battle object's transform, which also finds an
        // inactive child.
        m_Light_Character = Battle.transform.FindChild("Light_Character").gameObject;

        m_SkillManager = scene.gameObject.AddComponent<BattleSkillManager>();

        m_DropManager = scene.gameObject.AddComponent<BattleDropManager>();
        BattleSaveData.LoadDropManager();

        m_ContinueManager = scene.gameObject.AddComponent<BattleContinueManager>();

        m_PauseManager = scene.gameObject.AddComponent<BattlePauseManager>();


        m_Player = scene.gameObject.AddComponent<BattlePlayer>();
        yield return StartCoroutine(m_Player.Initialize());
        m_Player.SetVisible(false);
        // The level manager takes the player's perfect-up time, so the player must be initialized
        // before this call.
        m_LevelManager.SetPerfectUpTime(m_Player.GetPerfectUpTime());
        BattleSaveData.LoadPlayer();

        // AddComponent runs BattleEnemy.Awake immediately on an active object, and Awake reads
        // Parameter, so m_Parameter must already be set here.
        m_Enemy = scene.gameObject.AddComponent<BattleEnemy>();
        yield return StartCoroutine(m_Enemy.Initialize());
        m_Enemy.SetVisible(false);
        BattleSaveData.LoadEnemy();

        //***** カメラマネージャーはPlayerとEnemy生成後にInitializeすること *****
        m_CameraManager = scene.gameObject.AddComponent<BattleCameraManager>();
        yield return StartCoroutine(m_CameraManager.Initialize(m_LevelManager.GetNumberBGM()));

        //・プレイヤーとエネミー生成後にInitializeすること
        m_UIManager = scene.gameObject.AddComponent<BattleUIManager>();
        yield return StartCoroutine(m_UIManager.Initialize(scene));

        // These registrations reach UIBottom through m_UIManager, so they must follow its
        // initialization.
        UIBottom.AddCallback(m_Player);
        UIBottom.SetClickCallback(m_SkillManager);

        // Registers the enemy and the bottom UI with the level manager; the enemy's
        // RequestTurnStart also reads LevelManager.GetNaviNumber.
        m_LevelManager.AddCallback(m_Enemy);
        m_LevelManager.AddCallback(UIBottom);

        m_Background = scene.gameObject.AddComponent<BattleBackground>();
        yield return StartCoroutine(m_Background.Initialize());

        // Scene is assigned last, so it stays null while Initialize is still running.
        m_Scene = scene;

        yield break;
    }

    public void UnInitialize()
    {
        // The UI and camera managers get their own UnInitialize before any component is destroyed.
        m_UIManager.UnInitialize();
        m_CameraManager.UnInitialize();

        Destroy(m_LevelManager);
        Destroy(m_LogManager);
        Destroy(m_CameraManager);
        Destroy(m_SkillManager);
        Destroy(m_DropManager);
        Destroy(m_ContinueManager);
        Destroy(m_PauseManager);

        Destroy(m_Background);
        Destroy(m_Player);
        Destroy(m_Enemy);

        // Destroying the component ends the singleton. The static field is not cleared, but it
        // compares equal to null once Unity completes the destruction.
        Destroy(instance);
    }
}
