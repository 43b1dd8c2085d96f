/*
 * Shows the transfer explanation panel: Setup instantiates it under the central UI root, passes
 * its tweeners to the base class, fills the explanation label from the dialog message table and
 * registers its single issue button, whose press IsClickIssueButton reports.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITransferExplain : UIBase
{
    //ボタン.
    public enum eButton
    {
        ISSUE = 0,
        NUM
    };

    //コネクトフォーム管理.
    protected GameObject        m_Button01              = null;

    //セットアップ.
    protected override IEnumerator Setup(object[] args = null)
    {
        // フォーム生成/初期化
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Transfer_Explain", GlobalInterface.UIRootCenter.transform));
        SetTweener(prefab.GetComponentsInChildren<UITweener>());
        //説明文
        GameObject window = prefab.transform.FindChild("BG_Info/window").gameObject;
        GameObject Label_Explain = window.transform.FindChild("Label_Explain").gameObject;
        Label_Explain.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1200);

        //ボタン想定.
        List<GameObject> buttons = new List<GameObject>();
        // The only entry, so it takes index 0, matching eButton.ISSUE.
        buttons.Add(window.transform.FindChild("Button_issue").gameObject);
        InitializeClick(buttons);

        yield break;

    }

    //ISSUEボタンが選択されたか.
    public bool IsClickIssueButton()
    {
        return IsClick((int)eButton.ISSUE);
    }

}
