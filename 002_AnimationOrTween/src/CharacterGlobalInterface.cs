/*
 * Holds one shared set of character-screen UI components attached to the scene's GameObject and
 * exposes them through static properties. CreateInstance adds the component once. Initialize then
 * creates and awaits the background, top-left bar, character list, character information,
 * accessory and character views, and records the scene. The Create coroutines use that recorded
 * scene, so they must run after Initialize finishes; some rebuild their view on every call, while
 * others keep an existing view and only reload it. UnInitialize destroys the views and clears the
 * static instance so that a later CreateInstance can add a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterGlobalInterface : BaseMonoBehaviour
{
	/// <summary>
	/// Shared instance; null before CreateInstance and after UnInitialize, and every static
	/// property below dereferences it.
	/// </summary>
	private static CharacterGlobalInterface instance;
  	public static CharacterGlobalInterface Instance
	{
    	get
		{
      		return instance;
    	}
	}

	/// <summary>
	/// Does nothing when an instance already exists, so repeated calls keep the first component.
	/// </summary>
	public static void CreateInstance(SceneBase scene)
	{
		if (instance == null)
		{
			instance = scene.gameObject.AddComponent<CharacterGlobalInterface>();
			if (instance == null)
			{
				Debug.LogError("CharacterGlobalInterface Instance Error");
			}
		}
	}

	/// <summary>
	/// Each view is added and fully initialized before the next one starts, in this fixed order,
	/// and only the background is set in here. m_Scene is assigned last, so a Create coroutine
	/// started before this one completes finds it null.
	/// </summary>
	public IEnumerator Initialize(SceneBase scene)
	{
		m_BGbase = scene.gameObject.AddComponent<UIBGbase>();
		yield return StartCoroutine(m_BGbase.Initialize(null));
		m_BGbase.SetIn(false);

		m_CommonTopLeft = scene.gameObject.AddComponent<UICommonTopLeft>();
		yield return StartCoroutine(m_CommonTopLeft.Initialize(null));

		m_CharacterList = scene.gameObject.AddComponent<UICharacterList>();
		yield return StartCoroutine(m_CharacterList.Initialize(null));

		m_CharacterInformation = scene.gameObject.AddComponent<UICharacterInformation>();
		yield return StartCoroutine(m_CharacterInformation.Initialize(null));

		m_Accessory = scene.gameObject.AddComponent<UIAccessory>();
		yield return StartCoroutine(m_Accessory.Initialize(null));

		m_Character = scene.gameObject.AddComponent<CharacterUICharacter>();
		yield return StartCoroutine(m_Character.Initialize(null));

		m_Scene = scene;
		yield break;
	}

	public IEnumerator CreateTeamEdit()
	{
		// Discards any earlier team edit view so each call starts from a new component.
		Destroy(m_TeamEdit);
		m_TeamEdit = m_Scene.gameObject.AddComponent<UITeamEdit>();
		yield return StartCoroutine(m_TeamEdit.Initialize(null));
	}

	/// <summary>
	/// Rebuilds the level-up result view, loads the character with its old values, waits one frame,
	/// then shows it.
	/// </summary>
	public IEnumerator CreateResultLevelup(UserDataStructures.Character character, UIResultLevelup.OldValue oldvalue)
	{
		Destroy(m_ResultLevelup);
		m_ResultLevelup = m_Scene.gameObject.AddComponent<UIResultLevelup>();
		yield return StartCoroutine(m_ResultLevelup.Initialize(null));
		yield return StartCoroutine(m_ResultLevelup.SetCharacter(character, oldvalue));
		yield return null;
		m_ResultLevelup.SetIn(false);
	}
	
	public IEnumerator CreateSkillComboList()
	{
		// Created and initialized only when missing; later calls just wait a frame and show the
		// same view again.
		if (m_SkillComboList == null)
		{
			m_SkillComboList = m_Scene.gameObject.AddComponent<CharacterUISkillComboList>();
			yield return StartCoroutine(m_SkillComboList.Initialize(null));
		}
		yield return null;
		m_SkillComboList.SetIn(false);
	}

	public IEnumerator CreateResultCharaReturn(UserDataStructures.Character character)
	{
		// Rebuilt on every call, unlike the grow view below.
		Destroy(m_CharaReturn);
		m_CharaReturn = m_Scene.gameObject.AddComponent<CharacterUICharaReturn>();
		yield return StartCoroutine(m_CharaReturn.Initialize(null));
		yield return StartCoroutine(m_CharaReturn.SetCharacter(character));
		yield return null;
		m_CharaReturn.SetIn(false);
	}

	public IEnumerator CreateResultCharaGrow(UserDataStructures.Character character)
	{
		// The grow view is kept between calls: it receives the new character, then ClearRelease
		// and Renewal run before it is shown.
		if (m_CharaGrow == null)
		{
			m_CharaGrow = m_Scene.gameObject.AddComponent<CharacterUICharaGrow>();
			yield return StartCoroutine(m_CharaGrow.Initialize(null));
		}
		yield return StartCoroutine(m_CharaGrow.SetCharacter(character));
		yield return null;

		m_CharaGrow.ClearRelease();
		m_CharaGrow.Renewal();

		m_CharaGrow.SetIn(false);
	}

	public IEnumerator CreateDialogFirst(int subtitle_id, int contents_id)
	{
		// Created once and reused, while the message ids are applied on every call.
		if (m_DialogFirst == null)
		{
			m_DialogFirst = m_Scene.gameObject.AddComponent<UIDialogFirst>();
			yield return StartCoroutine(m_DialogFirst.Initialize(null));
		}
		
		m_DialogFirst.SetMessage(subtitle_id, contents_id);
		yield return null;
		m_DialogFirst.SetIn(false);
	}

	public IEnumerator CreateCharaInfoSkillComboList(UserDataStructures.Character character)
	{
		// Rebuilt on every call, then loaded with the character before it is shown.
		Destroy(m_CharaInfoSkillComboList);
		m_CharaInfoSkillComboList = m_Scene.gameObject.AddComponent<UICharaInfoSkillComboList>();
		yield return StartCoroutine(m_CharaInfoSkillComboList.Initialize(null));
		yield return StartCoroutine(m_CharaInfoSkillComboList.SetCharacter(character));
		yield return null;
		m_CharaInfoSkillComboList.SetIn(false);
	}

  	/// <summary>
  	/// Static accessors read through Instance, so they throw a NullReferenceException when no
  	/// instance exists, and they return null for a view not yet created.
  	/// </summary>
  	public static UIBGbase BGbase
	{
		get { return Instance.m_BGbase; }
  	}
  	public static UICommonTopLeft CommonTopLeft
	{
      	get { return Instance.m_CommonTopLeft; }
	}

  	public static UITeamEdit TeamEdit
	{
      	get { return Instance.m_TeamEdit; }
	}

  	public static UICharacterList CharacterList
	{
      	get { return Instance.m_CharacterList; }
	}

  	public static UICharacterInformation CharacterInformation
	{
      	get { return Instance.m_CharacterInformation; }
	}

  	public static UICharaInfoSkillComboList CharaInfoSkillComboList
	{
      	get { return Instance.m_CharaInfoSkillComboList; }
	}

  	public static UIAccessory Accessory
	{
      	get { return Instance.m_Accessory; }
	}

  	public static UIResultLevelup ResultLevelup
	{
      	get { return Instance.m_ResultLevelup; }
	}

  	public static UIDialogFirst DialogFirst
	{
      	get { return Instance.m_DialogFirst; }
	}

  	public static CharacterUICharacter Character
	{
      	get { return Instance.m_Character; }
	}

  	public static CharacterUISkillComboList SkillComboList
	{
      	get { return Instance.m_SkillComboList; }
	}

  	public static CharacterUICharaReturn CharaReturn
	{
      	get { return Instance.m_CharaReturn; }
	}

  	public static CharacterUICharaGrow CharaGrow
	{
      	get { return Instance.m_CharaGrow; }
	}

	/// <summary>
	/// Destroys each view field, then clears the static instance; this component itself and m_Scene
	/// are left in place.
	/// </summary>
	public void UnInitialize()
	{
		Destroy(m_BGbase);
		Destroy(m_CommonTopLeft);
		Destroy(m_TeamEdit);
		Destroy(m_CharacterList);
		Destroy(m_CharacterInformation);
		Destroy(m_CharaInfoSkillComboList);
		Destroy(m_Accessory);
		Destroy(m_ResultLevelup);
		Destroy(m_DialogFirst);
		Destroy(m_Character);
		Destroy(m_SkillComboList);
		Destroy(m_CharaReturn);
		Destroy(m_CharaGrow);

		instance = null;
	}

	/// <summary>
	/// Scene whose GameObject receives the views added by the Create coroutines; set at the end of
	/// Initialize.
	/// </summary>
	private SceneBase m_Scene;
	private UIBGbase m_BGbase;
	private UICommonTopLeft m_CommonTopLeft;

	private UITeamEdit m_TeamEdit;
	private UICharacterList m_CharacterList;
	private UICharacterInformation m_CharacterInformation;
	private UICharaInfoSkillComboList m_CharaInfoSkillComboList;
	private UIAccessory m_Accessory;
	private UIResultLevelup m_ResultLevelup;
	private UIDialogFirst m_DialogFirst;
	private CharacterUICharacter m_Character;
	private CharacterUISkillComboList m_SkillComboList;
	private CharacterUICharaReturn m_CharaReturn;
	private CharacterUICharaGrow m_CharaGrow;
}
