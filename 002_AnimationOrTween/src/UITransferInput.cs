/*
 * Shows the transfer input form with a user ID field and a code field. Setup instantiates the
 * panel, records each field's label text as its initial value and routes both fields' submit
 * events to OnSubmit. Callback_SetIn disables SEND when the panel comes in, and OnSubmit enables
 * it only once both fields differ from those initial texts. GetUserID and GetCode read the current
 * label texts back for the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITransferInput : UIBase
{
    //ボタン.
    public enum eButton
    {
        CANCEL = 0,
        SEND,
        NUM
    };
    public enum eType
    {
        OK = 0,
        YES_NO,
        NUM
    }

    //コネクトフォーム管理.
    protected GameObject        m_Panel_Transfer_Input  = null;
    /// <summary>
    /// Captured in Setup from the label before any input; OnSubmit treats text equal to it as not
    /// entered.
    /// </summary>
    protected string            m_strUserID;                       //UserIDの初期値
    protected string            m_strCode;                           //Codeの初期値

    //セットアップ.
    protected override IEnumerator Setup(object[] args = null)
    {
        // フォーム生成/初期化
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Transfer_Input", GlobalInterface.UIRootCenter.transform));
        m_Panel_Transfer_Input = prefab;
        SetTweener(prefab.GetComponentsInChildren<UITweener>());
        //TextInput1
        {
            UIInput textInput = prefab.transform.FindChild("Input/userID/Input").gameObject.GetComponent<UIInput>();
            // 初期化
            m_strUserID = textInput.label.text;
            // Assigning with EventDelegate.Set leaves OnSubmit as this field's submit handler.
            EventDelegate.Set(textInput.onSubmit, this.OnSubmit);
        }
        //TextInput2
        {
            UIInput textInput = prefab.transform.FindChild("Input/code/Input").gameObject.GetComponent<UIInput>();
            // 初期化
            m_strCode = textInput.label.text;
            EventDelegate.Set(textInput.onSubmit, this.OnSubmit);
        }
        //ボタン想定.
        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(prefab.transform.FindChild("Input/Button02/Button_Cancel").gameObject);
        buttons.Add(prefab.transform.FindChild("Input/Button02/Button_Send").gameObject);
        InitializeClick(buttons);
        
        yield break;
    }
    //選択肢のセットアップ.
    protected override void Callback_SetIn(bool bSkip)
    {
        // Base set-in handling runs first; SEND is then disabled so the form starts unable to send
        // until OnSubmit sees both fields changed.
        base.Callback_SetIn(bSkip);

        //SEND非表示
        SetEnableButton((int)eButton.SEND, false);
    }

    //ユーザID
    public string GetUserID()
    {
        // Returns the label text, which is still the initial text if nothing was entered.
        UIInput textInput = m_Panel_Transfer_Input.transform.FindChild("Input/userID/Input").gameObject.GetComponent<UIInput>();
        return textInput.label.text;
    }
    //Code
    public string GetCode()
    {
        UIInput textInput = m_Panel_Transfer_Input.transform.FindChild("Input/code/Input").gameObject.GetComponent<UIInput>();
        return textInput.label.text;
    }

    //入力submit遷移処理
    void OnSubmit()
    {
        // Both fields must differ from their initial texts: a changed user ID with an untouched
        // code leaves SEND disabled. The check runs only on a submit from either field.
        UIInput textInput1 = m_Panel_Transfer_Input.transform.FindChild("Input/userID/Input").gameObject.GetComponent<UIInput>();
        UIInput textInput2 = m_Panel_Transfer_Input.transform.FindChild("Input/code/Input").gameObject.GetComponent<UIInput>();

        //入力確認.
        if (textInput1.label.text != m_strUserID && textInput2.label.text != m_strCode)
        {
            //入力OK
            SetEnableButton((int)eButton.SEND, true);              //SEND有効
        }
        else
        {
            //入力NG
            SetEnableButton((int)eButton.SEND, false);             //SEND非表示
        }
    }

    //CANCELボタンが選択されたか.
    public bool IsClickCancelButton()
    {
        return IsClick((int)eButton.CANCEL);
    }

    //SENDボタンが選択されたか.
    public bool IsClickSendButton()
    {
        return IsClick((int)eButton.SEND);
    }

}
