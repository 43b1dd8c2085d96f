/*
 * A singleton component that is added to a scene's game object and creates, initializes and owns
 * the dance hall screens, each as another component on that same object. CreateInstance must run
 * first; Initialize then loads the dance hall data and builds the core screens one after another.
 * The Create coroutines build the other screens on demand: some are destroyed and rebuilt on every
 * call, while others are built once and reused. UnInitialize destroys every screen and clears the
 * singleton. Other code reaches the screens through the static properties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region DanceHallGlobalInterface
public class DanceHallGlobalInterface : BaseMonoBehaviour
{
	/// <summary>
	/// Set only by CreateInstance and reset to null by UnInitialize.
	/// </summary>
	static DanceHallGlobalInterface instance;
	/// <summary>
	/// The scene whose game object receives every screen component added below.
	/// </summary>
	SceneBase m_Scene;

	/// <summary>
	/// The screens that Initialize creates are filled once it has finished. TeamEdit,
	/// AccessoryLevelup, DialogFirst and the dance hall screens built by the Create coroutines stay
	/// null until their coroutine runs.
	/// </summary>
	UIBGbase m_BGbase;
	UICommonTopLeft m_CommonTopLeft;
	UITeamEdit m_TeamEdit;
	UICharacterList m_CharacterList;
	UICharacterInformation m_CharacterInformation;
	UIAccessory m_Accessory;
	UIAccessoryReturn m_AccessoryReturn;
	UIAccessoryLevelup m_AccessoryLevelup;
	UIDialogFirst m_DialogFirst;

	DanceHallUIDanceHall m_DanceHall;
	DanceHallUIRanking m_Ranking;
	DanceHallUIRankingEvent m_RankingEvent;
	DanceHallUIRankingPay m_RankingPay;
	DanceHallUIRankingPayEvent m_RankingPayEvent;
	DanceHallUISelectRival m_SelectRival;
	DanceHallUISelectBGM m_SelectBGM;
	DanceHallDPgasyaConfirm m_DPgasyaConfirm;
	DanceHallUIDPgasyaBGbase m_DPgasyaBGbase;
	DanceHallUIEventDanceHallDialog m_EventDanceHallDialog;
	DanceHallUIAccessoryDetail m_AccessoryDetail;

	/// <summary>
	/// Null before CreateInstance and after UnInitialize.
	/// </summary>
	public static DanceHallGlobalInterface Instance
	{
		get { return instance; }
	}

	public static void CreateInstance(SceneBase scene)
	{
		// A second call while an instance exists does nothing, so the first scene is kept even if
		// a different one is passed.
		if (instance == null)
		{
			instance = scene.gameObject.AddComponent<DanceHallGlobalInterface>();
			if (instance == null)
			{
				Debug.LogError("DanceHallGlobalInterface Instance Error");
			}
			instance.m_Scene = scene;
		}
	}

	/// <summary>
	/// Each static accessor dereferences Instance, so reading one with no instance throws
	/// NullReferenceException. With an instance, it returns null for a screen that has not been
	/// created yet.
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
	public static UIAccessory Accessory
	{
		get { return Instance.m_Accessory; }
	}
	public static UIAccessoryReturn AccessoryReturn
	{
		get { return Instance.m_AccessoryReturn; }
	}
	public static UIAccessoryLevelup AccessoryLevelup
	{
		get { return Instance.m_AccessoryLevelup; }
	}
	public static UIDialogFirst DialogFirst
	{
		get { return Instance.m_DialogFirst; }
	}

	public static DanceHallUIDanceHall DanceHall
	{
		get { return Instance.m_DanceHall; }
	}
	public static DanceHallUIRanking Ranking
	{
		get { return Instance.m_Ranking; }
	}
	public static DanceHallUIRankingEvent RankingEvent
	{
		get { return Instance.m_RankingEvent; }
	}
	public static DanceHallUIRankingPay RankingPay
	{
		get { return Instance.m_RankingPay; }
	}
	public static DanceHallUIRankingPayEvent RankingPayEvent
	{
		get { return Instance.m_RankingPayEvent; }
	}
	public static DanceHallUISelectRival SelectRival
	{
		get { return Instance.m_SelectRival; }
	}
	public static DanceHallUISelectBGM SelectBGM
	{
		get { return Instance.m_SelectBGM; }
	}
	public static DanceHallDPgasyaConfirm DPgasyaConfirm
	{
		get { return Instance.m_DPgasyaConfirm; }
	}
	public static DanceHallUIDPgasyaBGbase DPgasyaBGbase
	{
		get { return Instance.m_DPgasyaBGbase; }
	}
	public static DanceHallUIEventDanceHallDialog EventDanceHallDialog
	{
		get { return Instance.m_EventDanceHallDialog; }
	}
	public static DanceHallUIAccessoryDetail AccessoryDetail
	{
		get { return Instance.m_AccessoryDetail; }
	}

	/// <summary>
	/// Must be started as a coroutine after CreateInstance. Each screen's own Initialize finishes
	/// before the next component is added, so screens are ready in the order listed.
	/// </summary>
	public IEnumerator Initialize()
	{
		// Stores the normal, event and DPgasya parts on the shared DanceHall object.
		// CreateRankingPay and CreateRankingPayEvent later read m_aRankingPayList from these
		// stored parts, so they depend on this step having run.
		UserDataStructures.DanceHall dancehall = UserDataManager.GetDanceHall();
		dancehall.m_NormalDanceHall = dancehall.GetNormalDanceHall();
		dancehall.m_EventDanceHall = dancehall.GetEventDanceHall();
		dancehall.m_DPgasya = dancehall.GetDPgasya();

		m_BGbase = m_Scene.gameObject.AddComponent<UIBGbase>();
		yield return StartCoroutine(m_BGbase.Initialize());
		m_BGbase.SetIn(false);
		m_BGbase.SetType(UIBGbase.eType.DANCE_HALL);

		m_CommonTopLeft = m_Scene.gameObject.AddComponent<UICommonTopLeft>();
		yield return StartCoroutine(m_CommonTopLeft.Initialize());

		m_CharacterList = m_Scene.gameObject.AddComponent<UICharacterList>();
		yield return StartCoroutine(m_CharacterList.Initialize());

		m_CharacterInformation = m_Scene.gameObject.AddComponent<UICharacterInformation>();
		yield return StartCoroutine(m_CharacterInformation.Initialize());

		m_Accessory = m_Scene.gameObject.AddComponent<UIAccessory>();
		yield return StartCoroutine(m_Accessory.Initialize());

		m_AccessoryReturn = m_Scene.gameObject.AddComponent<UIAccessoryReturn>();
		yield return StartCoroutine(m_AccessoryReturn.Initialize());

		m_DanceHall = m_Scene.gameObject.AddComponent<DanceHallUIDanceHall>();
		yield return StartCoroutine(m_DanceHall.Initialize());

		m_SelectRival = m_Scene.gameObject.AddComponent<DanceHallUISelectRival>();
		yield return StartCoroutine(m_SelectRival.Initialize());

		m_DPgasyaConfirm = m_Scene.gameObject.AddComponent<DanceHallDPgasyaConfirm>();
		yield return StartCoroutine(m_DPgasyaConfirm.Initialize());

		m_DPgasyaBGbase = m_Scene.gameObject.AddComponent<DanceHallUIDPgasyaBGbase>();
		yield return StartCoroutine(m_DPgasyaBGbase.Initialize());
		
		m_AccessoryDetail = m_Scene.gameObject.AddComponent<DanceHallUIAccessoryDetail>();
		yield return StartCoroutine(m_AccessoryDetail.Initialize());
	}

	/// <summary>
	/// Destroys any previous TeamEdit before adding a new one, so each call yields a freshly
	/// initialized screen, never two copies.
	/// </summary>
	public IEnumerator CreateTeamEdit()
	{
		Destroy(m_TeamEdit);
		m_TeamEdit = m_Scene.gameObject.AddComponent<UITeamEdit>();
		yield return StartCoroutine(m_TeamEdit.Initialize());
	}

	/// <summary>
	/// Rebuild pattern shared by the next few coroutines: destroy the old component, add and
	/// initialize a new one, wait one more frame, then call SetIn(false).
	/// </summary>
	public IEnumerator CreateRanking()
	{
		Destroy(m_Ranking);
		m_Ranking = m_Scene.gameObject.AddComponent<DanceHallUIRanking>();
		yield return StartCoroutine(m_Ranking.Initialize());

		yield return null;
		m_Ranking.SetIn(false);
	}
	public IEnumerator CreateRankingEvent()
	{
		Destroy(m_RankingEvent);
		m_RankingEvent = m_Scene.gameObject.AddComponent<DanceHallUIRankingEvent>();
		yield return StartCoroutine(m_RankingEvent.Initialize());

		yield return null;
		m_RankingEvent.SetIn(false);
	}
	public IEnumerator CreateAccessoryLevelup()
	{
		Destroy(m_AccessoryLevelup);
		m_AccessoryLevelup = m_Scene.gameObject.AddComponent<UIAccessoryLevelup>();
		yield return StartCoroutine(m_AccessoryLevelup.Initialize());
	}

	/// <summary>
	/// The BGM list is handed over only after Initialize has completed, and the new screen waits
	/// for SetDanceHallBGMList to finish.
	/// </summary>
	public IEnumerator CreateSelectBGM(List<UserDataStructures.DanceHall.BGM> list)
	{
		Destroy(m_SelectBGM);
		m_SelectBGM = m_Scene.gameObject.AddComponent<DanceHallUISelectBGM>();
		yield return StartCoroutine(m_SelectBGM.Initialize());
		yield return StartCoroutine(m_SelectBGM.SetDanceHallBGMList(list));

		yield return null;
		m_SelectBGM.SetIn(false);
	}

	public IEnumerator CreateEventDanceHallDialog()
	{
		Destroy(m_EventDanceHallDialog);
		m_EventDanceHallDialog = m_Scene.gameObject.AddComponent<DanceHallUIEventDanceHallDialog>();
		yield return StartCoroutine(m_EventDanceHallDialog.Initialize());

		yield return null;
		m_EventDanceHallDialog.SetIn(false);
	}

	/// <summary>
	/// Unlike Ranking, this screen is built only on the first call. Later calls skip creation and
	/// the list load and only repeat the frame wait and SetIn(false), so the list shown is the one
	/// read on the first call.
	/// </summary>
	public IEnumerator CreateRankingPay()
	{
		if( m_RankingPay == null )
		{
			UserDataStructures.DanceHall dancehall = UserDataManager.GetDanceHall();
			m_RankingPay = m_Scene.gameObject.AddComponent<DanceHallUIRankingPay>();
			yield return StartCoroutine(m_RankingPay.Initialize());
			yield return StartCoroutine(m_RankingPay.SetRankingPayList(dancehall.m_NormalDanceHall.m_aRankingPayList));
		}
		yield return null;
		m_RankingPay.SetIn(false);
	}
	/// <summary>
	/// Same build-once rule as CreateRankingPay, but fed from the event dance hall's ranking pay
	/// list.
	/// </summary>
	public IEnumerator CreateRankingPayEvent()
	{
		if( m_RankingPayEvent == null )
		{
			UserDataStructures.DanceHall dancehall = UserDataManager.GetDanceHall();
			m_RankingPayEvent = m_Scene.gameObject.AddComponent<DanceHallUIRankingPayEvent>();
			yield return StartCoroutine(m_RankingPayEvent.Initialize());
			yield return StartCoroutine(m_RankingPayEvent.SetRankingPayList(dancehall.m_EventDanceHall.m_aRankingPayList));
		}
		yield return null;
		m_RankingPayEvent.SetIn(false);
	}
	/// <summary>
	/// The dialog is built once and then reused. SetMessage runs on every call, so each call can
	/// show different subtitle and contents ids.
	/// </summary>
	public IEnumerator CreateDialogFirst(int subtitle_id, int contents_id)
	{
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
	/// Destroys every screen field, including ones whose Create coroutine never ran. Clearing
	/// instance lets a later CreateInstance add a new component, and it makes the static accessors
	/// throw until one exists.
	/// </summary>
	public void UnInitialize()
	{
		Destroy(m_BGbase);
		Destroy(m_CommonTopLeft);
		Destroy(m_TeamEdit);
		Destroy(m_CharacterList);
		Destroy(m_CharacterInformation);
		Destroy(m_Accessory);
		Destroy(m_AccessoryReturn);
		Destroy(m_AccessoryLevelup);
		Destroy(m_DialogFirst);

		Destroy(m_DanceHall);
		Destroy(m_Ranking);
		Destroy(m_RankingEvent);
		Destroy(m_RankingPay);
		Destroy(m_RankingPayEvent);
		Destroy(m_SelectRival);
		Destroy(m_SelectBGM);
		Destroy(m_DPgasyaConfirm);
		Destroy(m_DPgasyaBGbase);
		Destroy(m_EventDanceHallDialog);
		Destroy(m_AccessoryDetail);

		instance = null;
	}
}
#endregion
