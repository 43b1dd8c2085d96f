/*
 * One rival row in the dance hall list with a single battle button. SetupImmediately creates the
 * row prefab under a given parent. SetDanceHallRival fills it with the rival's leader icon, name,
 * rank, stats, title and step. GetSelected hands back the rival data once the battle button has
 * been clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class DanceHallUIRivalForm : UIFormBase {

#region enum
	public enum eType {
		TYPE_01 = 0,
		NUM,
	};
	public enum eButton {
		BATTLE = 0,
		NUM,
	};
	public enum eMode {
		NORMAL = 0,
		EVENT,
	};
	
	/// <summary>
	/// Returned by GetSelected so the caller gets both the clicked row and the rival it shows.
	/// </summary>
	public class SelectedInfo{
		public DanceHallUIRivalForm m_This;
		public UserDataStructures.DanceHall.Rival m_DanceHallRival;
	};
#endregion

#region variables
	protected GameObject m_RivalForm = null;
	protected GameObject				m_Unit_element_CL		= null;
	
	/// <summary>
	/// Rival last passed to SetDanceHallRival; null before that, so an early click yields null
	/// rival data.
	/// </summary>
	protected UserDataStructures.DanceHall.Rival m_DanceHallRival = null;
#endregion



#region Initialize

	protected override bool IsDefaultVisible()
	{
		return true;
	}
	
	protected override void SetupImmediately(object[] args = null)
	{
		// Expects exactly two arguments, an eType then a parent Transform; anything else reports
		// setup failure and creates nothing.
		if(args == null || args.Length != 2){
			SetupResult(false);
			return;
		}
		eType eType = (eType)args[0];
		Transform parent = (Transform)args[1];
		
		// Indexed by eType, so every type value needs a path here; only TYPE_01 has one.
		string[] paths = {
			"Prefabs/Units/Rival_form_01", 
		};
		GameObject prefab = Add(Utility.CreateGameObject(paths[(int)eType], parent, false));
		m_RivalForm = prefab;
		
		{
			// List order sets the click indices, matching eButton.BATTLE = 0.
			List<GameObject> buttons = new List<GameObject>();
			buttons.Add(prefab.transform.FindChild("Button_battle").gameObject);
			InitializeClick(buttons);
		}
	}
#endregion
	
#region Set
	public void SetDanceHallRival(UserDataStructures.DanceHall.Rival dancehallrival, List<UserDataStructures.DanceHall.Step> stepList){
		
		ParameterStructures.Character chara = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(dancehallrival.m_iLeaderCharacterID);
		//キャラクターアイコン
		GameObject pos_charaIona = m_RivalForm.transform.FindChild("pos_charaIcon").gameObject;
		GameObject goUnitElementCL = UIManager.CreateUnitElementCL(chara, pos_charaIona.transform, true );
		//ユーザー名
		GameObject gobj_Username =  m_RivalForm.transform.FindChild("00_Username").gameObject;
		gobj_Username.GetComponent<UILabel>().text = dancehallrival.m_strName;
		//順位
		GameObject gobj_Rank = m_RivalForm.transform.FindChild("01_Rank/Rank_value").gameObject;
		gobj_Rank.GetComponent<UILabel>().text = dancehallrival.m_iRank.ToString();
		//ヒットポイント
		GameObject gobj_hitpoint = m_RivalForm.transform.FindChild("02_HP/HP_value").gameObject;
		gobj_hitpoint.GetComponent<UILabel>().text = dancehallrival.m_iHitPoint.ToString();
		//攻撃力
		GameObject gobj_attack = m_RivalForm.transform.FindChild("06_ATK/ATK_value").gameObject;
		gobj_attack.GetComponent<UILabel>().text = dancehallrival.m_iAttack.ToString();
		//称号
		GameObject gobj_nickname = m_RivalForm.transform.FindChild("04_Nickname/Nickname_value").gameObject;
		gobj_nickname.GetComponent<UILabel>().text = UserDataStructures.DanceHall.GetTitle(dancehallrival.m_iRate, stepList);
		//現在ステップ
		GameObject gobj_step = m_RivalForm.transform.FindChild("07_Step/Step_value").gameObject;
		// The step is computed from the rival's rate and written back into the passed rival
		// object, not only displayed.
		dancehallrival.m_iStep = UserDataStructures.DanceHall.GetStep(dancehallrival.m_iRate, stepList);
		gobj_step.GetComponent<UILabel>().text = dancehallrival.m_iStep.ToString();
		// 古いのを消す
		Destroy( m_Unit_element_CL );
		// 新しいのを保持
		m_Unit_element_CL		= goUnitElementCL;
		
		//保持
		m_DanceHallRival = dancehallrival;
	}
	
	public void SetMode(eMode mode){
		
	}
#endregion
	
#region Get
	
	// 未選択の場合は null が戻ります。
	public SelectedInfo GetSelected()
	{
		// A new SelectedInfo is built on each call while the button reports a click.
		if( IsClickBattleButton() ){
			return new SelectedInfo(){ m_This = this, m_DanceHallRival = this.m_DanceHallRival };
		}
		return null;
	}
#endregion
	
#region IsClick
	public bool IsClickBattleButton()
	{
		return IsClick((int)eButton.BATTLE);
	}
#endregion
}
