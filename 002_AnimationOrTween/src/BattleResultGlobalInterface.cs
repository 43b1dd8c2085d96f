/// <summary>
/// Builds and holds the UI panels for the battle result screen, each added as a component on the
/// scene's GameObject, and exposes them through static properties backed by a single instance.
/// CreateInstance attaches that instance. Initialize then builds the fixed panels one after
/// another, waiting for each panel's Initialize coroutine to finish before adding the next, and
/// finally records the scene. The rankup, levelup, skill levelup and skill combo panels are built
/// later on demand by their Create coroutines. Each of these replaces any earlier panel of the same
/// kind and uses the scene recorded by Initialize. UnInitialize destroys every panel and clears the
/// instance.
/// </summary>
public class BattleResultGlobalInterface : BaseMonoBehaviour
{
	/// <summary>
	/// Set only by CreateInstance and cleared by UnInitialize. The static panel properties below
	/// read through it, so they throw if used while it is null.
	/// </summary>
	private static BattleResultGlobalInterface instance = null;

	/// <summary>
	/// Assigned only at the end of Initialize. The Create coroutines attach their panels to this
	/// scene's GameObject, so they need Initialize to have finished first.
	/// </summary>
	private SceneBase m_Scene;

	private UIBGbase m_BGbase = null;
	private UICommonTop m_Top = null;
	private UICommonTopLeft m_TopLeft = null;
	private UIResultReturn m_ResultReturn = null;

	private BattleResultUIResult m_Result = null;
	private UICharacterInformation m_CharacterInformation = null;

	private UICharaInfoSkillComboList m_CharaInfoSkillComboList = null;
	private UIResultLevelup m_ResultLevelup = null;
	private UIResultSkillLevelup m_ResultSkillLevelup = null;
	private BattleResultUIResultRankup m_ResultRankup = null;
	private BattleResultUIResultStep m_ResultStep = null;

	public static BattleResultGlobalInterface Instance
	{
		get{ return instance; }
	}
	public static void CreateInstance(SceneBase scene)
	{
		// A second call while an instance exists does nothing, and the scene passed that time is
		// ignored.
		if(instance == null)
		{
			instance = scene.gameObject.AddComponent<BattleResultGlobalInterface>();
			if(instance == null)
			{
				UnityEngine.Debug.LogError("BattleResultGlobalInterface Instance Error");
			}
		}
	}

	/// <summary>
	/// Each of these returns null until its panel has been built, by Initialize or by the matching
	/// Create coroutine.
	/// </summary>
	public static UIBGbase BGbase { get{return Instance.m_BGbase;} }
	public static UICommonTopLeft TopLeft { get{return Instance.m_TopLeft;} }
	public static UIResultReturn ResultReturn { get{return Instance.m_ResultReturn;} }

	public static BattleResultUIResult Result { get{return Instance.m_Result;} }
	public static UICharacterInformation ResultChara { get{return Instance.m_CharacterInformation;} }

	public static UICharaInfoSkillComboList CharaInfoSkillComboList { get{return Instance.m_CharaInfoSkillComboList;} }
	public static UIResultLevelup ResultLevelup { get{return Instance.m_ResultLevelup;} }
	public static UIResultSkillLevelup ResultSkillLevelup { get{return Instance.m_ResultSkillLevelup;} }
	public static BattleResultUIResultRankup ResultRankup { get{return Instance.m_ResultRankup;} }
	public static BattleResultUIResultStep ResultStep { get{return Instance.m_ResultStep;} }

	public System.Collections.IEnumerator Initialize(SceneBase scene)
	{
		//------------------------------------------------
		// ▼背景エリア作成
		//------------------------------------------------
		m_BGbase = scene.gameObject.AddComponent<UIBGbase>();
		// Every panel gets a null argument and is waited on in full before the next one is added,
		// so the panels are built strictly in the order shown here.
		yield return StartCoroutine(m_BGbase.Initialize(null));
		m_BGbase.SetIn(false);

		//------------------------------------------------
		// ▼Topエリア作成
		//------------------------------------------------
		m_Top = scene.gameObject.AddComponent<UICommonTop>();
		yield return StartCoroutine(m_Top.Initialize(null));
		m_Top.SetVisibleButtonSystem(false);
		m_Top.SetIn(false);
		
		//------------------------------------------------
		// ▼TopLeftエリア作成
		//------------------------------------------------
		m_TopLeft = scene.gameObject.AddComponent<UICommonTopLeft>();
		yield return StartCoroutine(m_TopLeft.Initialize(null));
		m_TopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.RESULT);
		m_TopLeft.SetBackButtonEnable(false);
		m_TopLeft.SetIn(false);

		// The return panel and the step panel get no SetIn call here, unlike the other panels
		// built in this method.
		m_ResultReturn = scene.gameObject.AddComponent<UIResultReturn>();
		yield return StartCoroutine(m_ResultReturn.Initialize(null));
		
		m_Result = scene.gameObject.AddComponent<BattleResultUIResult>();
		yield return StartCoroutine(m_Result.Initialize(null));
		m_Result.SetIn(false);

		//------------------------------------------------
		// ▼その他
		//------------------------------------------------
		m_CharacterInformation = scene.gameObject.AddComponent<UICharacterInformation>();
		yield return StartCoroutine(m_CharacterInformation.Initialize(null));

		m_ResultStep = scene.gameObject.AddComponent<BattleResultUIResultStep>();
		yield return StartCoroutine(m_ResultStep.Initialize(null));

		//------------------------------------------------
		// ▼終了
		//------------------------------------------------
		m_Scene = scene;

		yield break;
		
	}

	public System.Collections.IEnumerator CreateRankup()
	{
		// The previous rankup panel is destroyed before a new one is added, so the field only ever
		// refers to the newest one. Unity destroys the old one at the end of the frame, not at
		// once.
		Destroy(m_ResultRankup);

		m_ResultRankup = m_Scene.gameObject.AddComponent<BattleResultUIResultRankup>();
		yield return StartCoroutine(m_ResultRankup.Initialize(null));

		// Waits one frame after setup before calling SetIn(false). By then the old panel's
		// deferred destroy has taken place.
		yield return null;

		m_ResultRankup.SetIn(false);
	}
	public System.Collections.IEnumerator CreateLevelup(UserDataStructures.Character character, UIResultLevelup.OldValue oldValue)
	{
		Destroy(m_ResultLevelup);

		m_ResultLevelup = m_Scene.gameObject.AddComponent<UIResultLevelup>();
		yield return StartCoroutine(m_ResultLevelup.Initialize(null));
		// Character data is applied only after the panel's own Initialize has finished. oldValue
		// is handed to SetCharacter unchanged.
		yield return StartCoroutine(m_ResultLevelup.SetCharacter(character, oldValue));

		yield return null;

		m_ResultLevelup.SetIn(false);
	}
	public System.Collections.IEnumerator CreateSkillLevelup(UserDataStructures.Character character, UIResultSkillLevelup.OldValue oldValue)
	{
		Destroy(m_ResultSkillLevelup);

		m_ResultSkillLevelup = m_Scene.gameObject.AddComponent<UIResultSkillLevelup>();
		yield return StartCoroutine(m_ResultSkillLevelup.Initialize(null));
		yield return StartCoroutine(m_ResultSkillLevelup.SetCharacter(character, oldValue));
		
		yield return null;

		m_ResultSkillLevelup.SetIn(false);
	}
	public System.Collections.IEnumerator CreateCharaInfoSkillComboList(UserDataStructures.Character character)
	{
		Destroy(m_CharaInfoSkillComboList);

		m_CharaInfoSkillComboList = m_Scene.gameObject.AddComponent<UICharaInfoSkillComboList>();
		yield return StartCoroutine(m_CharaInfoSkillComboList.Initialize(null));
		yield return StartCoroutine(m_CharaInfoSkillComboList.SetCharacter(character));
		
		yield return null;

		m_CharaInfoSkillComboList.SetIn(false);
	}

	/// <summary>
	/// Destroys every panel field, including on-demand panels that may never have been built. It
	/// then clears instance so a later CreateInstance adds a new component.
	/// </summary>
	public void UnInitialize()
	{
		Destroy(m_BGbase);

		Destroy(m_Top);
		Destroy(m_TopLeft);
		Destroy(m_Result);
		Destroy(m_CharacterInformation);
		Destroy(m_CharaInfoSkillComboList);
		Destroy(m_ResultLevelup);
		Destroy(m_ResultSkillLevelup);
		Destroy(m_ResultRankup);
		Destroy(m_ResultReturn);
		Destroy(m_ResultStep);

		instance = null;
	}
}
