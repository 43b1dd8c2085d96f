/*
 * Shows a transfer confirmation dialog. Setup instantiates the panel under the central UI root,
 * hands its tweeners to the base class and registers the transfer, new game and continuation
 * buttons in eButton order. SetType then picks which message and which of the transfer or
 * continuation buttons is visible, and the IsClick methods report presses by that same index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITransferConfirm : UIBase
{
    //ボタン.
    public enum eButton
    {
        /// <summary>
        /// Values are positions in the list passed to InitializeClick in Setup, so reordering
        /// either one shifts which button each IsClick method reads.
        /// </summary>
        TRANSFER = 0,
        NEWGAME,
        CONTINUATION,
        NUM
    };

    public enum eType
    {
        NORMAL,
        CONTINUE
    }

    //コネクトフォーム管理.
    protected GameObject m_Panel_Transfer_Confirm = null;

    //セットアップ.
    protected override IEnumerator Setup(object[] args = null)
    {
        // フォーム生成/初期化
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Transfer_Confirm", GlobalInterface.UIRootCenter.transform));
        SetTweener(prefab.GetComponentsInChildren<UITweener>());
        m_Panel_Transfer_Confirm = prefab;

        //ボタン想定.
        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(prefab.transform.FindChild("confirm/Button02/Button_Transfer").gameObject);
        buttons.Add(prefab.transform.FindChild("confirm/Button02/Button_Newgame").gameObject);
        buttons.Add(prefab.transform.FindChild("confirm/Button02/Button_Continuation").gameObject);
        InitializeClick(buttons);

        yield break;
    }

    /// <summary>
    /// Needs Setup to have stored the panel first. NORMAL shows the first message and the transfer
    /// button, and CONTINUE shows the second message and the continuation button; the new game
    /// button is left as it is in both cases.
    /// </summary>
    public void SetType(eType type)
    {
        GameObject msg01 =  m_Panel_Transfer_Confirm.transform.FindChild("confirm/BG/Label_02/Label_contents1").gameObject;
        GameObject msg02 =  m_Panel_Transfer_Confirm.transform.FindChild("confirm/BG/Label_02/Label_contents2").gameObject;
        GameObject button01 =  m_Panel_Transfer_Confirm.transform.FindChild("confirm/Button02/Button_Transfer").gameObject;
        GameObject button02 =  m_Panel_Transfer_Confirm.transform.FindChild("confirm/Button02/Button_Continuation").gameObject;
        switch (type)
        {
            case eType.NORMAL:
                NGUITools.SetActive(msg01, true);
                NGUITools.SetActive(msg02, false);
                NGUITools.SetActive(button01, true);
                NGUITools.SetActive(button02, false);
                break;
            case eType.CONTINUE:
                NGUITools.SetActive(msg01, false);
                NGUITools.SetActive(msg02, true);
                NGUITools.SetActive(button01, false);
                NGUITools.SetActive(button02, true);
                break;
        }
    }

    //トランスファーボタンが選択されたか.
    public bool IsClickTransferButton()
    {
        return IsClick((int)eButton.TRANSFER);
    }

    //NEWGAMEボタンが選択されたか.
    public bool IsClickNewGameButton()
    {
        return IsClick((int)eButton.NEWGAME);
    }
    //CONTINUATIONボタンが選択されたか.
    public bool IsClickContinuationButton()
    {
        return IsClick((int)eButton.CONTINUATION);
    }
}
