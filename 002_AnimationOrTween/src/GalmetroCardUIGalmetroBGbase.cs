/*
 * Runs a timed tap minigame and a card-reveal result sequence on one panel, picking the normal
 * layout (one button) or the rare layout (three buttons). Setup loads the panel and its effects.
 * SetType then chooses the layout and binds the input objects. SetTapStart or SetResultStart
 * queues a run, and Callback_Run advances it one state per call until the state returns to NONE,
 * which IsEnd reports. During the tap run the per-button queues in m_aButtonJudgeInfo are shared:
 * Callback_Run fills them as guide lights appear and drains them on misses, and Callback_OnPress
 * drains them on presses. Both sides append to m_aTapResult, which GetTapResult hands to the
 * caller.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using static UserDataStructures;

/// <summary>
/// Needs Setup before SetType, and SetType before either start call, because the start calls and
/// the run states use the layout objects and the active button set that SetType assigns.
/// </summary>
public class GalmetroCardUIGalmetroBGbase : UIBase
{
    /// <summary>
    /// Number of guide-light effects loaded per button, which is also how many guide lights can be
    /// shown at once on one button; further guides on that button are still judged but get no
    /// light.
    /// </summary>
    private const int NAVILIGHT_000_NUM = 3;

    /// <summary>
    /// The declared order matters: the skip button compares states with &lt; and &gt;, so TAP_START
    /// through TAP must stay contiguous and in this order.
    /// </summary>
    protected enum eState
    {
        NONE,

        TAP_START,
        TAP_COUNT_DOWN_START,
        TAP_COUNT_DOWN,
        TAP_COUND_DOWN_END,
        TAP,
        TAP_END,

        RESULT_START,
        RESULT,

        RESULT_WHITE_OUT_START,
        RESULT_WHITE_OUT,
        RESULT_WHITE_OUT_END,

        RESULT_END,
    }
    //----------------------------------------

    public enum eButton
    {
        /// <summary>
        /// Index of the only clickable object; SetType registers just the skip button, so it
        /// receives index 0.
        /// </summary>
        BUTTON_SKIP = 0,
    }

    /// <summary>
    /// Matches the order in which SetType registers the hold objects, so a press index is also a
    /// Phrase.ButtonType value and an index into the button arrays.
    /// </summary>
    public enum eButtonHold
    {
        BUTTON_01 = 0,
        BUTTON_02,
        BUTTON_03,
    }

    /// <summary>
    /// Values 0–3 and 4–7 are handled in matching groups; SetType shows the Good effect only for
    /// the four COIN values.
    /// </summary>
    public enum eType
    {
        NORMAL = 0,        // 通常の１枚
        NORMAL_SEVERAL,      // 通常の複数枚
        RARE,             // レアの１枚
        RARE_SEVERAL,     // レアの複数枚
        COIN_NORMAL,        // コイン指定通常の１枚
        COIN_NORMAL_SEVERAL,    // コイン指定通常の複数枚
        COIN_RARE,             // コイン指定レアの１枚
        COIN_RARE_SEVERAL,     // コイン指定レアの複数枚
    }

    /// <summary>
    /// One guide-light effect slot on a button; it is bound while m_TapCheck refers to the check
    /// whose guide it is showing.
    /// </summary>
    protected class NaviLight000
    {
        public GameObject m_Eff_navilight_000;
        public GameObject m_Background;
        public GameObject m_eff_navipush_000;
        public GameObject m_eff_navipush_001;
        public Phrase.TapCheck m_TapCheck;

        /// <summary>
        /// A slot counts as in use exactly while it holds a check; setting m_TapCheck to null
        /// returns it to the free pool searched by GetFreeNaviLight000.
        /// </summary>
        public bool IsEnable()
        {
            return m_TapCheck != null;
        }

        /// <summary>
        /// Turns off automatic playback as well as hiding the objects, so reactivating the effect
        /// later does not start its animation by itself; Callback_Run replays it explicitly.
        /// </summary>
        public void SetDeactive()
        {
            m_Eff_navilight_000.GetComponent<Animation>().playAutomatically = false;
            NGUITools.SetActive(m_Eff_navilight_000, false);
            NGUITools.SetActive(m_Background, false);
            NGUITools.SetActive(m_eff_navipush_000, false);
            NGUITools.SetActive(m_eff_navipush_001, false);
        }
    }

    /// <summary>
    /// One expected tap. Both checks get the same time and button, so the miss pass can match a
    /// queued navi check by comparing times.
    /// </summary>
    protected class PhraseInfo
    {
        public Phrase.TapCheck m_NaviCheck; // ナビ
        public Phrase.TapCheck m_MissCheck; // Miss
    }

    /// <summary>
    /// Objects for one on-screen button: its position, the judgement and push effects, and its
    /// guide-light pool.
    /// </summary>
    protected class DanceButtonInfo
    {
        public GameObject m_pos;
        public GameObject m_pos_eff;
        public GameObject m_Units_element;
        public GameObject m_Eff_Vivrejudgement;
        public GameObject m_Eff_push;
        public NaviLight000[] m_aNaviLight000 = new NaviLight000[NAVILIGHT_000_NUM];

        /// <summary>
        /// Null slots are skipped, so this is also safe on a button whose light pool is only partly
        /// filled.
        /// </summary>
        public void SetDeactive()
        {
            NGUITools.SetActive(m_Eff_Vivrejudgement, false);
            NGUITools.SetActive(m_Eff_push, false);
            for (int i = 0; i < m_aNaviLight000.Length; i++)
            {
                if (m_aNaviLight000[i] == null)
                {
                    continue;
                }
                m_aNaviLight000[i].SetDeactive();
            }
        }
    }

    /// <summary>
    /// One revealed card; m_bPlaySE stops the reveal sound from being played again on later RESULT
    /// frames.
    /// </summary>
    protected class CardInfo
    {
        public GameObject m_card;
        public GameObject m_GetCard_motion;
        public Constant.eGalmetroCardRank m_eGalmetroCardRank;
        public bool m_bPlaySE;
    }

    /// <summary>
    /// Per-button queue of checks whose guide has appeared and which are not yet judged, oldest
    /// first; a press always judges the entry at index 0.
    /// </summary>
    protected class ButtonJudgeInfo
    {
        public List<Phrase.TapCheck> m_aTapCheck = new List<Phrase.TapCheck>();
    }

    /// <summary>
    /// Result of one expected tap; skip results are created with no check and the default button
    /// type.
    /// </summary>
    public class TapResultInfo
    {
        public Phrase.ButtonType m_ButtonType;
        public Phrase.TapCheck m_TapCheck;
        /// <summary>
        /// Stays SKIP unless a press or a miss sets it.
        /// </summary>
        public Constant.eGalmetroCardJudge m_eJudge = Constant.eGalmetroCardJudge.SKIP;
    }

    protected GameObject m_Panel_GalmetroBGbase = null;
    protected GameObject m_Countdown = null;
    protected GameObject m_Course = null;
    protected GameObject m_Results = null;
    protected GameObject m_Label_Several = null;
    protected GameObject m_Label = null;
    protected GameObject m_Eff_Good = null;
    protected GameObject m_Button_skip = null;
    protected GameObject m_Chance = null;

    /// <summary>
    /// Set by SetType; it decides the layout and how SetTapStart maps button types.
    /// </summary>
    protected eType m_eType;
    /// <summary>
    /// NONE means idle or finished, and Callback_Run does nothing in that state.
    /// </summary>
    protected eState m_eState;

    protected List<PhraseInfo> m_aPhrase = new List<PhraseInfo>();

    /// <summary>
    /// Points to either the normal or the rare array after SetType; it is indexed by the integer
    /// value of a button type.
    /// </summary>
    protected DanceButtonInfo[] m_aButtonInfo_Active;
    protected DanceButtonInfo[] m_aButtonInfo_Normal = new DanceButtonInfo[1];
    protected DanceButtonInfo[] m_aButtonInfo_Rare = new DanceButtonInfo[3];

    /// <summary>
    /// Time.time when the tap phase began; m_fPlayTime is measured from it.
    /// </summary>
    protected float m_fStartTime;
    /// <summary>
    /// Seconds since the tap phase began, updated only in the TAP state; presses are judged against
    /// the value from the most recent update.
    /// </summary>
    protected float m_fPlayTime;
    /// <summary>
    /// Elapsed time at which the tap phase ends, computed by SetTapStart.
    /// </summary>
    protected float m_fPhraseTime;

    /// <summary>
    /// Number of guides shown so far, displayed as the progress count.
    /// </summary>
    protected int m_iNaviCount;

    /// <summary>
    /// Indexed by button type, with five queues for three buttons; Setup fills every slot so
    /// lookups never find null.
    /// </summary>
    protected ButtonJudgeInfo[] m_aButtonJudgeInfo = new ButtonJudgeInfo[5];
    /// <summary>
    /// Holds at most one entry per phrase; the miss pass and Callback_OnPress both check the count
    /// against m_aPhrase before adding.
    /// </summary>
    protected List<TapResultInfo> m_aTapResult = new List<TapResultInfo>();

    /// <summary>
    /// Container of the cards currently revealed; its animation is polled to decide when the reveal
    /// is over.
    /// </summary>
    protected GameObject m_pos_card;

    /// <summary>
    /// Cards of the current reveal; SetResultStart destroys the previous set's motion objects when
    /// it replaces this list.
    /// </summary>
    protected List<CardInfo> m_aCard = new List<CardInfo>();
    protected GameObject m_whiteOut;

    //----------------------------------------

    public bool IsEnd()
    {
        // True both before any run is started and after a run finishes.
        return m_eState == eState.NONE ? true : false;
    }

    /// <summary>
    /// Returns the live list, so its contents change if another run is started.
    /// </summary>
    public List<TapResultInfo> GetTapResult()
    {
        return m_aTapResult;
    }
    //----------------------------------------

    protected override IEnumerator Setup(object[] args = null)
    {
        // Each load is awaited with yield return, so every effect of one button is loaded before
        // the next button starts and before Setup completes.
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_GalmetroBGbase", GlobalInterface.UIRootCenter.transform));
        m_Panel_GalmetroBGbase = prefab;
        SetTweener(prefab.GetComponentsInChildren<UITweener>());

        // Every judge queue exists before any run, so later code indexes the array without null
        // checks.
        for (int i = 0; i < m_aButtonJudgeInfo.Length; i++)
        {
            m_aButtonJudgeInfo[i] = new ButtonJudgeInfo();
        }

        // Only one normal button is built, so it uses the first entry of Constant.aSupportPos; the
        // rare loop uses the first three.
        for (int i = 0; i < m_aButtonInfo_Normal.Length; i++)
        {
            var buttonInfo = new DanceButtonInfo();

            buttonInfo.m_pos = prefab.transform.FindChild("BG_Normal/Course/TimingButton/" + Constant.aSupportPos[i]).gameObject;
            buttonInfo.m_pos_eff = buttonInfo.m_pos.transform.FindChild("pos_eff").gameObject;
            buttonInfo.m_Units_element = buttonInfo.m_pos.transform.FindChild("Unit_element_00").gameObject;

            GameObject pos_judgement = prefab.transform.FindChild("BG_Normal/Course/pos_judgement").gameObject;
            // Both layouts place every judgement effect under a single shared pos_judgement
            // object, so effects of different buttons overlap on screen.
            yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("Eff_Vivrejudgement", pos_judgement.transform, (GameObject ret) => { buttonInfo.m_Eff_Vivrejudgement = ret; }));
            yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("Eff_push", buttonInfo.m_pos_eff.transform, (GameObject ret) => { buttonInfo.m_Eff_push = ret; }));
            // The push effect starts hidden; DrawJudgeEffect shows it on hits.
            NGUITools.SetActive(buttonInfo.m_Eff_push, false);

            for (int j = 0; j < NAVILIGHT_000_NUM; j++)
            {
                var navilight_000 = new NaviLight000();

                yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("Eff_navilight_000", buttonInfo.m_pos_eff.transform, (GameObject ret) => { navilight_000.m_Eff_navilight_000 = ret; }));
                // The child lookups need the light effect assigned by the load callback, which is
                // why the load is awaited first.
                navilight_000.m_Background = navilight_000.m_Eff_navilight_000.transform.FindChild("Background").gameObject;
                navilight_000.m_eff_navipush_000 = navilight_000.m_Eff_navilight_000.transform.FindChild("eff_navipush_000").gameObject;
                navilight_000.m_eff_navipush_001 = navilight_000.m_Eff_navilight_000.transform.FindChild("eff_navipush_001").gameObject;

                // Each light starts hidden and unbound (m_TapCheck is null), so all three slots
                // are free.
                navilight_000.SetDeactive();

                buttonInfo.m_aNaviLight000[j] = navilight_000;
            }

            m_aButtonInfo_Normal[i] = buttonInfo;
        }

        // Same construction for the rare layout, under TimingButtons instead of TimingButton.
        for (int i = 0; i < m_aButtonInfo_Rare.Length; i++)
        {
            var buttonInfo = new DanceButtonInfo();

            buttonInfo.m_pos = prefab.transform.FindChild("BG_Rare/Course/TimingButtons/" + Constant.aSupportPos[i]).gameObject;
            buttonInfo.m_pos_eff = buttonInfo.m_pos.transform.FindChild("pos_eff").gameObject;
            buttonInfo.m_Units_element = buttonInfo.m_pos.transform.FindChild("Unit_element_00").gameObject;

            GameObject pos_judgement = prefab.transform.FindChild("BG_Rare/Course/pos_judgement").gameObject;
            yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("Eff_Vivrejudgement", pos_judgement.transform, (GameObject ret) => { buttonInfo.m_Eff_Vivrejudgement = ret; }));
            yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("Eff_push", buttonInfo.m_pos_eff.transform, (GameObject ret) => { buttonInfo.m_Eff_push = ret; }));
            NGUITools.SetActive(buttonInfo.m_Eff_push, false);

            for (int j = 0; j < NAVILIGHT_000_NUM; j++)
            {
                var navilight_000 = new NaviLight000();

                yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("Eff_navilight_000", buttonInfo.m_pos_eff.transform, (GameObject ret) => { navilight_000.m_Eff_navilight_000 = ret; }));
                navilight_000.m_Background = navilight_000.m_Eff_navilight_000.transform.FindChild("Background").gameObject;
                navilight_000.m_eff_navipush_000 = navilight_000.m_Eff_navilight_000.transform.FindChild("eff_navipush_000").gameObject;
                navilight_000.m_eff_navipush_001 = navilight_000.m_Eff_navilight_000.transform.FindChild("eff_navipush_001").gameObject;

                navilight_000.SetDeactive();

                buttonInfo.m_aNaviLight000[j] = navilight_000;
            }

            m_aButtonInfo_Rare[i] = buttonInfo;
        }

    }

    /// <summary>
    /// Advances the current run by at most one state per call. Most states move on immediately;
    /// TAP_COUNT_DOWN and RESULT_WHITE_OUT wait on Utility timers, and TAP and RESULT stay until
    /// their end conditions hold.
    /// </summary>
    protected override void Callback_Run()
    {
        switch (m_eState)
        {
            case eState.TAP_START:
                {
                    m_eState = eState.TAP_COUNT_DOWN_START;
                }
                break;

            // Shows the course and starts the countdown tweens, then holds for 3 seconds before
            // the tap phase starts.
            case eState.TAP_COUNT_DOWN_START:
                {
                    NGUITools.SetActive(m_Course, true);
                    NGUITools.SetActive(m_Countdown, true);
                    NGUITools.SetActive(m_Button_skip, true);
                    NGUITools.SetActive(m_Chance, true);
                    Utility.PlayTween(m_Button_skip, false);
                    Utility.PlayTween(m_Chance, false);
                    // The logo tween is started here, and the digit tweens below still run and
                    // fire their finish callbacks, although the digits are hidden.
                    GameObject logo = m_Countdown.transform.FindChild("logo").gameObject;
                    Utility.PlayTween(logo.GetComponent<UITweener>(), false);

                    GameObject Count = m_Countdown.transform.FindChild("Count").gameObject;
                    Utility.PlayTween(Count.GetComponentsInChildren<UITweener>(), false);
                    GameObject count_1 = Count.transform.FindChild("1").gameObject;
                    GameObject count_2 = Count.transform.FindChild("2").gameObject;
                    GameObject count_3 = Count.transform.FindChild("3").gameObject;

                    // カウントダウンを表示しない
                    count_1.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    count_2.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    count_3.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

                    // カウントダウンSE用処理
                    EventDelegate.Set(count_1.GetComponent<UITweener>().onFinished, OnFinished_Count);
                    // Each digit tween plays the countdown sound when it finishes, so a sound is
                    // still heard for each number even though the number is not drawn.
                    EventDelegate.Set(count_2.GetComponent<UITweener>().onFinished, OnFinished_Count);
                    EventDelegate.Set(count_3.GetComponent<UITweener>().onFinished, OnFinished_Count);

                    m_eState = eState.TAP_COUNT_DOWN;
                    // The wait is started after the state change, so the next call sees
                    // TAP_COUNT_DOWN with the timer running.
                    Utility.WaitForTime(3.0f);
                }
                break;

            case eState.TAP_COUNT_DOWN:
                {
                    if (Utility.IsWaitForTime() == true)
                    {
                        break;
                    }
                    m_eState = eState.TAP_COUND_DOWN_END;
                }
                break;

            case eState.TAP_COUND_DOWN_END:
                {
                    NGUITools.SetActive(m_Countdown, false);
                    // Shows "１/N" for the first frame; from then on the TAP state rewrites the
                    // label with the real guide count.
                    m_Label_Several.GetComponent<UILabel>().text = "１/" + m_aPhrase.Count.ToString();
                    NGUITools.SetActive(m_Label_Several, true);
                    NGUITools.SetActive(m_Label, true);
                    m_iNaviCount = 0;
                    // Elapsed time is counted from here, so the 3-second countdown is not part of
                    // the phrase timings.
                    m_fStartTime = Time.time;
                    m_eState = eState.TAP;
                }
                break;

            case eState.TAP:
                {
                    // Recomputed every frame, so all timing tests below and any presses that
                    // follow use the same elapsed time.
                    m_fPlayTime = Time.time - m_fStartTime;

                    for (int i = 0; i < m_aPhrase.Count; i++)
                    {
                        var navicheck = m_aPhrase[i].m_NaviCheck;
                        // A guide appears m_NaviPrematureTime before its check time and only once,
                        // because isTap is set right after. Example: with a lead of 0.5, a check
                        // at 2.5 shows its guide when elapsed time reaches 2.0.
                        if (m_fPlayTime >= navicheck.time - BalanceAdjustingManager.Level.m_NaviPrematureTime && navicheck.isTap == false)
                        {
                            // ナビ出す
                            var buttonInfo = m_aButtonInfo_Active[(int)navicheck.buttonType];
                            // If all three lights of this button are busy, no light is shown, but
                            // the check is still queued and counted below, so it can still be
                            // judged or missed.
                            var navilight_000 = GetFreeNaviLight000(buttonInfo);
                            if (navilight_000 != null)
                            {
                                NGUITools.SetActive(navilight_000.m_Background, true);
                                Utility.ReplayAnimation(navilight_000.m_Eff_navilight_000, string.Empty);

                                navilight_000.m_TapCheck = navicheck;
                            }

                            // Queue order follows the order in which guides appear, which is the
                            // order Callback_OnPress judges them.
                            m_aButtonJudgeInfo[(int)navicheck.buttonType].m_aTapCheck.Add(navicheck);

                            navicheck.isTap = true;
                            m_iNaviCount++;
                        }
                    }

                    // A check counts as missed once elapsed time passes its check time plus the
                    // bad, good and perfect windows added together. Example: windows of 0.1, 0.1
                    // and 0.05 mean a check at 2.5 is missed after 2.75.
                    for (int i = 0; i < m_aPhrase.Count; i++)
                    {
                        var misscheck = m_aPhrase[i].m_MissCheck;
                        if (m_fPlayTime >= misscheck.time + BalanceAdjustingManager.Level.m_BadTime + BalanceAdjustingManager.Level.m_GoodTime + BalanceAdjustingManager.Level.m_PerfectTime && misscheck.isTap == false)
                        {
                            var buttonJudgeInfo = m_aButtonJudgeInfo[(int)misscheck.buttonType];

                            // Searches the button's queue for the entry whose time equals the miss
                            // check's time; entries that already have a result are passed over.
                            for (int j = 0; j < buttonJudgeInfo.m_aTapCheck.Count; j++)
                            {
                                var tapcheck = buttonJudgeInfo.m_aTapCheck[j];
                                int tapResultIndex = m_aTapResult.FindIndex((TapResultInfo tap) => { return tap.m_TapCheck.time == tapcheck.time; });
                                if (tapResultIndex >= 0)
                                {
                                    continue;
                                }

                                if (misscheck.time == tapcheck.time)
                                {
                                    var buttonInfo = m_aButtonInfo_Active[(int)misscheck.buttonType];
                                    // Frees the light that was showing this guide so it can be
                                    // reused; the miss effect is drawn even when no light was
                                    // bound.
                                    var navilight_000 = GetNaviLight000(buttonInfo, misscheck);
                                    if (navilight_000 != null)
                                    {
                                        navilight_000.m_TapCheck = null;
                                    }

                                    DrawJudgeEffect(misscheck.buttonType, LevelManager.eJudge.MISS);

                                    // Removing the entry lets the next queued check on this button
                                    // become the one a press judges; the break right after keeps
                                    // the loop from running on a list whose indices just shifted.
                                    buttonJudgeInfo.m_aTapCheck.RemoveAt(j);
                                    // The result is recorded only while fewer results than phrases
                                    // exist.
                                    if (m_aPhrase.Count > m_aTapResult.Count)
                                    {
                                        TapResultInfo tapResult = new TapResultInfo();

                                        tapResult.m_ButtonType = misscheck.buttonType;
                                        tapResult.m_eJudge = Constant.eGalmetroCardJudge.MISS;
                                        tapResult.m_TapCheck = misscheck;

                                        m_aTapResult.Add(tapResult);
                                    }
                                    break;
                                }
                                misscheck.isTap = true;
                            }
                        }
                    }

                    // Shows guides shown so far over the total, for example "2/3".
                    m_Label_Several.GetComponent<UILabel>().text = m_iNaviCount.ToString() + "/" + m_aPhrase.Count.ToString();

                    // The phase ends on time alone, whether or not every check has been judged;
                    // unjudged checks get no result entry here.
                    if (m_fPhraseTime <= m_fPlayTime)
                    {
                        m_eState = eState.TAP_END;
                    }
                }
                break;

            case eState.TAP_END:
                {
                    NGUITools.SetActive(m_Course, false);
                    NGUITools.SetActive(m_Button_skip, false);
                    NGUITools.SetActive(m_Chance, false);
                    // The tap run ends straight in NONE and does not pass through the result
                    // states, so IsEnd becomes true here.
                    m_eState = eState.NONE;
                }
                break;

            case eState.RESULT_START:
                {
                    NGUITools.SetActive(m_Results, true);
                    m_eState = eState.RESULT;
                }
                break;

            case eState.RESULT:
                {
                    // Plays a reveal sound for each card once, on the first frame in which that
                    // card is active; gold and platinum cards use a different sound.
                    for (int i = 0; i < m_aCard.Count; i++)
                    {
                        var card = m_aCard[i];

                        if (card.m_bPlaySE == false && NGUITools.GetActive(card.m_card) == true)
                        {
                            if (card.m_eGalmetroCardRank == Constant.eGalmetroCardRank.GOLD || card.m_eGalmetroCardRank == Constant.eGalmetroCardRank.PLATINUM)
                            {
                                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(Constant.AllSound.se076.ToString());
                            }
                            else
                            {
                                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(Constant.AllSound.se075.ToString());
                            }

                            card.m_bPlaySE = true;
                        }
                    }

                    // The reveal is over only when the container animation has stopped and no card
                    // motion is playing.
                    bool isEnd = true;

                    if (Utility.IsPlayAnimation(m_pos_card, string.Empty) == true)
                    {
                        isEnd = false;
                    }

                    if (isEnd == true)
                    {
                        for (int i = 0; i < m_aCard.Count; i++)
                        {
                            var card = m_aCard[i];
                            if (card.m_GetCard_motion.GetComponent<Animation>().isPlaying == true)
                            {
                                isEnd = false;
                                break;
                            }
                        }
                    }

                    if(isEnd == true)
                    {
                        m_eState = eState.RESULT_WHITE_OUT_START;
                    }
                }
                break;

            case eState.RESULT_WHITE_OUT_START:
                {
                    // The white-out tween is played forward and its object shown, and the Good
                    // effect is hidden, before a 1-second hold.
                    m_whiteOut.GetComponent<UITweener>().Play(true);
                    NGUITools.SetActive(m_whiteOut, true);
                    NGUITools.SetActive(m_Eff_Good, false);
                    m_eState = eState.RESULT_WHITE_OUT;
                    Utility.WaitForTime(1.0f);
                }
                break;

            case eState.RESULT_WHITE_OUT:
                {
                    if (Utility.IsWaitForTime() == true)
                    {
                        break;
                    }
                    // After the hold, Toggle reverses the tween so the white-out fades back.
                    m_whiteOut.GetComponent<UITweener>().Toggle();
                    m_eState = eState.RESULT_WHITE_OUT_END;
                }
                break;

            // These two states each last one call, so NONE is reached two calls after the fade
            // starts.
            case eState.RESULT_WHITE_OUT_END:
                {
                    m_eState = eState.RESULT_END;
                }
                break;

            case eState.RESULT_END:
                {
                    m_eState = eState.NONE;
                }
                break;
        }
    }

    //----------------------------------------

    public void SetType(eType type)
    {
        // Both layouts exist in the prefab; this switches which one is visible and points every
        // shared field at that layout's objects.
        GameObject BG_Normal = m_Panel_GalmetroBGbase.transform.FindChild("BG_Normal").gameObject;
        GameObject BG_Rare = m_Panel_GalmetroBGbase.transform.FindChild("BG_Rare").gameObject;
        List<GameObject> aClearObject = new List<GameObject>();
        List<GameObject> aHoldObject = new List<GameObject>();

        switch (type)
        {
            case eType.NORMAL:
            case eType.NORMAL_SEVERAL:
            case eType.COIN_NORMAL:
            case eType.COIN_NORMAL_SEVERAL:
                {
                    NGUITools.SetActive(BG_Normal, true);
                    NGUITools.SetActive(BG_Rare, false);

                    m_Results = BG_Normal.transform.FindChild("Results").gameObject;
                    m_whiteOut = m_Results.transform.FindChild("whiteOut").gameObject;

                    m_Course = BG_Normal.transform.FindChild("Course").gameObject;

                    m_Countdown = m_Course.transform.FindChild("Countdown").gameObject;
                    m_Label_Several = m_Course.transform.FindChild("Label_Several").gameObject;
                    m_Label = m_Course.transform.FindChild("Label").gameObject;

                    m_Eff_Good = BG_Normal.transform.FindChild("EFF_Good").gameObject;
                    m_Button_skip = BG_Normal.transform.FindChild("Button_skip").gameObject;
                    // The normal layout has no Chance object, so m_Chance is null for the four
                    // normal types.
                    m_Chance = null;

                    // The active array decides how many buttons the tap phase and the press
                    // handler can index.
                    m_aButtonInfo_Active = m_aButtonInfo_Normal;
                    // The skip button is the only click object, so it is index 0, which is
                    // BUTTON_SKIP.
                    aClearObject.Add(m_Button_skip);
                    // The hold objects are added in button order, so the index passed to
                    // Callback_OnPress is the button number: 0 for the first, up to 2 for the
                    // third on the rare layout.
                    aHoldObject.Add(m_Course.transform.FindChild("TimingButton/pos_1st/Unit_element_00/Unit/Button_Unit").gameObject);
                }
                break;

            case eType.RARE:
            case eType.RARE_SEVERAL:
            case eType.COIN_RARE:
            case eType.COIN_RARE_SEVERAL:
                {
                    NGUITools.SetActive(BG_Normal, false);
                    NGUITools.SetActive(BG_Rare, true);

                    m_Results = BG_Rare.transform.FindChild("Results").gameObject;
                    m_whiteOut = m_Results.transform.FindChild("whiteOut").gameObject;

                    m_Course = BG_Rare.transform.FindChild("Course").gameObject;
                    m_Countdown = m_Course.transform.FindChild("Countdown").gameObject;
                    m_Label_Several = m_Course.transform.FindChild("Label_Several").gameObject;
                    m_Label = m_Course.transform.FindChild("Label").gameObject;

                    m_Eff_Good = BG_Rare.transform.FindChild("EFF_Good").gameObject;
                    m_Button_skip = BG_Rare.transform.FindChild("Button_skip").gameObject;
                    m_Chance = BG_Rare.transform.FindChild("Panel_BG/Chance").gameObject;

                    m_aButtonInfo_Active = m_aButtonInfo_Rare;
                    aClearObject.Add(m_Button_skip);
                    aHoldObject.Add(m_Course.transform.FindChild("TimingButtons/pos_1st/Unit_element_00/Unit/Button_Unit").gameObject);
                    aHoldObject.Add(m_Course.transform.FindChild("TimingButtons/pos_2nd/Unit_element_00/Unit/Button_Unit").gameObject);
                    aHoldObject.Add(m_Course.transform.FindChild("TimingButtons/pos_3rd/Unit_element_00/Unit/Button_Unit").gameObject);

                    // Only the rare layout starts the search-light tween on its results screen.
                    GameObject searchLight = m_Results.transform.FindChild("searchLight").gameObject;
                    Utility.PlayTween(searchLight, false);
                }
                break;
        }

        // The Good effect is shown only for coin types; the white-out step hides it again at the
        // end of a reveal.
        if (m_Eff_Good != null)
        {
            if (type == eType.COIN_NORMAL || 
                type == eType.COIN_NORMAL_SEVERAL || 
                type == eType.COIN_RARE || 
                type == eType.COIN_RARE_SEVERAL)
            {
                NGUITools.SetActive(m_Eff_Good, true);
            }
            else
            {
                NGUITools.SetActive(m_Eff_Good, false);
            }
        }

        // Registers this layout's objects as inputs, which is why SetType must run before a tap
        // run can take presses.
        InitializeClick(aClearObject);
        InitializeHold(aHoldObject);

        // Hides the judgement, push and light effects of the active buttons left over from any
        // earlier run.
        for (int i = 0; i < m_aButtonInfo_Active.Length; i++)
        {
            m_aButtonInfo_Active[i].SetDeactive();
        }

        NGUITools.SetActive(m_Results, false);
        NGUITools.SetActive(m_Label_Several, false);
        NGUITools.SetActive(m_Label, false);

        m_eType = type;
    }

    public void SetTapStart(List<Phrase.ButtonType> list)
    {
        // All run state is reset before the null check, so a null list leaves everything cleared
        // without starting a run.
        m_aPhrase.Clear();
        m_aTapResult.Clear();

        for (int i = 0; i < m_aButtonJudgeInfo.Length; i++)
        {
            m_aButtonJudgeInfo[i].m_aTapCheck.Clear();
        }

        // Unbinds every light of the active layout so all slots are free for the new run.
        for (int i = 0; i < m_aButtonInfo_Active.Length; i++)
        {
            for (int j = 0; j < m_aButtonInfo_Active[i].m_aNaviLight000.Length; j++)
            {
                m_aButtonInfo_Active[i].m_aNaviLight000[j].m_TapCheck = null;
            }
        }

        if (list == null)
        {
            return;
        }

        // A running timer starting at the guide lead and growing by 1.0 per entry. Example: three
        // entries with a lead of 0.5 get 0.5, 1.5 and 2.5.
        float NaviPrematurTime = BalanceAdjustingManager.Level.m_NaviPrematureTime;

        for (int i = 0; i < list.Count; i++)
        {
            Phrase.ButtonType type = list[i];

            // Maps each requested button onto one that exists in the layout: every entry becomes
            // Button1 for normal types, and values are clamped to Button1–Button3 for rare types.
            switch (m_eType)
            {
                case eType.NORMAL:
                case eType.NORMAL_SEVERAL:
                case eType.COIN_NORMAL:
                case eType.COIN_NORMAL_SEVERAL:
                    type = Phrase.ButtonType.Button1;
                    break;
                case eType.RARE:
                case eType.RARE_SEVERAL:
                case eType.COIN_RARE:
                case eType.COIN_RARE_SEVERAL:
                    type = (Phrase.ButtonType)Mathf.Clamp((int)type, (int)Phrase.ButtonType.Button1, (int)Phrase.ButtonType.Button3);
                    break;
            }

            PhraseInfo phrase = new PhraseInfo();
            // Navi and miss checks are separate objects, so marking one with isTap does not change
            // the other.
            phrase.m_NaviCheck = new Phrase.TapCheck( NaviPrematurTime, type, Phrase.CheckButtonType.Tap);
            phrase.m_MissCheck = new Phrase.TapCheck(NaviPrematurTime, type, Phrase.CheckButtonType.Tap);

            m_aPhrase.Add(phrase);

            // Guides therefore appear at one-second intervals, counting from the end of the
            // countdown.
            NaviPrematurTime = NaviPrematurTime + 1.0f;
        }

        // The phase ends one lead after the final timer value. Example: three entries with a lead
        // of 0.5 end at 3.5 + 0.5 = 4.0 seconds; an empty list ends at twice the lead.
        m_fPhraseTime = NaviPrematurTime + BalanceAdjustingManager.Level.m_NaviPrematureTime;
        // Starting the state machine is the last step, so Callback_Run never sees a half-built
        // phrase list.
        m_eState = eState.TAP_START;
    }

    /// <summary>
    /// The number of entries must match the type: one for a single draw, or GALMETRO_CARD_SEVERAL_NUM
    /// for several. Otherwise it returns without changing the state or the cards already shown.
    /// </summary>
    public void SetResultStart(List<UserDataStructures.Present.GetCharacterInfo> list)
    {
        // A null list returns before anything changes, leaving the previous cards in place.
        if (list == null)
        {
            return;
        }

        // New cards are collected here first, so the current cards are replaced only after the
        // count check has passed.
        List<CardInfo> aCardInfo = new List<CardInfo>();

        switch (m_eType)
        {
            case eType.NORMAL:
            case eType.RARE:
            case eType.COIN_NORMAL:
            case eType.COIN_RARE:
                {
                    if (list.Count != 1)
                    {
                        return;
                    }

                    // Single draws use the one-card container and its card01 slot.
                    m_pos_card = m_Results.transform.FindChild("pos_card_one").gameObject;

                    GameObject card01 = m_pos_card.transform.FindChild("card01").gameObject;

                    Utility.PlayTween(card01, false);

                    GameObject eff_light = card01.transform.FindChild("eff_light").gameObject;
                    NGUITools.SetActive(eff_light, true);

                    // The prefab suffix is the rank's numeric value plus one, written as two
                    // digits. Example: rank value 0 gives "01" and rank value 2 gives "03".
                    string iRages = string.Format("{0:00}", (int)list[0].m_Character.m_Character.GetGalmetroCardRank() + 1);

                    GameObject GetCard_motion = Utility.CreateGameObject("Prefabs/Units/GetCard_motion_" + iRages, card01.transform);

                    CardInfo cardInfo = new CardInfo();
                    cardInfo.m_card = card01;
                    cardInfo.m_GetCard_motion = GetCard_motion;
                    cardInfo.m_eGalmetroCardRank = list[0].m_Character.m_Character.GetGalmetroCardRank();
                    aCardInfo.Add(cardInfo);

                    // The single-card path activates the container, while the multi-card path
                    // replays its animation instead.
                    NGUITools.SetActive(m_pos_card, true);
                }
                break;

            case eType.NORMAL_SEVERAL:
            case eType.RARE_SEVERAL:
            case eType.COIN_NORMAL_SEVERAL:
            case eType.COIN_RARE_SEVERAL:
                {
                    if (list.Count != Constant.GALMETRO_CARD_SEVERAL_NUM)
                    {
                        return;
                    }

                    m_pos_card = m_Results.transform.FindChild("pos_card_Several").gameObject;
                    for (int i = 0; i < Constant.GALMETRO_CARD_SEVERAL_NUM; i++)
                    {
                        // Card slots are found by child order, so the prefab must have at least
                        // GALMETRO_CARD_SEVERAL_NUM children in card order.
                        GameObject pos_card = m_pos_card.transform.GetChild(i).gameObject;
                        Utility.PlayTween(pos_card, false);

                        GameObject eff_light = pos_card.transform.FindChild("eff_light").gameObject;
                        NGUITools.SetActive(eff_light, true);

                        string iRages = string.Format("{0:00}", (int)list[i].m_Character.m_Character.GetGalmetroCardRank() + 1);

                        GameObject GetCard_motion = Utility.CreateGameObject("Prefabs/Units/GetCard_motion_" + iRages, pos_card.transform);
                        // Each card gets a random motion clip: Random.Range with integer bounds
                        // excludes 5, so the clip name ends in 1 to 4.
                        GetCard_motion.GetComponent<Animation>().clip = GetCard_motion.GetComponent<Animation>().GetClip("motion_getCard_0" + UnityEngine.Random.Range(1, 5));

                        CardInfo cardInfo = new CardInfo();
                        cardInfo.m_card = pos_card;
                        cardInfo.m_GetCard_motion = GetCard_motion;
                        cardInfo.m_eGalmetroCardRank = list[i].m_Character.m_Character.GetGalmetroCardRank();
                        aCardInfo.Add(cardInfo);
                    }

                    // Replaying the container animation is what RESULT polls for through
                    // m_pos_card.
                    Utility.ReplayAnimation(m_pos_card, string.Empty);
                }
                break;
        }

        //----------------------------------------

        for(int i=0;i<m_aCard.Count;i++)
        {
            // Only the motion objects are destroyed; the card slots belong to the prefab and are
            // reused by the next reveal.
            UnityEngine.Object.Destroy(m_aCard[i].m_GetCard_motion);
        }

        // Replacing the list resets every card's sound flag, since the new CardInfo objects start
        // with m_bPlaySE false.
        m_aCard = aCardInfo;
        m_eState = eState.RESULT_START;
    }

    //----------------------------------------

    protected void DrawJudgeEffect(Phrase.ButtonType buttonType, LevelManager.eJudge judge)
    {
        // The index must be valid for the active layout, which holds for button types mapped by
        // SetTapStart.
        int iIndex = (int)buttonType;

        DanceButtonInfo buttonInfo = m_aButtonInfo_Active[iIndex];

        GameObject judgeObject = null;
        GameObject pushObject = buttonInfo.m_Eff_push;

        switch (judge)
        {
            // A miss shows only its judgement text; clearing pushObject keeps the push effect
            // hidden.
            case LevelManager.eJudge.MISS:
                judgeObject = buttonInfo.m_Eff_Vivrejudgement.transform.FindChild("Miss").gameObject;
                pushObject = null;
                break;

            case LevelManager.eJudge.BAD:
                judgeObject = buttonInfo.m_Eff_Vivrejudgement.transform.FindChild("Bad").gameObject;
                break;

            case LevelManager.eJudge.GOOD:
                judgeObject = buttonInfo.m_Eff_Vivrejudgement.transform.FindChild("Good").gameObject;
                break;

            case LevelManager.eJudge.PERFECT:
                judgeObject = buttonInfo.m_Eff_Vivrejudgement.transform.FindChild("Perfect").gameObject;
                break;
        }

        // Judgements other than the four handled here leave judgeObject null, and then only the
        // push effect and the effect root are shown.
        if (judgeObject != null)
        {
            Utility.PlayTween(judgeObject.GetComponents<UITweener>(), false);
            NGUITools.SetActive(judgeObject, true);
        }

        if (pushObject != null)
        {
            Utility.ReplayAnimation(pushObject.transform.FindChild("Animation").gameObject, string.Empty);
            NGUITools.SetActive(pushObject, true);
        }

        // The effect root is activated last, after the chosen child and its tweens are set.
        NGUITools.SetActive(buttonInfo.m_Eff_Vivrejudgement, true);
    }

    /// <summary>
    /// Finds the light bound to a check by comparing times and returns null if none is bound, for
    /// example when no free light existed when the guide appeared.
    /// </summary>
    private NaviLight000 GetNaviLight000(DanceButtonInfo buttonInfo, Phrase.TapCheck tapcheck)
    {
        for (int i = 0; i < buttonInfo.m_aNaviLight000.Length; i++)
        {
            if (buttonInfo.m_aNaviLight000[i].IsEnable() == true && buttonInfo.m_aNaviLight000[i].m_TapCheck.time == tapcheck.time)
            {
                return buttonInfo.m_aNaviLight000[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first unbound light in slot order, or null when all NAVILIGHT_000_NUM slots are
    /// in use.
    /// </summary>
    private NaviLight000 GetFreeNaviLight000(DanceButtonInfo buttonInfo)
    {
        for (int i = 0; i < buttonInfo.m_aNaviLight000.Length; i++)
        {
            if (buttonInfo.m_aNaviLight000[i].IsEnable() == false)
            {
                return buttonInfo.m_aNaviLight000[i];
            }
        }
        return null;
    }

    //----------------------------------------

    protected override bool Callback_OnClick(int index)
    {
        // Returns false only when a skip is accepted.
        bool ret = true;

        eButton button = (eButton)index;

        switch (button)
        {
            case eButton.BUTTON_SKIP:
                {
                    // Skip works only from TAP_START through TAP; this relies on the declared
                    // order of eState.
                    if (m_eState < eState.TAP_START || m_eState > eState.TAP)
                    {
                        break;
                    }

                    NGUITools.SetActive(m_Countdown, false);

                    // Fills the rest of the result list with SKIP entries. Example: five phrases
                    // with two judged add three entries with no check attached.
                    int number = m_aPhrase.Count - m_aTapResult.Count;
                    for (int i = 0; i < number; i++)
                    {
                        TapResultInfo tapResult = new TapResultInfo();
                        tapResult.m_eJudge = Constant.eGalmetroCardJudge.SKIP;

                        m_aTapResult.Add(tapResult);
                    }

                    // Jumps straight to TAP_END, which hides the course and ends the run on the
                    // next call.
                    m_eState = eState.TAP_END;
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(Constant.AllSound.se050.ToString());

                    ret = false;
                }
                break;
        }

        return ret;
    }

    protected override void Callback_OnPress(int index)
    {
        // Presses outside the TAP state are ignored, including during the countdown.
        if (m_eState != eState.TAP)
        {
            return;
        }

        // A press with no guide shown on that button does nothing, so it cannot record a result or
        // count as a miss.
        if (m_aButtonJudgeInfo[index].m_aTapCheck.Count <= 0)
        {
            return;
        }

        // Stops recording once every phrase has a result.
        if (m_aPhrase.Count <= m_aTapResult.Count)
        {
            return;
        }

        // Always judges the oldest queued check on the button, whatever its timing.
        var tapcheck = m_aButtonJudgeInfo[index].m_aTapCheck[0];
        int tapResultIndex = m_aTapResult.FindIndex((TapResultInfo tap) => { return tap.m_TapCheck.time == tapcheck.time; });
        // An entry that already has a result is left in the queue and the press is ignored.
        if (tapResultIndex >= 0)
        {
            return;
        }

        // Judged against the elapsed time from the last TAP update, not the exact moment of the
        // press.
        LevelManager.eJudge judge = LevelManager.Judge(tapcheck, m_fPlayTime, 0.0f);

        // Removed before the effects are drawn, so the next press on this button judges the next
        // guide.
        m_aButtonJudgeInfo[index].m_aTapCheck.RemoveAt(0);

        DanceButtonInfo buttonInfo = m_aButtonInfo_Active[index];

        // Only tap-type checks exist here, since SetTapStart creates every check as Tap; the
        // light, particle, animation and sound run only when a light was bound to this check.
        switch (tapcheck.checkType)
        {
            case Phrase.CheckButtonType.Tap:
                {
                    NaviLight000 navilight_000 = GetNaviLight000(buttonInfo, tapcheck);
                    if (navilight_000 != null)
                    {
                        NGUITools.SetActive(navilight_000.m_Background, false);
                        navilight_000.m_eff_navipush_000.GetComponent<ParticleSystem>().Play();
                        NGUITools.SetActive(navilight_000.m_eff_navipush_000, true);
                        Utility.ReplayAnimation(navilight_000.m_eff_navipush_001, string.Empty);
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(Constant.AllSound.se003.ToString());

                        navilight_000.m_TapCheck = null;
                    }
                }
                break;
        }


        // A result is recorded for every press that gets this far, whatever the judgement,
        // including MISS or BAD.
        TapResultInfo tapResult = new TapResultInfo();

        tapResult.m_ButtonType = (Phrase.ButtonType)index;
        // This cast relies on eJudge and eGalmetroCardJudge having the same numeric values for each
        // judgement.
        tapResult.m_eJudge = (Constant.eGalmetroCardJudge)judge;
        tapResult.m_TapCheck = tapcheck;

        m_aTapResult.Add(tapResult);

        DrawJudgeEffect((Phrase.ButtonType)index, judge);
    }

    /// <summary>
    /// Bound in TAP_COUNT_DOWN_START to each countdown digit's tween, so it plays the countdown
    /// sound once per digit.
    /// </summary>
    private void OnFinished_Count()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(Constant.AllSound.se074.ToString());
    }
}
