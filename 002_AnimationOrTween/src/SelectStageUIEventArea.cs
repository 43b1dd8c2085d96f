/*
 * Lays out the weekly event stages and, when a guerrilla event is running, a separately loaded
 * guerrilla area with its own stages, showing each stage's stamina cost and earned trophy cups.
 * Every stage that is built is appended to m_aStage. Its position there is the button index used
 * by InitializeClick, SetEnableButton and IsClick, so weekly stages come first and guerrilla
 * stages follow. Stages the user's maximum stamina cannot cover are disabled at setup. Each run
 * step refreshes the guerrilla countdown, and GetSelected turns a clicked stage into a fresh
 * selection record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectStageUIEventArea : UIBase
{
	/// <summary>
	/// One built stage: its ID, the created stage object and its clickable piece child.
	/// </summary>
	protected class StageInfo
	{
		public int m_iStageID;
		public GameObject m_Stage;
		public GameObject m_piece;
	};

	/// <summary>
	/// Objects of the loaded guerrilla area. m_Trans stays null when loading produced nothing,
	/// which Callback_SetIn checks.
	/// </summary>
	protected class GuerrillaInfo
	{
		public GameObject m_Guerrilla;
		public GameObject m_Trans;
		public GameObject m_GuerrillaStage;
	};

	protected GuerrillaInfo m_Guerrilla = new GuerrillaInfo();
	protected List<StageInfo> m_aStage = new List<StageInfo>();

	public SelectStageUIEventArea() {}

	protected override IEnumerator Setup(object[] args = null)
	{
		GameObject prefab;
		prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_EventArea",GlobalInterface.UIRootCenter.transform, false));

		GameObject pos_EventArea = prefab.transform.FindChild("pos_EventArea").gameObject;
		GameObject pos_Guerrilla = prefab.transform.FindChild("pos_Guerrilla").gameObject;

		UserDataStructures.StageWeek stage_week = SelectStageGlobalInterface.StageWeek;
		if(stage_week != null){
			GameObject EventArea = Utility.CreateGameObject("Prefabs/Units/EventArea_0001",pos_EventArea.transform,false);
			// There are three fixed slots; slot i uses the pos_Stage and EventStage prefab
			// numbered i+1, so i=0 gives pos_Stage01 and EventStage_01. A slot whose stage
			// parameter is missing is hidden and left out of m_aStage.
			for(int i=0; i<3; ++i){
				string strStage = string.Format("{0:00}", i+1);
				string strDifficulty = string.Format("{0:00}", i+1);
				GameObject pos_Stage = EventArea.transform.FindChild("pos_Stage"+strStage).gameObject;
				ParameterStructures.Stage parameter = SingletonMonoBehaviour<ParameterManager>.Instance.GetStage(stage_week.m_aiStage[i]);
				if(parameter == null ){
					NGUITools.SetActive(pos_Stage, false);
				}else{
					GameObject stage = Add(Utility.CreateGameObject("Prefabs/Units/EventStage_"+strDifficulty,pos_Stage.transform,false));

					GameObject stamina = stage.transform.FindChild("piece/stamina").gameObject;
					object[] args_message = new object[]{
						parameter.consume_strength.ToString(),
					};
					stamina.GetComponent<UILabel>().text = UIManager.GetDialogMessage(121, args_message);

					GameObject Cups = stage.transform.FindChild("piece/Cups").gameObject;

					for(int k=0; k<Constant.STAGE_TROPHY_MAX; k++)
					{
						GameObject child = Cups.transform.FindChild(string.Format("{0:00}", (k+1))).gameObject;
						UserDataStructures.Stage Stage = UserDataManager.GetStageFromStageID(UserDataManager.GetStageWeek().m_aiStage[i]);
						// Cup k+1 is shown when k is below the trophy count, so with two trophies
						// cups 01 and 02 show and the rest hide.
						if(k < Stage.m_iTrophy){
							NGUITools.SetActive(child, true);
						}else{
							NGUITools.SetActive(child, false);
						}
					}

					StageInfo info = new StageInfo();
					info.m_iStageID = stage_week.m_aiStage[i];
					info.m_Stage = stage;
					info.m_piece = stage.transform.FindChild("piece").gameObject;
					m_aStage.Add(info);
				}
			}
		}

		UserDataStructures.StageGuerrilla stage_guerrilla = SelectStageGlobalInterface.StageGuerrilla;
		if( stage_guerrilla != null ){
			// Waits for the load to finish. The loaded object arrives only through the callback,
			// so m_Guerrilla.m_Guerrilla stays null if none was produced.
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadGuerrillaEventArea(
				(int)stage_guerrilla.m_lUniqueID,
				pos_Guerrilla.transform,
				( GameObject ret ) => { m_Guerrilla.m_Guerrilla = ret; }
			));
			if(m_Guerrilla.m_Guerrilla != null){
				m_Guerrilla.m_Trans = m_Guerrilla.m_Guerrilla.transform.FindChild("Trans").gameObject;

				GameObject pos_GuerrillaStage = m_Guerrilla.m_Trans.transform.FindChild("pos_GuerrillaStage").gameObject;
				m_Guerrilla.m_GuerrillaStage = Utility.CreateGameObject("Prefabs/Units/GuerrillaStage",pos_GuerrillaStage.transform,false);

				GameObject Label_subtitle = m_Guerrilla.m_GuerrillaStage.transform.FindChild("Label_subtitle").gameObject;
               	Label_subtitle.GetComponent<UILabel>().text = stage_guerrilla.m_strName;

				for(int i=0; i<3; ++i){
					string strStage = string.Format("{0:00}", i+1);
					string strDifficulty = string.Format("{0:00}", i+1);
					GameObject pos_Stage = m_Guerrilla.m_Trans.transform.FindChild("Stages/pos_Stage"+strStage).gameObject;
					ParameterStructures.Stage parameter = SingletonMonoBehaviour<ParameterManager>.Instance.GetStage(stage_guerrilla.m_aiStage[i]);
					if(parameter == null ){
						NGUITools.SetActive(pos_Stage, false);
					}else{
						GameObject stage = Add(Utility.CreateGameObject("Prefabs/Units/GuerrillaStage_"+strDifficulty,pos_Stage.transform,false));

						GameObject stamina = stage.transform.FindChild("piece/stamina").gameObject;
						object[] args_message = new object[]{
							parameter.consume_strength.ToString(),
						};
						stamina.GetComponent<UILabel>().text = UIManager.GetDialogMessage(121, args_message);

						GameObject Cups = stage.transform.FindChild("piece/Cups").gameObject;

						for(int k=0; k<Constant.STAGE_TROPHY_MAX; k++)
						{
							GameObject child = Cups.transform.FindChild(string.Format("{0:00}", (k+1))).gameObject;
							UserDataStructures.Stage Stage = UserDataManager.GetStageFromStageID(stage_guerrilla.m_aiStage[i]);
							if(k < Stage.m_iTrophy){
								NGUITools.SetActive(child, true);
							}else{
								NGUITools.SetActive(child, false);
							}
						}

						StageInfo info = new StageInfo();
						info.m_iStageID = stage_guerrilla.m_aiStage[i];
						info.m_Stage = stage;
						info.m_piece = stage.transform.FindChild("piece").gameObject;
						m_aStage.Add(info);
					}
				}
			}
		}
		
		// Buttons are registered only when at least one stage was built, and in m_aStage order.
		if( m_aStage.Count > 0 ){
			List<GameObject> buttons = new List<GameObject>();
			for(int i=0; i<m_aStage.Count; ++i){
				buttons.Add(m_aStage[i].m_piece);
			}
			InitializeClick(buttons);

			// スタミナチェック.(ここで非アクティブにしちゃう)
			int stamina_max = UserDataManager.GetUser().m_iStaminaMax;
			for(int i=0; i<m_aStage.Count; ++i){
				ParameterStructures.Stage parameter = SingletonMonoBehaviour<ParameterManager>.Instance.GetStage(m_aStage[i].m_iStageID);
				if(parameter == null){
					continue;
				}
				// A stage costing more than the maximum stamina can never be started, so its
				// button is disabled. For example, with a maximum of 50, a cost of 60 disables the
				// button and a cost of 50 keeps it enabled.
				if( stamina_max < parameter.consume_strength 
				){
					SetEnableButton(i, false);
				}else{
					SetEnableButton(i, true);
				}
			}
		}

		// 反映開始.
        SetTweener(prefab.GetComponentsInChildren<UITweener>());

		yield break;
	}

	/// <summary>
	/// Refreshes the countdown to the guerrilla group's end, clamped to zero once the end has
	/// passed. It does this only when a group and the guerrilla stage object both exist.
	/// </summary>
	protected override void Callback_Run()
	{
		UserDataStructures.StageGuerrilla stage_guerrilla = SelectStageGlobalInterface.StageGuerrilla;
		if( stage_guerrilla != null ){
			if( stage_guerrilla.m_Group != null && m_Guerrilla.m_GuerrillaStage != null ){
				System.TimeSpan div;
				if( stage_guerrilla.m_Group.m_dtEnd >= UserDataManager.GetEtc().GetTime()){
					div = stage_guerrilla.m_Group.m_dtEnd - UserDataManager.GetEtc().GetTime();
				}else{
					div = new System.TimeSpan(0,0,0);
				}
				GameObject time = m_Guerrilla.m_GuerrillaStage.transform.FindChild("time/Label_value").gameObject;
				// TimeSpan.Hours excludes whole days, so 1 day 2 h 3 min 4 s remaining shows as
				// 02:03:04.
				string strHours = string.Format("{0:00}", div.Hours);
				string strMinutes = string.Format("{0:00}", div.Minutes);
				string strSeconds = string.Format("{0:00}", div.Seconds);
				time.GetComponent<UILabel>().text = strHours + ":" + strMinutes + ":" + strSeconds;
			}
		}
	}

	/// <summary>
	/// Returns a selection for the first clicked stage, holding a new stage record whose parameters
	/// are initialised from the stored ID. If that initialisation fails, or nothing was clicked,
	/// the result is null.
	/// </summary>
	public SelectStageGlobalInterface.SelectedInfo GetSelected()
	{
		for(int i=0; i<m_aStage.Count; ++i){
			if( IsClick(i) ){
				SelectStageGlobalInterface.SelectedInfo ret = new SelectStageGlobalInterface.SelectedInfo();
				ret.m_Stage = new UserDataStructures.Stage();
				ret.m_Stage.m_Stage = new ParameterStructures.Stage();
				if( ret.m_Stage.m_Stage.InitializeFromStageID(m_aStage[i].m_iStageID) == false ){
					break;
				}
				return ret;
			}
		}
		return null;
	}

	protected override void Callback_SetIn(bool bSkip)
	{
		base.Callback_SetIn(bSkip);

		// m_Trans is set only when the guerrilla area loaded, so its entry animation and sound
		// play only in that case.
		if( m_Guerrilla.m_Trans != null ){
			Utility.ReplayAutoAnimation(m_Guerrilla.m_Trans);
 			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se079");
		}
	}
};
