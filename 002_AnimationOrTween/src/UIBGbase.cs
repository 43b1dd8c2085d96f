/*
 * Full-size background panel with two variants. Setup builds the prefab and caches it. SetType
 * then activates one of the BG and EventDancehallBG children and deactivates the other, so SetType
 * must be called after Setup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

//-------------------------------
// UIの背景（大きめ）
//-------------------------------
public class UIBGbase : UIBase
{

	public enum eType
	{
		NORMAL = 0, // 通常
		DANCE_HALL  // 楽園
	}

	protected GameObject m_Panel_BGbase;

	protected override IEnumerator Setup(params object[] args)
	{
		// プレハブを追加.
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_BGbase", GlobalInterface.UIRootCenter.transform, false));
		
		// アッセットに保持.
		m_Panel_BGbase = prefab;

		yield break;
	}

	public void SetType( eType type )
	{
		GameObject NormalBg  = m_Panel_BGbase.transform.FindChild( "BG" ).gameObject;
		GameObject DanceHallBg = m_Panel_BGbase.transform.FindChild( "EventDancehallBG" ).gameObject;

		// Only the two listed values change anything; any other value leaves both backgrounds as
		// they were.
		switch( type )
		{
		case eType.NORMAL:
			NGUITools.SetActive (NormalBg, true);
			NGUITools.SetActive (DanceHallBg, false);
			break;
		case eType.DANCE_HALL:
			NGUITools.SetActive (NormalBg, false);
			NGUITools.SetActive (DanceHallBg, true);
			break;
		}
	}
}
