/*
 * Holds the Player scene's UI components in one per-scene instance and exposes them through static
 * getters. CreateInstance attaches the component to the scene object, Initialize builds the
 * standing screens in a fixed order, and the Create methods build dialogs on demand on the same
 * scene object. Some dialogs are kept and refilled on later calls, others are destroyed and
 * rebuilt each time; each Create method initializes its target when needed, waits at least one
 * frame and ends with SetIn. UnInitialize destroys all held components and clears the instance so
 * a later CreateInstance can attach a new one.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// Player scene 上のGlobalInterfaceの管理クラス.
/// </summary>
public class PlayerGlobalInterface : BaseMonoBehaviour
{
	/// <summary>
	/// The static getters below read through this, so they need CreateInstance to have run and
	/// UnInitialize not to have cleared it.
	/// </summary>
	public static PlayerGlobalInterface Instance
	{
		get { return instance; }
	}
	private static PlayerGlobalInterface instance = null;

    /// <summary>
    /// インスタンスの作成.
    /// </summary>
    /// <param name="scene"></param>
	public static void CreateInstance(SceneBase scene)
	{
		// A second call while an instance exists does nothing, even when passed a different scene.
		if (instance == null)
        {
            instance = scene.gameObject.AddComponent<PlayerGlobalInterface>();
            if (instance == null)
            {
                Debug.LogError("PlayerGlobalInterface Instance Error");
            }
		}
	}

	//-background.
	private SceneBase m_Scene;
	private UIBGbase m_BGbase;
	private UICommonTopLeft m_CommonTopLeft;
	
	//-Message.
	private UIDialogFirst m_DialogFirst; // 最初の教習のスーパーバイザーのメッセージ用.

	//- Player用.
	private PlayerUIPlayer m_Player;
	private PlayerUIPlayerInformation m_PlayerInformation;

	//- Mission用.
	private PlayerUIMissions m_Missions;
	private PlayerUIMissionsReward m_MissionsReward;

	//- Friend List用.
	private PlayerUIFriends m_Friends;
	private UISelectFriend m_SelectFriend;

    //-プレゼント用.
    private PlayerUIPresents m_Presents;
    private PlayerUIPresentDetails m_PresentDetails;

	//-アクセサリダイアログ用.
	private UIAccessoryReturn m_AccessoryReturn;
	private UIAccessoryLevelup m_AccessoryLevelup;

	//-結果ダイアログ用.
	private UIResultReturn m_ResultReturn;
	private UIResultLevelup m_ResultLevelup;
	private UIResultSkillLevelup m_ResultSkillLevelup;

	//-年齢認証確認画面.
	private UIAgeCheck m_AgeCheck;

	/// <summary>
	/// 背景.
	/// </summary>
	public static UIBGbase BGbase
	{
		// Each getter returns its field as it stands, which is null until the matching Initialize
		// or Create method has added that component.
		get { return Instance.m_BGbase; }
	}

	/// <summary>
	/// 共通左上表示.
	/// </summary>
	public static UICommonTopLeft CommonTopLeft
	{
		get { return Instance.m_CommonTopLeft; }
	}

	/// <summary>
	/// フレンドセレクト.
	/// </summary>
	public static UISelectFriend SelectFriend
	{
		get { return Instance.m_SelectFriend; }
    }

    /// <summary>
    /// メッセージダイアログ.
    /// </summary>
    public static UIDialogFirst DialogFirst
    {
        get { return Instance.m_DialogFirst; }
    }

	/// <summary>
	/// プレイヤー.
	/// </summary>
	public static PlayerUIPlayer Player
	{
		get { return Instance.m_Player; }
	}

	/// <summary>
	/// プレイヤー情報.
	/// </summary>
	public static PlayerUIPlayerInformation PlayerInformation
	{
		get { return Instance.m_PlayerInformation; }
	}

	/// <summary>
	/// ミッション.
	/// </summary>
	public static PlayerUIMissions Missions
	{
		get { return Instance.m_Missions; }
	}

	/// <summary>
	/// ミッションリワード.
	/// </summary>
	public static PlayerUIMissionsReward MissionsReward
	{
		get { return Instance.m_MissionsReward; }
	}

	/// <summary>
	/// フレンド.
	/// </summary>
	public static PlayerUIFriends Friends
	{
		get { return Instance.m_Friends; }
	}

    /// <summary>
    /// プレゼント.
    /// </summary>
    public static PlayerUIPresents Presents
    {
        get { return Instance.m_Presents; }
    }

    /// <summary>
    /// プレゼントの詳細.
    /// </summary>
    public static PlayerUIPresentDetails PresentDetails
    {
        get { return Instance.m_PresentDetails; }
    }

	/// <summary>
	/// アクセサリ獲得ダイアログ.
	/// </summary>
	public static UIAccessoryReturn AccessoryReturn
	{
		get { return Instance.m_AccessoryReturn; }
	}

	/// <summary>
	/// アクセサリレベルアップダイアログ.
	/// </summary>
	public static UIAccessoryLevelup AccessoryLevelup
	{
		get { return Instance.m_AccessoryLevelup; }
	}

	/// <summary>
	/// リザルト獲得ダイアログ.
	/// </summary>
	public static UIResultReturn ResultReturn
	{
		get { return Instance.m_ResultReturn; }
	}

	/// <summary>
	/// リザルトレベルアップダイアログ.
	/// </summary>
	public static UIResultLevelup ResultLevelup
	{
		get { return Instance.m_ResultLevelup; }
	}

	/// <summary>
	/// リザルトスキルレベルアップダイアログ.
	/// </summary>
	public static UIResultSkillLevelup ResultSkillLevelup
	{
		get { return Instance.m_ResultSkillLevelup; }
	}

	/// <summary>
	/// 年齢認証確認画面.
	/// </summary>
	public static UIAgeCheck AgeCheck
	{
		get { return Instance.m_AgeCheck; }
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	public IEnumerator Initialize(SceneBase scene)
	{
		//背景.
		m_BGbase = scene.gameObject.AddComponent<UIBGbase>();
		// Each step waits for the previous component's Initialize coroutine, so the components are
		// built one after another in this order.
		yield return StartCoroutine(m_BGbase.Initialize());
		// The background gets SetIn(false) right after its own initialization, before the other
		// screens are built.
		m_BGbase.SetIn(false);

		//-共通左上表示.
		m_CommonTopLeft = scene.gameObject.AddComponent<UICommonTopLeft>();
		yield return StartCoroutine(m_CommonTopLeft.Initialize());

		//-各画面制御.
		m_Player = scene.gameObject.AddComponent<PlayerUIPlayer>();
		yield return StartCoroutine(m_Player.Initialize());
		m_PlayerInformation = scene.gameObject.AddComponent<PlayerUIPlayerInformation>();
		yield return StartCoroutine(m_PlayerInformation.Initialize());
		
		//-ミッション関係.
		m_Missions = scene.gameObject.AddComponent<PlayerUIMissions>();
		yield return StartCoroutine(m_Missions.Initialize());

		// m_Scene is set only at the end, so the Create methods, which add their components to
		// m_Scene, must wait until Initialize has finished.
		m_Scene = scene;

		yield break;
	}

	/// <summary>
	/// フレンド検索の作成.
	/// </summary>
	public IEnumerator CreateSelectFriend()
	{
		// The friend selector is destroyed and rebuilt on every call, then filled with the friend
		// search list in FRIEND_SEARCH mode.
		Destroy(m_SelectFriend);
		m_SelectFriend = m_Scene.gameObject.AddComponent<UISelectFriend>();
		yield return StartCoroutine(m_SelectFriend.Initialize());
		// SelectFriend here is the static getter, which reads the field through Instance.
		yield return StartCoroutine(SelectFriend.SetFriendList(UserDataManager.GetFriendSearchList(false), UISelectFriend.eMode.FRIEND_SEARCH));
		yield return null;
		
		SelectFriend.SetIn(false);
	}

    /// <summary>
    /// 教習のスーパーバイザーのメッセージダイアログの作成.
    /// </summary>
    public IEnumerator CreateDialogFirst(int subtitle_id, int contents_id)
    {
        // This dialog is created once and reused; later calls only replace its message before
        // SetIn.
        if (m_DialogFirst == null)
        {
            m_DialogFirst = m_Scene.gameObject.AddComponent<UIDialogFirst>();
            yield return StartCoroutine(m_DialogFirst.Initialize());
        }

        m_DialogFirst.SetMessage(subtitle_id, contents_id);
        yield return null;

        m_DialogFirst.SetIn(false);
    }

	/// <summary>
	/// ミッション報酬.
	/// </summary>
	public IEnumerator CreateMissionsReward(ParameterStructures.Mission mission)
	{
		// Created once and reused; each call sets the given mission's message.
		if (m_MissionsReward == null)
		{
			m_MissionsReward = m_Scene.gameObject.AddComponent<PlayerUIMissionsReward>();
			yield return StartCoroutine(m_MissionsReward.Initialize());
		}

		m_MissionsReward.SetMessage(mission);
		yield return null;

		m_MissionsReward.SetIn(false);
	}

	/// <summary>
	/// プレゼントの詳細.
	/// </summary>
	public IEnumerator CreatePresentDetails(UserDataStructures.Present present)
	{
		if (m_PresentDetails == null)
		{
			m_PresentDetails = m_Scene.gameObject.AddComponent<PlayerUIPresentDetails>();
			yield return StartCoroutine(m_PresentDetails.Initialize());
		}

		// The details are refilled with the given present on every call, and the receive button is
		// switched on again each time.
		yield return StartCoroutine(m_PresentDetails.SetPresent(present));
		m_PresentDetails.ReceiveButtonSetActive(true);
		yield return null;

		m_PresentDetails.SetIn(false);
	}

	/// <summary>
	/// アクセサリ獲得ダイアログの作成.
	/// </summary>
	public IEnumerator CreateAccessoryReturn(int iID)
	{
		// Accessory, result and age-check dialogs are destroyed when present and rebuilt on each
		// call, so nothing carries over between uses.
		if (m_AccessoryReturn != null) Destroy(m_AccessoryReturn);
		m_AccessoryReturn = m_Scene.gameObject.AddComponent<UIAccessoryReturn>();
		yield return StartCoroutine(m_AccessoryReturn.Initialize());
		yield return StartCoroutine(m_AccessoryReturn.SetAccessory(iID));
		yield return null;

		m_AccessoryReturn.SetIn(false);
	}

	/// <summary>
	/// アクセサリレベルアップダイアログの作成.
	/// </summary>
	public IEnumerator CreateAccessoryLevelup(int iID)
	{
		if (m_AccessoryLevelup != null) Destroy(m_AccessoryLevelup);
		m_AccessoryLevelup = m_Scene.gameObject.AddComponent<UIAccessoryLevelup>();
		yield return StartCoroutine(m_AccessoryLevelup.Initialize());
		yield return StartCoroutine(m_AccessoryLevelup.SetAccessory(iID));
		yield return null;

		m_AccessoryLevelup.SetIn(false);
	}

	/// <summary>
	/// リザルト獲得ダイアログの作成.
	/// </summary>
	public IEnumerator CreateResultReturn(UserDataStructures.Character character)
	{
		if (m_ResultReturn != null) Destroy(m_ResultReturn);
		m_ResultReturn = m_Scene.gameObject.AddComponent<UIResultReturn>();
		yield return StartCoroutine(m_ResultReturn.Initialize());
		yield return StartCoroutine(m_ResultReturn.SetCharacter(character));
		yield return null;
		
		m_ResultReturn.SetIn(false);
	}

	/// <summary>
	/// リザルトレベルアップダイアログの作成.
	/// </summary>
	public IEnumerator CreateResultLevelup(UserDataStructures.Character character, UIResultLevelup.OldValue oldvalue)
	{
		if (m_ResultLevelup != null) Destroy(m_ResultLevelup);
		m_ResultLevelup = m_Scene.gameObject.AddComponent<UIResultLevelup>();
		yield return StartCoroutine(m_ResultLevelup.Initialize());
		yield return StartCoroutine(m_ResultLevelup.SetCharacter(character, oldvalue));
		yield return null;
		
		m_ResultLevelup.SetIn(false);
	}

	/// <summary>
	/// リザルトスキルレベルアップダイアログの作成.
	/// </summary>
	public IEnumerator CreateResultSkillLevelup(UserDataStructures.Character character, UIResultSkillLevelup.OldValue oldvalue)
	{
		if (m_ResultSkillLevelup != null) Destroy(m_ResultSkillLevelup);
		m_ResultSkillLevelup = m_Scene.gameObject.AddComponent<UIResultSkillLevelup>();
		yield return StartCoroutine(m_ResultSkillLevelup.Initialize());
		yield return StartCoroutine(m_ResultSkillLevelup.SetCharacter(character, oldvalue));
		yield return null;
		
		m_ResultSkillLevelup.SetIn(false);
	}

	/// <summary>
	/// フレンド情報の作成.
	/// </summary>
	public IEnumerator CreateFriends(List<UserDataStructures.Friend> list, PlayerUIFriends.eTab tab = 0, bool skip = false)
	{
		// Created once, and the tab argument only matters on that first creation: FRIEND and
		// PENDING set the matching filter, and any other value is passed to SwitchTab as its
		// integer.
		if (m_Friends == null) {
			m_Friends = m_Scene.gameObject.AddComponent<PlayerUIFriends>();
			yield return StartCoroutine(m_Friends.Initialize());
			switch(tab){
			case PlayerUIFriends.eTab.FRIEND:      m_Friends.SetFilter(PlayerUIFriends.eFilter.FRIEND);      break;
			case PlayerUIFriends.eTab.PENDING:     m_Friends.SetFilter(PlayerUIFriends.eFilter.PENDING);     break;
			default:                    m_Friends.SwitchTab((int)tab); 			  break;
			}
		}
		// The list and the friend count are refreshed on every call, with one frame between them,
		// and skip is handed straight to SetIn.
		yield return StartCoroutine(m_Friends.SetFriendList(list));
		yield return null;
		m_Friends.SetFriendCount(UserDataManager.GetFriendCount());
		m_Friends.SetIn(skip);
	}

	/// <summary>
	/// プレゼント情報の作成.
	/// </summary>
	public IEnumerator CreatePresents(List<UserDataStructures.Present> presents, List<UserDataStructures.Present> logs, bool skip = false)
	{
		// The presents screen is rebuilt on every call; one frame passes after initialization
		// before the present list and the log list are filled in that order.
		Destroy(m_Presents);
		m_Presents = m_Scene.gameObject.AddComponent<PlayerUIPresents>();
		yield return StartCoroutine(m_Presents.Initialize());
		yield return null;
		yield return StartCoroutine(Presents.SetPresentList(presents));
        yield return StartCoroutine(Presents.SetPresentLogList(logs));
        m_Presents.SetIn(skip);
	}
	
	/// <summary>
	/// 年齢認証確認の作成.
	/// </summary>
	public IEnumerator CreateAgeCheck()
	{
		if (m_AgeCheck != null) Destroy(m_AgeCheck);
		m_AgeCheck = m_Scene.gameObject.AddComponent<UIAgeCheck>();
		yield return StartCoroutine(m_AgeCheck.Initialize());
		yield return null;
		
		m_AgeCheck.SetIn(false);
	}

	/// <summary>
	/// 後処理.
	/// </summary>
	public void UnInitialize()
	{
		// Destroys every held component; the fields themselves are left as they are, and only
		// instance is cleared.
		Destroy(m_BGbase);
		Destroy(m_CommonTopLeft);
		Destroy(m_SelectFriend);
		Destroy(m_Player);
		Destroy(m_PlayerInformation);
		Destroy(m_Missions);
		Destroy(m_MissionsReward);
		Destroy(m_Friends);
		Destroy(m_Presents);
		Destroy(m_PresentDetails);
		Destroy(m_AccessoryReturn);
		Destroy(m_AccessoryLevelup);
		Destroy(m_ResultReturn);
		Destroy(m_ResultLevelup);
		Destroy(m_ResultSkillLevelup);
		Destroy(m_AgeCheck);
        instance = null;
    }
}
