/*
 * Drives the player menu panel. Setup creates four buttons and collects their tweeners,
 * Callback_Run refreshes three count badges from UserDataManager, and the SetIn and SetOut
 * callbacks animate the buttons. The IsClick methods check buttons by eButton index, which follows
 * the registration order 01 to 04, so changing either order shifts which button each method
 * reports.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレイヤーメニュー.
/// </summary>
public class PlayerUIPlayer : UIBase
{
    /// <summary>
    /// ボタン種別.
    /// </summary>
    public enum eButton : int
    {
        /// <summary>
        /// プレイヤー情報.
        /// </summary>
        PLAYER_INFORMATION = 0,

        /// <summary>
        /// ミッション.
        /// </summary>
        MISSIONS,

        /// <summary>
        /// フレンド.
        /// </summary>
        FRIENDS,

        /// <summary>
        /// プレゼント.
        /// </summary>
        PRESENTS,

        /// <summary>
        /// ボタン種別最大値.
        /// </summary>
        MAX,
    }

    /// <summary>
    /// プレハブ.
    /// </summary>
    protected GameObject m_Panel_Player;


    /// <summary>
    /// These are the last counts written to the badges; Callback_Run compares against them, so
    /// labels and popups are touched only when a count changes. Because they start at 0, a count
    /// that is 0 on the first run leaves its popup in the state the prefab gives it.
    /// </summary>
    protected int m_iPendingMissionNum = 0;
    protected int m_iFriendRequestCount = 0;
    protected int m_iPresentCount = 0;
    /// <summary>
    /// Tweeners found under the Buttons object; they are played forward on SetIn and toggled on
    /// SetOut.
    /// </summary>
    protected UITweener[] m_Buttons;

    /// <summary>
    /// セットアップ.
    /// </summary>
    /// <param name="args">可変引数.</param>
    /// <returns>IEnumeratorを返却.</returns>
    protected override System.Collections.IEnumerator Setup(params System.Object[] args)
    {
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Player", GlobalInterface.UIRootCenter.transform, false));
        m_Panel_Player = prefab;

        GameObject Buttons = prefab.transform.FindChild("Buttons").gameObject;
        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(Buttons.transform.FindChild("01/Button").gameObject);
        buttons.Add(Buttons.transform.FindChild("02/Button").gameObject);
        buttons.Add(Buttons.transform.FindChild("03/Button").gameObject);
        buttons.Add(Buttons.transform.FindChild("04/Button").gameObject);
        InitializeClick(buttons);

        m_Buttons = Buttons.GetComponentsInChildren<UITweener>();

        yield break;
    }

    /// <summary>
    /// 実行.
    /// </summary>
    protected override void Callback_Run()
    {
        UserDataStructures.User user = UserDataManager.GetUser();

        // Badge on button 02: it shows the number when the count is above 0 and hides the popup at
        // 0. Example: cached 0 and current 3 sets the label to 3, activates the popup and caches
        // 3.
        int pendingMissionNum = UserDataManager.GetPendingMissionNum();
        if (m_iPendingMissionNum != pendingMissionNum)
        {
            GameObject Popup = m_Panel_Player.transform.FindChild("Buttons/02/popup").gameObject;
            if (pendingMissionNum > 0)
            {
                GameObject Label_value = Popup.transform.FindChild("Label_value").gameObject;
                Label_value.GetComponent<UILabel>().text = pendingMissionNum.ToString();
                NGUITools.SetActive(Popup, true);
            }
            else
            {
                NGUITools.SetActive(Popup, false);
            }
            m_iPendingMissionNum = pendingMissionNum;
        }

        // Follows the same pattern for button 03, using the friend request count on the user
        // record.
        if (user.m_iFriendRequestCount != m_iFriendRequestCount)
        {
            GameObject Popup = m_Panel_Player.transform.FindChild("Buttons/03/popup").gameObject;
            if (user.m_iFriendRequestCount > 0)
            {
                GameObject Label_value = Popup.transform.FindChild("Label_value").gameObject;
                Label_value.GetComponent<UILabel>().text = user.m_iFriendRequestCount.ToString();
                NGUITools.SetActive(Popup, true);
            }
            else
            {
                NGUITools.SetActive(Popup, false);
            }
            m_iFriendRequestCount = user.m_iFriendRequestCount;
        }

        List<UserDataStructures.Present> presentList = UserDataManager.GetPresentList(false);
        // The present count is capped at Constant.PRESENT_MAX before the comparison, so the badge
        // never shows more than that value, and growth beyond it triggers no update.
        int presentCount = System.Math.Min(presentList.Count, Constant.PRESENT_MAX);
        if (presentCount != m_iPresentCount)
        {
            GameObject Popup = m_Panel_Player.transform.FindChild("Buttons/04/popup").gameObject;
            if (presentCount > 0)
            {
                GameObject Label_value = Popup.transform.FindChild("Label_value").gameObject;
                Label_value.GetComponent<UILabel>().text = presentCount.ToString();
                NGUITools.SetActive(Popup, true);
            }
            else
            {
                NGUITools.SetActive(Popup, false);
            }
            m_iPresentCount = presentCount;
        }
    }

    /// <summary>
    /// @IN時のコールバック.
    /// </summary>
    /// <param name="bSkip">スキップ.</param>
    protected override void Callback_SetIn(bool bSkip = false)
    {
        // Play(true) runs each tweener forward for the entry animation.
        for (int i = 0; i < m_Buttons.Length; i++)
        {
            m_Buttons[i].Play(true);
        }
    }

    /// <summary>
    /// @OUT時のコールバック.
    /// </summary>
    /// <param name="bSkip">スキップ.</param>
    protected override void Callback_SetOut(bool bSkip = false)
    {
        // Toggle flips each tweener's direction, so after SetIn has played them forward this runs
        // them back for the exit.
        for (int i = 0; i < m_Buttons.Length; i++)
        {
            m_Buttons[i].Toggle();
        }
    }

    /// <summary>
    /// プレイヤー情報ボタンのクリック判定.
    /// </summary>
    /// <returns>クリックしていたらtrue.</returns>
    public bool IsClickPlayerInformationButton()
    {
        // Index 0 is the first registered button, Buttons/01.
        return IsClick((int)eButton.PLAYER_INFORMATION);
    }

    /// <summary>
    /// ミッションボタンのクリック判定.
    /// </summary>
    /// <returns>クリックしていたらtrue.</returns>
    public bool IsClickMissionsButton()
    {
        return IsClick((int)eButton.MISSIONS);
    }

    /// <summary>
    /// フレンドボタンのクリック判定.
    /// </summary>
    /// <returns>クリックしていたらtrue.</returns>
    public bool IsClickFriendsButton()
    {
        return IsClick((int)eButton.FRIENDS);
    }

    /// <summary>
    /// プレゼントボタンのクリック判定.
    /// </summary>
    /// <returns>クリックしていたらtrue.</returns>
    public bool IsClickPresentsButton()
    {
        return IsClick((int)eButton.PRESENTS);
    }
}
