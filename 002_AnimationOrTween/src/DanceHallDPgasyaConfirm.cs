/*
 * Shows the confirmation dialog for the D gacha. Setup loads the panel and registers four click
 * targets. Callback_SetIn fills the dance-point labels and enables the open-one and open-several
 * buttons by comparing the user's points with the cost in the dance hall data. Callback_SetOut
 * plays the tweens back and hides the panel once they finish. A caller polls IsClickCloseButton,
 * IsClickOnceButton and IsClickSeveralButton to learn which choice was made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static ParameterStructures;
using static UserDataStructures;

/// <summary>
/// Dのガチャ確認
/// </summary>
public class DanceHallDPgasyaConfirm : UIBase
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
        /// Each value is an index into the list passed to InitializeClick in Setup, so this order
        /// must match the order in which the buttons are added there.
        /// </summary>
        BG_FADE = 0,    //!< 背景フェード
        CLOSE,          //!< 閉じるボタン
        ONCE,           //!< 1つ開けるボタン
        SEVERAL,        //!< 複数開けるボタン

        /// <summary>
        /// NUM is the count of the buttons above, so it has to stay last.
        /// </summary>
        NUM,
    }
    #endregion

    #region －変数－
    // --------------------
    // 変数
    protected GameObject m_Panel_DPgasya_Confirm;   //!< Dのガチャ確認
    #endregion

    #region －関数－
    // --------------------
    // 関数

    /// <summary>
    /// 全体の構築
    /// </summary>
    protected override IEnumerator Setup(object[] args = null)
    {
        // プレハブロード
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_DPgasya_Confirm", GlobalInterface.UIRootCenter.transform, false));
        m_Panel_DPgasya_Confirm = prefab;

        // ボタン
        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
        buttons.Add(prefab.transform.FindChild("DPgasya/Buttons/Button_Close").gameObject);
        buttons.Add(prefab.transform.FindChild("DPgasya/Buttons/Button_Once").gameObject);
        buttons.Add(prefab.transform.FindChild("DPgasya/Buttons/Button_Several").gameObject);

        // The list order sets the click indices: BG_fade is 0, Close is 1, Once is 2 and Several
        // is 3, matching eButton.
        InitializeClick(buttons);

        SetTweener(prefab.GetComponentsInChildren<UITweener>());

        yield break;
    }

    /// <summary>
    /// インの設定
    /// </summary>
    /// <param name="bSkip">スキップ？</param>
    protected override void Callback_SetIn(bool bSkip)
    {
        User user = UserDataManager.GetUser();
        UserDataStructures.DanceHall danceHall = UserDataManager.GetDanceHall();

        GameObject Label = m_Panel_DPgasya_Confirm.transform.FindChild("DPgasya/BG/Label").gameObject;
        Label.GetComponent<UILabel>().text = UIManager.GetDialogMessage(eDialogCommonMessage.D_GASHAPON_COMMIT_MESSAGE_01, user.m_iDancePoint);

        UserDataStructures.DanceHall.DPgasyaInfo Dpgasya = danceHall.m_DPgasya;
        if (Dpgasya != null)
        {
            GameObject Label2 = m_Panel_DPgasya_Confirm.transform.FindChild("DPgasya/Buttons/Button_Once/Label2").gameObject;
            Label2.GetComponent<UILabel>().text = UIManager.GetDialogMessage(eDialogCommonMessage.D_GASHAPON_COMMIT_MESSAGE_02, Dpgasya.m_iConsumeDancePoint);

            // When the points cannot pay for one open, the top label is replaced with message 03
            // and the open-one button is disabled. Otherwise the button is enabled and given its
            // sound.
            if (user.m_iDancePoint < Dpgasya.m_iConsumeDancePoint)
            {
                GameObject DPGasyaLabel = m_Panel_DPgasya_Confirm.transform.FindChild("DPgasya/BG/Label").gameObject;
                DPGasyaLabel.GetComponent<UILabel>().text = UIManager.GetDialogMessage(eDialogCommonMessage.D_GASHAPON_COMMIT_MESSAGE_03, user.m_iDancePoint);

                SetEnableButton((int)eButton.ONCE, false);
            }
            else
            {
                SetEnableButton((int)eButton.ONCE, true);
                SetButtonSE((int)eButton.ONCE, "se047");
            }

            GameObject label01 = m_Panel_DPgasya_Confirm.transform.FindChild("DPgasya/Buttons/Button_Several/Label").gameObject;
            GameObject label02= m_Panel_DPgasya_Confirm.transform.FindChild("DPgasya/Buttons/Button_Several/Label2").gameObject;
            // This is the number of opens for the several button: points divided by cost, capped
            // at Constant.DP_GASYA_SEVERAL_MAX. For example, 350 points at a cost of 100 gives 3
            // if the cap is at least 3. A cost of zero or below gives 0, which avoids a division
            // by zero.
            int num = Dpgasya.m_iConsumeDancePoint > 0
                ? Mathf.Min(user.m_iDancePoint / Dpgasya.m_iConsumeDancePoint, Constant.DP_GASYA_SEVERAL_MAX)
                : 0;

            // Both labels use at least 1 open, so with num 0 they show one open and its cost while
            // the button is disabled below.
            label01.GetComponent<UILabel>().text = UIManager.GetDialogMessage(eDialogCommonMessage.D_GASHAPON_COMMIT_MESSAGE_04, Mathf.Max(num, 1));
            label02.GetComponent<UILabel>().text = UIManager.GetDialogMessage(eDialogCommonMessage.D_GASHAPON_COMMIT_MESSAGE_05, Mathf.Max(num, 1) * Dpgasya.m_iConsumeDancePoint);

            // The several button is enabled only when at least one open can be paid for.
            SetEnableButton((int)eButton.SEVERAL, num > 0 ? true : false);
            SetButtonSE((int)eButton.SEVERAL, "se047");
        }

        // Each tween plays forward, and OnFinished_Tweener is removed so that finishing the
        // in-animation does not hide the panel. Callback_SetOut adds it back.
        for (int i = 0; i < m_aTweener.Length; ++i)
        {
            m_aTweener[i].Play(true);
            EventDelegate.Remove(m_aTweener[i].onFinished, OnFinished_Tweener);
        }
    }

    /// <summary>
    /// アウトの設定
    /// </summary>
    /// <param name="bSkip">スキップ？</param>
    protected override void Callback_SetOut(bool bSkip)
    {
        for (int i = 0; i < m_aTweener.Length; ++i)
        {
            m_aTweener[i].Toggle();
            // Set replaces the earlier onFinished delegates, so the panel is hidden when each
            // reversed tween finishes.
            EventDelegate.Set(m_aTweener[i].onFinished, OnFinished_Tweener);
        }
    }
    
    /// <summary>
    /// トゥイーン終了時に呼ばれます
    /// </summary>
    private void OnFinished_Tweener()
    {
        SetVisible(false);
    }

    /// <summary>
    /// 閉じるボタンが押されたか
    /// </summary>
    /// <returns>押されたか</returns>
    public bool IsClickCloseButton()
    {
        // Tapping the faded background also counts as closing.
        if (IsClick((int)eButton.CLOSE) || IsClick((int)eButton.BG_FADE))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// １個開けるボタンが押されたか
    /// </summary>
    /// <returns>押されたか</returns>
    public bool IsClickOnceButton()
    {
        return IsClick((int)eButton.ONCE);
    }

    /// <summary>
    /// 複数開けるボタンが押されたか
    /// </summary>
    /// <returns>押されたか</returns>
    public bool IsClickSeveralButton()
    {
        return IsClick((int)eButton.SEVERAL);
    }
    
    #endregion
}
