/*
 * Shows the transfer issue panel that displays the user's ID and transfer code. Setup instantiates
 * the panel, stores it and registers the OK button. SetCode reads the stored panel, so it must
 * follow Setup, and writes the user's unique ID and the transfer record's code into the two
 * labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITransferIssue : UIBase
{
    //ボタン.
    public enum eButton
    {
        OK = 0,
        NUM
    };

    //コネクトフォーム管理.
    protected GameObject        m_prefab                = null;
    protected GameObject        m_Button01              = null;

    //ユーザIDとコードの表示.
    public void SetCode()
    {
        GameObject userID =  m_prefab.transform.FindChild("Input/userID").gameObject;
        GameObject CodeUI = userID.transform.FindChild("Input/Label").gameObject;
        UserDataStructures.User user = UserDataManager.GetUser();
        CodeUI.GetComponent<UILabel>().text = user.m_lUniqueID.ToString();
        //CODE
        GameObject code =  m_prefab.transform.FindChild("Input/code").gameObject;
        GameObject CodeLabel = code.transform.FindChild("Input/Label").gameObject;
        UserDataStructures.Transfer transfer = UserDataManager.GetTransfer();
        CodeLabel.GetComponent<UILabel>().text = transfer.m_strCode;        
    }
    //セットアップ.
    protected override IEnumerator Setup(object[] args = null)
    {
        // フォーム生成/初期化
        m_prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Transfer_Issue", GlobalInterface.UIRootCenter.transform));
        SetTweener(m_prefab.GetComponentsInChildren<UITweener>());
        m_Button01 = m_prefab.transform.FindChild("Input/Button01").gameObject;
        //ボタン想定.
        List<GameObject> buttons = new List<GameObject>();
        // The only entry, so it takes index 0, matching eButton.OK.
        buttons.Add(m_Button01.transform.FindChild("Button_OK").gameObject);
        InitializeClick(buttons);

        yield break;

    }

    //OKボタンが選択されたか.
    public bool IsClickOKButton()
    {
        if (IsClick((int)eButton.OK) == true)
        {
            return true;
        }
        // OK also counts as pressed when the Escape key goes down in this frame, but only while
        // the OK button is enabled.
        if (IsEnableButton((int)eButton.OK) == true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                return true;
            }
        }
        return false;
    }

}
