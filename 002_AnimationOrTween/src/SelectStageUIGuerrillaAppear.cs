/*
 * Shows a centred guerrilla appearance effect whose position tween moves toward the guerrilla
 * marker on the event map button. Setup reads that target from
 * SelectStageGlobalInterface.GotoEventMap, so the event map button must be set up first.
 * IsTweenEnd then reports when the movement has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectStageUIGuerrillaAppear : UIBase
{
    protected GameObject m_GuerrillaAppear;
    protected GameObject m_Eff;

    public SelectStageUIGuerrillaAppear() { }

    /// <summary>
    /// セットアップ.
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator Setup(object[] args = null)
    {
        // GUI作成.
        GameObject prefab;
        prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Guerrilla_Appear", GlobalInterface.UIRootCenter.transform, false));

        m_Eff = prefab.transform.FindChild("appear/Eff").gameObject;
        TweenPosition[] tween = m_Eff.GetComponents<TweenPosition>();
        tween[0].to = SelectStageGlobalInterface.GotoEventMap.GetGuerrillaPosition();
        m_GuerrillaAppear = prefab;

        yield break;
    }

    public bool IsTweenEnd()
    {
        bool ret = false;
        TweenPosition[] tween = m_Eff.GetComponents<TweenPosition>();
        // NGUI tweeners disable themselves when a non-looping play ends, so a disabled first tween
        // marks the end.
        if (tween[0].enabled == false)
        {
            ret = true;
        }
        return ret;
    }

    protected override void Callback_Run()
    {
        
    }

    protected override void Callback_SetIn(bool bSkip)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("jingle002");
        base.Callback_SetIn(bSkip);
    }
}
