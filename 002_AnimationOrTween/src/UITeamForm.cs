/*
 * Builds and drives one team panel. SetupImmediately instantiates a prefab chosen by the form type
 * and finds the leader and support anchor objects. It tints the panel by team ID, fills it from
 * the team's data through Renewal, and for the edit type registers a background button and a unit
 * button per slot. Set and Remove then swap single slots, keeping each slot's UnitInfo and its
 * click registration in step, and GetSelected turns the current click into a SelectedInfo. These
 * slot methods and Renewal need SetupImmediately to have run first, since they read the stored
 * team, form and anchors.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITeamForm : UIFormBase
{
    //ボタン.
    public enum eButton
    {
        /// <summary>
        /// BG and element entries alternate per slot, in the same order SetupImmediately builds its
        /// button list, so the element button of slot k (leader 0, supports 1 to 5) sits at k * 2 +
        /// 1; for support 3 that is 7, SUPPORT_3_ELEMENT.
        /// </summary>
        LEADER_BG   = 0,
        LEADER_ELEMENT,
        SUPPORT_1_BG,
        SUPPORT_1_ELEMENT,
        SUPPORT_2_BG,
        SUPPORT_2_ELEMENT,
        SUPPORT_3_BG,
        SUPPORT_3_ELEMENT,
        SUPPORT_4_BG,
        SUPPORT_4_ELEMENT,
        SUPPORT_5_BG,
        SUPPORT_5_ELEMENT,
        NUM,
    };
    //選択番号
    public enum eIndex
    {
        /// <summary>
        /// Support k maps to m_aUnit_support[k - 1], so SUPPORT_1 is array entry 0 and SUPPORT_5 is
        /// entry 4.
        /// </summary>
        LEADER      = 0,                        //リーダー
        SUPPORT_MIN = 1,
        SUPPORT_1   = SUPPORT_MIN,              //サポートキャラクター(パネルのオブジェクトを一律で扱うため、eButtonと違った並びにしている)
        SUPPORT_2,
        SUPPORT_3,
        SUPPORT_4,
        SUPPORT_5,
        SUPPORT_MAX = SUPPORT_5,
    };
    public enum eType
    {
        /// <summary>
        /// Indexes the prefab and button-flag arrays in SetupImmediately: TYPE_01 loads the first
        /// prefab and gets click buttons, while TYPE_02 loads the second prefab and gets none.
        /// </summary>
        TYPE_01     = 0,                        //パーティ編集.
        TYPE_02,                                //パーティ選択.
        NUM,

    };

    //チームフォーム管理.
    protected GameObject        m_Team_form     = null;     //生成したフォーム.
    /// <summary>
    /// Set by SetupImmediately; Renewal does nothing while it is null.
    /// </summary>
    protected UserDataStructures.Team             m_Team;

    //選択情報
    public class SelectedInfo
    {
        public UITeamForm               m_This;
        public UserDataStructures.Team            m_Team;
        public UserDataStructures.Character       m_Character;
        public UITeamForm.eIndex        m_eIndex;
    }
    //ユニット情報
    protected class UnitInfo
    {
        /// <summary>
        /// The anchor stays for the life of the form; Reset clears only the created element and its
        /// character.
        /// </summary>
        public GameObject               m_pos;
        public GameObject               m_Unit_element_CL;
        public UserDataStructures.Character       m_Character;
        public void                     Reset()
        {
            // Clearing both references after Destroy lets GetSelected and later Set calls see the
            // slot as empty.
            GameObject.Destroy(m_Unit_element_CL);
            m_Unit_element_CL   = null;
            m_Character         = null;
        }
    };
    protected UnitInfo          m_Unit_leader           = new UnitInfo();           //リーダーユニット情報
    /// <summary>
    /// Entries stay null until SetupImmediately creates one per support ID of the team, so the slot
    /// methods depend on setup having run.
    /// </summary>
    protected UnitInfo[]        m_aUnit_support         = new UnitInfo[5];    //サポートユニット情報

    #region UIFormBase
    protected override bool IsDefaultVisible()
    {
        return true;
    }
    protected override void SetupImmediately(object[] args = null)
    {
        //第1引数.
        if ((args == null) || (args.Length != 3))
        {
            // Requires exactly three arguments, in order the form type, the team and the parent
            // transform; anything else reports failure and builds nothing.
            SetupResult(false);
            return;
        }
        // The casts assume those types and throw if the caller passed others.
        UITeamForm.eType       type    = (UITeamForm.eType)args[0];
        UserDataStructures.Team          team    = (UserDataStructures.Team              )args[1];
        Transform  parent  = (Transform             )args[2];

        // Both arrays are indexed by (int)type, so a new eType needs an entry in each.
        string[]    fname   = {
                                "Prefabs/Units/Team_form_01",
                                "Prefabs/Units/Team_form_02"

                              };
        bool[]      flag    = {
                                true,
                                false
                              };
        GameObject team_form = Add(Utility.CreateGameObject(fname[(int)type], parent, false));
        //フォーム名設定(ボタン入力用).
        team_form.name = team.m_lUniqueID.ToString();

        //リーダー設定.
        m_Unit_leader.m_pos = team_form.transform.FindChild("03_leader/pos_leader").gameObject;

        // One support slot per support ID, each anchored at the child named by
        // Constant.aSupportPos at the same index.
        for (int i = 0; i < team.m_aiSupportCharacterID.Length; i++)
        {
            m_aUnit_support[i] = new UnitInfo();
            m_aUnit_support[i].m_pos = team_form.transform.FindChild("04_support/pos_support/" + Constant.aSupportPos[i]).gameObject;
        }

        // The two prefabs differ in where BG2 lives: at the root for TYPE_01 and under the team
        // name label for TYPE_02. Both are tinted by the team's unique ID.
        switch (type)
        {
        case eType.TYPE_01:
            UIManager.SetTeamFormColor01(team_form.transform.FindChild("BG2").gameObject, team.m_lUniqueID);
            UIManager.SetTeamFormColor02(team_form.transform.FindChild("Label_teamname").gameObject, team.m_lUniqueID);
            break;
        case eType.TYPE_02:
            UIManager.SetTeamFormColor01(team_form.transform.FindChild("Label_teamname/BG2").gameObject, team.m_lUniqueID);
            UIManager.SetTeamFormColor02(team_form.transform.FindChild("Label_teamname").gameObject, team.m_lUniqueID);
            break;
        }

        //メンバ設定.
        m_Team_form     = team_form;
        // Both must be stored before Renewal, which reads them. Renewal(true) must run before the
        // buttons are collected because it creates the unit elements whose buttons get registered.
        m_Team          = team;

        //更新.
        Renewal(true);

        //ボタン設定.
        if (flag[(int)type] == true)
        {
            // Built in eButton order, BG then element per slot. An empty slot adds null for its
            // element so later slots keep their indices, and Set fills that index in later.
            List<GameObject> buttons = new List<GameObject>();

            //リーダー設定.
            GameObject pos_leader = team_form.transform.FindChild("03_leader/pos_leader").gameObject;
            buttons.Add(pos_leader.transform.FindChild("BG1").gameObject);
            buttons.Add((m_Unit_leader.m_Unit_element_CL == null) ? (null) : (m_Unit_leader.m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject));

            //サポート設定.
            for (int i = 0; i < team.m_aiSupportCharacterID.Length; i++)
            {
                GameObject pos_support = team_form.transform.FindChild("04_support/pos_support/" + Constant.aSupportPos[i]).gameObject;
                buttons.Add(pos_support.transform.FindChild("BG/BG1").gameObject);
                buttons.Add((m_aUnit_support[i].m_Unit_element_CL == null) ? (null) : (m_aUnit_support[i].m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject));
            }

            InitializeClick(buttons);
        }
    }
    #endregion

    #region UITeamForm
    //キャラクター設定.
    public void Set(UITeamForm.eIndex index, UserDataStructures.Character character)
    {
        // Clears the slot first, which destroys any previous element, drops its click registration
        // and refreshes the labels. It then builds the new element at the slot's anchor and
        // registers its button at the slot's element index; character must not be null.
        Remove(index);

        switch (index)
        {
        case eIndex.LEADER:     //リーダー.
            // Only the leader slot applies the accessory level here; support slots skip it.
            m_Unit_leader.m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, m_Unit_leader.m_pos.transform);
            m_Unit_leader.m_Character       = character;
            //装備.
            UIManager.SetUnitAccessoryLevel(m_Unit_leader.m_Unit_element_CL, character.GetAccessory());
            //ボタン.
            SetClick((int)eIndex.LEADER + 1, m_Unit_leader.m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject);
            break;

        case eIndex.SUPPORT_MIN:    //サポート1
            // Uses array entry SUPPORT_1 - 1 = 0, and the button goes to index 1 * 2 + 1 = 3,
            // SUPPORT_1_ELEMENT; the following cases repeat this for supports 2 to 5.
            m_aUnit_support[(int)eIndex.SUPPORT_1 - 1].m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, m_aUnit_support[(int)eIndex.SUPPORT_1 - 1].m_pos.transform);
            m_aUnit_support[(int)eIndex.SUPPORT_1 - 1].m_Character       = character;
            //ボタン.
            SetClick((int)eIndex.SUPPORT_1 * 2 + 1, m_aUnit_support[(int)eIndex.SUPPORT_1 - 1].m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject);
            break;

        case eIndex.SUPPORT_2:      //サポート2
            m_aUnit_support[(int)eIndex.SUPPORT_2 - 1].m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, m_aUnit_support[(int)eIndex.SUPPORT_2 - 1].m_pos.transform);
            m_aUnit_support[(int)eIndex.SUPPORT_2 - 1].m_Character       = character;
            //ボタン.
            SetClick((int)eIndex.SUPPORT_2 * 2 + 1, m_aUnit_support[(int)eIndex.SUPPORT_2 - 1].m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject);
            break;

        case eIndex.SUPPORT_3:      //サポート3
            m_aUnit_support[(int)eIndex.SUPPORT_3 - 1].m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, m_aUnit_support[(int)eIndex.SUPPORT_3 - 1].m_pos.transform);
            m_aUnit_support[(int)eIndex.SUPPORT_3 - 1].m_Character       = character;
            //ボタン.
            SetClick((int)eIndex.SUPPORT_3 * 2 + 1, m_aUnit_support[(int)eIndex.SUPPORT_3 - 1].m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject);
            break;

        case eIndex.SUPPORT_4:      //サポート4
            m_aUnit_support[(int)eIndex.SUPPORT_4 - 1].m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, m_aUnit_support[(int)eIndex.SUPPORT_4 - 1].m_pos.transform);
            m_aUnit_support[(int)eIndex.SUPPORT_4 - 1].m_Character       = character;
            //ボタン.
            SetClick((int)eIndex.SUPPORT_4 * 2 + 1, m_aUnit_support[(int)eIndex.SUPPORT_4 - 1].m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject);
            break;

        case eIndex.SUPPORT_5:      //サポート5
            m_aUnit_support[(int)eIndex.SUPPORT_5 - 1].m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, m_aUnit_support[(int)eIndex.SUPPORT_5 - 1].m_pos.transform);
            m_aUnit_support[(int)eIndex.SUPPORT_5 - 1].m_Character       = character;
            //ボタン.
            SetClick((int)eIndex.SUPPORT_5 * 2 + 1, m_aUnit_support[(int)eIndex.SUPPORT_5 - 1].m_Unit_element_CL.transform.FindChild("Unit/Button_Unit").gameObject);
            break;

        // Any other value leaves the form unchanged apart from the Remove above.
        default:
            break;
        }
    }
    //キャラクター消去
    public void Remove(UITeamForm.eIndex index)
    {
        // Unregisters the slot's element button, then Reset destroys its element and clears its
        // character, while the BG button stays registered. Renewal then rewrites the HP, skill and
        // name labels from the stored team, which these methods do not change.
        switch (index)
        {
        case eIndex.LEADER:     //リーダー.
            // The leader element button is index 1 and supports use index * 2 + 1, the same
            // indices Set registers.
            RemoveClick((int)eIndex.LEADER + 1);
            m_Unit_leader.Reset();
            break;

        case eIndex.SUPPORT_MIN:    //サポート1
            RemoveClick((int)eIndex.SUPPORT_1 * 2 + 1);
            m_aUnit_support[(int)eIndex.SUPPORT_1 - 1].Reset();
            break;

        case eIndex.SUPPORT_2:      //サポート2
            RemoveClick((int)eIndex.SUPPORT_2 * 2 + 1);
            m_aUnit_support[(int)eIndex.SUPPORT_2 - 1].Reset();
            break;

        case eIndex.SUPPORT_3:      //サポート3
            RemoveClick((int)eIndex.SUPPORT_3 * 2 + 1);
            m_aUnit_support[(int)eIndex.SUPPORT_3 - 1].Reset();
            break;

        case eIndex.SUPPORT_4:      //サポート4
            RemoveClick((int)eIndex.SUPPORT_4 * 2 + 1);
            m_aUnit_support[(int)eIndex.SUPPORT_4 - 1].Reset();
            break;

        case eIndex.SUPPORT_5:      //サポート5
            RemoveClick((int)eIndex.SUPPORT_5 * 2 + 1);
            m_aUnit_support[(int)eIndex.SUPPORT_5 - 1].Reset();
            break;

        default:
            break;
        }

        //更新.
        Renewal();
    }
    //選択
    public SelectedInfo GetSelected()
    {
        // Returns the slot whose BG or element button is clicked; the character is null when the
        // clicked slot is empty.
        SelectedInfo ret = new SelectedInfo();
        ret.m_This  = this;
        ret.m_Team  = m_Team;
        // Checked leader first, then supports 1 to 5, so if several report a click the earliest
        // wins.
        if (IsClickLeaderButton() == true)
        {
            ret.m_Character = m_Unit_leader.m_Character;
            ret.m_eIndex    = UITeamForm.eIndex.LEADER;
        }
        else if (IsClickSupport1Button() == true)
        {
            ret.m_Character = m_aUnit_support[(int)eIndex.SUPPORT_1 - 1].m_Character;
            ret.m_eIndex    = UITeamForm.eIndex.SUPPORT_1;
        }
        else if (IsClickSupport2Button() == true)
        {
            ret.m_Character = m_aUnit_support[(int)eIndex.SUPPORT_2 - 1].m_Character;
            ret.m_eIndex    = UITeamForm.eIndex.SUPPORT_2;
        }
        else if (IsClickSupport3Button() == true)
        {
            ret.m_Character = m_aUnit_support[(int)eIndex.SUPPORT_3 - 1].m_Character;
            ret.m_eIndex    = UITeamForm.eIndex.SUPPORT_3;
        }
        else if (IsClickSupport4Button() == true)
        {
            ret.m_Character = m_aUnit_support[(int)eIndex.SUPPORT_4 - 1].m_Character;
            ret.m_eIndex    = UITeamForm.eIndex.SUPPORT_4;
        }
        else if (IsClickSupport5Button() == true)
        {
            ret.m_Character = m_aUnit_support[(int)eIndex.SUPPORT_5 - 1].m_Character;
            ret.m_eIndex    = UITeamForm.eIndex.SUPPORT_5;
        }
        else
        {
            // Null when no slot button is clicked.
            ret = null;
        }
        return ret;
    }

    //更新.
    public void Renewal(bool bUnitElement = false)
    {
        // Before setup there is no team, and no labels or elements are touched.
        if (m_Team == null)
        {
            return;
        }

        //HP
        GameObject hp       = m_Team_form.transform.FindChild("01_HP").gameObject;
        GameObject hp_value = hp.transform.FindChild("Label_HP_value").gameObject;
        if (m_Team.GetLeaderCharacter() != null)
        {
            // HP shows the user's base hit points plus the team's: for example, 100 and 250 give
            // "350". Without a leader the label is blank.
            hp_value.GetComponent<UILabel>().text = (UserDataManager.GetUser().m_iHitPoint + m_Team.GetHitPoint()).ToString();
        }
        else
        {
            hp_value.GetComponent<UILabel>().text = string.Empty;
        }
        
        //ユニット一覧から再設定だとUnitElementが再生成されるようにしてみた.
        if (bUnitElement == true)
        {
            //リーダー設定.
            GameObject.Destroy(m_Unit_leader.m_Unit_element_CL);
            // Rebuilds every slot from the team's character IDs: each old element is destroyed,
            // and a new one is created only if the ID resolves to a character. A slot whose ID
            // resolves to nothing keeps its previous character reference.
            UserDataStructures.Character character = UserDataManager.GetCharacter(m_Team.m_iLeaderCharacterID);
            if (character != null)
            {
                m_Unit_leader.m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, m_Unit_leader.m_pos.transform);
                m_Unit_leader.m_Character = character;
            }

            //サポート設定.
            for(int i = 0; i < m_Team.m_aiSupportCharacterID.Length; i++)
            {
                GameObject.Destroy(m_aUnit_support[i].m_Unit_element_CL);
                character = UserDataManager.GetCharacter(m_Team.m_aiSupportCharacterID[i]);
                if (character != null)
                {
                    m_aUnit_support[i].m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character, m_aUnit_support[i].m_pos.transform);
                    m_aUnit_support[i].m_Character = character;
                }
            }
        }

        //リーダー設定
        UserDataStructures.Character leader = UserDataManager.GetCharacter(m_Team.m_iLeaderCharacterID);
        // If the team has no leader, or the leader's special skill ID is not found, the skill
        // labels keep whatever text they already had.
        if (leader != null)
        {
            //装備.
            UIManager.SetUnitAccessoryLevel(m_Unit_leader.m_Unit_element_CL, leader.GetAccessory());

            ParameterStructures.SpecialSkill spm = SingletonMonoBehaviour<ParameterManager>.Instance.GetSpecialSkill(leader.m_Character.special_skill_ID);
            if (spm != null)
            {
                GameObject spm_name  = m_Team_form.transform.FindChild("02_SPM/SPM_Name").gameObject;
                spm_name.GetComponent<UILabel>().text = spm.name_msg.GetMessage();
                GameObject spm_detail = m_Team_form.transform.FindChild("02_SPM/SPM_Details").gameObject;
                spm_detail.GetComponent<UILabel>().text = spm.detail_msg.GetMessage();
            }
        }

        //チーム名
        GameObject teamname = m_Team_form.transform.FindChild("Label_teamname").gameObject;
        // The team name is written on every call, with or without a leader.
        teamname.GetComponent<UILabel>().text = m_Team.m_strName;
    }

    //リーダーボタンが選択されたか.
    public bool IsClickLeaderButton()
    {
        // A slot counts as clicked when either its BG button or its element button reports a
        // click; the support methods below pair their entries the same way.
        if ((IsClick((int)eButton.LEADER_BG) == true) || (IsClick((int)eButton.LEADER_ELEMENT) == true))
        {
            return true;
        }
        return false;
    }
    //サポート1のボタンが選択されたか.
    public bool IsClickSupport1Button()
    {
        if ((IsClick((int)eButton.SUPPORT_1_BG) == true) || (IsClick((int)eButton.SUPPORT_1_ELEMENT) == true))
        {
            return true;
        }
        return false;
    }
    //サポート2のボタンが選択されたか.
    public bool IsClickSupport2Button()
    {
        if ((IsClick((int)eButton.SUPPORT_2_BG) == true) || (IsClick((int)eButton.SUPPORT_2_ELEMENT) == true))
        {
            return true;
        }
        return false;
    }
    //サポート3のボタンが選択されたか.
    public bool IsClickSupport3Button()
    {
        if ((IsClick((int)eButton.SUPPORT_3_BG) == true) || (IsClick((int)eButton.SUPPORT_3_ELEMENT) == true))
        {
            return true;
        }
        return false;
    }
    //サポート4のボタンが選択されたか.
    public bool IsClickSupport4Button()
    {
        if ((IsClick((int)eButton.SUPPORT_4_BG) == true) || (IsClick((int)eButton.SUPPORT_4_ELEMENT) == true))
        {
            return true;
        }
        return false;
    }
    //サポート5のボタンが選択されたか.
    public bool IsClickSupport5Button()
    {
        if ((IsClick((int)eButton.SUPPORT_5_BG) == true) || (IsClick((int)eButton.SUPPORT_5_ELEMENT) == true))
        {
            return true;
        }
        return false;
    }

    #endregion
}
