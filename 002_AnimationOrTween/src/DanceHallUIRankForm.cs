/*
 * Displays one player entry in a ranking list: icon, name, rank, rate, a title taken from the step
 * table, level and order widgets, and a marker when the entry is the current user.
 * SetupImmediately must run first to instantiate the prefab under the given parent, because every
 * setter finds children of m_RankForm. SetDanceHallRanking can be called again on the same form;
 * it destroys the widgets it created last time before storing the new ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;



public class DanceHallUIRankForm : UIFormBase
{
	public enum eType
	{
		TYPE_01 = 0,

		NUM,
	}
	public enum eSubType
	{
		NORMAL = 0,
		EVENT,
	}

	protected GameObject m_RankForm;
	/// <summary>
	/// Widgets created by the last SetDanceHallRanking call, kept so the next call can destroy
	/// them.
	/// </summary>
	protected GameObject m_Unit_element_CL;
	protected GameObject m_Unit_status_01;
	protected GameObject m_Unit_status_03;
	
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	protected override void SetupImmediately(params System.Object[] args)
	{
		// Requires an eType and a parent Transform; anything else fails setup. TYPE_01 is the only
		// type and maps to the single path below.
		if(args == null || args.Length != 2)
		{
			SetupResult(false); // error.
			return;
		}
		
		eType type = (eType)args[0];
		Transform parent = (Transform)args[1];
		
		string[] JOB_PATH =
		{
			"Prefabs/Units/Rank_form_01",
		};
		
		// Create gameObject.
		GameObject RankForm = Add(Utility.CreateGameObject(JOB_PATH[(int)type], parent, false));
		m_RankForm = RankForm;
	}

	public void SetDanceHallRanking(UserDataStructures.DanceHall.Ranking dancehallranking, List<UserDataStructures.DanceHall.Step> stepList)
	{
		// Chara.
		GameObject pos_charaIcon = m_RankForm.transform.FindChild("pos_charaIcon").gameObject;
		GameObject chara = UIManager.CreateUnitElementCL(dancehallranking.m_Character, pos_charaIcon.transform, true);
		// The new icon is created before the old one is destroyed; Unity defers Destroy until
		// after the current frame's update, so both exist briefly.
		Object.Destroy(m_Unit_element_CL); // Remove a historical data.
		m_Unit_element_CL = chara;
		
		// Name.
		GameObject Username = m_RankForm.transform.FindChild("00_Username").gameObject;
		Username.GetComponent<UILabel>().text = dancehallranking.m_strName;
		
		// Rank.
		GameObject Rank_value = m_RankForm.transform.FindChild("01_Rank/Rank_value").gameObject;
		Rank_value.GetComponent<UILabel>().text = dancehallranking.m_iRank.ToString();
		
		// Rate.
		GameObject Rate_value = m_RankForm.transform.FindChild("02_Rate/Rate_value").gameObject;
		Rate_value.GetComponent<UILabel>().text = dancehallranking.m_iRate.ToString();

		// EventRate.
		GameObject EventRate_value = m_RankForm.transform.FindChild("03_EventRate/EventRate_value").gameObject;
		EventRate_value.GetComponent<UILabel>().text = dancehallranking.m_iRate.ToString();

		// Nickname.
		GameObject Nickname_value = m_RankForm.transform.FindChild("04_Nickname/Nickname_value").gameObject;
		// The title is worked out from this entry's rate and the hall's step list.
		Nickname_value.GetComponent<UILabel>().text = UserDataStructures.DanceHall.GetTitle(dancehallranking.m_iRate, stepList);
		
		// Player.
		GameObject player = m_RankForm.transform.FindChild("05_player").gameObject;
		// Matched on unique ID, so only the current user's row shows the marker.
		NGUITools.SetActive(player, UserDataManager.GetUser().m_lUniqueID == dancehallranking.m_lUniqueID ? true : false);
		
		// Status01.
		GameObject pos_status01 = m_RankForm.transform.FindChild("pos_status01").gameObject;
		Object.Destroy(m_Unit_status_01); // Remove a historical data.
		m_Unit_status_01 = UIManager.CreateUnitStatus01(pos_status01.transform, dancehallranking.m_iLevel);
		
		// Status03.
		GameObject pos_status03 = m_RankForm.transform.FindChild("pos_status03").gameObject;
		Object.Destroy(m_Unit_status_03); // Remove a historical data.
		m_Unit_status_03 = UIManager.CreateUnitStatus03(pos_status03.transform, dancehallranking.m_iOrder);
	}

	/// <summary>
	/// Shows exactly one of the two rate rows; any value other than NORMAL or EVENT leaves both
	/// unchanged.
	/// </summary>
	public void SetSubType(eSubType type)
	{
		GameObject Rate = m_RankForm.transform.FindChild("02_Rate").gameObject;
		GameObject EventRate = m_RankForm.transform.FindChild("03_EventRate").gameObject;
		switch (type)
		{
		case eSubType.NORMAL:
			NGUITools.SetActive(Rate, true);
			NGUITools.SetActive(EventRate, false);
			break;
		case eSubType.EVENT:
			NGUITools.SetActive(Rate, false);
			NGUITools.SetActive(EventRate, true);
			break;
		}
	}
}
