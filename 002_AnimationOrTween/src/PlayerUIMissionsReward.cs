/*
 * Shows the mission reward dialog. Setup creates the panel and registers two click targets,
 * SetMessage fills four labels, and IsClickOKButton reports when the dialog should close.
 * SetMessage reads m_prefab, so it must run after Setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ミッション報酬取得ダイアログクラス.
/// </summary>
public class PlayerUIMissionsReward : UIBase
{
    /// <summary>
    /// ボタン種別.
    /// </summary>
    public enum eButton : int
    {
        /// <summary>
        /// 背景(フェード).
        /// </summary>
        BG_FADE = 0,

        /// <summary>
        /// OK.
        /// </summary>
        OK,

        /// <summary>
        /// 登録数.
        /// </summary>
        NUM,
    }

    /// <summary>
    /// プレハブ.
    /// </summary>
    protected GameObject m_prefab;

    // Methods.
    /// <summary>
    /// セットアップ.
    /// </summary>
    /// <param name="args">可変引数.</param>
    /// <returns>IEnumeratorを返す.</returns>
    protected override IEnumerator Setup(params System.Object[] args)
    {
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Missions_Reward", GlobalInterface.UIRootCenter.transform, false));
        m_prefab = prefab;
        SetTweener(prefab.GetComponentsInChildren<UITweener>());

        List<GameObject> buttons = new List<GameObject>();
        // The registration order must match eButton: BG_fade is index 0 and Button_OK is index 1.
        buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
        buttons.Add(prefab.transform.FindChild("reward/Button_OK").gameObject);
        InitializeClick(buttons);

        yield break;
    }

    /// <summary>
    /// ダイアログに表示するメッセージを設定.
    /// </summary>
    /// <param name="mission">Mission information.</param>
    public void SetMessage(ParameterStructures.Mission mission)
    {
        // One Message object is re-initialized for two entries of the MISSION_MESSAGE table, and
        // each text is copied to its label before the next Initialize.
        ParameterStructures.Message message = new ParameterStructures.Message();
        GameObject missionMessage = m_prefab.transform.FindChild("reward/BG/Label/Label_subtitle").gameObject;
        message.Initialize(ParameterManager.eTable.MISSION_MESSAGE, 1);
        missionMessage.GetComponent<UILabel>().text = message.GetMessage();


        GameObject dialogMessage = m_prefab.transform.FindChild("reward/BG/Label/Label_contents").gameObject;
        message.Initialize(ParameterManager.eTable.MISSION_MESSAGE, 2);
        dialogMessage.GetComponent<UILabel>().text = message.GetMessage();

        // The title and reward text come from the mission passed in, not from the message table.
        GameObject missionname = m_prefab.transform.FindChild("reward/BG/Label/Label_mission").gameObject;
        missionname.GetComponent<UILabel>().text = mission.MissionTitleMsg.GetMessage();

        GameObject reward = m_prefab.transform.FindChild("reward/BG/Label/Label_pay").gameObject;
        reward.GetComponent<UILabel>().text = mission.MissionRewardMsg.GetMessage();
    }

    /// <summary>
    /// OK ボタンがクリックされたか判定.
    /// </summary>
    /// <returns>OK ボタンがクリックされたら true.</returns>
    public bool IsClickOKButton()
    {
        // Tapping the faded background counts the same as pressing OK.
        if (IsClick((int)eButton.OK) || IsClick((int)eButton.BG_FADE))
        {
            return true;
        }

        // The Escape key also closes the dialog, but only while the OK button is enabled, so
        // Escape cannot dismiss it while OK is disabled.
        if (IsEnableButton((int)eButton.OK) == true)
        {
            if (Input.GetKeyDown(KeyCode.Escape) == true)
            {
                return true;
            }
        }

        return false;
    }
}
