/*
 * Plays the D gacha opening sequence as a state machine that Callback_Run advances. SetStart
 * creates one rarity-specific object per result under numbered positions of the course object and
 * sets the state to START. The course animation plays first, then an opening animation. A
 * white-out then hides the objects, and the shared AccessoryDetail dialog is shown once per
 * result, waiting for OK before moving to the next. The skip button jumps from the animation and
 * opening states to the results. IsEnd is true once the state is NONE again, which is also the
 * state before any SetStart.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static UserDataStructures;
using static ParameterStructures;

/// <summary>
/// ガチャ演出
/// </summary>
public class DanceHallUIDPgasyaBGbase : UIBase
{
    #region －定数，構造体，内部クラス－
    // --------------------
    // 定数

    /// <summary>
    /// ボタン
    /// </summary>
    public enum eButton
    {
        /// <summary>
        /// There is only one button, at index 0.
        /// </summary>
        SKIP = 0,   //!< スキップ
    }
    #endregion

    #region －変数－
    // --------------------
    // 変数

    /// <summary>
    /// 演出のstate
    /// </summary>
    protected enum eState
    {
        NONE = 0,               //!< なし
        START,                  //!< 開始

        /// <summary>
        /// SKIP_MIN and SKIP_MAX are never assigned as states; they only bound the skip range.
        /// States from ANIMATION_START to OPEN_END can be skipped, while START and the RESULT
        /// states cannot.
        /// </summary>
        SKIP_MIN,               //!< スキップ出来るstateの最小値
        ANIMATION_START,        //!< アニメーション開始
        ANIMATION,              //!< アニメーション
        ANIMATION_END,          //!< アニメーション終了
        OPEN_START,             //!< 開封開始
        OPEN,                   //!< 開封中
        OPEN_END,               //!< 開封終了
        SKIP_MAX,               //!< スキップ出来るstateの最大値

        RESULT_START,           //!< 結果開始
        RESULT_WHITE_OUT_START, //!< 結果演出のホワイトアウト開始
        RESULT_WHITE_OUT,       //!< 結果演出のホワイトアウト
        RESULT_WHITE_OUT_END,   //!< 結果演出のホワイトアウト終了
        RESULT_DIALOG_START,    //!< 結果ダイアログ開始
        RESULT_DIALOG,          //!< 結果ダイアログ
        RESULT_DIALOG_END,      //!< 結果ダイアログ終了
        RESULT,                 //!< 結果
        RESULT_END,             //!< 結果終了
    }

    /// <summary>
    /// Dのガチャ演出の情報
    /// </summary>
    public class ResultInfo
    {
        public long m_lPresentID;                           //!< プレゼントID
        public UserDataStructures.Accessory m_Accessory;    //!< アクセサリー

        /// <summary>
        /// m_lPresentID and m_eAddAccessoryResult are not read in this class; they travel with the
        /// result.
        /// </summary>
        public UserDataManager.eAddAccessoryResult m_eAddAccessoryResult;     //!< プレゼントボックスへの結果
    }
    
    protected GameObject m_Panel_DPgasyaBGbase;
    protected GameObject m_Course_DPgasya_10;
    protected GameObject m_Button_skip;
    protected GameObject m_whiteOut;

    /// <summary>
    /// 演出の状態
    /// </summary>
    protected eState m_eState;

    /// <summary>
    /// 演出中のインデックス
    /// </summary>
    protected int m_iDPgasyaIndex;

    /// <summary>
    /// Pairs one result with the object created for it in SetStart.
    /// </summary>
    protected class DPgasyaInfo
    {
        public ResultInfo m_Result;     //!< 結果演出の情報
        public GameObject m_DPgasya;    //!< Dのガチャ
    }

    /// <summary>
    /// Dのガチャ演出情報
    /// </summary>
    protected List<DPgasyaInfo> m_aDPgasya = new List<DPgasyaInfo>();
    #endregion

    #region －関数－
    // --------------------
    // 関数

    /// <summary>
    /// 終了しているか取得
    /// </summary>
    /// <returns>true:終了 / false:演出中</returns>
    public bool IsEnd()
    {
        return m_eState == eState.NONE ? true : false;
    }

    /// <summary>
    /// 全体の構築
    /// </summary>
    protected override IEnumerator Setup(object[] args = null)
    {
        // プレハブロード
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_DPgasyaBGbase", GlobalInterface.UIRootCenter.transform, false));

        m_Panel_DPgasyaBGbase = prefab;
        m_Course_DPgasya_10 = prefab.transform.FindChild("DPgasya/Course_DPgasya_10").gameObject;
        m_Button_skip = prefab.transform.FindChild("DPgasya/Button_skip").gameObject;
        m_whiteOut = prefab.transform.FindChild("DPgasya/whiteOut").gameObject;

        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(m_Button_skip);

        InitializeClick(buttons);
        // GetComponents reads only the tweens on the DPgasya node itself, not those on its
        // children.
        SetTweener(prefab.transform.FindChild("DPgasya").gameObject.GetComponents<UITweener>());

        yield break;
    }

    protected override void Callback_Run()
    {
        // Each case makes at most one transition per call, so pass-through states such as START or
        // ANIMATION_END each take one call.
        switch (m_eState)
        {
        case eState.START:
            {
                m_eState = eState.ANIMATION_START;
                break;
            }
        case eState.ANIMATION_START:
            {
                Utility.ReplayAutoAnimation(m_Course_DPgasya_10);
                m_eState = eState.ANIMATION;
                break;
            }
        case eState.ANIMATION:
            {
                // The state stays here until the course animation stops playing.
                if (Utility.IsPlayAnimation(m_Course_DPgasya_10))
                {
                    break;
                }

                m_eState = eState.ANIMATION_END;
                break;
            }
        case eState.ANIMATION_END:
            {
                m_eState = eState.OPEN_START;
                break;
            }
        case eState.OPEN_START:
            {
                // SetStart sets m_iDPgasyaIndex to the last entry, so the last result's rarity
                // picks the sound: se076 for rarity 4 or above, otherwise se075. Only that
                // object's animation is replayed and waited on.
                if (m_aDPgasya[m_iDPgasyaIndex].m_Result.m_Accessory.m_Accessory.rare >= 4)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se076", false, 1f);
                }
                else
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se075", false, 1f);
                }
                Utility.ReplayAutoAnimation(m_aDPgasya[m_iDPgasyaIndex].m_DPgasya);
                m_eState = eState.OPEN;
                break;
            }
        case eState.OPEN:
            {
                if (Utility.IsPlayAnimation(m_aDPgasya[m_iDPgasyaIndex].m_DPgasya))
                {
                    break;
                }

                m_eState = eState.OPEN_END;
                break;
            }
        case eState.OPEN_END:
            {
                m_eState = eState.RESULT_START;
                break;
            }
        case eState.RESULT_START:
            {
                // The index resets to the first result for the dialogs. A skip also lands here, so
                // skipping still shows every result.
                m_iDPgasyaIndex = 0;

                m_eState = eState.RESULT_WHITE_OUT_START;
                break;
            }
        case eState.RESULT_WHITE_OUT_START:
            {
                // The skip button is hidden because skipping no longer applies from here on.
                m_whiteOut.GetComponent<UITweener>().Play(true);
                NGUITools.SetActive(m_whiteOut, true);
                NGUITools.SetActive(m_Button_skip, false);

                m_eState = eState.RESULT_WHITE_OUT;
                // The next state waits while Utility.IsWaitForTime reports true, which here lasts
                // 1 second.
                Utility.WaitForTime(1.0f);
                break;
            }
        case eState.RESULT_WHITE_OUT:
            {
                if (Utility.IsWaitForTime())
                {
                    break;
                }

                // Behind the white-out, every gacha object is hidden, and then the white-out tween
                // plays back.
                for (int i = 0; i < m_aDPgasya.Count; ++i)
                {
                    NGUITools.SetActive(m_aDPgasya[i].m_DPgasya, false);
                }

                m_whiteOut.GetComponent<UITweener>().Toggle();
                m_eState = eState.RESULT_WHITE_OUT_END;
                break;
            }
        case eState.RESULT_WHITE_OUT_END:
            {
                m_eState = eState.RESULT_DIALOG_START;
                break;
            }
        case eState.RESULT_DIALOG_START:
            {
                // Shows the shared detail dialog for the current result. OK is not checked until
                // the 0.3-second wait has passed.
                DanceHallGlobalInterface.AccessoryDetail.SetIn(false);
                StartCoroutine(DanceHallGlobalInterface.AccessoryDetail.SetAccessory(m_aDPgasya[m_iDPgasyaIndex].m_Result.m_Accessory));

                m_eState = eState.RESULT_DIALOG;
                Utility.WaitForTime(0.3f);
                break;
            }
        case eState.RESULT_DIALOG:
            {
                if (Utility.IsWaitForTime())
                {
                    break;
                }

                // On OK, the dialog plays out and a 0.5-second wait starts before the next result.
                if (DanceHallGlobalInterface.AccessoryDetail.IsClickOKButton())
                {
                    DanceHallGlobalInterface.AccessoryDetail.SetOut(false);

                    m_eState = eState.RESULT_DIALOG_END;
                    Utility.WaitForTime(0.5f);
                }
                else
                {
                    break;
                }
                break;
            }
        case eState.RESULT_DIALOG_END:
            {
                if (Utility.IsWaitForTime())
                {
                    break;
                }

                // Moves to the next result. With 3 results, the dialogs show entries 0, 1 and 2,
                // and then index 3 leads to RESULT.
                m_iDPgasyaIndex++;

                if (m_iDPgasyaIndex < m_aDPgasya.Count)
                {
                    m_eState = eState.RESULT_DIALOG_START;
                }
                else
                {
                    m_eState = eState.RESULT;
                }
                break;
            }
        case eState.RESULT:
            {
                m_eState = eState.RESULT_END;
                break;
            }
        case eState.RESULT_END:
            {
                m_eState = eState.NONE;
                break;
            }
        }
    }

    /// <summary>
    /// ガチャ演出の開始設定
    /// </summary>
    /// <param name="list">設定情報</param>
    public void SetStart(List<ResultInfo> list)
    {
        // A null or empty list leaves everything unchanged, including the state and so IsEnd.
        if (list == null || list.Count <= 0)
        {
            return;
        }

        List<DPgasyaInfo> dpgasyalist = new List<DPgasyaInfo>();
        for (int i = 0; i < list.Count; ++i)
        {
            // The keys are two digits: entry i=0 uses pos_01, and rarity 3 loads
            // Prefabs/Units/DPgasya_03. The course object needs one pos_NN child for each entry.
            string poskey = string.Format("{0:00}", i + 1);
            GameObject pos = m_Course_DPgasya_10.transform.FindChild("pos_" + poskey).gameObject;
            string rarekey = string.Format("{0:00}", list[i].m_Accessory.m_Accessory.rare);
            DPgasyaInfo info = new DPgasyaInfo();
            info.m_DPgasya = Utility.CreateGameObject("Prefabs/Units/DPgasya_" + rarekey, pos.transform, false);
            info.m_Result = list[i];
            dpgasyalist.Add(info);
        }

        // The old objects are destroyed only after the new ones are built, and then the list is
        // replaced.
        for (int i = 0; i < m_aDPgasya.Count; ++i)
        {
            Destroy(m_aDPgasya[i].m_DPgasya);
        }

        NGUITools.SetActive(m_whiteOut, false);
        NGUITools.SetActive(m_Button_skip, true);
        m_aDPgasya = dpgasyalist;

        // Starts the index at the last entry, which OPEN_START uses.
        m_iDPgasyaIndex = m_aDPgasya.Count - 1;

        m_eState = eState.START;
    }

    /// <summary>
    /// ボタンが押されたときの処理
    /// </summary>
    /// <param name="index">押されたボタン</param>
    /// <returns>クリック処理が正常に動いているか</returns>
    protected override bool Callback_OnClick(int index)
    {
        bool bRet = true;
        switch ((eButton)index)
        {
        case eButton.SKIP:      //!< スキップ
            {
                // A skip click acts only within the skip range; outside it nothing happens and no
                // sound plays. The method returns false for this button either way.
                if (m_eState >= eState.SKIP_MIN && m_eState <= eState.SKIP_MAX)
                {
                    m_eState = eState.RESULT_START;
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se050", false, 1f);
                }
                bRet = false;
                break;
            }
        }

        return bRet;
    }
    #endregion
}
