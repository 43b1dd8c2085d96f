/*
 * Shows a bottom-right button for the event map, with a guerrilla marker that is active only while
 * a guerrilla event exists. The marker's effect anchor supplies a world position for the guerrilla
 * appearance panel. The marker can be hidden and later grown back in with its scale tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectStageUIGotoEventMap : UIBase
{
	// 選択肢.
	public enum eButton
	{
		GOTO_EVENT_MAP = 0,

		MAX,
	};

    private GameObject m_guerrilla;

	public SelectStageUIGotoEventMap() {}
	
	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator Setup(object[] args = null)
	{
		// GUI作成.
		GameObject prefab;
		prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_gotoeventMap",GlobalInterface.UIRootBottomRight.transform, false));
		
		GameObject Trans = prefab.transform.FindChild("Trans").gameObject;

        m_guerrilla = Trans.transform.FindChild("Button_gotoeventMap/guerrilla").gameObject;
        NGUITools.SetActive(m_guerrilla, SelectStageGlobalInterface.StageGuerrilla == null ? false : true);

        List<GameObject> buttons = new List<GameObject>();	// ボタンリスト.
		buttons.Add(Trans.transform.FindChild("Button_gotoeventMap").gameObject);
		InitializeClick(buttons);

		// 反映開始.
		SetTweener(prefab.GetComponentsInChildren<UITweener>());

		yield break;
	}

    public Vector3 GetGuerrillaPosition()
    {
        GameObject pos = m_guerrilla.transform.FindChild("pos_eff").gameObject;
        return Utility.GetWorldPosition(pos);
    }

    /// <summary>
    /// Disabling the tween before zeroing the scale stops the tween from overwriting the scale, so
    /// the marker stays invisible until PlayGuerrillaAppear.
    /// </summary>
    public void HideGuerrilla()
    {
        m_guerrilla.GetComponent<TweenScale>().enabled = false;
        m_guerrilla.transform.localScale = new Vector3(0f,0f,0f);
    }
    public void PlayGuerrillaAppear()
    {
        // Re-enables the tween and restarts it from factor zero so the marker scales up from its
        // hidden state.
        m_guerrilla.GetComponent<TweenScale>().enabled = true;
        m_guerrilla.GetComponent<TweenScale>().tweenFactor = 0f;
        m_guerrilla.GetComponent<TweenScale>().PlayForward();
    }

    public bool IsClickGotoEventMapButton()
	{
		return IsClick((int)eButton.GOTO_EVENT_MAP);
	}
}
