/*
 * Shows the detail dialog for one accessory. SetAccessory fills in the name, effect text and icon,
 * then rebuilds a paged list of the characters that have the accessory equipped, with up to six
 * icons per page. The pages are children of m_Grid named by their index. Callback_Run reads the
 * index of the page that UICenterOnChild has centered, stores it in m_iEquipCharacterSelectIndex
 * and shows or hides the previous and next arrows. The arrow clicks in Callback_OnClick ask
 * UICenterOnChild to center a neighbouring page, and Callback_Run then picks up the change.
 * IsClickOKButton reports closing by OK, by the background or by Escape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static UserDataStructures;

/// <summary>
/// DanceHallのアクセサリー詳細
/// </summary>
public class DanceHallUIAccessoryDetail : UIBase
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
        /// Each value is an index into the buttons list built in Setup, so this order must match
        /// that list.
        /// </summary>
        BG_FADE = 0,    //!< 背景フェード
        OK,             //!< OKボタン
        PREVIOUS,       //!< 前のページ
        NEXT,           //!< 次のページ

        NUM,
    }

    /// <summary>
    /// フォーム内キャラクターの数
    /// </summary>
    protected const int EQUIP_CHARACTER_FORM_CHARACTER_NUM = 6;
    #endregion

    #region －変数－
    // --------------------
    // 変数

    /// <summary>
    /// 装備キャラクター情報
    /// </summary>
    public class EquipCharacterInfo
    {
        public GameObject m_EquipCharacter_form_01;                 //!< フォーム
        /// <summary>
        /// Holds the icons created inside this page; SetAccessory destroys them along with the
        /// page.
        /// </summary>
        public List<GameObject> m_aUnit_element_CL = new List<GameObject>();   //!< 装備キャラクターアイコン
    }

    protected GameObject m_Accessory;               //!< アクセサリー
    protected GameObject m_Panel_EquipCharacter;    //!< 装備しているキャラクター一覧
    protected GameObject m_Grid;                    //!< グリッド
    protected GameObject m_Unit_Accessory;          //!< アクセサリーアイコン
    protected GameObject m_Rare_Accessory;          //!< レア度アイコン
    protected GameObject m_Button_previous;         //!< 矢印←
    protected GameObject m_Button_next;             //!< 矢印→

    /// <summary>
    /// 装備キャラクター一覧
    /// </summary>
    protected List<EquipCharacterInfo> m_aEquipCharacter = new List<EquipCharacterInfo>();

    /// <summary>
    /// 現在選択している装備キャラクターインデックス
    /// </summary>
    protected int m_iEquipCharacterSelectIndex;
    #endregion

    #region －関数－
    // --------------------
    // 関数

    /// <summary>
    /// 構築
    /// </summary>
    protected override IEnumerator Setup(object[] args = null)
    {
        // プレハブロード
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Accessory_Detail", GlobalInterface.UIRootCenter.transform, false));
        m_Accessory = prefab.transform.FindChild("Accessory").gameObject;

        // パーツ
        m_Panel_EquipCharacter = m_Accessory.transform.FindChild("02_Character/Panel_EquipCharacter").gameObject;
        m_Grid = m_Panel_EquipCharacter.transform.FindChild("Grid").gameObject;
        m_Button_previous = m_Accessory.transform.FindChild("02_Character/Button_previous").gameObject;
        m_Button_next = m_Accessory.transform.FindChild("02_Character/Button_next").gameObject;

        // ボタン
        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
        buttons.Add(m_Accessory.transform.FindChild("Button_OK").gameObject);
        buttons.Add(m_Button_previous);
        buttons.Add(m_Button_next);
        // The list order gives BG_fade 0, OK 1, previous 2 and next 3, matching eButton.
        InitializeClick(buttons);

        SetTweener(prefab.GetComponentsInChildren<UITweener>());

        yield break;
    }

    /// <summary>
    /// Runs when pages exist and the centered page's name parses as an index that differs from the
    /// stored one. It shows the previous arrow only above page 0 and the next arrow only below the
    /// last page, then stores the index. For example, with 3 pages centered on page 2, previous is
    /// shown and next is hidden.
    /// </summary>
    protected override void Callback_Run()
    {
        if (m_aEquipCharacter.Count > 0)
        {
            GameObject centered = m_Grid.GetComponent<UICenterOnChild>().centeredObject;
            if (centered != null)
            {
                string name = centered.name;
                int index = 0;
                // SetAccessory names each page with i.ToString(), so pages parse to their index;
                // any other centered object is ignored.
                if (int.TryParse(name, out index))
                {
                    if (m_iEquipCharacterSelectIndex != index)
                    {
                        if (index <= 0)
                        {
                            NGUITools.SetActive(m_Button_previous, false);
                        }
                        else
                        {
                            NGUITools.SetActive(m_Button_previous, true);
                        }

                        if(m_aEquipCharacter.Count - 1 <= index)
                        {
                            NGUITools.SetActive(m_Button_next, false);
                        }
                        else
                        {
                            NGUITools.SetActive(m_Button_next, true);
                        }

                        m_iEquipCharacterSelectIndex = index;
                    }
                }
            }
        }
    }

    /// <summary>
    /// アクセサリーの設定
    /// </summary>
    /// <param name="accessory">アクセサリー</param>
    public IEnumerator SetAccessory(Accessory accessory)
    {
        GameObject Accessory_Name = m_Accessory.transform.FindChild("01_Accessory/Accessory_Name").gameObject;
        Accessory_Name.GetComponent<UILabel>().text = accessory.m_Accessory.name_msg.GetMessage();
        GameObject Label_Effect = m_Accessory.transform.FindChild("01_Accessory/Effect/Label_effect").gameObject;
        Label_Effect.GetComponent<UILabel>().text = accessory.m_Accessory.detail_msg.GetMessage();

        GameObject pos_Accessory = m_Accessory.transform.FindChild("01_Accessory/pos_Accessory").gameObject;
        Destroy(m_Unit_Accessory);
        m_Unit_Accessory = UIManager.CreateUnitAccessory(accessory.m_Accessory, pos_Accessory.transform, accessory.m_Accessory.rare);

        // The old pages and icons are torn down before new content is built. Destroy takes effect
        // only at the end of the frame, so the pages are also deactivated right away.
        for (int i = 0; i < m_aEquipCharacter.Count; ++i)
        {
            for (int j = 0; j < m_aEquipCharacter[i].m_aUnit_element_CL.Count; ++j)
            {
                Destroy(m_aEquipCharacter[i].m_aUnit_element_CL[j]);
            }
            NGUITools.SetActive(m_aEquipCharacter[i].m_EquipCharacter_form_01, false);
            Destroy(m_aEquipCharacter[i].m_EquipCharacter_form_01);
        }
        m_aEquipCharacter.Clear();
        m_Grid.GetComponent<UIGrid>().Reposition();
        m_Panel_EquipCharacter.GetComponent<UIScrollView>().ResetPosition();

        List<UserDataStructures.Character> characterList = UserDataManager.GetCharacterList(false);
        List<UserDataStructures.Character> equipCharacterList = new List<UserDataStructures.Character>();
        for (int i = 0; i < characterList.Count; ++i)
        {
            // Only characters that have this accessory equipped are kept.
            if (characterList[i].m_Character.IsEquipAccessory(accessory.m_Accessory))
            {
                equipCharacterList.Add(characterList[i]);
            }
        }

        if (equipCharacterList.Count > 0)
        {
            List < EquipCharacterInfo> equipcharacter = new List<EquipCharacterInfo>();
            // This is the page count, rounded up. For example, 7 characters gives (7+5)/6 = 2
            // pages and 6 characters gives 1 page.
            int form = Mathf.Max((equipCharacterList.Count + EQUIP_CHARACTER_FORM_CHARACTER_NUM - 1) / EQUIP_CHARACTER_FORM_CHARACTER_NUM, 1);
            for (int i = 0; i < form; ++i)
            {
                EquipCharacterInfo info = new EquipCharacterInfo();
                info.m_EquipCharacter_form_01 = Utility.CreateGameObject("Prefabs/Units/EquipCharacter_form_01", m_Grid.transform, false);
                info.m_EquipCharacter_form_01.name = i.ToString();

                // Each slot takes the front character and removes it, and the loop stops when none
                // remain. So with 7 characters the second page holds one icon.
                for (int j = 0; j < EQUIP_CHARACTER_FORM_CHARACTER_NUM; ++j)
                {
                    string poskey = "pos_chara0" + (j + 1).ToString();
                    GameObject pos_chara = info.m_EquipCharacter_form_01.transform.FindChild(poskey).gameObject;
                    info.m_aUnit_element_CL.Add(UIManager.CreateUnitElementCL(equipCharacterList[0].m_Character, pos_chara.transform, false));
                    equipCharacterList.RemoveAt(0);

                    if(equipCharacterList.Count <= 0)
                    {
                        break;
                    }
                }

                equipcharacter.Add(info);
            }

            m_Grid.GetComponent<UIGrid>().Reposition();
            m_Panel_EquipCharacter.GetComponent<UIScrollView>().ResetPosition();
            // With no equipped characters this branch is skipped, and m_aEquipCharacter stays
            // empty after the Clear above.
            m_aEquipCharacter = equipcharacter;
        }

        // The arrows start at page 0, so next is shown only when there is more than one page.
        if (m_aEquipCharacter.Count > 1)
        {
            NGUITools.SetActive(m_Button_next, true);
            NGUITools.SetActive(m_Button_previous, false);
        }
        else
        {
            NGUITools.SetActive(m_Button_next, false);
            NGUITools.SetActive(m_Button_previous, false);
        }

        // The stored page is reset to 0 to match the scroll view reset. Callback_Run updates it
        // when another page is centered.
        m_iEquipCharacterSelectIndex = 0;
        yield break;
    }

    /// <summary>
    /// ボタンが押されたときの処理
    /// </summary>
    /// <param name="index">押されたボタン</param>
    /// <returns>クリック処理が正常に動いているか</returns>
    protected override bool Callback_OnClick(int index)
    {
        // OK and BG_FADE have no case here; callers read them through IsClickOKButton. Every
        // button returns true.
        switch ((eButton)index)
        {
        case eButton.NEXT:
            {
                if (m_aEquipCharacter.Count > 0)
                {
                    int index2 = m_iEquipCharacterSelectIndex;
                    // Next stops at the last page. On the last page, CenterOn is called with the
                    // same page again.
                    if (m_aEquipCharacter.Count - 1 > index2)
                    {
                        index2++;
                    }
                    m_Grid.GetComponent<UICenterOnChild>().CenterOn(m_aEquipCharacter[index2].m_EquipCharacter_form_01.transform);
                }
            }
            break;

        case eButton.PREVIOUS:
            {
                if (m_aEquipCharacter.Count > 0)
                {
                    int index2 = m_iEquipCharacterSelectIndex;
                    // Previous stops at page 0 in the same way.
                    if (index2 > 0)
                    {
                        index2--;
                    }
                    m_Grid.GetComponent<UICenterOnChild>().CenterOn(m_aEquipCharacter[index2].m_EquipCharacter_form_01.transform);
                }
            }
            break;
        }

        return true;
    }

    /// <summary>
    /// 決定ボタンが押されたか
    /// </summary>
    /// <returns>押されたか</returns>
    public bool IsClickOKButton()
    {
        if (IsClick((int)eButton.OK) || IsClick((int)eButton.BG_FADE))
        {
            return true;
        }
        // Escape counts only while the OK button is enabled.
        if (IsEnableButton((int)eButton.OK) && Input.GetKeyDown(KeyCode.Escape))
        {
            return true;
        }
        return false;
    }
    #endregion
}
