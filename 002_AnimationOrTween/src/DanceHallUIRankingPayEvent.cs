/*
 * Event version of the ranking reward panel, built from the event prefab with the same hand-placed
 * header and item rows. SetTitle writes a caller-supplied heading into the subtitle label, and
 * SetRankingPayList can be called again to replace the rows. Both read m_Panel_RankingPay_Event,
 * so they need Setup to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DanceHallUIRankingPayEvent : UIBase {

#region variables
	protected GameObject m_Panel_RankingPay_Event = null;
	
	protected List<DanceHallUIPayForm> m_aPayForm = new List<DanceHallUIPayForm>();
#endregion



#region Initialize
	protected override IEnumerator Setup(object[] args = null)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_RankingPay_Event", GlobalInterface.UIRootCenter.transform, false));
		m_Panel_RankingPay_Event = prefab;
		
		SetTweener(prefab.GetComponentsInChildren<UITweener>());
		
		yield break;
	}
#endregion
	
#region Set
	public void SetTitle(string title){
		GameObject gobj = m_Panel_RankingPay_Event.transform.FindChild("RankingPay/subtitle/label").gameObject;
		gobj.GetComponent<UILabel>().text = title;
	}
	
	public IEnumerator SetRankingPayList(List<UserDataStructures.DanceHall.RankingPay> list){
		// Old rows are destroyed and cleared first, keeping m_aPayForm and the new offset list the
		// same length and order.
		foreach (DanceHallUIPayForm form in m_aPayForm) {
			Destroy(form);
		}
		m_aPayForm.Clear();
		
		GameObject Panel_RankingPayList = m_Panel_RankingPay_Event.transform.FindChild("RankingPay/Panel_RankingPayList").gameObject;
		GameObject Grid = Panel_RankingPayList.transform.FindChild("Grid").gameObject;
		
		List<float> offset = new List<float>();
		for (int i = 0; i < list.Count; i++) {
			{
				DanceHallUIPayForm payform = m_Panel_RankingPay_Event.AddComponent<DanceHallUIPayForm>();
				payform.InitializeImmediately(new object[]{ DanceHallUIPayForm.eType.TYPE_00, Grid.transform });
				payform.SetRankingPay(list[i]);
				m_aPayForm.Add(payform);
			}
			// A header's gap is half its own height plus half an item height, and each item adds a
			// full item height.
			offset.Add(DanceHallUIPayForm.GetHeight(DanceHallUIPayForm.eType.TYPE_00) * 0.5f + DanceHallUIPayForm.GetHeight(DanceHallUIPayForm.eType.TYPE_01) * 0.5f);
			
			List<UserDataStructures.DanceHall.RankingPayItem> itemlist = list[i].m_aPayItem;
			for(int j = 0;j < itemlist.Count;j++){
				DanceHallUIPayForm payform = m_Panel_RankingPay_Event.AddComponent<DanceHallUIPayForm>();
				payform.InitializeImmediately(new object[]{ DanceHallUIPayForm.eType.TYPE_01, Grid.transform });
				payform.SetRankingPayItem(itemlist[j]);
				m_aPayForm.Add(payform);
				
				offset.Add(DanceHallUIPayForm.GetHeight(DanceHallUIPayForm.eType.TYPE_01));
			}
		}
		
		// Rows are placed top-down from y = 0; a header of 60 and items of 40 with one tier of
		// three items give 0, -50, -90 and -130.
		float y = 0.0f;
		for(int i = 0;i < m_aPayForm.Count;i++){
			Vector2 pos = new Vector2(0.0f, y);
			m_aPayForm[i].SetPosition(pos);
			y -= offset[i];
		}
		
		// Turned off so the grid leaves the hand-placed rows alone; the scroll view is then reset
		// to the list start.
		Grid.GetComponent<UIGrid>().enabled = false;
		
		Panel_RankingPayList.GetComponent<UIScrollView>().ResetPosition();
		
		yield break;
	}
#endregion
}
