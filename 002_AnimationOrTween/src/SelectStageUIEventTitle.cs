/*
 * Shows a top-left title panel with the weekly event's name and description when a weekly stage
 * set exists. With none, Setup returns before creating anything, so no panel or tweeners are
 * registered.
 */
using UnityEngine;
using System.Collections;

public class SelectStageUIEventTitle : UIBase
{
    public SelectStageUIEventTitle(){}
    protected override IEnumerator Setup(object[] args = null)
    {
        UserDataStructures.StageWeek stage_week = SelectStageGlobalInterface.StageWeek;
        if (stage_week == null)
        {
            yield break;
        }
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_EventTitle", GlobalInterface.UIRootTopLeft.transform, false));
        SetTweener(prefab.GetComponentsInChildren<UITweener>());
        // The paths are relative to the prefab root, and a missing child would make the gameObject
        // access fail.
        GameObject Label_day = prefab.transform.FindChild("Trans/Group/Label_day").gameObject;
        Label_day.GetComponent<UILabel>().text = stage_week.m_strName;
        GameObject Label_EventTitle = prefab.transform.FindChild("Trans/Group/Label_EventTitle").gameObject;
        Label_EventTitle.GetComponent<UILabel>().text = stage_week.m_strDescription;
        yield break;
    }
}
