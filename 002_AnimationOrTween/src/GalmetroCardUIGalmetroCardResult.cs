/*
 * Shows the obtained cards one after another and lets the player skip through them. SetResult
 * builds one CardInfo per result under either the one-card or the several-card layout, and
 * SetStart begins the sequence. Each frame, Callback_Run advances a state machine: wait, play the
 * card tween, wait, reveal the character, then hold in UNIT_IN until Resume or Next moves on.
 * m_iCardIndex and m_eState are shared by these methods, so Next can jump ahead while the state
 * machine runs. IsEnd reports completion once the state is back at NONE, and IsClickOKButton reads
 * the closing input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GalmetroCardUIGalmetroCardResult : UIBase
{
    public enum eButton
    {
        BG_FADE,
        OK,
        NUM
    }


    /// <summary>
    /// NONE is both the idle starting value and the finished state that IsEnd checks for.
    /// </summary>
    public enum eState
    {
        NONE,
        START,
        CARD_OUT_START,
        CARD_OUT,
        CARD_OUT_END,
        UNIT_IN_START,
        UNIT_IN,
        UNIT_IN_END
    }
     
    protected class CardInfo
    {
        public GalmetroCardUIGalmetroCardResult.ResultInfo    m_Result;
        public GameObject                               m_Get_Card;
        public GameObject                               m_Unit_element_CL;
        public GameObject                               m_pos_GetChara;
        public GameObject                               m_eff_getchara;
        public GameObject                               m_eff_getRare;
    };

    public class ResultInfo
    {
        public UserDataStructures.Present.GetCharacterInfo  m_CharacterInfo;
        public UserDataManager.eAddCharacterResult          m_eAddCharacterResult;
    };

    protected GameObject                        m_Panel_GalmetroCardResult;
    /// <summary>
    /// Result of the card whose character is on screen; it is set at UNIT_IN_START and cleared at
    /// UNIT_IN_END.
    /// </summary>
    protected GalmetroCardUIGalmetroCardResult.ResultInfo m_Active = null;
    protected int                               m_iCardIndex;
    protected float                             m_fTime;
    protected GalmetroCardUIGalmetroCardResult.eState m_eState;
    protected List<GalmetroCardUIGalmetroCardResult.CardInfo> m_aCard = new List<GalmetroCardUIGalmetroCardResult.CardInfo>();
     
    public GalmetroCardUIGalmetroCardResult.ResultInfo GetActive()
    {
        return m_Active;
    }

    public bool IsEnd()
    {
        if (m_eState == GalmetroCardUIGalmetroCardResult.eState.NONE)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override IEnumerator Setup(object[] args = null)
    {
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_GalmetroCardResult", GlobalInterface.UIRootCenter.transform));
        m_Panel_GalmetroCardResult = prefab;

        //ボタンをまとめる.
        List<GameObject> buttons = new List<GameObject>();
        // The order of this list must match eButton: BG_fade is index 0 and Button_OK is index 1,
        // the same indices later passed to IsClick and SetEnableButton.
        buttons.Add(prefab.transform.FindChild("BG_fade").gameObject);
        buttons.Add(prefab.transform.FindChild("CardResult/Button_OK").gameObject);

        InitializeClick(buttons);

        m_aTweener = prefab.transform.FindChild("CardResult").GetComponents<UITweener>();
        yield break;
    }

    
    
    
    

    protected override void Callback_Run()
    {
        switch (m_eState)
        {
            case GalmetroCardUIGalmetroCardResult.eState.START:
                // Each wait is requested in one state and polled in the next, which stays put
                // while IsWaitForTime returns true.
                Utility.WaitForTime(0.5f);
                m_eState = GalmetroCardUIGalmetroCardResult.eState.CARD_OUT_START;
                break;
            case GalmetroCardUIGalmetroCardResult.eState.CARD_OUT_START:
                if (Utility.IsWaitForTime() == true)
                {
                    break;
                }
                m_eState = GalmetroCardUIGalmetroCardResult.eState.CARD_OUT;
                break;
            case GalmetroCardUIGalmetroCardResult.eState.CARD_OUT:
                Utility.PlayTween(m_aCard[m_iCardIndex].m_Get_Card, false, true, false);
                Utility.WaitForTime(0.2f);
                m_eState = GalmetroCardUIGalmetroCardResult.eState.CARD_OUT_END;
                break;
            case GalmetroCardUIGalmetroCardResult.eState.CARD_OUT_END:
                if (Utility.IsWaitForTime() == true)
                {
                    break;
                }
                m_eState = GalmetroCardUIGalmetroCardResult.eState.UNIT_IN_START;
                break;
            case GalmetroCardUIGalmetroCardResult.eState.UNIT_IN_START:
                NGUITools.SetActive(m_aCard[m_iCardIndex].m_eff_getchara, true);
                // The rare effect shows only for cards whose character reports IsGalmetroCardRare.
                NGUITools.SetActive(m_aCard[m_iCardIndex].m_eff_getRare, m_aCard[m_iCardIndex].m_Result.m_CharacterInfo.m_Character.m_Character.IsGalmetroCardRare());
                Utility.PlayTween(m_aCard[m_iCardIndex].m_pos_GetChara, false, true, false);
                m_Active = m_aCard[m_iCardIndex].m_Result;
                m_eState = GalmetroCardUIGalmetroCardResult.eState.UNIT_IN;
                break;
            // The sequence holds here until Resume or Next changes the state; nothing in
            // Callback_Run leaves this state.
            case GalmetroCardUIGalmetroCardResult.eState.UNIT_IN:
                
                break;
            case GalmetroCardUIGalmetroCardResult.eState.UNIT_IN_END:
                // After the last card the OK button is enabled and the state drops to NONE;
                // otherwise the next card starts again from its wait state.
                m_Active = null;
                m_iCardIndex++;
                if (m_iCardIndex < m_aCard.Count)
                {
                    m_eState = GalmetroCardUIGalmetroCardResult.eState.CARD_OUT_START;
                }
                else
                {
                    SetEnableButton((int)GalmetroCardUIGalmetroCardResult.eButton.OK, true);
                    m_eState = GalmetroCardUIGalmetroCardResult.eState.NONE;
                }
                break;
            default:
                break;
        }
    }

    public void SetStart()
    {
       
        m_eState = GalmetroCardUIGalmetroCardResult.eState.START;
    }

    //演出用データの作成
    public IEnumerator SetResult(List<GalmetroCardUIGalmetroCardResult.ResultInfo> list)
    {
        // A null list leaves the previous cards and the button state untouched.
        if (null == list)
        {
            yield break;
        }

        List<GalmetroCardUIGalmetroCardResult.CardInfo> card = new List<GalmetroCardUIGalmetroCardResult.CardInfo>();

        GameObject GetChara_one = m_Panel_GalmetroCardResult.transform.FindChild("CardResult/GetChara_one").gameObject;
        GameObject GetChara_several = m_Panel_GalmetroCardResult.transform.FindChild("CardResult/GetChara_several").gameObject;
        GameObject GetChara_Active = null;
        // Exactly one result uses the single layout; any other count, including zero, uses the
        // several layout.
        if (1 == list.Count)
        {
            NGUITools.SetActive(GetChara_one, true);
            NGUITools.SetActive(GetChara_several, false);
            GetChara_Active = GetChara_one;
        }
        else
        {
            NGUITools.SetActive(GetChara_one, false);
            NGUITools.SetActive(GetChara_several, true);
            GetChara_Active = GetChara_several;
        }

        for (int i = 0; i < list.Count; i++)
        {
            // Two-digit, 1-based slot number; for example, i = 0 gives "01", matching children
            // named pos_eff01 and pos_GetChara01.
            string strIndex = string.Format("{0:00}", (i + 1));
            // The rank is also shifted to 1-based, so rank 0 loads Prefabs/Units/GetCard_01.
            string strRank  = string.Format("{0:00}", ((int)list[i].m_CharacterInfo.m_Character.m_Character.GetGalmetroCardRank() + 1));

            GalmetroCardUIGalmetroCardResult.CardInfo info = new GalmetroCardUIGalmetroCardResult.CardInfo();

            GameObject pos_eff = GetChara_Active.transform.FindChild("pos_eff/pos_eff" + strIndex).gameObject;

            info.m_Result   = list[i];
            info.m_Get_Card = Utility.CreateGameObject("Prefabs/Units/GetCard_" + strRank, pos_eff.transform);
            info.m_pos_GetChara = GetChara_Active.transform.FindChild("pos/pos_GetChara" + strIndex).gameObject;
            // Zero scale makes the character slot invisible at setup.
            info.m_pos_GetChara.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            info.m_Unit_element_CL = UIManager.CreateUnitElementCL(list[i].m_CharacterInfo.m_Character.m_Character, info.m_pos_GetChara.transform);

            info.m_eff_getchara = pos_eff.transform.FindChild("eff_getchara").gameObject;
            info.m_eff_getRare  = pos_eff.transform.FindChild("eff_getRare").gameObject;
            NGUITools.SetActive(info.m_eff_getchara, false);
            NGUITools.SetActive(info.m_eff_getRare, false);
            card.Add(info);
        }

        // Objects from an earlier SetResult are destroyed only after the new ones exist; then the
        // list is replaced and the index reset.
        for (int i = 0; i < m_aCard.Count; i++)
        {
            GameObject.Destroy(m_aCard[i].m_Get_Card);
            GameObject.Destroy(m_aCard[i].m_Unit_element_CL);
        }

        m_iCardIndex = 0;
        m_aCard = card;
        // OK stays disabled until the sequence ends or Next passes the last card.
        SetEnableButton((int)GalmetroCardUIGalmetroCardResult.eButton.OK, false);
        yield break;
    }

    public void Resume()
    {
        // This only acts while a character is being held; in any other state the call does
        // nothing.
        if (m_eState == GalmetroCardUIGalmetroCardResult.eState.UNIT_IN)
        {
            m_eState = GalmetroCardUIGalmetroCardResult.eState.UNIT_IN_END;
        }
    }

    //カードを進める
    public GalmetroCardUIGalmetroCardResult.ResultInfo Next()
    {
        if (null == m_aCard)
        {
            return null;
        }

        // There is nothing to skip while the state is NONE, such as after the sequence has
        // finished.
        if (m_eState == GalmetroCardUIGalmetroCardResult.eState.NONE)
        {
            return null;
        }

        if (m_iCardIndex >= m_aCard.Count)
        {
            SetEnableButton((int)GalmetroCardUIGalmetroCardResult.eButton.OK, true);
            m_eState = GalmetroCardUIGalmetroCardResult.eState.NONE;
            return null;
        }

        // Example with three cards: the first call outside UNIT_IN only switches to UNIT_IN and
        // shows card 0. Later calls step the index to 1, then 2, then 3, which the Min below caps
        // to card 2. The call after that sees index 3 and finishes.
        if (m_eState != GalmetroCardUIGalmetroCardResult.eState.UNIT_IN)
        {
            m_eState = GalmetroCardUIGalmetroCardResult.eState.UNIT_IN;
        }
        else
        {
            m_iCardIndex++;
        }

        // Each card up to the returned one gets its character tween played and its card and
        // effects hidden, so skipped cards end like revealed ones.
        int index = Mathf.Min(m_iCardIndex, m_aCard.Count - 1);
        for (int i = 0; i <= index; i++)
        {
            Utility.PlayTween(m_aCard[i].m_pos_GetChara, false, true, true);
            NGUITools.SetActive(m_aCard[i].m_Get_Card, false);
            NGUITools.SetActive(m_aCard[i].m_eff_getchara, false);
            NGUITools.SetActive(m_aCard[i].m_eff_getRare, false);
        }
        return m_aCard[index].m_Result;
    }
    
    
    
    
    
    
    
    
    
    
    
    
    

    protected override void Callback_SetIn(bool bSkip)
    {
        // Removing the finish handler keeps a tween that ends after showing the panel from hiding
        // it.
        for (int i = 0; i < m_aTweener.Length; ++i)
        {
            m_aTweener[i].Play(true);
            EventDelegate.Remove(m_aTweener[i].onFinished, OnFinished_Tweener);
        }
    }

    protected override void Callback_SetOut(bool bSkip)
    {
        // Toggle reverses each tween, and Set makes OnFinished_Tweener the only finish handler, so
        // the panel is hidden once the tween completes.
        for (int i = 0; i < m_aTweener.Length; ++i)
        {
            m_aTweener[i].Toggle();
            EventDelegate.Set(m_aTweener[i].onFinished, OnFinished_Tweener);
        }
    }

    private void OnFinished_Tweener()
    {
        SetVisible(false);
    }

    public bool IsClickOKButton()
    {
        if (IsClick((int)eButton.OK) || IsClick((int)eButton.BG_FADE))
        {
            return true;
        }

        // Escape counts only while OK is enabled, so it cannot close the panel in the middle of
        // the sequence.
        if (IsEnableButton((int)eButton.OK) && Input.GetKeyDown(KeyCode.Escape))
        {
            return true;
        }

        return false;
    }
}
