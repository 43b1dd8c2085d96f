/*
 * Shows a tap-to-skip prompt. Setup creates the panel and finds its prompt object, the set-in
 * callback replays the prompt's tween, and the set-out callback hides the whole panel.
 */
#region
using System.Collections;
using UnityEngine;
#endregion

// ------------------------------------------------------------------------------
/*!
	@brief UI
*/
// ------------------------------------------------------------------------------
public class BattleUISkip : UIBase
{
    GameObject  m_TaptoSkip = null;

    //! 初期化
    protected override IEnumerator Setup(object[] args = null)
    {
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Skip", GlobalInterface.UIRootCenter.transform));

        m_TaptoSkip = prefab.transform.FindChild("TaptoSkip").gameObject;

        yield break;
    }

    // ------------------------------------------------------------------------------
    //! @brief  表示時のコールバック
    // ------------------------------------------------------------------------------
    protected override void Callback_SetIn( bool bSkip = false )
    {
        // The tween restarts every time the panel is set in, so the prompt animates afresh on each
        // showing.
        Utility.PlayTween( m_TaptoSkip.GetComponent<UITweener>(), false );
    }

    // ------------------------------------------------------------------------------
    //! @brief  表示終了時のコールバック
    // ------------------------------------------------------------------------------
    protected override void Callback_SetOut( bool bSkip = false )
    {
        // The panel is hidden directly when set out, without playing any closing tween first.
        SetVisible( false );
    }
}
