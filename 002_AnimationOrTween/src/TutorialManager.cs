/*
 * Manages a tutorial session through a manually created singleton. CreateInstance builds a host
 * GameObject carrying this component, unless one already exists. Initialize loads three CSV tables
 * and passes two of them to the script parser. It also adds and initializes the tutorial UI and
 * places the 3D camera at a fixed pose. UnInitialize destroys the UI and the host and clears the
 * instance, so IsTutorial becomes false and a later CreateInstance builds afresh. The static
 * accessors go through Instance, so they need a live instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : BaseMonoBehaviour
{
	public class DrawingCharacter
	{
		public int m_iTutorialFlag;

		public UserDataStructures.Character m_Character;
	}

	private static TutorialManager instance;

	private static GameObject m_Parent;

	private UITutorials m_UITutorials;

	private ResourceCSV m_TutorialTableCSV = new ResourceCSV();

	private ResourceCSV m_BattleTutorialCSV = new ResourceCSV();

	private ResourceCSV m_TutorialMessageCSV = new ResourceCSV();

	private TutorialScriptParser m_ScriptParser = new TutorialScriptParser();

	private List<DrawingCharacter> m_aDrawingCharacterList = new List<DrawingCharacter>();

	public static TutorialManager Instance => instance;

	public static TutorialScriptParser ScriptParser => Instance.m_ScriptParser;

	public static UITutorials UITutorials => Instance.m_UITutorials;

	public static ResourceCSV TutorialMessage => Instance.m_TutorialMessageCSV;

	public static List<DrawingCharacter> DrawingCharacterList => Instance.m_aDrawingCharacterList;

	public static TutorialManager CreateInstance()
	{
		// A second call returns the existing instance instead of creating another host.
		if (IsTutorial())
        {
            return instance;
        }
        m_Parent = new GameObject("TutorialManager");
		instance = m_Parent.AddComponent<TutorialManager>();
		return instance;
	}

	public static bool IsTutorial()
	{
		if (instance == null)
		{
			return false;
		}
		return true;
	}

	public IEnumerator Initialize()
	{
		// m_UITutorials is assigned before the UI coroutine is awaited, so a repeated call does
		// nothing, even while that coroutine is still running.
		if (!(m_UITutorials != null))
		{
			m_TutorialTableCSV.Attach(SingletonMonoBehaviour<ResourceManager>.Instance.LoadCSV("TutorialTable"));
			m_BattleTutorialCSV.Attach(SingletonMonoBehaviour<ResourceManager>.Instance.LoadCSV("BattleTutorialTable"));
			m_TutorialMessageCSV.Attach(SingletonMonoBehaviour<ResourceManager>.Instance.LoadCSV("Tutorial"));
			TutorialScriptParser.InitializeInfo info = new TutorialScriptParser.InitializeInfo();
			info.m_Table = m_TutorialTableCSV;
			info.m_BattleTable = m_BattleTutorialCSV;
			// Only the tutorial and battle tables go to the parser; the message table is read
			// through the TutorialMessage accessor.
			m_ScriptParser.Initialize(info);
			m_UITutorials = m_Parent.AddComponent<UITutorials>();
			yield return StartCoroutine(m_UITutorials.Initialize(null));
			UITutorials.SetIn(false);
			// The scene must contain "UI Root(3D)" with a child "Camera3D".
			GameObject UIRoot3D = GameObject.Find("UI Root(3D)");
			GameObject Camera3D = UIRoot3D.transform.Find("Camera3D").gameObject;
			Camera3D.transform.localPosition = new Vector3(778.64f, 158f, 661.49f);
			Quaternion rotate = default(Quaternion);
			rotate.eulerAngles = new Vector3(357f, 135f, 0f);
			Camera3D.transform.localRotation = rotate;
		}
	}

	public void AddDrawingCharacter(int flag, UserDataStructures.Character character)
	{
		DrawingCharacter item = new DrawingCharacter();
		item.m_iTutorialFlag = flag;
		item.m_Character = character;
		// Entries are appended without a duplicate check and last until the instance is destroyed.
		m_aDrawingCharacterList.Add(item);
	}

	public void UnInitialize()
	{
		// Unity destroys objects at the end of the frame, but instance is cleared now, so
		// CreateInstance in the same frame builds a new host.
		Object.Destroy(m_UITutorials);
		Object.Destroy(m_Parent);
		instance = null;
	}
}
