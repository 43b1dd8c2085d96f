/*
 * Shows the ranking reward panel: Setup creates it from its prefab, and SetRankingPayList fills
 * its scroll list with a header row per reward tier followed by one row per item in that tier,
 * positioned by hand instead of by the grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DanceHallUIRankingPay : UIBase {

#region variables
	protected GameObject m_Panel_RankingPay = null;
	
	protected List<DanceHallUIPayForm> m_aPayForm = new List<DanceHallUIPayForm>();
#endregion



#region Initialize
	protected override IEnumerator Setup(object[] args = null)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_RankingPay", GlobalInterface.UIRootCenter.transform, false));
		m_Panel_RankingPay = prefab;
		
		SetTweener(prefab.GetComponentsInChildren<UITweener>());
		
		yield break;
	}
#endregion
	
	
#region Set
	public IEnumerator SetRankingPayList(List<UserDataStructures.DanceHall.RankingPay> list){
		// Earlier rows are destroyed and the list cleared so a repeat call replaces the list; the
		// offset list below relies on m_aPayForm starting empty.
		foreach (DanceHallUIPayForm form in m_aPayForm) {
			Destroy(form);
		}
		m_aPayForm.Clear();
		
		GameObject Panel_RankingPayList = m_Panel_RankingPay.transform.FindChild("RankingPay/Panel_RankingPayList").gameObject;
		GameObject Grid = Panel_RankingPayList.transform.FindChild("Grid").gameObject;
		
		List<float> offset = new List<float>();
		for (int i = 0; i < list.Count; i++) {
			{
				DanceHallUIPayForm payform = m_Panel_RankingPay.AddComponent<DanceHallUIPayForm>();
				payform.InitializeImmediately(new object[]{ DanceHallUIPayForm.eType.TYPE_00, Grid.transform });
				payform.SetRankingPay(list[i]);
				m_aPayForm.Add(payform);
			}
			// offset holds, in the same order as m_aPayForm, the gap down to the next row: half a
			// header plus half an item after a header.
			offset.Add(DanceHallUIPayForm.GetHeight(DanceHallUIPayForm.eType.TYPE_00) * 0.5f + DanceHallUIPayForm.GetHeight(DanceHallUIPayForm.eType.TYPE_01) * 0.5f);
			
			List<UserDataStructures.DanceHall.RankingPayItem> itemlist = list[i].m_aPayItem;
			for(int j = 0;j < itemlist.Count;j++){
				DanceHallUIPayForm payform = m_Panel_RankingPay.AddComponent<DanceHallUIPayForm>();
				payform.InitializeImmediately(new object[]{ DanceHallUIPayForm.eType.TYPE_01, Grid.transform });
				payform.SetRankingPayItem(itemlist[j]);
				m_aPayForm.Add(payform);
				
				// After an item the gap is one full item height.
				offset.Add(DanceHallUIPayForm.GetHeight(DanceHallUIPayForm.eType.TYPE_01));
			}
		}
		
		// With a header 60 high and items 40 high, a tier with two items puts rows at 0, -50 and
		// -90.
		float y = 0.0f;
		for(int i = 0;i < m_aPayForm.Count;i++){
			Vector2 pos = new Vector2(0.0f, y);
			m_aPayForm[i].SetPosition(pos);
			y -= offset[i];
		}
		
		// Disabled so the grid does not lay the rows out again over these positions.
		Grid.GetComponent<UIGrid>().enabled = false;
		
		Panel_RankingPayList.GetComponent<UIScrollView>().ResetPosition();
		
		yield break;
	}
#endregion
}
