/*
 * Singleton component that holds the objects a tutorial scene shares. CreateInstance adds it to
 * the scene object once. The Initialize coroutine must then finish: it creates the background and
 * the character, and only then stores the scene, which every Create method needs. Each Create
 * method destroys the previous panel of its kind and builds a new one on the scene object. The
 * static properties read through Instance and throw if no instance exists.
 */
using UnityEngine;
using System.Collections;

public class TutorialGlobalInterface : BaseMonoBehaviour
{
	private static TutorialGlobalInterface instance;
	
	private SceneBase m_Scene;

	private TutorialBackground m_Background;	// チュートリアルで使用する、背景
	private TutorialCharacter m_Character;		// チュートリアルで使用する、キャラクター
	private UIDownLoad m_DownLoad;
	private UIUserNameDialogs m_UserNameDialogs;
	private UICharacterInformation m_CharacterInformation;
	
	public static TutorialGlobalInterface Instance
	{
		get
		{
			return instance;
		}
	}
	
	// 開始前に、IEnumerator Initialize()を呼んで、
	// 必要なインスタンスを取得している必要があります。
	public static void CreateInstance(SceneBase scene)
	{
		if(instance == null)
		{
			// A second call while an instance exists does nothing, even for a different scene.
			instance = scene.gameObject.AddComponent<TutorialGlobalInterface>();
			
			
			if(instance == null)
			{
				Debug.LogError("TutorialGlobalInterface Instance Error");
			}
		}
	}

	public static TutorialBackground Background
	{
		get
		{
			return Instance.m_Background;
		}
	}
	
	public static TutorialCharacter Character
	{
		get
		{
			return Instance.m_Character;
		}
	}
	
	public static UIDownLoad DownLoad
	{
		get
		{
			return Instance.m_DownLoad;
		}
	}
		
	public static UIUserNameDialogs UserNameDialogs
	{
		get
		{
			return Instance.m_UserNameDialogs;
		}
	}

	public static UICharacterInformation CharacterInformation
	{
		get
		{
			return Instance.m_CharacterInformation;
		}
	}
	
	public IEnumerator Initialize(SceneBase scene)
	{
		m_Background = scene.gameObject.AddComponent<TutorialBackground>();
		yield return StartCoroutine(m_Background.Initialize());
		
		m_Character = scene.gameObject.AddComponent<TutorialCharacter>();
		yield return StartCoroutine(m_Character.Initialize());
		
		// The scene is stored only after both setup coroutines finish, so Create methods called
		// earlier would find m_Scene null.
		m_Scene = scene;
		
		yield break;
	}
	
	
	
	public IEnumerator CreateDownLoad()
	{
		Destroy(m_DownLoad);
		
		// The old panel is destroyed first, so repeated calls leave only one panel of this kind.
		m_DownLoad = m_Scene.gameObject.AddComponent< UIDownLoad >();
		yield return StartCoroutine(m_DownLoad.Initialize());
		m_DownLoad.SetIn(false);
		yield break;
	}

	public IEnumerator CreateUserNameDialogs()
	{
		Destroy(m_UserNameDialogs);
		
		m_UserNameDialogs = m_Scene.gameObject.AddComponent< UIUserNameDialogs >();
		yield return StartCoroutine(m_UserNameDialogs.Initialize());
		m_UserNameDialogs.SetIn(false);
		yield break;
	}

	public IEnumerator CreateCharacterInformation(UserDataStructures.Character character)
	{
		Destroy(m_CharacterInformation);
		
		m_CharacterInformation = m_Scene.gameObject.AddComponent< UICharacterInformation >();
		yield return StartCoroutine(m_CharacterInformation.Initialize());
		yield return StartCoroutine(m_CharacterInformation.SetCharacter(character, true));
		// The skill list button is turned off for the tutorial.
		m_CharacterInformation.SkillListButtonSetActive(false);
		m_CharacterInformation.SetIn(false);
		yield break;
	}
	
	// 開放時は、UnInitialize()を使用します。
	public void UnInitialize()
	{
		Destroy(m_Background);
		Destroy(m_Character);
		Destroy(m_DownLoad);
		Destroy(m_UserNameDialogs);
		Destroy(m_CharacterInformation);
		
		// Clearing the reference lets CreateInstance add a fresh component; this component itself
		// stays on its object.
		instance = null;
	}
}
