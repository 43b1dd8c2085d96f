/*
 * Runs a card-draw top screen with a normal panel, a rare panel, an optional event panel and a
 * separate tutorial layout. Setup instantiates the panel, loads the rare and event prefabs, fills
 * their labels, and registers buttons in a fixed order that the IsClick queries and eButton depend
 * on. Public coroutines then load leader and support characters, and SetScreen chooses which panel
 * is shown. Each frame, Callback_Run rotates the shown panel's leaders through a NORMAL,
 * DISAPPEAR, APPEAR state machine, using shrink and grow coroutines and Renewal to update the
 * status labels. The Active, Receive and Deactive slots, together with m_bSwitch and the shared
 * m_fSwitchTime, keep those coroutines in step with the frame loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GalmetroCardUIGalmetroCard : UIBase
{
    /// <summary>
    /// NONE means no panel has been picked yet, and Callback_Run ignores it, so no leader rotation
    /// happens until SetScreen selects RARE or EVENT.
    /// </summary>
    public enum eScreen { NONE, RARE, EVENT }
    /// <summary>
    /// NORMAL accumulates display time, DISAPPEAR starts the shrink and prepares the next leader,
    /// and APPEAR waits and then promotes it. The rare panel uses m_eState and the event panel uses
    /// m_eEventState.
    /// </summary>
    public enum eState { NORMAL, DISAPPEAR, APPEAR }
    /// <summary>
    /// Values match the button index, which is the position in the list Setup passes to
    /// InitializeClick: normal 01 and 02 are 0 and 1, go-to-rare is 2, rare draw is 3 and rare list
    /// is 4. Only when an event exists are go-to-event 5, event draw 6 and event list 7 registered.
    /// </summary>
    public enum eButton
    {
        NORMAL_01,
        NORMAL_02,
        GOTO_RARE,
        RARE,
        RARE_LIST,
        GOTO_EVENT,
        EVENT,
        EVENT_LIST,
        MAX
    }
    /// <summary>
    /// Seconds a leader stays on screen, counted in m_fSwitchTime, before the state moves to
    /// DISAPPEAR.
    /// </summary>
    const float CHARACTER_SWITCH_TIME = 5.0f;
    /// <summary>
    /// Scale units per second added by the appear coroutines; growing from 0.1 to a scale of 1.0
    /// takes 0.9 / 3 = 0.3 seconds.
    /// </summary>
    const float CHARACTER_APPEAR_SPEED = 3.0f;
    /// <summary>
    /// Scale units per second removed by the disappear coroutines, which floor each axis at 0.1;
    /// shrinking from 1.0 to 0.1 also takes 0.3 seconds.
    /// </summary>
    const float CHARACTER_DISAPPEAR_SPEED = 3.0f;

    // キャラクター情報.
    protected class LeaderCharacterInfo
    {
        /// <summary>
        /// One leader entry: the UI character component that renders the model, its parameter data
        /// wrapped in a Character, and the leader record whose max HP and attack fill the status
        /// labels.
        /// </summary>
        public GalmetroCardUICharacter m_UICharacter;
        public UserDataStructures.Character m_Character;
        public UserDataStructures.GalmetroCard.LeaderCharacter m_LeaderCharacter;
    }

    // Panel_GalmetroCard.
    protected GameObject m_Panel_GalmetroCard;
    protected GameObject m_BG;

    // 00_GalmetroCardNormal.
    protected GameObject m_GalmetroCardTutorials;
    protected GameObject m_Button_normal;

    // 01_GalmetroCardRare.
    protected GameObject m_GalmetroCardRare;
    protected GameObject m_characterRare;
    protected GameObject m_P_GalmetroRare;
    protected GameObject m_goto_RareGalmetroCared;
    protected GameObject m_details_Rare;
    protected GameObject m_Rotation_Rare;

    // 02_GalmetroCardEvent.
    protected GameObject m_GalmetroCardEvent;
    protected GameObject m_characterEvent;
    protected GameObject m_P_GalmetroEvent;
    protected GameObject m_goto_EventGalmetroCard;
    protected GameObject m_details_Event;
    protected GameObject m_Rotation_Event;

    /// <summary>
    /// Setup stores whether this shared 3D camera was active in m_bCamera3DActive and then switches
    /// it off; UnInitialize puts that stored state back.
    /// </summary>
    protected GameObject m_Camera3D;

    protected GameObject m_Card_rare;
    protected GameObject m_Card_Event;

    /// <summary>
    /// Copy of the one-free-draw flag taken by Renewal(); IsClickNormalOnceFreeButton reads it, so
    /// it reflects the last Renewal rather than the live data.
    /// </summary>
    protected bool m_bOnceFree = false;
    protected bool m_bCamera3DActive = false;

    /// <summary>
    /// Rare leaders in display order. The Index field is the entry currently shown; NextIndex is
    /// the entry being prepared, and it is copied into Index only once that entry appears.
    /// </summary>
    protected List<LeaderCharacterInfo> m_aLeaderCharacterListRare = new List<LeaderCharacterInfo>();
    protected int m_iLeaderCharacterIndexRare = 0;
    protected int m_iLeaderCharacterNextIndexRare = 0;

    /// <summary>
    /// Event leaders, with the same Index and NextIndex handling as the rare list.
    /// </summary>
    protected List<LeaderCharacterInfo> m_aLeaderCharacterListEvent = new List<LeaderCharacterInfo>();
    protected int m_iLeaderCharacterIndexEvent = 0;
    protected int m_iLeaderCharacterNextIndexEvent = 0;

    /// <summary>
    /// Rare slots: Active is the leader on screen, Receive is the leader being set up to replace
    /// it, and Deactive is the leader shrinking away, which is UnInitialized when its scale reaches
    /// 0.1.
    /// </summary>
    private LeaderCharacterInfo m_LeaderCharacterActive = null;
    private LeaderCharacterInfo m_LeaderCharacterReceive = null;
    private LeaderCharacterInfo m_LeaderCharacterDeactive = null;

    /// <summary>
    /// Event slots, with the same Active, Receive and Deactive roles as the rare slots.
    /// </summary>
    private LeaderCharacterInfo m_LeaderCharacterEventActive = null;
    private LeaderCharacterInfo m_LeaderCharacterEventReceive = null;
    private LeaderCharacterInfo m_LeaderCharacterEventDeactive = null;

    /// <summary>
    /// Seconds the current leader has been shown. Both panels share it, and it is reset by
    /// SetScreen, Callback_SetIn and each completed switch.
    /// </summary>
    private float m_fSwitchTime = 0f;
    /// <summary>
    /// Set to true when a new leader appears and cleared when a disappear coroutine ends. While it
    /// is true, DISAPPEAR does not pick another leader. Both panels share it.
    /// </summary>
    private bool m_bSwitch = false;

    protected eScreen m_eScreen = eScreen.NONE;
    protected eState m_eState = eState.NORMAL;
    protected eState m_eEventState = eState.NORMAL;

    /// <summary>
    /// Returns true while either pending Receive leader's UI character still reports IsSetupWait.
    /// Shown and shrinking leaders are not checked, so the result is false whenever nothing is
    /// pending.
    /// </summary>
    public bool IsSetupWait()
    {
        if (m_LeaderCharacterReceive != null && m_LeaderCharacterReceive.m_UICharacter.IsSetupWait() == true)
        {
            return true;
        }
        if (m_LeaderCharacterEventReceive != null && m_LeaderCharacterEventReceive.m_UICharacter.IsSetupWait() == true)
        {
            return true;
        }
        return false;
    }

    protected override IEnumerator Setup(System.Object[] args = null)
    {
        // The panel is created under the centre UI root and registered through Add, and all of its
        // tweeners are handed to SetTweener so the base class can drive them.
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_GalmetroCard_new", GlobalInterface.UIRootCenter.transform, false));
        m_Panel_GalmetroCard = prefab;
        SetTweener(prefab.GetComponentsInChildren<UITweener>());

        m_Camera3D = GlobalInterface.Camera3D;
        m_bCamera3DActive = NGUITools.GetActive(m_Camera3D);
        NGUITools.SetActive(m_Camera3D, false);

        // Background texture that SetScreen replaces for each panel.
        m_BG = prefab.transform.FindChild("Panel_GalmetroBG/BG").gameObject;

        // 00:エリーチュートリアル
        GameObject GalmetroCardNormal = prefab.transform.FindChild("00_GalmetroCardNormal").gameObject;
        // 01:大冒険ガチャ
        m_GalmetroCardRare = prefab.transform.FindChild("01_GalmetroCardRare").gameObject;
        // Leader models are later parented under Rotation/size_N inside this character node, with
        // N taken from the character's model_size.
        m_characterRare = m_GalmetroCardRare.transform.FindChild("character").gameObject;
        m_Rotation_Rare = m_characterRare.transform.FindChild("position_character/Rotation").gameObject;
        // 02:夏ガチャ
        m_GalmetroCardEvent = prefab.transform.FindChild("02_GalmetroCardEvent").gameObject;
        m_characterEvent = m_GalmetroCardEvent.transform.FindChild("character").gameObject;
        m_Rotation_Event = m_characterEvent.transform.FindChild("position_character/Rotation").gameObject;

        // The tutorial reassigns m_characterRare and m_Rotation_Rare to the tutorial tree, so the
        // rare leader code places its models there; SetLeaderCharacterListTutorial forwards to the
        // rare list. Only Button_Rare is registered in this branch, so it takes index 0.
        if (TutorialManager.IsTutorial() == true)
        {
            // チュートリアル.
            m_GalmetroCardTutorials = prefab.transform.FindChild("03_GalmetroCardTutorials").gameObject;
            m_characterRare = m_GalmetroCardTutorials.transform.FindChild("character").gameObject;
            m_Rotation_Rare = m_characterRare.transform.FindChild("position_character/Rotation").gameObject;
            GameObject P_GalmetroTutorials = Utility.CreateGameObject("Prefabs/GUI/P_GalmeTroTutorials_0001", m_GalmetroCardTutorials.transform, false);
            m_details_Rare = P_GalmetroTutorials.transform.FindChild("details").gameObject;

            List<GameObject> buttons = new List<GameObject>();
            buttons.Add(m_details_Rare.transform.FindChild("Button_Rare").gameObject);
            InitializeClick(buttons);

            // Only the tutorial layout stays visible. The event fields remain null here, so
            // SetScreen(EVENT) returns early.
            NGUITools.SetActive(GalmetroCardNormal, false);
            NGUITools.SetActive(m_GalmetroCardRare, false);
            NGUITools.SetActive(m_GalmetroCardEvent, false);
            NGUITools.SetActive(m_GalmetroCardTutorials, true);
        }
        else
        {
            // User card data: m_Coin feeds the rare panel, m_Event the optional event panel, and
            // m_Berry the normal draw price.
            UserDataStructures.GalmetroCard vivrecard = UserDataManager.GetGalmetroCard();

            List<GameObject> buttons = new List<GameObject>();
            GameObject Button_normal_01 = GalmetroCardNormal.transform.FindChild("Button/Button_normal_01").gameObject;
            GameObject Button_normal_02 = GalmetroCardNormal.transform.FindChild("Button/Button_normal_02").gameObject;
            buttons.Add(Button_normal_01);
            buttons.Add(Button_normal_02);

            // Waits for the rare prefab, which arrives through the callback. If nothing comes
            // back, the coroutine ends here, before any button is registered and before Renewal
            // runs.
            yield return StartCoroutine(ResourceManager.Instance.LoadGalmetroRare((int)vivrecard.m_Coin.m_lUniqueID, "P_GalmetroRare_", m_GalmetroCardRare.transform, delegate(GameObject ret)
            {
                m_P_GalmetroRare = ret;
            }));
            if (m_P_GalmetroRare == null)
            {
                yield break;
            }
            m_goto_RareGalmetroCared = m_P_GalmetroRare.transform.FindChild("goto_RareGalmetroCard").gameObject;
            GameObject Button_gotoRare = m_goto_RareGalmetroCared.transform.FindChild("Button_gotoRare").gameObject;
            buttons.Add(Button_gotoRare);

            m_details_Rare = m_P_GalmetroRare.transform.FindChild("details").gameObject;
            // Details stay hidden until SetScreen shows the matching panel.
            NGUITools.SetActive(m_details_Rare, false);
            GameObject Status = m_details_Rare.transform.FindChild("Status").gameObject;
            {
                GameObject Label_title = Status.transform.FindChild("title/Label_title").gameObject;
                Label_title.GetComponent<UILabel>().text = vivrecard.m_Coin.m_strLeaderIntroduction;
            }
            GameObject SupportChara = Status.transform.FindChild("SupportChara").gameObject;
            {
                GameObject Label_support = SupportChara.transform.FindChild("Label_support").gameObject;
                Label_support.GetComponent<UILabel>().text = vivrecard.m_Coin.m_strSupportIntroduction;
            }
            // Button_Rare and Button_list become indices 3 and 4, because the two normal buttons
            // and go-to-rare were added before them.
            GameObject Button_Rare = m_details_Rare.transform.FindChild("Button_Rare").gameObject;
            {
                GameObject Button_list = m_details_Rare.transform.FindChild("Button_list").gameObject;
                buttons.Add(Button_Rare);
                buttons.Add(Button_list);
            }
            if (vivrecard.m_Coin != null)
            {
                GameObject Label_limit_value = m_details_Rare.transform.FindChild("Label_limit_value").gameObject;
                // The period is shown as start～end, each part formatted as month/day hour:minute,
                // with no leading zero on the month or the hour.
                string limit = vivrecard.m_Coin.m_dtStart.ToString("M/dd H:mm") + "～" + vivrecard.m_Coin.m_dtEnd.ToString("M/dd H:mm");
                Label_limit_value.GetComponent<UILabel>().text = limit;
                GameObject Label_value = Button_Rare.transform.FindChild("Label_value").gameObject;
                Label_value.GetComponent<UILabel>().text = vivrecard.m_Coin.m_iCoin1.ToString();
            }

            // With no event only Button_normal_02 is shown; with an event only Button_normal_01 is
            // shown. m_Button_normal keeps the visible one for Renewal, but both stay registered
            // at indices 0 and 1.
            if (vivrecard.m_Event == null)
            {
                NGUITools.SetActive(Button_normal_01, false);
                NGUITools.SetActive(Button_normal_02, true);
                m_Button_normal = Button_normal_02;
            }
            else
            {
                NGUITools.SetActive(Button_normal_01, true);
                NGUITools.SetActive(Button_normal_02, false);
                m_Button_normal = Button_normal_01;

                // Same load pattern as the rare prefab. If the event prefab fails to load, setup
                // ends with none of the collected buttons registered.
                yield return StartCoroutine(ResourceManager.Instance.LoadGalmetroEvent((int)vivrecard.m_Event.m_lUniqueID, "P_GalmetroEvent_", m_GalmetroCardEvent.transform, delegate(GameObject ret)
                {
                    m_P_GalmetroEvent = ret;
                }));
                if (m_P_GalmetroEvent == null)
                {
                    yield break;
                }
                // Go-to-event is added as index 5, followed by Button_Event at 6 and the event
                // list button at 7.
                m_goto_EventGalmetroCard = m_P_GalmetroEvent.transform.FindChild("goto_EventGalmetroCard").gameObject;
                GameObject Button_gotoEvent = m_goto_EventGalmetroCard.transform.FindChild("Button_gotoEvent").gameObject;
                buttons.Add(Button_gotoEvent);

                m_details_Event = m_P_GalmetroEvent.transform.FindChild("details").gameObject;
                NGUITools.SetActive(m_details_Event, false);
                GameObject StatusEvent = m_details_Event.transform.FindChild("Status").gameObject;
                {
                    GameObject Label_title = StatusEvent.transform.FindChild("title/Label_title").gameObject;
                    Label_title.GetComponent<UILabel>().text = vivrecard.m_Event.m_strLeaderIntroduction;
                }
                GameObject SupportCharaEvent = StatusEvent.transform.FindChild("SupportChara").gameObject;
                {
                    GameObject Label_support = SupportCharaEvent.transform.FindChild("Label_support").gameObject;
                    Label_support.GetComponent<UILabel>().text = vivrecard.m_Event.m_strSupportIntroduction;
                }
                GameObject Button_Event = m_details_Event.transform.FindChild("Button_Event").gameObject;
                {
                    GameObject Button_list = m_details_Event.transform.FindChild("Button_list").gameObject;
                    buttons.Add(Button_Event);
                    buttons.Add(Button_list);
                }
                GameObject Label_limit_value = m_details_Event.transform.FindChild("Label_limit_value").gameObject;
                string limit = vivrecard.m_Event.m_dtStart.ToString("M/dd H:mm") + "～" + vivrecard.m_Event.m_dtEnd.ToString("M/dd H:mm");
                Label_limit_value.GetComponent<UILabel>().text = limit;
                GameObject Label_value = Button_Event.transform.FindChild("Label_value").gameObject;
                Label_value.GetComponent<UILabel>().text = vivrecard.m_Event.m_iCoin1.ToString();
            }
            // All buttons are registered in a single call; each button's index is its position in
            // this list.
            InitializeClick(buttons);

            // Without berry pricing, both normal buttons (indices 0 and 1) are disabled.
            if (vivrecard.m_Berry == null)
            {
                SetEnableButton(0, false);
                SetEnableButton(1, false);
            }
        }

        // Both branches reach this point unless a prefab load ended the coroutine earlier.
        Renewal();
        yield break;
    }

    protected override void Callback_Run()
    {
        // Nothing rotates until the base class marks the UI as in.
        if (m_bIn == false)
        {
            return;
        }

        switch (m_eScreen)
        {
            case eScreen.RARE:
                {
                    // With zero or one leader there is nothing to switch to, so the state and the
                    // timer are left as they are.
                    if (m_aLeaderCharacterListRare.Count <= 1)
                    {
                        // 1キャラならスルー.
                    }
                    else
                    {
                        switch (m_eState)
                        {
                            case eState.NORMAL:
                                // Time builds up while the leader is shown; once it reaches 5
                                // seconds, the next frame handles DISAPPEAR.
                                m_fSwitchTime += Time.deltaTime;
                                if (m_fSwitchTime >= CHARACTER_SWITCH_TIME)
                                {
                                    m_eState = eState.DISAPPEAR;
                                }
                                break;

                            case eState.DISAPPEAR:
                                {
                                    // StartCoroutine runs the shrink up to its first yield
                                    // immediately. If Deactive is null, that run clears m_bSwitch
                                    // before the check below.
                                    m_LeaderCharacterDeactive = m_LeaderCharacterActive;
                                    StartCoroutine(DisappearAnimation());
                                    // A new leader is prepared only when the previous shrink has
                                    // finished and nothing is pending. While m_bSwitch is still
                                    // true, APPEAR finds Receive null and drops back to NORMAL
                                    // with the timer still at the limit, so DISAPPEAR repeats on
                                    // the next frame until the shrink ends.
                                    if (m_bSwitch == false && m_LeaderCharacterReceive == null)
                                    {
                                        // 次のキャラ表示.
                                        int index = m_iLeaderCharacterIndexRare;
                                        // Wraps around: with 3 leaders and current index 2, index
                                        // becomes 3, which equals Count, so it is reset to 0.
                                        ++index;
                                        if (m_aLeaderCharacterListRare.Count <= index)
                                        {
                                            index = 0;
                                        }
                                        m_LeaderCharacterReceive = m_aLeaderCharacterListRare[index];
                                        // The model goes under the size_ node that matches
                                        // model_size; a model_size of 2 selects "size_2" under
                                        // Rotation. The new index is kept in NextIndex until the
                                        // leader actually appears.
                                        GameObject size = m_Rotation_Rare.transform.FindChild("size_" + m_LeaderCharacterReceive.m_Character.m_Character.model_size.ToString()).gameObject;
                                        StartCoroutine(m_LeaderCharacterReceive.m_UICharacter.Setup(m_LeaderCharacterReceive.m_Character, size.transform, false));
                                        m_iLeaderCharacterNextIndexRare = index;
                                    }
                                    // Starts a short wait through Utility that APPEAR polls with
                                    // IsWaitForTime before it acts.
                                    Utility.WaitForTime(0.2f);
                                    m_eState = eState.APPEAR;
                                }
                                break;

                            case eState.APPEAR:
                                if (Utility.IsWaitForTime() == true)
                                {
                                    // wait.
                                }
                                else
                                {
                                    // Promotion happens only once the pending leader has finished
                                    // setup. Otherwise the state returns to NORMAL without
                                    // resetting the timer, so DISAPPEAR runs again on the next
                                    // frame and keeps the same pending leader, because Receive is
                                    // not null.
                                    if (m_LeaderCharacterReceive != null && m_LeaderCharacterReceive.m_UICharacter.IsSetup() == true)
                                    {
                                        // Promotion makes the pending leader active, commits its
                                        // index, starts the grow, resets the timer, and sets
                                        // m_bSwitch so no further leader is picked until the next
                                        // shrink completes.
                                        m_LeaderCharacterActive = m_LeaderCharacterReceive;
                                        m_LeaderCharacterReceive = null;
                                        m_iLeaderCharacterIndexRare = m_iLeaderCharacterNextIndexRare;
                                        StartCoroutine(AppearAnimation());
                                        m_fSwitchTime = 0f;
                                        m_bSwitch = true;
                                        Renewal(m_details_Rare, m_LeaderCharacterActive);
                                    }
                                    m_eState = eState.NORMAL;
                                }
                                break;
                        }
                    }
                }
                break;

            case eScreen.EVENT:
                {
                    // Mirrors the rare branch with its own state, list and slots, but shares
                    // m_fSwitchTime and m_bSwitch with it.
                    if (m_aLeaderCharacterListEvent.Count <= 1)
                    {
                        // 1キャラならスルー.
                    }
                    else
                    {
                        switch (m_eEventState)
                        {
                            case eState.NORMAL:
                                m_fSwitchTime += Time.deltaTime;
                                if (m_fSwitchTime >= CHARACTER_SWITCH_TIME)
                                {
                                    m_eEventState = eState.DISAPPEAR;
                                }
                                break;

                            case eState.DISAPPEAR:
                                {
                                    // Same immediate-start behaviour as the rare branch: a null
                                    // Deactive clears m_bSwitch before the check below.
                                    m_LeaderCharacterEventDeactive = m_LeaderCharacterEventActive;
                                    StartCoroutine(DisappearAnimationEvent());
                                    if (m_bSwitch == false && m_LeaderCharacterEventReceive == null)
                                    {
                                        // 次のキャラ表示.
                                        int index = m_iLeaderCharacterIndexEvent;
                                        ++index;
                                        // Same wrap-around as the rare list: an index equal to
                                        // Count goes back to 0.
                                        if (m_aLeaderCharacterListEvent.Count <= index)
                                        {
                                            index = 0;
                                        }
                                        m_LeaderCharacterEventReceive = m_aLeaderCharacterListEvent[index];
                                        GameObject size = m_Rotation_Event.transform.FindChild("size_" + m_LeaderCharacterEventReceive.m_Character.m_Character.model_size.ToString()).gameObject;
                                        StartCoroutine(m_LeaderCharacterEventReceive.m_UICharacter.Setup(m_LeaderCharacterEventReceive.m_Character, size.transform, false));
                                        m_iLeaderCharacterNextIndexEvent = index;
                                    }
                                    Utility.WaitForTime(0.2f);
                                    m_eEventState = eState.APPEAR;
                                }
                                break;

                            case eState.APPEAR:
                                if (Utility.IsWaitForTime() == true)
                                {
                                    // wait.
                                }
                                else
                                {
                                    // Same promotion rule as the rare branch: if setup is
                                    // unfinished, the state falls back to NORMAL with the timer
                                    // still over the limit.
                                    if (m_LeaderCharacterEventReceive != null && m_LeaderCharacterEventReceive.m_UICharacter.IsSetup() == true)
                                    {
                                        m_LeaderCharacterEventActive = m_LeaderCharacterEventReceive;
                                        m_LeaderCharacterEventReceive = null;
                                        m_iLeaderCharacterIndexEvent = m_iLeaderCharacterNextIndexEvent;
                                        StartCoroutine(AppearAnimationEvent());
                                        m_fSwitchTime = 0f;
                                        m_bSwitch = true;
                                        Renewal(m_details_Event, m_LeaderCharacterEventActive);
                                    }
                                    m_eEventState = eState.NORMAL;
                                }
                                break;
                        }
                    }
                }
                break;
        }
    }

    public void SetScreen(eScreen screen)
    {
        // Shows one panel's character and details, hides the other panel's, swaps the background
        // and refreshes the status labels. Renewal dereferences the active leader, so the matching
        // SetLeaderCharacterList coroutine must have chosen one first.
        switch (screen)
        {
            case eScreen.RARE:
                NGUITools.SetActive(m_characterRare, true);
                NGUITools.SetActive(m_characterEvent, false);
                NGUITools.SetActive(m_details_Rare, true);
                NGUITools.SetActive(m_details_Event, false);
                // The go-to button for the panel being shown is hidden and the other panel's go-to
                // button is shown, so each panel only offers a way to the other.
                NGUITools.SetActive(m_goto_RareGalmetroCared, false);
                NGUITools.SetActive(m_goto_EventGalmetroCard, true);
                m_BG.GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("GUI/Textures/cardtop_bg_rare");
                Renewal(m_details_Rare, m_LeaderCharacterActive);
                break;

            case eScreen.EVENT:
                {
                    // This early return leaves m_eScreen and the timer unchanged, so the current
                    // panel keeps running.
                    if (m_P_GalmetroEvent == null)
                    {
                        // イベント開催中ではない.
                        return;
                    }
                    NGUITools.SetActive(m_characterRare, false);
                    NGUITools.SetActive(m_characterEvent, true);
                    NGUITools.SetActive(m_details_Rare, false);
                    NGUITools.SetActive(m_details_Event, true);
                    NGUITools.SetActive(m_goto_RareGalmetroCared, true);
                    NGUITools.SetActive(m_goto_EventGalmetroCard, false);
                    m_BG.GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("GUI/Textures/cardtop_bg_event");
                    Renewal(m_details_Event, m_LeaderCharacterEventActive);
                }
                break;
        }

        // The timer is shared, so resetting it here gives the newly shown panel's leader a full 5
        // seconds.
        m_fSwitchTime = 0f;
        m_eScreen = screen;
    }

    /// <summary>
    /// Builds one entry for each leader whose character ID resolves in the parameter table; unknown
    /// IDs are skipped. Each entry adds its own GalmetroCardUICharacter component to UIRootBottom, and
    /// UnInitialize destroys them. Calling this again clears the list without destroying the old
    /// components.
    /// </summary>
    protected IEnumerator SetLeaderCharacterList(List<UserDataStructures.GalmetroCard.LeaderCharacter> list, List<LeaderCharacterInfo> leaderList)
    {
        // Entries keep the input order minus skipped IDs, so the indices Callback_Run uses can
        // differ from the positions in the input list.
        leaderList.Clear();
        foreach (UserDataStructures.GalmetroCard.LeaderCharacter leader in list)
        {
            // キャラクターパラメータ取得.
            UserDataStructures.Character character = new UserDataStructures.Character();
            character.m_Character = ParameterManager.Instance.GetCharacter(leader.m_iCharacterID);
            if (character.m_Character == null)
            {
                continue;
            }

            // キャラクター情報作成.
            LeaderCharacterInfo info = new LeaderCharacterInfo();
            // Each call adds another component to the same UIRootBottom object.
            info.m_UICharacter = GlobalInterface.UIRootBottom.AddComponent<GalmetroCardUICharacter>();
            info.m_Character = character;
            info.m_LeaderCharacter = leader;
            leaderList.Add(info);
        }
        yield break;
    }

    public IEnumerator SetLeaderCharacterListTutorial(List<UserDataStructures.GalmetroCard.LeaderCharacter> list)
    {
        // Tutorial leaders are stored in the rare list, which Setup pointed at the tutorial tree.
        yield return StartCoroutine(SetLeaderCharacterListRare(list));
        yield break;
    }

    public IEnumerator SetLeaderCharacterListRare(List<UserDataStructures.GalmetroCard.LeaderCharacter> list)
    {
        yield return StartCoroutine(SetLeaderCharacterList(list, m_aLeaderCharacterListRare));

        // 表示するキャラ.
        if (m_aLeaderCharacterListRare.Count > 0)
        {
            // The integer overload of Range excludes the upper bound, so index runs from 0 to
            // Count-1; with three leaders it is 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, m_aLeaderCharacterListRare.Count);
            LeaderCharacterInfo info = m_aLeaderCharacterListRare[index];
            GalmetroCardUICharacter character = info.m_UICharacter;
            GameObject size = m_Rotation_Rare.transform.FindChild("size_" + info.m_Character.m_Character.model_size.ToString()).gameObject;
            // Waits for the model setup before recording this entry as active. With an empty list,
            // the active slot stays null.
            yield return StartCoroutine(character.Setup(info.m_Character, size.transform, true));
            m_iLeaderCharacterIndexRare = index;
            m_LeaderCharacterActive = info;
        }
    }

    public IEnumerator SetLeaderCharacterListEvent(List<UserDataStructures.GalmetroCard.LeaderCharacter> list)
    {
        yield return StartCoroutine(SetLeaderCharacterList(list, m_aLeaderCharacterListEvent));

        // 表示するキャラ.
        if (m_aLeaderCharacterListEvent.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, m_aLeaderCharacterListEvent.Count);
            LeaderCharacterInfo info = m_aLeaderCharacterListEvent[index];
            GalmetroCardUICharacter character = info.m_UICharacter;
            GameObject size = m_Rotation_Event.transform.FindChild("size_" + info.m_Character.m_Character.model_size.ToString()).gameObject;
            yield return StartCoroutine(character.Setup(info.m_Character, size.transform, true));
            m_iLeaderCharacterIndexEvent = index;
            m_LeaderCharacterEventActive = info;
        }
    }

    protected IEnumerator SetSupportCharacterList(List<UserDataStructures.GalmetroCard.SupportCharacter> list, GameObject details)
    {
        // Entry i goes to slot pos_0(i+1), so only pos_01 to pos_03 are used and entries past the
        // third are ignored. An unknown ID leaves its slot empty rather than moving later entries
        // up. With null details, for example when no event is loaded, nothing happens.
        if (details == null)
        {
            yield break;
        }

        GameObject Status = details.transform.FindChild("Status").gameObject;
        GameObject SupportChara = Status.transform.FindChild("SupportChara").gameObject;
        for(int i=0; i<list.Count; ++i) {
            if (i >= 3)
            {
                break;
            }

            ParameterStructures.Character character = ParameterManager.Instance.GetCharacter(list[i].m_iCharacterID);
            if (character == null)
            {
                continue;
            }

            GameObject pos = SupportChara.transform.FindChild("pos_0" + (i + 1).ToString()).gameObject;
            UIManager.CreateUnitElementCL(character, pos.transform, true);
        }
    }

    public IEnumerator SetSupportCharacterListRare(List<UserDataStructures.GalmetroCard.SupportCharacter> list)
    {
        yield return StartCoroutine(SetSupportCharacterList(list, m_details_Rare));
    }

    public IEnumerator SetSupportCharacterListEvent(List<UserDataStructures.GalmetroCard.SupportCharacter> list)
    {
        yield return StartCoroutine(SetSupportCharacterList(list, m_details_Event));
    }

    // 空きを更新.
    public void Renewal()
    {
        // Refreshes the visible normal-draw button: it shows either the free label or the berry
        // price, plus a popup with the number of draws the user can currently make.
        UserDataStructures.GalmetroCard galmetroCard = UserDataManager.GetGalmetroCard();

        // 無料１回.
        m_bOnceFree = galmetroCard.m_bOnceFree;

        if (m_Button_normal != null)
        {
            GameObject Label_free = m_Button_normal.transform.FindChild("Label_free").gameObject;
            GameObject Berry = m_Button_normal.transform.FindChild("Berry").gameObject;
            GameObject Label_value = m_Button_normal.transform.FindChild("Label_value").gameObject;
            if (m_bOnceFree == true)
            {
                NGUITools.SetActive(Label_free, true);
                NGUITools.SetActive(Berry, false);
                NGUITools.SetActive(Label_value, false);
            }
            else
            {
                NGUITools.SetActive(Label_free, false);
                NGUITools.SetActive(Berry, true);
                NGUITools.SetActive(Label_value, true);
                // With no berry pricing, the price label is cleared.
                Label_value.GetComponent<UILabel>().text = galmetroCard.m_Berry != null ? galmetroCard.m_Berry.m_iBerry1.ToString() : string.Empty;
            }

            // The popup is hidden first and shown again only when the count below is positive.
            GameObject popup = m_Button_normal.transform.FindChild("popup").gameObject;
            NGUITools.SetActive(popup, false);

            UserDataStructures.User user = UserDataManager.GetUser();
            // The count is held berries divided by the price using integer division, plus one when
            // a free draw is available. For example, 1000 berries at 300 each gives 3, or 4 with
            // the free draw; 200 berries gives 0, so the popup stays hidden unless the free draw
            // raises the count to 1.
            if (galmetroCard.m_Berry != null)
            {
                // 最大回数を所持ベリーで算出.
                int max = galmetroCard.m_Berry != null ? user.m_iBerry / galmetroCard.m_Berry.m_iBerry1 : 0;
                if (m_bOnceFree == true)
                {
                    max++;
                }
                if (max > 0)
                {
                    GameObject Label_count = popup.transform.FindChild("Label_value").gameObject;
                    Label_count.GetComponent<UILabel>().text = max.ToString();
                    NGUITools.SetActive(popup, true);
                }
            }
        }
    }

    protected void Renewal(GameObject detail, LeaderCharacterInfo info)
    {
        // Writes the leader's name, max HP and max attack into the Status node of the given
        // details panel.
        GameObject Status = detail.transform.FindChild("Status").gameObject;
        GameObject Label_name = Status.transform.FindChild("Label_name").gameObject;
        Label_name.GetComponent<UILabel>().text = info.m_Character.m_Character.name_msg.GetMessage();
        GameObject Label_HP = Status.transform.FindChild("Label_HP").gameObject;
        Label_HP.GetComponent<UILabel>().text = info.m_LeaderCharacter.m_iMaxHitPoint.ToString();
        GameObject Label_ATK = Status.transform.FindChild("Label_ATK").gameObject;
        Label_ATK.GetComponent<UILabel>().text = info.m_LeaderCharacter.m_iMaxAttack.ToString();

        GameObject Rare = Status.transform.FindChild("Rare").gameObject;
        // Only the child at index rare-1 is shown; rare 3 shows child 2. A rarity below 1 or above
        // the child count leaves every child hidden.
        for (int i = 0; i < Rare.transform.childCount; ++i)
        {
            GameObject child = Rare.transform.GetChild(i).gameObject;
            if (i == info.m_Character.m_Character.rare - 1)
            {
                NGUITools.SetActive(child, true);
            }
            else
            {
                NGUITools.SetActive(child, false);
            }
        }
    }
    protected override bool Callback_OnClick(int index)
    {
        // Only the go-to buttons are handled here; the other indices are read through the IsClick
        // methods. Every path returns true.
        switch ((eButton)index)
        {
            case eButton.GOTO_RARE:
                if (m_eScreen == eScreen.RARE)
                {
                    // 同画面なら何もしない.
                    return true;
                }
                SetScreen(eScreen.RARE);
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se050", false, 1.0f);
                break;

            case eButton.GOTO_EVENT:
                if (m_eScreen == eScreen.EVENT)
                {
                    // 同画面なら何もしない.
                    return true;
                }
                SetScreen(eScreen.EVENT);
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se050", false, 1.0f);
                break;
        }
        return true;
    }

    /// <summary>
    /// Shrinks the Deactive leader each frame by speed times deltaTime on each axis, floored at
    /// 0.1. Once x reaches 0.1, the leader is UnInitialized and the slot is cleared. The coroutine
    /// also ends if the slot is cleared elsewhere, such as in Callback_SetOut. Every exit clears
    /// m_bSwitch, which lets DISAPPEAR prepare the next leader.
    /// </summary>
    private IEnumerator DisappearAnimation()
    {
        while (true)
        {
            if (m_LeaderCharacterDeactive == null)
            {
                break;
            }
            Vector3 scale = m_LeaderCharacterDeactive.m_UICharacter.GetScale();
            Vector3 scale_new = new Vector3(Mathf.Max(scale.x - CHARACTER_DISAPPEAR_SPEED * Time.deltaTime, 0.1f),
                                          Mathf.Max(scale.y - CHARACTER_DISAPPEAR_SPEED * Time.deltaTime, 0.1f),
                                          Mathf.Max(scale.z - CHARACTER_DISAPPEAR_SPEED * Time.deltaTime, 0.1f));
            m_LeaderCharacterDeactive.m_UICharacter.SetScale(scale_new);
            if (scale_new.x <= 0.1f)
            {
                m_LeaderCharacterDeactive.m_UICharacter.UnInitialize();
                m_LeaderCharacterDeactive = null;
                break;
            }
            yield return 0;
        }
        m_bSwitch = false;
    }

    /// <summary>
    /// Event version of DisappearAnimation; it clears the same shared m_bSwitch.
    /// </summary>
    private IEnumerator DisappearAnimationEvent()
    {
        while (true)
        {
            if (m_LeaderCharacterEventDeactive == null)
            {
                break;
            }
            Vector3 scale = m_LeaderCharacterEventDeactive.m_UICharacter.GetScale();
            Vector3 scale_new = new Vector3(Mathf.Max(scale.x - CHARACTER_DISAPPEAR_SPEED * Time.deltaTime, 0.1f),
                                          Mathf.Max(scale.y - CHARACTER_DISAPPEAR_SPEED * Time.deltaTime, 0.1f),
                                          Mathf.Max(scale.z - CHARACTER_DISAPPEAR_SPEED * Time.deltaTime, 0.1f));
            m_LeaderCharacterEventDeactive.m_UICharacter.SetScale(scale_new);
            if (scale_new.x <= 0.1f)
            {
                m_LeaderCharacterEventDeactive.m_UICharacter.UnInitialize();
                m_LeaderCharacterEventDeactive = null;
                break;
            }
            yield return 0;
        }
        m_bSwitch = false;
    }

    private IEnumerator AppearAnimation()
    {
        // The target scale is whatever the component holds when this coroutine starts. The leader
        // is then made visible at 0.1 and grown by 3 per second on each axis, clamped to the
        // target, until all three axes reach it or the active slot becomes null.
        if (m_LeaderCharacterActive == null)
        {
            yield break;
        }
        Vector3 scale_default = m_LeaderCharacterActive.m_UICharacter.GetScale();
        Vector3 scale_start = new Vector3(0.1f, 0.1f, 0.1f);
        m_LeaderCharacterActive.m_UICharacter.SetVisible(true);
        m_LeaderCharacterActive.m_UICharacter.SetScale(scale_start);
        while (true)
        {
            if (m_LeaderCharacterActive == null)
            {
                break;
            }
            Vector3 scale = m_LeaderCharacterActive.m_UICharacter.GetScale();
            Vector3 scale_new = new Vector3(Mathf.Min(scale.x + CHARACTER_APPEAR_SPEED * Time.deltaTime, scale_default.x),
                                          Mathf.Min(scale.y + CHARACTER_APPEAR_SPEED * Time.deltaTime, scale_default.y),
                                          Mathf.Min(scale.z + CHARACTER_APPEAR_SPEED * Time.deltaTime, scale_default.z));
            m_LeaderCharacterActive.m_UICharacter.SetScale(scale_new);
            if (scale_new.x >= scale_default.x && scale_new.y >= scale_default.y && scale_new.z >= scale_default.z)
            {
                break;
            }
            yield return 0;
        }
    }

    private IEnumerator AppearAnimationEvent()
    {
        // Event version of AppearAnimation, driving m_LeaderCharacterEventActive.
        if (m_LeaderCharacterEventActive == null)
        {
            yield break;
        }
        Vector3 scale_default = m_LeaderCharacterEventActive.m_UICharacter.GetScale();
        Vector3 scale_start = new Vector3(0.1f, 0.1f, 0.1f);
        m_LeaderCharacterEventActive.m_UICharacter.SetVisible(true);
        m_LeaderCharacterEventActive.m_UICharacter.SetScale(scale_start);
        while (true)
        {
            if (m_LeaderCharacterEventActive == null)
            {
                break;
            }
            Vector3 scale = m_LeaderCharacterEventActive.m_UICharacter.GetScale();
            Vector3 scale_new = new Vector3(Mathf.Min(scale.x + CHARACTER_APPEAR_SPEED * Time.deltaTime, scale_default.x),
                                          Mathf.Min(scale.y + CHARACTER_APPEAR_SPEED * Time.deltaTime, scale_default.y),
                                          Mathf.Min(scale.z + CHARACTER_APPEAR_SPEED * Time.deltaTime, scale_default.z));
            m_LeaderCharacterEventActive.m_UICharacter.SetScale(scale_new);
            if (scale_new.x >= scale_default.x && scale_new.y >= scale_default.y && scale_new.z >= scale_default.z)
            {
                break;
            }
            yield return 0;
        }
    }

    /*!
     @brief イン設定時のコールバック.
     */
    protected override void Callback_SetIn(bool bSkip)
    {
        // Re-enables the current panel's details Camera object and shows its active leader. It
        // then resets the timer and m_bSwitch so rotation starts again with a full interval.
        base.Callback_SetIn(bSkip);
        switch (m_eScreen)
        {
            case eScreen.RARE:
                if (m_details_Rare != null)
                {
                    NGUITools.SetActive(m_details_Rare.transform.FindChild("Camera").gameObject, true);
                }
                if (m_LeaderCharacterActive != null)
                {
                    m_LeaderCharacterActive.m_UICharacter.SetVisible(true);
                }
                break;

            case eScreen.EVENT:
                if (m_details_Event != null)
                {
                    NGUITools.SetActive(m_details_Event.transform.FindChild("Camera").gameObject, true);
                }
                if (m_LeaderCharacterEventActive != null)
                {
                    m_LeaderCharacterEventActive.m_UICharacter.SetVisible(true);
                }
                break;
        }
        m_fSwitchTime = 0f;
        m_bSwitch = false;
    }

    /*!
     @brief アウト設定時のコールバック.
     */
    protected override void Callback_SetOut(bool bSkip)
    {
        // Hides the details camera and the active leader, and UnInitializes a leader that is still
        // shrinking. Clearing that slot makes its disappear coroutine stop on its next frame.
        base.Callback_SetOut(bSkip);
        switch (m_eScreen)
        {
            case eScreen.RARE:
                if (m_details_Rare != null)
                {
                    NGUITools.SetActive(m_details_Rare.transform.FindChild("Camera").gameObject, false);
                }
                if (m_LeaderCharacterActive != null)
                {
                    m_LeaderCharacterActive.m_UICharacter.SetVisible(false);
                }
                if (m_LeaderCharacterDeactive != null)
                {
                    m_LeaderCharacterDeactive.m_UICharacter.UnInitialize();
                    m_LeaderCharacterDeactive = null;
                }
                break;

            case eScreen.EVENT:
                if (m_details_Event != null)
                {
                    NGUITools.SetActive(m_details_Event.transform.FindChild("Camera").gameObject, false);
                }
                if (m_LeaderCharacterEventActive != null)
                {
                    m_LeaderCharacterEventActive.m_UICharacter.SetVisible(false);
                }
                if (m_LeaderCharacterEventDeactive != null)
                {
                    m_LeaderCharacterEventDeactive.m_UICharacter.UnInitialize();
                    m_LeaderCharacterEventDeactive = null;
                }
                break;
        }
    }

    protected override void UnInitialize()
    {
        base.UnInitialize();
        // Restores the camera state saved in Setup, then destroys every UI character component in
        // both lists, including leaders that were never shown.
        NGUITools.SetActive(m_Camera3D, m_bCamera3DActive);
        foreach (LeaderCharacterInfo info in m_aLeaderCharacterListRare)
        {
            Destroy(info.m_UICharacter);
        }
        foreach (LeaderCharacterInfo info in m_aLeaderCharacterListEvent)
        {
            Destroy(info.m_UICharacter);
        }
    }

    public bool IsClickNormalOnceFreeButton()
    {
        // Returns true only for a normal button click made while the last Renewal saw a free draw.
        if (m_bOnceFree == true)
        {
            return IsClickNormalButton();
        }
        return false;
    }

    public bool IsClickNormalButton()
    {
        // Indices 0 and 1 are NORMAL_01 and NORMAL_02.
        if (IsClick(0) == true || IsClick(1) == true)
        {
            return true;
        }
        return false;
    }

    public bool IsClickRareButton()
    {
        // Index 3 is eButton.RARE, and it only counts on the rare screen. In the tutorial,
        // Button_Rare was registered at index 0.
        if (m_eScreen == eScreen.RARE)
        {
            return IsClick(3);
        }
        return false;
    }

    public bool IsClickEventButton()
    {
        // Index 6 is eButton.EVENT, which is registered only when an event prefab loaded.
        if (m_eScreen == eScreen.EVENT)
        {
            return IsClick(6);
        }
        return false;
    }

    public bool IsClickRareListButton()
    {
        // Index 4 is eButton.RARE_LIST.
        if (m_eScreen == eScreen.RARE)
        {
            return IsClick(4);
        }
        return false;
    }

    public bool IsClickEventListButton()
    {
        // Index 7 is eButton.EVENT_LIST, which exists only when an event prefab loaded.
        if (m_eScreen == eScreen.EVENT)
        {
            return IsClick(7);
        }
        return false;
    }
}
