/*
 * Builds the event ranking panel from its prefab and fills it from the event dance hall data. It
 * shows a top-ranking list and either the player's own ranking list or a not-participating
 * message. It also shows the player's title, rate and the rate still needed for the next title,
 * plus a table of every title with its rate band. The three content areas become tabs in one
 * group, each captioned with the event name, and Callback_SetIn scrolls the player's list so their
 * own row sits near the top.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DanceHallUIRankingEvent : UIListBase {

#region enum
	/// <summary>
	/// Order matches the Content1..Content3 and Tab1..Tab3 children of the prefab; NUM is the tab
	/// count the setup loops run to.
	/// </summary>
	public enum eTab {
		HIGHER_RANK = 0,
		MYSELF_RANK,
		TITLE,
		NUM,
	};
#endregion

#region variables
	protected GameObject m_Panel_Ranking = null;
	protected List<TabInfo> m_aTabList = null;

	/// <summary>
	/// Row forms for the top-ranking list and for the player's own list, kept so the rows stay
	/// referenced after setup.
	/// </summary>
	protected List<DanceHallUIRankForm> m_aHigherRankForm = new List<DanceHallUIRankForm>();
	protected List<DanceHallUIRankForm> m_aRankForm = new List<DanceHallUIRankForm>();
#endregion



#region Initialize
	protected override IEnumerator Setup(object[] args = null)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Ranking_Event", GlobalInterface.UIRootCenter.transform, false));
		m_Panel_Ranking = prefab;
		
		UserDataStructures.DanceHall.DanceHallInfo info = UserDataManager.GetDanceHall().m_EventDanceHall;
		
		if(info != null){
			//上位ランキング
			{
				List<UserDataStructures.DanceHall.Ranking> list = info.m_aHigherRankingList;
				
				GameObject Panel_RankList = prefab.transform.FindChild("BG_Info/Content1/Panel_RankList").gameObject;
				GameObject Grid = Panel_RankList.transform.FindChild("Grid").gameObject;
				for(int i = 0;i < list.Count;i++){
					// Each row is added as a component on the panel root and handed the Grid
					// transform; the grid is laid out and the scroll view reset only once all rows
					// exist.
					DanceHallUIRankForm rankform = m_Panel_Ranking.AddComponent<DanceHallUIRankForm>();
					rankform.InitializeImmediately(new object[]{ DanceHallUIRankForm.eType.TYPE_01, Grid.transform });
					rankform.SetDanceHallRanking(list[i], info.m_aStepList);
					rankform.SetSubType(DanceHallUIRankForm.eSubType.NORMAL);
					m_aHigherRankForm.Add(rankform);
				}
				Grid.GetComponent<UIGrid>().Reposition();
				Panel_RankList.GetComponent<UIScrollView>().ResetPosition();
			}
			//自分のランキング
			{
				List<UserDataStructures.DanceHall.Ranking> list = info.m_aRankingList;
				
				// An empty list means the player has no event ranking, so the not-participating
				// block is shown instead.
				if(list.Count > 0){
					GameObject Panel_RankList = m_Panel_Ranking.transform.FindChild("BG_Info/Content2/Panel_RankList_Event").gameObject;
					GameObject Grid = Panel_RankList.transform.FindChild("Grid").gameObject;
					for(int i = 0;i < list.Count;i++){
						DanceHallUIRankForm rankform = m_Panel_Ranking.AddComponent<DanceHallUIRankForm>();
						rankform.InitializeImmediately(new object[]{ DanceHallUIRankForm.eType.TYPE_01, Grid.transform });
						rankform.SetDanceHallRanking(list[i], info.m_aStepList);
						rankform.SetSubType(DanceHallUIRankForm.eSubType.NORMAL);
						m_aRankForm.Add(rankform);
					}
					Grid.GetComponent<UIGrid>().Reposition();
					Panel_RankList.GetComponent<UIScrollView>().ResetPosition();
				}
				else{
					GameObject Not_Participate = m_Panel_Ranking.transform.FindChild("BG_Info/Content2/Not_Participate").gameObject;
					GameObject Label = Not_Participate.transform.FindChild("Label").gameObject;
					//参加していない
					Label.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1008);
					NGUITools.SetActive(Not_Participate, true);
				}
			}
			//自分のニックネーム、レート(称号)
			{
				GameObject nickname = prefab.transform.FindChild("BG_Info/Content3/01_nickname").gameObject;
				
				int rate = UserDataManager.GetUser().m_iEventDanceHallRate;
				
				GameObject Label_nickname = nickname.transform.FindChild("Label_nickname").gameObject;
				Label_nickname.GetComponent<UILabel>().text = UserDataManager.GetUser().GetEventDanceHallTitle();
				
				GameObject Label_rate = nickname.transform.FindChild("Label_rate").gameObject;
				Label_rate.GetComponent<UILabel>().text = rate.ToString();
				
				//次のレートに上がるまでの数
				int index_title = 0;
				// Counts the steps whose minimum the rate has reached, then steps back one at the
				// first unreached step. With minimums 0, 100, 200 and rate 150, the loop stops at
				// the third step with index 1. A rate below the first minimum clamps to 0, and a
				// rate at or above every minimum leaves the index equal to the step count.
				foreach(UserDataStructures.DanceHall.Step step in info.m_aStepList){
					if(rate < step.m_iRateMin){
						index_title = Mathf.Max(index_title - 1, 0);
						break;
					}
					index_title++;
				}
				GameObject Label_nextUp_value = nickname.transform.FindChild("Label_nextUp_value").gameObject;
				// When index_title + 1 is out of range the label shows 0; for rate 150 above it
				// shows 200 - 150 = 50.
				if(info.m_aStepList.Count > (index_title + 1)){
					Label_nextUp_value.GetComponent<UILabel>().text = (info.m_aStepList[index_title + 1].m_iRateMin - rate).ToString();
				}
				else{
					Label_nextUp_value.GetComponent<UILabel>().text = "0";
				}
			}
			//称号一覧
			{
				GameObject nicknameList = prefab.transform.FindChild("BG_Info/Content3/02_nicknameList").gameObject;
				
				string strRateList = string.Empty;
				string strNickNameList = string.Empty;
				// Each band runs from a step's minimum to one below the next step's minimum, and
				// the last band is open-ended, so 0, 100, 200 give 0～99, 100～199 and 200～. Titles
				// come from the dance hall message table by text ID, one line per step in the same
				// order.
				for(int i = 0;i < info.m_aStepList.Count;i++){
					if(i < (info.m_aStepList.Count - 1)){
						strRateList += info.m_aStepList[i].m_iRateMin.ToString() + "～" + (info.m_aStepList[i + 1].m_iRateMin - 1).ToString() + "\n";
					}
					else{
						strRateList += info.m_aStepList[i].m_iRateMin.ToString() + "～\n";
					}
					ParameterStructures.Message message = new ParameterStructures.Message();
					message.Initialize(ParameterManager.eTable.DANCE_HALL_MESSAGE, info.m_aStepList[i].m_iTextID);
					strNickNameList += message.GetMessage() + "\n";
				}
				GameObject Label_rateList = nicknameList.transform.FindChild("Label_rateList").gameObject;
				Label_rateList.GetComponent<UILabel>().text = strRateList;
				
				GameObject Label_nicknameList = nicknameList.transform.FindChild("Label_nicknameList").gameObject;
				Label_nicknameList.GetComponent<UILabel>().text = strNickNameList;
			}
			
			GameObject BG_Info = m_Panel_Ranking.transform.transform.FindChild("BG_Info").gameObject;
			List<TabInfo> tabList = new List<TabInfo>();
			// Content and tab objects are found by their numbered names, and InitializeTab gets
			// the list before it is stored.
			for(int i = 0;i < (int)eTab.NUM;i++){
				GameObject content = BG_Info.transform.FindChild("Content" + (i + 1)).gameObject;
				GameObject tab     = BG_Info.transform.FindChild("Tab" + (i + 1)).gameObject;	
				TabInfo tabinfo = new TabInfo();
				tabinfo.m_Content = content;
				tabinfo.m_Tab     = tab;
				tabinfo.m_iGroupID = 1;
				tabList.Add( tabinfo );
			}
			InitializeTab(tabList);
			m_aTabList = tabList;
			for(int i = 0;i < (int)eTab.NUM;i++){
				GameObject label = tabList[i].m_Content.transform.FindChild("subtitle/label").gameObject;
				label.GetComponent<UILabel>().text = info.m_strEventName;
			}
		}
		
		SetTweener(prefab.GetComponentsInChildren<UITweener>());
		
		yield break;
	}
#endregion

#region Callback
	protected override void Callback_SetIn( bool bSkip ){
		base.Callback_SetIn(bSkip);
		
		UserDataStructures.DanceHall.DanceHallInfo info = UserDataManager.GetDanceHall().m_EventDanceHall;
		if(info != null){
			{
				List<UserDataStructures.DanceHall.Ranking> aRanking = info.m_aRankingList;
				// Finds the player's row by unique ID and scrolls so it sits about third from the
				// top: v = index - 2, clamped to 0..count-5. With 10 rows, index 8 gives v = 5 and
				// index 1 gives v = 0; with 5 or fewer rows nothing moves.
				if(aRanking.Count > 0){
					GameObject Panel_RankList = m_Panel_Ranking.transform.FindChild("BG_Info/Content2/Panel_RankList_Event").gameObject;
					GameObject Grid = Panel_RankList.transform.FindChild("Grid").gameObject;
					
					for(int i = 0;i < aRanking.Count;i++){
						if(aRanking[i].m_lUniqueID == UserDataManager.GetUser().m_lUniqueID){
							
							float cellheight = Grid.GetComponent<UIGrid>().cellHeight;
							int v = i - 2;
							int max = System.Math.Max(aRanking.Count - 5, 0);
							int min = 0;
							if(v > max){
								v = max;
							}
							if(v < min){
								v = min;
							}
							
							// The panel moves up by v rows while its clip offset gets the opposite
							// amount, shifting the visible window; cellHeight 80 and v = 3 give y
							// +240 and clip offset y -240. The offset is assigned, not added.
							Vector3 panelPos = Panel_RankList.transform.localPosition;
							panelPos.y += v * cellheight;
							Panel_RankList.transform.localPosition = panelPos;
							UIPanel panel = Panel_RankList.GetComponent<UIPanel>();
							panel.clipOffset = new Vector2(panel.clipOffset.x, -v * cellheight);
							
							break;
						}
					}
				}
			}
		}
	}
#endregion
}
