/*
 * Shows the details of one present. Setup creates the panel and registers three buttons,
 * SetPresent fills the title and detail labels, and ReceiveButtonSetActive chooses between a
 * single close button and a receive-plus-close pair. IsClickReceiveButton and IsClickCloseButton
 * then read clicks by eButton index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレゼントリスト詳細クラス.
/// </summary>
public class PlayerUIPresentDetails : UIListBase
{
    /// <summary>
    /// ボタン種別.
    /// </summary>
    public enum eButton : int
    {
        /// <summary>
        /// 閉じる(1ボタン).
        /// </summary>
        CLOSE_01 = 0,

        /// <summary>
        /// 受け取る.
        /// </summary>
        RECEIVE,

        /// <summary>
        /// 閉じる(2ボタン).
        /// </summary>
        CLOSE_02,
    }

    /// <summary>
    /// 使用キャラクター情報.
    /// </summary>
    public class CharacterInfo
    {
        /// <summary>
        /// キャラクター情報.
        /// </summary>
        public UserDataStructures.Present.GetCharacterInfo m_CharacterInfo;

        /// <summary>
        /// 追加結果.
        /// </summary>
        public UserDataManager.eAddCharacterResult m_eAddCharacterResult;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public CharacterInfo()
        {
        }
    }

    /// <summary>
    /// プレハブ.
    /// </summary>
    protected GameObject m_Panel_Present_Details;

    /// <summary>
    /// セットアップ.
    /// </summary>
    /// <param name="args">可変引数.</param>
    /// <returns>IEnumeratorを返却.</returns>
    protected override System.Collections.IEnumerator Setup(params System.Object[] args)
    {
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Present_Details", GlobalInterface.UIRootCenter.transform, false));
        m_Panel_Present_Details = prefab;

        List<GameObject> buttons = new List<GameObject>();
        // The registration order sets eButton: CLOSE_01 comes from Button01, and RECEIVE and
        // CLOSE_02 come from Button02.
        buttons.Add(prefab.transform.FindChild("notice/Button01/Button_Close").gameObject);
        buttons.Add(prefab.transform.FindChild("notice/Button02/Button_Receive").gameObject);
        buttons.Add(prefab.transform.FindChild("notice/Button02/Button_Close").gameObject);
        InitializeClick(buttons);

        SetTweener(prefab.GetComponentsInChildren<UITweener>());
        yield break;
    }

    /// <summary>
    /// プレゼント.
    /// </summary>
    /// <param name="Present"></param>
    /// <returns></returns>
    public IEnumerator SetPresent(UserDataStructures.Present Present)
    {
        // As an iterator, none of this body runs until the returned IEnumerator is advanced, for
        // example by a coroutine; calling SetPresent alone leaves the labels unchanged.
        GameObject Label_title = m_Panel_Present_Details.transform.FindChild("notice/Panel_Details/Label_title").gameObject;
        GameObject Label_details = m_Panel_Present_Details.transform.FindChild("notice/Panel_Details/Label_details").gameObject;

        Label_title.GetComponent<UILabel>().text = Present.m_strMessage;
        Label_details.GetComponent<UILabel>().text = Present.m_strDetail;

        yield break;
    }

    /// <summary>
    /// 受け取るボタンの有効・無効処理.
    /// </summary>
    /// <param name="bEnable">true = 有効.</param>
    public void ReceiveButtonSetActive(bool bEnable)
    {
        GameObject Button01 = m_Panel_Present_Details.transform.FindChild("notice/Button01").gameObject;
        GameObject Button02 = m_Panel_Present_Details.transform.FindChild("notice/Button02").gameObject;

        // One button group is shown at a time: true shows Button02 with receive and close, and
        // false shows Button01 with close only.
        if (bEnable)
        {
            NGUITools.SetActive(Button01, false);
            NGUITools.SetActive(Button02, true);
        }
        else
        {
            NGUITools.SetActive(Button01, true);
            NGUITools.SetActive(Button02, false);
        }
    }

    /// <summary>
    /// Determines whether the receive button was clicked.
    /// </summary>
    /// <returns><c>true</c> if the receive button was clicked; otherwise, <c>false</c>.</returns>
    public bool IsClickReceiveButton()
    {
        return IsClick((int)eButton.RECEIVE);
    }

    /// <summary>
    /// 決定判定.
    /// </summary>
    /// <returns>決定ボタンをクリックしていたらtrue.</returns>
    public bool IsClickCloseButton()
    {
        // Both close indices are checked because only one of the two groups is visible at a time,
        // depending on ReceiveButtonSetActive.
        if (IsClick((int)eButton.CLOSE_01) || IsClick((int)eButton.CLOSE_02))
        {
            return true;
        }
        return false;
    }
}
