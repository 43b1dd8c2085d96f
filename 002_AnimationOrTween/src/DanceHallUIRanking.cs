/*
 * Builds the normal dance hall ranking screen with three tabs: the top ranking list, the list
 * around the player, and the player's title with the rate ranges of all titles. Every row is a
 * DanceHallUIRankForm component added to the panel object; each instantiates its own prefab under
 * a grid and is kept in one of two lists. All data comes from m_NormalDanceHall, and when that is
 * null only the tabs and tweeners are set up. When the screen is shown, the second list is
 * scrolled so the player's row comes into view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;


public class DanceHallUIRanking : UIListBase
{
	protected GameObject m_Panel_Ranking;
	/// <summary>
	/// Rows of the top ranking tab and of the player-area tab, one component per row.
	/// </summary>
	protected List<DanceHallUIRankForm> m_aHigherRankForm = new List<DanceHallUIRankForm>();
	protected List<DanceHallUIRankForm> m_aRankForm = new List<DanceHallUIRankForm>();

	public enum eTab
	{
		HIGHER_RANK = 0,
		MYSELF_RANK,
		TITLE,
		
		NUM,
	}

	// タブのグループ (同じグループのタブは同時に表示しない)
	public enum eGROUP_ID
	{
		NONE = 0,
		PRIZE,
	}
	
	protected override IEnumerator Setup(params System.Object[] args)
	{
		GameObject Panel_Ranking = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Ranking",
			GlobalInterface.UIRootCenter.transform, false));
		m_Panel_Ranking = Panel_Ranking;

		UserDataStructures.DanceHall.DanceHallInfo danceInfo = UserDataManager.GetDanceHall().m_NormalDanceHall; //danceInfoリストセット
		if(danceInfo != null){
			List<UserDataStructures.DanceHall.Ranking> rankingHigher = danceInfo.m_aHigherRankingList;
			{
				GameObject Panel_RankList = m_Panel_Ranking.transform.FindChild("BG_Info/Content1/Panel_RankList").gameObject;
				{
					GameObject Grid = Panel_RankList.transform.FindChild("Grid").gameObject;
					for(int i=0; i<rankingHigher.Count; i++)
					{
						// Several components of the same type are stacked on the one panel object;
						// each owns a separate prefab instance under Grid.
						DanceHallUIRankForm rankform = m_Panel_Ranking.AddComponent<DanceHallUIRankForm>();
						object[] aArgs = {
							DanceHallUIRankForm.eType.TYPE_01,
							Grid.transform,
						};
						rankform.InitializeImmediately(aArgs);
						
						rankform.SetDanceHallRanking(rankingHigher[i], danceInfo.m_aStepList);
						rankform.SetSubType(DanceHallUIRankForm.eSubType.NORMAL);
						
						m_aHigherRankForm.Add(rankform);
					}
					// Reposition lays out the new rows before the scroll view is reset to its
					// start.
					Grid.GetComponent<UIGrid>().Reposition();
				}
				Panel_RankList.GetComponent<UIScrollView>().ResetPosition();
			}
			
			// ランキング情報.
			{
				List<UserDataStructures.DanceHall.Ranking> rankingList = danceInfo.m_aRankingList;
				// An empty list means the player has no ranking entry, so a message is shown in
				// place of rows.
				if(rankingList.Count > 0)
				{
					GameObject Panel_RankList = m_Panel_Ranking.transform.FindChild("BG_Info/Content2/Panel_RankList").gameObject;
					{
						GameObject Grid = Panel_RankList.transform.FindChild("Grid").gameObject;
						for(int i=0; i<rankingList.Count; i++)
						{
							DanceHallUIRankForm rankform = m_Panel_Ranking.AddComponent<DanceHallUIRankForm>();
							object[] aArgs = {
								DanceHallUIRankForm.eType.TYPE_01,
								Grid.transform,
							};
							rankform.InitializeImmediately(aArgs);
							
							rankform.SetDanceHallRanking(rankingList[i], danceInfo.m_aStepList);
							rankform.SetSubType(DanceHallUIRankForm.eSubType.NORMAL);
							
							m_aRankForm.Add(rankform);
						}
					}
				}else{
					//まだ参加していないけどみてもいい状態
					GameObject Not_Participate = m_Panel_Ranking.transform.FindChild("BG_Info/Content2/Not_Participate").gameObject;
					{
						GameObject Label = Not_Participate.transform.FindChild("Label").gameObject;
						Label.GetComponent<UILabel>().text = UIManager.GetDialogMessage(1008);
						NGUITools.SetActive(Not_Participate, true);
					}
				}
			}
			
			GameObject Content3_nickname = m_Panel_Ranking.transform.FindChild("BG_Info/Content3/01_nickname").gameObject;
			int iRate = UserDataManager.GetUser().m_iDanceHallRate;

			GameObject Label_nickname = Content3_nickname.transform.FindChild("Label_nickname").gameObject;
			Label_nickname.GetComponent<UILabel>().text =
				UserDataManager.GetUser().GetDanceHallTitle();

			GameObject Label_rate = Content3_nickname.transform.FindChild("Label_rate").gameObject;
			Label_rate.GetComponent<UILabel>().text = 
				iRate.ToString();

			// Counts the steps whose minimum rate the player has reached, and steps back one at
			// the first it has not reached. With minimums 0, 100, 300 and rate 150: 0 and 100 pass
			// (index 2), then 300 stops the loop, giving index 1, the 100 step. A rate below the
			// first minimum still gives 0.
			int index_title = 0;
			foreach(UserDataStructures.DanceHall.Step step in danceInfo.m_aStepList)
			{
				if(iRate < step.m_iRateMin) { index_title = Mathf.Max(index_title-1, 0); break; } // 除外.
				index_title++;
			}

			GameObject Label_nextUp_value = Content3_nickname.transform.FindChild("Label_nextUp_value").gameObject;
			// The gap to the next title is the next step's minimum minus the rate, 300 - 150 = 150
			// in the example. When there is no further step, including when the loop ran past
			// every step, it shows 0.
			if(danceInfo.m_aStepList.Count > (index_title+1))
			{
				Label_nextUp_value.GetComponent<UILabel>().text = 
					(danceInfo.m_aStepList[index_title+1].m_iRateMin - iRate).ToString();
			}
			else
			{
				Label_nextUp_value.GetComponent<UILabel>().text = "0";
			}
			
			GameObject Content3_nicknameList = m_Panel_Ranking.transform.FindChild("BG_Info/Content3/02_nicknameList").gameObject;
			string strRateList = string.Empty;
			string strNickNameList = string.Empty;
			// Each range ends one below the next step's minimum and the last range is open, so
			// minimums 0, 100, 300 produce 0～99, 100～299 and 300～.
			for(int i=0; i<danceInfo.m_aStepList.Count; i++)
			{
				if(i < danceInfo.m_aStepList.Count - 1)
				{
					strRateList += 
						danceInfo.m_aStepList[i].m_iRateMin.ToString() + "～" +
						(danceInfo.m_aStepList[i+1].m_iRateMin-1).ToString() + "\n";
				}
				else
				{
					strRateList += 
						danceInfo.m_aStepList[i].m_iRateMin.ToString() + "～\n";
				}
				
				// Title names come from the dance hall message table by each step's text ID, one
				// per line to match the rate lines.
				ParameterStructures.Message message = new ParameterStructures.Message();
				message.Initialize(ParameterManager.eTable.DANCE_HALL_MESSAGE, danceInfo.m_aStepList[i].m_iTextID);
				strNickNameList += message.GetMessage() + "\n";
			}

			GameObject Label_rateList = Content3_nicknameList.transform.FindChild("Label_rateList").gameObject;
			Label_rateList.GetComponent<UILabel>().text = strRateList;

			GameObject Label_nicknameList = Content3_nicknameList.transform.FindChild("Label_nicknameList").gameObject;
			Label_nicknameList.GetComponent<UILabel>().text = strNickNameList;
		}
		
		GameObject BG_Info = Panel_Ranking.transform.transform.FindChild("BG_Info").gameObject;
		List< TabInfo > tabList = new List< TabInfo >();
		// Tab i pairs Content(i+1) with Tab(i+1), and all three tabs share one group ID.
		for(int i=0; i<(int)eTab.NUM; i++)
		{
			GameObject Content = BG_Info.transform.FindChild("Content"+(i+1)).gameObject;
			GameObject Tab = BG_Info.transform.FindChild("Tab"+(i+1)).gameObject;
			TabInfo tabinfo = new TabInfo();
			tabinfo.m_Content = Content;
			tabinfo.m_Tab = Tab;
			tabinfo.m_iGroupID = (int)eGROUP_ID.PRIZE;
			tabList.Add(tabinfo);
		}
		InitializeTab(tabList);
		
		SetTweener(Panel_Ranking.GetComponentsInChildren<UITweener>());
		

		yield break;
	}

	/// <summary>
	/// Runs the base show first, then finds the player's row in the list and scrolls to it.
	/// </summary>
	protected override void Callback_SetIn(bool bSkip)
	{
		base.Callback_SetIn(bSkip);
		// 自分が上位じゃない時に中位にスクロールさせます
		UserDataStructures.DanceHall.DanceHallInfo danceInfo = UserDataManager.GetDanceHall().m_NormalDanceHall; //danceInfoリストセット
		if (danceInfo != null)
		{
			List<UserDataStructures.DanceHall.Ranking> rankingList = danceInfo.m_aRankingList;
			if (rankingList.Count > 0)
			{
				GameObject Panel_RankList = m_Panel_Ranking.transform.FindChild("BG_Info/Content2/Panel_RankList").gameObject;
				GameObject Grid = Panel_RankList.transform.FindChild("Grid").gameObject;
				for (int i = 0; i < rankingList.Count; i++)
				{
					if (rankingList[i].m_lUniqueID == UserDataManager.GetUser().m_lUniqueID)
					{
						float fCellHeight = Grid.GetComponent<UIGrid>().cellHeight;
						// Aims to leave two rows above the player, clamped to 0 and to count - 5.
						// With 20 rows, a player at 10 scrolls 8 cells, a player at 1 scrolls 0,
						// and a player at 19 hits the cap of 15. With 5 rows or fewer the list
						// never scrolls.
						int rank = i - 2;
						int max = System.Math.Max(rankingList.Count - 5, 0);
						int min = 0;
						if (rank > max) { rank = max; }
						if (rank < min) { rank = min; }
						// The panel moves up by the scroll distance and its clip offset moves down
						// by the same amount, so the visible area stays fixed while the rows
						// shift, as in an NGUI scroll view.
						Vector3 movePos = Panel_RankList.transform.localPosition;
						movePos.y += rank * fCellHeight;
						Panel_RankList.transform.localPosition = movePos;
						UIPanel uiPanel = Panel_RankList.GetComponent<UIPanel>();
						uiPanel.clipOffset = new Vector2(uiPanel.clipOffset.x, -rank * fCellHeight);
						break;
					}
				}
			}
		}
	}
}
