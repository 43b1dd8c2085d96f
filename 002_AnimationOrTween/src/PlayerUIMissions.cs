/*
 * Builds and maintains a two-tab mission list. Setup creates the panel, records one FilterInfo per
 * tab (index 0 normal, index 1 clear), creates a form for every mission from UserDataManager and
 * wires up the tabs. Each form is held in one of three lists (appear, pending or clear), and the
 * list decides which grid the form goes into. Rearrange moves forms whose mission has turned
 * pending out of the appear list, then sorts, re-parents and repositions all three lists.
 * CheckNewAppearMission and ClearMission change list membership and depend on Rearrange to move
 * the visuals, and clicks are detected only on pending forms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ミッション一覧画面クラス.
/// </summary>
public class PlayerUIMissions : UIListBase
{
    /// <summary>
    /// タブ種別.
    /// </summary>
    public enum eTab : int
    {
        /// <summary>
        /// 通常セクション.
        /// </summary>
        NORMAL = 0,

        /// <summary>
        /// クリアセクション.
        /// </summary>
        CLEAR,

        /// <summary>
        /// 登録数.
        /// </summary>
        NUM,
    }

    /// <summary>
    /// フィルター情報クラス.
    /// </summary>
    protected class FilterInfo
    {
        /// <summary>
        /// コンテンツ.
        /// </summary>
        public GameObject m_Content;

        /// <summary>
        /// リスト枠.
        /// </summary>
        public GameObject m_Panel_MissionsList;

        /// <summary>
        /// 親.
        /// </summary>
        public GameObject m_Parent;

        /// <summary>
        /// スクロールビュー.
        /// </summary>
        public UIScrollView m_ScrollView;

        /// <summary>
        /// グリッド.
        /// </summary>
        public UIGrid m_Grid;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public FilterInfo()
        {
        }

        /// <summary>
        /// 再配置.
        /// </summary>
        public void Reposition()
        {
            // The grid and the scroll view are each optional; the grid lays out its children
            // first, then the scroll view is reset to its start position so the new layout is
            // shown from there.
            if (m_Grid != null)
            {
                m_Grid.Reposition();
            }
            if (m_ScrollView != null)
            {
                m_ScrollView.ResetPosition();
            }
        }
    }

    /// <summary>
    /// プレハブ.
    /// </summary>
    protected GameObject            m_prefab;

    /// <summary>
    /// 現在のタブ.
    /// </summary>
    protected eTab                  m_eTab;

    /// <summary>
    /// フィルター情報.
    /// </summary>
    protected List<FilterInfo>      m_filter = new List<FilterInfo>();
    /// <summary>
    /// Forms whose mission was APPEAR when added; Rearrange moves them to the pending list once
    /// their mission reports PENDING.
    /// </summary>
    protected List<PlayerUIMissionForm> m_aMissionFormListAppear = new List<PlayerUIMissionForm>();
    /// <summary>
    /// Forms for PENDING missions, kept sorted by SortNo; only these are checked by
    /// CheckClickMission.
    /// </summary>
    protected List<PlayerUIMissionForm> m_aMissionFormListPending = new List<PlayerUIMissionForm>();
    /// <summary>
    /// Forms for cleared missions, placed in the clear grid and sorted with the latest clear time
    /// first.
    /// </summary>
    protected List<PlayerUIMissionForm> m_aMissionFormListClear = new List<PlayerUIMissionForm>();


    /// <summary>
    /// セットアップ.
    /// </summary>
    /// <param name="args">可変引数.</param>
    /// <returns>IEnumeratorを返却.</returns>
    protected override System.Collections.IEnumerator Setup(params System.Object[] args)
    {
        // The panel is created under the centre UI root and registered with Add; every mission
        // form component is later attached to this same object.
        m_prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Missions", GlobalInterface.UIRootCenter.transform, false));
        SetTweener(m_prefab.GetComponentsInChildren<UITweener>());

        // The order of m_filter entries must follow eTab: Content1 at index 0 is NORMAL and
        // Content2 at index 1 is CLEAR, because the rest of the class indexes m_filter by casting
        // eTab.
        FilterInfo info1 = new FilterInfo();
        info1.m_Content = m_prefab.transform.FindChild("BG_Info/Content1").gameObject;
        info1.m_Panel_MissionsList = info1.m_Content.transform.FindChild("Panel_MissionsList").gameObject;
        info1.m_Parent = info1.m_Panel_MissionsList.transform.FindChild("Grid").gameObject;
        info1.m_Grid = info1.m_Parent.GetComponent<UIGrid>();
        info1.m_ScrollView = info1.m_Panel_MissionsList.GetComponent<UIScrollView>();
        m_filter.Add(info1);
        FilterInfo info2 = new FilterInfo();
        info2.m_Content = m_prefab.transform.FindChild("BG_Info/Content2").gameObject;
        info2.m_Panel_MissionsList = info2.m_Content.transform.FindChild("Panel_MissionList_daily").gameObject;
        info2.m_Parent = info2.m_Panel_MissionsList.transform.FindChild("Grid").gameObject;
        info2.m_Grid = info2.m_Parent.GetComponent<UIGrid>();
        info2.m_ScrollView = info2.m_Panel_MissionsList.GetComponent<UIScrollView>();
        m_filter.Add(info2);

        // A form is requested for every mission returned; AddMissionForm skips NONE missions and
        // picks the list by state.
        List < UserDataStructures.Mission> missionList = UserDataManager.GetMissionList(false);
        for(int iCnt=0;iCnt < missionList.Count;iCnt++)
        {
            AddMissionForm(missionList[iCnt]);
        }
        Rearrange();
        // This loop runs eTab.NUM times, so both FilterInfo entries above must exist;
        // animateSmoothly is turned off so each grid places its items at once instead of animating
        // them.
        for (int i = 0; i < (int)eTab.NUM; ++i)
        {
            m_filter[i].m_Grid.enabled = true;
            m_filter[i].m_Grid.animateSmoothly = false;
            m_filter[i].Reposition();
        }

        GameObject BG_Info = m_prefab.transform.transform.FindChild("BG_Info").gameObject;
        List<TabInfo> tabList = new List<TabInfo>();
        // Two tabs are built, Tab1 paired with Content1 and Tab2 with Content2, both in group ID
        // 1, so list positions 0 and 1 line up with eTab.NORMAL and eTab.CLEAR.
        for (int i = 0; i < 2; ++i)
        {
            GameObject content = BG_Info.transform.FindChild("Content" + (i + 1)).gameObject;
            GameObject tab = BG_Info.transform.FindChild("Tab" + (i + 1)).gameObject;
            TabInfo tabinfo = new TabInfo();
            tabinfo.m_Content = content;
            tabinfo.m_Tab = tab;
            tabinfo.m_iGroupID = 1;
            tabList.Add(tabinfo);
        }
        InitializeTab(tabList);
        // The current tab starts as NORMAL, which lets SwitchNormalTab skip switching when it is
        // already showing.
        m_eTab = PlayerUIMissions.eTab.NORMAL;

        yield break;
    }

    public void SwitchNormalTab()
    {
        // タブを切り替え.
        if (m_eTab != eTab.NORMAL)
        {
            // This runs only when another tab is current; within this class m_eTab is written only
            // in Setup and Callback_OnTabClick.
            SwitchTab((int)eTab.NORMAL);
            Rearrange();
        }
        return;
    }

    public PlayerUIMissionForm AddMissionForm(UserDataStructures.Mission mission)
    {
        // Missions in state NONE get no form, and the caller receives null.
        if (mission.m_eMissionState == Constant.eMissionState.NONE)
        {
            return null;
        }
        //ミッションのインスタンスを作ってGameObjectにaddComponentしてる

        PlayerUIMissionForm Mission = m_prefab.AddComponent<PlayerUIMissionForm>();

        // Argument array for InitializeImmediately: slot 0 holds the form type and slot 1 the
        // parent transform chosen below by state. CLEAR goes to the clear grid, while APPEAR and
        // PENDING both go to the normal grid but into different lists.
        object[] obj = new object[2];
        obj[0] = PlayerUIMissionForm.eType.TYPE_01;

        //ミッションのクリア状態をみて保存
        if (mission.m_eMissionState == Constant.eMissionState.CLEAR)
        {
            obj[1] = m_filter[(int)eTab.CLEAR].m_Parent.transform;
            m_aMissionFormListClear.Add(Mission);
        }
        else if (mission.m_eMissionState == Constant.eMissionState.APPEAR)
        {
            obj[1] = m_filter[(int)eTab.NORMAL].m_Parent.transform;
            m_aMissionFormListAppear.Add(Mission);
        }
        else if (mission.m_eMissionState == Constant.eMissionState.PENDING)
        {
            obj[1] = m_filter[(int)eTab.NORMAL].m_Parent.transform;
            m_aMissionFormListPending.Add(Mission);
        }

        // The form is initialized under its parent before the mission data is assigned to it.
        Mission.InitializeImmediately(obj);
        Mission.SetMission(mission);
        return Mission;
    }

    public void CheckNewAppearMission()
    {
        // Re-reads the mission list and adds forms only for APPEAR or PENDING missions whose
        // MissionID is not already held in the appear or pending list; cleared missions are
        // skipped by the state check.
        List<UserDataStructures.Mission> missionList = UserDataManager.GetMissionList(false);
        List<PlayerUIMissionForm> addList = new List<PlayerUIMissionForm>();

        for (int potential = 0; potential < missionList.Count; ++potential)
        {
            if (missionList[potential].m_eMissionState != Constant.eMissionState.APPEAR &&
                missionList[potential].m_eMissionState != Constant.eMissionState.PENDING)
            {
                continue;
            }
            // Both lists are scanned linearly by MissionID, and a match in either means a form
            // already exists. Example: with IDs 1 and 2 held and mission 3 now APPEAR, only
            // mission 3 gets a new form.
            bool isNewPotential = true;
            foreach (PlayerUIMissionForm appeared in m_aMissionFormListAppear)
            {//競合取得してｍ＿AappearとｍＰpedingに同じミッション入れないようにする
                if (missionList[potential].m_Mission.MissionID == appeared.GetMission().m_Mission.MissionID)
                {
                    isNewPotential = false;
                    break;
                }
            }
            foreach (PlayerUIMissionForm pending in m_aMissionFormListPending)
            {
                if (missionList[potential].m_Mission.MissionID == pending.GetMission().m_Mission.MissionID)
                {
                    isNewPotential = false;
                    break;
                }
            }
            if (isNewPotential == true)
            {
                addList.Add(AddMissionForm(missionList[potential]));
            }
        }

        // Rearrange runs before Appear, so the new forms are already sorted and re-parented when
        // Appear is called on them.
        Rearrange();

        foreach (PlayerUIMissionForm mission in addList)
        {
            mission.Appear();
        }
    }
    /// <summary>
    /// クリック前のミッションをｍＰｅｎｄｉｎｇから消し、ｍＣｌｅａｒに登録
    /// </summary>
    /// <param name="mission"></param>
    public void ClearMission(PlayerUIMissionForm mission)
    {
        // This only moves the form between lists; its parent stays the normal grid until the next
        // Rearrange re-parents it to the clear grid.
        m_aMissionFormListPending.Remove(mission);
        m_aMissionFormListClear.Add(mission);
        mission.ResetAlpha();
    }

    public void Rearrange()
    {
        // The forms to move are gathered first, because removing items from
        // m_aMissionFormListAppear inside its own foreach would throw.
        var appearToPendings = new List<PlayerUIMissionForm>();
        foreach (PlayerUIMissionForm appear in m_aMissionFormListAppear)
        {
            if (appear.GetMission().m_eMissionState == Constant.eMissionState.PENDING)
            {
                appearToPendings.Add(appear);
            }
        }
        foreach (PlayerUIMissionForm pending in appearToPendings)
        {
            m_aMissionFormListAppear.Remove(pending);
            m_aMissionFormListPending.Add(pending);
            // Each moved form gets UpdateState after it joins the pending list.
            pending.UpdateState();
        }

        // Sorts ascending by SortNo. Example: with SortNo 3 and 1 the lambda returns 2, so the
        // SortNo 1 form comes first.
        m_aMissionFormListPending.Sort((PlayerUIMissionForm a, PlayerUIMissionForm b) => { 
            return a.GetMission().m_Mission.SortNo - b.GetMission().m_Mission.SortNo; });
        foreach (PlayerUIMissionForm mission in m_aMissionFormListPending)
        {
            // Pending forms are parented before appear forms, and both go into the normal grid.
            mission.SetParent(m_filter[(int)eTab.NORMAL].m_Parent.transform);
        }

        m_aMissionFormListAppear.Sort((PlayerUIMissionForm a, PlayerUIMissionForm b) => { 
            return a.GetMission().m_Mission.SortNo - b.GetMission().m_Mission.SortNo; });
        foreach (PlayerUIMissionForm mission in m_aMissionFormListAppear)
        {
            mission.SetParent(m_filter[(int)eTab.NORMAL].m_Parent.transform);
        }

        m_aMissionFormListClear.Sort((PlayerUIMissionForm a, PlayerUIMissionForm b) => { 
            // The arguments are swapped (b before a) so the order is descending: the form with the
            // later m_ClearTime sorts ahead.
            return DateTime.Compare(b.GetMission().m_ClearTime, a.GetMission().m_ClearTime); });
        foreach (PlayerUIMissionForm mission in m_aMissionFormListClear)
        {
            mission.SetParent(m_filter[(int)eTab.CLEAR].m_Parent.transform);
        }

        // Every grid is repositioned, not only the visible one, so the hidden tab is already laid
        // out when it is shown.
        for (int i = 0; i < m_filter.Count; ++i)
        {
            m_filter[i].Reposition();
        }
    }

    /// <summary>
    /// タブボタンのクリック時に呼ばれるコールバック関数.
    /// 継承先で実装する.
    /// </summary>
    /// <param name="index">タブのインデクス.</param>
    /// <returns>セットアップ中の場合にtrueが返却される.</returns>
    protected override bool Callback_OnTabClick(int index)
    {
        // The index is cast straight to eTab, so it must be 0 or 1. Only the matching content is
        // activated and the other is hidden, then the lists are rearranged; this override always
        // returns false.
        m_eTab = (eTab)index;
        for (int i = 0; i < (int)eTab.NUM; ++i)
        {
            if (i == index)
            {
                NGUITools.SetActive(m_filter[i].m_Content, true);
            }
            else
            {
                NGUITools.SetActive(m_filter[i].m_Content, false);
            }
        }
        Rearrange();
        return false;
    }

    /// <summary>
    /// Set to enable/disable tabs.
    /// </summary>
    public void SetEnableTabs(bool b)
    {
        // Applies the same enabled state to both tabs.
        SetEnableTab((int)eTab.NORMAL, b);
        SetEnableTab((int)eTab.CLEAR, b);
    }

    public PlayerUIMissionForm CheckClickMission()
    {
        // Check each mission.
        foreach (PlayerUIMissionForm mission in m_aMissionFormListPending)
        {
            // Returns the first pending form whose button reports a click, or null; appear and
            // clear forms are never checked.
            if (mission.IsClickMissionButton())
            {
                return mission;
            }
        }
        return null;
    }
}
