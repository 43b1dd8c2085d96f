/*
 * Plays a cut-in sequence for a list of combination skills during battle, showing one entry after
 * another. Setup builds two panels, fills five support-character icon slots with a portrait and
 * element-based backgrounds, and registers the skip button. DrawCutin stores the list and sets the
 * state to START. Each later Run call then moves one step through a small state machine kept in
 * m_eState: START fades in, RUN_1 sets up the current entry, RUN_2 waits for its motion to end and
 * then loops back or moves on, and END tears down and returns to NONE. Skip jumps straight to END,
 * and IsDraw reports whether the state is anything but NONE.
 */
#region
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#endregion

public class BattleUICutin : UIBase
{
    //! ボタン
    public enum eButton
    {
        /// <summary>
        /// IsClick takes this value as an index into the list given to InitializeClick in Setup,
        /// where the skip button is the first and only entry.
        /// </summary>
        SKIP	= 0,
    }

    //! ステート
    protected enum eState
    {
        /// <summary>
        /// Run steps through these states with ++ and --, so their order matters: RUN_2 steps back
        /// to RUN_1 for the next entry and forward to END after the last. NONE has no case in Run,
        /// so the cut-in stays idle there.
        /// </summary>
        NONE	=  0,
        START	=  1,
        RUN_1,
        RUN_2,
        END,
    }

    private GameObject				m_Group			= null;
    private GameObject				m_BG_fade		= null;
    private GameObject				m_Button_skip	= null;
    private GameObject				m_Panel_Cutin_Center = null;
    private GameObject				m_skillCombo	= null;
    private List<BattleSkillManager.CombinationSkillInfo>	m_aList;
    /// <summary>
    /// Position in m_aList of the entry being shown. It resets to 0 in DrawCutin and advances in
    /// RUN_2.
    /// </summary>
    private int									m_iIndex;
    private BattleUICutin.eState				m_eState = eState.NONE;

    private GameObject				m_Label_skill	= null;
    /// <summary>
    /// Five icon slots. Setup fills them by slot number, and RUN_1 indexes them by each character's
    /// button type cast to int, so that value must fall in 0..4.
    /// </summary>
    private GameObject[]			m_aIcon			= new GameObject[5];
    /// <summary>
    /// Makes sure se062 plays only once for each entry, even though RUN_2 checks the label's alpha
    /// on every call.
    /// </summary>
    private bool					m_bLabel_skill_SE = false;

    //! 初期化
    protected override IEnumerator Setup(object[] args = null)
    {
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Cutin", GlobalInterface.UIRootCenter.transform));
        m_Group = prefab.transform.FindChild("Group").gameObject;
        // Keeps the group from animating on load, so motion_cutin only starts when RUN_1 replays
        // it.
        m_Group.GetComponent<Animation>().playAutomatically = false;
        for (int i = 0; i < m_aIcon.Length; i++)
        {
            // Child names are two digits and 1-based, so slot 0 maps to "01" and slot 4 to "05".
            string number = string.Format("{0:00}", i + 1);
            GameObject icon = m_Group.transform.FindChild(number).gameObject;
            m_aIcon[i] = icon;

            BattleSupportCharacter supportChara = BattleGlobalInterface.Player.GetSupportCharacter(i);
            // An empty support slot keeps whatever texture and sprites the prefab already has.
            if (supportChara != null)
            {
                GameObject character = icon.transform.FindChild("Character" + number).gameObject;
                Texture2D tex = SingletonMonoBehaviour<CacheManager>.Instance.LoadTexture(ResourceManager.CreateCutinIconPath("cut_" + supportChara.GetCharacterParameter().icon));
                character.GetComponent<UITexture>().mainTexture = tex;

                // Sprite names come from the element value plus one, padded to three digits. For
                // example, element 0 gives "cutin_bg001_00" and "cutin_bg001_01".
                string bg_00 = string.Format("cutin_bg{0:000}_00", (int)BattleGlobalInterface.Player.GetSupportCharacter(i).GetCharacterParameter().element + 1);
                string bg_01 = string.Format("cutin_bg{0:000}_01", (int)BattleGlobalInterface.Player.GetSupportCharacter(i).GetCharacterParameter().element + 1);
                GameObject bg_00_obj = icon.transform.FindChild("bg" + number + "_00").gameObject;
                GameObject bg_01_obj = icon.transform.FindChild("bg" + number + "_01").gameObject;
                bg_00_obj.GetComponent<UISprite>().spriteName = bg_00;
                bg_01_obj.GetComponent<UISprite>().spriteName = bg_01;
            }
        }
        
        m_Label_skill = m_Group.transform.FindChild("06/Label_skill").gameObject;
        m_BG_fade = m_Group.transform.FindChild("BG_fade").gameObject;
        m_Button_skip = m_Group.transform.FindChild("Button_skip").gameObject;
        
        m_Panel_Cutin_Center = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Cutin_Center", GlobalInterface.UIRootCenter.transform));
        m_skillCombo = m_Panel_Cutin_Center.transform.FindChild("skillCombo").gameObject;
        
        //押して構いません
        List<GameObject> buttons = new List<GameObject>();
        // This is the only button registered, so it takes click index 0, which is eButton.SKIP.
        buttons.Add(m_Group.transform.FindChild("Button_skip").gameObject);
        InitializeClick(buttons);

        yield break;
    }

    protected override void Run()
    {
        switch (m_eState)
        {
            case eState.START:
                Utility.PlayTween(m_BG_fade.GetComponent<TweenAlpha>(), false);
                NGUITools.SetActive(m_Button_skip, true);

                SetVisible(true);
                // START advances to RUN_1, so the first entry is set up on the next Run call.
                m_eState++;
            break;
            
            
            case eState.RUN_1:
                
                ParameterStructures.CombinationSkill pCombinationSkill = m_aList[m_iIndex].m_CombinationSkill;
                List<BattleSupportCharacter> pSupportCharacterList = m_aList[m_iIndex].m_aSupportCharacterList;

               
                
                // All slots are hidden first, and only the characters taking part in this entry
                // are shown again.
                for (int i = 0; i < m_aIcon.Length; i++)
                {
                    NGUITools.SetActive(m_aIcon[i], false);
                }
                for (int i = 0; i < pSupportCharacterList.Count; i++)
                {
                    NGUITools.SetActive(m_aIcon[(int)pSupportCharacterList[i].GetButtonType()], true);
                }

                Utility.PlayTween(m_Label_skill.GetComponent<TweenAlpha>(), false);
                
                Utility.ReplayAnimation(m_Group, "motion_cutin");

                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se061", false);

                // The combo counter appears only from the second entry onward, showing a 1-based
                // number: at m_iIndex 1 it shows 2.
                if (m_iIndex > 0)
                {
                    NGUITools.SetActive(m_Panel_Cutin_Center, true);
                    UISprite[] aNumbers = m_skillCombo.transform.FindChild("num").gameObject.GetComponentsInChildren<UISprite>();
                    Utility.SetNumberSprites(m_iIndex + 1, aNumbers, false);
                    Utility.ReplayAnimation(m_skillCombo, "motion_skillcombo");
                }
                else
                {
                    NGUITools.SetActive(m_Panel_Cutin_Center, false);
                }

                m_Label_skill.GetComponent<UILabel>().text = pCombinationSkill.name_msg.GetMessage();
            
                m_bLabel_skill_SE = false;
                m_eState++;
            break;
            
            case eState.RUN_2:
                if (m_bLabel_skill_SE == false && m_Label_skill.GetComponent<UILabel>().alpha >= 1.0f)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se062", false);
                    m_bLabel_skill_SE = true;
                }
                
                // When motion_cutin ends, the next entry is picked. With three entries, indices 0
                // and 1 step back to RUN_1, while after index 2 the index becomes 3, which equals
                // Count, so the state moves to END.
                if (m_Group.GetComponent<Animation>().IsPlaying("motion_cutin") == false)
                {
                    m_iIndex++;
                    if (m_aList.Count > m_iIndex)
                    {
                        m_eState--;
                    }
                    else
                    {
                        m_eState++;
                    }
                }
                break;

            case eState.END:
                for (int i = 0; i < m_aIcon.Length; i++)
                {
                    NGUITools.SetActive(m_aIcon[i], false);
                }

                // Reverses the fade that START played forward.
                m_BG_fade.GetComponent<TweenAlpha>().PlayReverse();
                NGUITools.SetActive(m_Button_skip, false);
                
                Utility.ReplayAnimation(m_skillCombo, "motion_skillcombo_fadeout");
                
                // Returning to NONE makes IsDraw false and stops Run from acting until DrawCutin
                // is called again.
                m_eState = eState.NONE;
            break;
        }
    }

    
    /// <summary>
    /// An empty list leaves the cut-in idle. Otherwise playback restarts from the first entry, even
    /// if a sequence is already running.
    /// </summary>
    public void DrawCutin(List<BattleSkillManager.CombinationSkillInfo> infoList)
    {
        if (infoList.Count <= 0)
        {
            m_eState = eState.NONE;
            return;
        }

        m_aList = infoList;
        m_iIndex = 0;
        m_eState = eState.START;
    }

    //! スキップ
    public void Skip()
    {
        // Does nothing while idle. Otherwise it hides the panel at once and lets the END step run
        // its cleanup on the next Run call.
        if (IsDraw() == false) return;

        SetVisible(false);
        m_eState = BattleUICutin.eState.END;
    }

    //! 描画中か.
    public bool IsDraw()
    {
        return (m_eState != eState.NONE ? true : false);
    }

    //! タップでスキップボタンを押したか.
    public bool IsClickSkipButton()
    {
        return IsClick((int)eButton.SKIP);
    }
}
