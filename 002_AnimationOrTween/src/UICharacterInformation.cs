/*
 * Shows one character's details in an information panel: Setup instantiates the panel prefab under
 * the bottom UI root and a character prefab under the view UI's character anchor, attaches a
 * UICharacter component and registers two click buttons and two hold buttons. SetCharacter then
 * picks the leader window (3D model turned by the hold buttons) or the support window (cut-in
 * texture) and fills its labels through SetupObject. Callback_SetIn hides the shared top bar and
 * menus, activates ViewUI and deactivates Camera3D, saving each prior state; Callback_SetOut and
 * UnInitialize restore those states. Button indices come from the order in which Setup adds
 * buttons, which the enums mirror.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//=========================================
//キャラクター情報表示用UI
//=========================================
public class UICharacterInformation : UIBase {
	//---------------------------------------------
	// publicな定数
	//---------------------------------------------
	//ボタンコールバックでの処理の引数で使われる
	// Callback_OnClick, Callback_WillFinishClick, Callback_DidFinishClick
	public enum eButton
	{
		/// <summary>
		/// These values are the indices from the order Setup adds buttons to the list for
		/// InitializeClick: 0 is BG/BG_fade and 1 is Button_Skillcombo, so reordering either side
		/// breaks IsClick lookups.
		/// </summary>
		BG_FADE= 0,
		SKILL_COMBO,		// スキルコンボボタン

		NUM,
	}

	// 長押しボタンコールバックでの処理の引数で使われる Callback_OnHold
	public enum eButtonHold
	{
		/// <summary>
		/// Indices follow the list passed to InitializeHold in Setup: 0 is Button_turnLeft, 1 is
		/// Button_turnRight.
		/// </summary>
		TURN_LEFT=0,
		TURN_RIGHT,

		NUM,
	}

	//この表示を使用している箇所毎の識別用
	public enum eType
	{
		OK = 0,			//そのまま
		SELECT_CLOSE,	//UIStartScene用。OKが押されたらUI自体を消す

		NUM,
	}

	//---------------------------------------------
	// protectedな定数
	//---------------------------------------------
	protected float				ROTATE_SPEED=100.0f;

	//---------------------------------------------
	// protectedな変数
	//---------------------------------------------
	//劇中キャラ
	protected GameObject		m_Panel_CharacterInformation;
	/// <summary>
	/// Both are children of ViewUI found in Setup, and SetEnvironment always toggles them together.
	/// </summary>
	protected GameObject		m_Camera_CharacterInfo;
	protected GameObject		m_Anchor_characterInfo;
	/// <summary>
	/// Instance of the character prefab; its position_character/Rotation child is kept in
	/// m_Rotation and spun by the hold buttons.
	/// </summary>
	protected GameObject		m_character;

	protected GameObject		m_Rotation;
	/// <summary>
	/// Created by each SetupObject call and destroyed at the start of the next, so repeated
	/// SetCharacter calls do not stack icons or status objects.
	/// </summary>
	protected GameObject		m_Unit_element_CL;
	protected GameObject		m_Unit_status_01;

	//環境
	protected GameObject		m_Camera3D;
	/// <summary>
	/// Shared global objects; their active states are recorded so SetOut and UnInitialize can put
	/// them back.
	/// </summary>
	protected GameObject		m_ViewUI;

	/// <summary>
	/// Point at the new-logo and new-background objects of whichever window the last SetCharacter
	/// used; SetOut stops the logo's particles and hides the background.
	/// </summary>
	protected GameObject		m_logo_new;
	protected GameObject		m_bg_new_window;

	protected UICharacter		m_UICharacter;		//キャラクター情報表示用UI
	protected UserDataStructures.Character			m_Character;
	/// <summary>
	/// Rotation captured in Setup and reapplied on each leader display, so a model turned earlier
	/// faces its starting direction again.
	/// </summary>
	protected Quaternion		m_qRotate;

	/// <summary>
	/// Recorded in Callback_SetIn before hiding these UIs, restored in Callback_SetOut.
	/// </summary>
	protected bool				m_bUICommonTopVisible;
	protected bool				m_bUIMenusVisible;



	/// <summary>
	/// Initial values come from Setup, so UnInitialize has something to restore even if SetIn never
	/// ran; SetIn overwrites them.
	/// </summary>
	protected bool				m_bViewUIActive;
	protected bool				m_bCamera3DActive;

	//=========================================
	// protectedな関数
	//=========================================
	//----------------------------------
	// セットアップ
	//----------------------------------
	protected override IEnumerator Setup(object[] args=null)
	{
		//劇中キャラ
		GameObject	prefab		= Add( Utility.CreateGameObject("Prefabs/GUI/Panel_CharacterInformation_new", GlobalInterface.UIRootBottom.transform, false) );
		// m_ViewUI must be assigned before its children are searched, and m_character must exist
		// before m_Rotation is looked up.
		m_Panel_CharacterInformation	= prefab;
		m_Camera3D = GlobalInterface.Camera3D;
		m_bCamera3DActive = NGUITools.GetActive(m_Camera3D);
		m_ViewUI = GlobalInterface.ViewUI;
		m_bViewUIActive = NGUITools.GetActive(m_ViewUI);
		m_Camera_CharacterInfo = m_ViewUI.transform.FindChild("Camera_CharacterInfo").gameObject;
		m_Anchor_characterInfo = m_ViewUI.transform.FindChild("Anchor_characterInfo").gameObject;
		m_character	= Add( Utility.CreateGameObject("Prefabs/GUI/character", m_Anchor_characterInfo.transform, false) );

		m_Rotation		= m_character.transform.FindChild("position_character/Rotation").gameObject;
		m_qRotate		= m_Rotation.transform.localRotation;

		// The component goes on the bottom UI root rather than on the panel, and UnInitialize
		// destroys only this component.
		m_UICharacter = GlobalInterface.UIRootBottom.AddComponent<UICharacter>();

		//各ボタン
		{
			List<GameObject>	buttons	= new List<GameObject>();
			// Order of these adds fixes the eButton indices.
			buttons.Add( prefab.transform.FindChild("BG/BG_fade").gameObject );
			buttons.Add( prefab.transform.FindChild("Information/window02_trans/window02_Support_Details/Button_Skillcombo").gameObject );
			this.InitializeClick(buttons);
		}

		// ボタン
		GameObject	Buttons = prefab.transform.FindChild("Information/window01_trans/Buttons").gameObject;
		{
			List<GameObject>	buttons	= new List<GameObject>();
			// Order of these adds fixes the eButtonHold indices.
			buttons.Add( Buttons.transform.FindChild("Button_turnLeft").gameObject );
			buttons.Add( Buttons.transform.FindChild("Button_turnRight").gameObject );
			this.InitializeHold(buttons, 0.0f);
		}

		SetTweener( prefab.GetComponents<UITweener>() );

		yield break;
	}

	public IEnumerator SetCharacter(UserDataStructures.Character character, bool bNew = false)
	{
		// With no character the panel and m_Character keep their previous contents.
		if (character == null)
		{
			yield break;
		}

		//キャラクター情報セット
		m_Character = character;

		GameObject window01_trans = m_Panel_CharacterInformation.transform.FindChild("Information/window01_trans").gameObject;
		GameObject window02_trans = m_Panel_CharacterInformation.transform.FindChild("Information/window02_trans").gameObject;

		// Leader characters get the first window with a 3D model; others get the second window
		// with a cut-in image.
		if (character.m_Character.leader)
		{
			NGUITools.SetActive(window01_trans, true);
			NGUITools.SetActive(window02_trans, false);

			//キャラクター表示
			GameObject Rotation		= m_character.transform.FindChild("position_character/Rotation").gameObject;
			// model_size picks a sized mount point, e.g. model_size 2 looks for child "size_2"; if
			// no such child exists, reading .gameObject throws.
			GameObject size = Rotation.transform.FindChild("size_" + character.m_Character.model_size.ToString()).gameObject;
			// Waits for the model setup to finish before the labels are filled.
			yield return StartCoroutine(m_UICharacter.Setup(character, size.transform, true));

			GameObject window01_Leader_Details = window01_trans.transform.FindChild("window01_Leader_Details").gameObject;
			SetupObject(character, window01_Leader_Details);
	
			m_logo_new = window01_trans.transform.FindChild("logo/logo_new").gameObject;
			NGUITools.SetActive(m_logo_new, bNew);

			m_bg_new_window = m_Panel_CharacterInformation.transform.FindChild("BG/bg_new_window01").gameObject;
			NGUITools.SetActive(m_bg_new_window, bNew);
			
			// Resets the model to the rotation captured in Setup.
			m_Rotation.transform.localRotation		= m_qRotate;
		}
		else
		{
			NGUITools.SetActive(window01_trans, false);
			NGUITools.SetActive(window02_trans, true);

			//カットイン
			GameObject cutin = window02_trans.transform.FindChild("cutin").gameObject;
			// The cut-in path is built from the character's icon with a "cut_" prefix.
			Texture2D texture = SingletonMonoBehaviour<CacheManager>.Instance.LoadTexture(ResourceManager.CreateCutinIconPath("cut_" + character.m_Character.icon));
			cutin.GetComponent<UITexture>().mainTexture = texture;

			GameObject window02_Support_Details = window02_trans.transform.FindChild("window02_Support_Details").gameObject;
			SetupObject(character, window02_Support_Details);

			m_logo_new = window02_trans.transform.FindChild("logo/logo_new").gameObject;
			NGUITools.SetActive(m_logo_new, bNew);

			m_bg_new_window = m_Panel_CharacterInformation.transform.FindChild("BG/bg_new_window02").gameObject;
			NGUITools.SetActive(m_bg_new_window, bNew);
		}

		//new演出
		if (bNew)
		{
			// Plays after either branch when the character is marked new.
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("jingle003", false, 1f);
		}
	}

	/// <summary>
	/// Fills one window's labels; every section is looked up by name and skipped when absent, so
	/// the same method serves both the leader and the support window.
	/// </summary>
	protected void SetupObject(UserDataStructures.Character character, GameObject obj)
	{
		//前に作ったものを削除する
		Destroy(m_Unit_element_CL);
		Destroy(m_Unit_status_01);

		//personal
		Transform personal = obj.transform.FindChild("01_Chara");
		if (personal != null)
		{
			//キャラクター名
			GameObject	Chara_Name	= personal.FindChild("Chara_Name").gameObject;
			Chara_Name.GetComponent<UILabel>().text = character.m_Character.name_msg.GetMessage();
			
			//icon
			GameObject	pos_chara	= personal.transform.FindChild("pos_chara").gameObject;
			m_Unit_element_CL = UIManager.CreateUnitElementCL(character.m_Character,pos_chara.transform,true);
			UIManager.SetUnitAccessoryLevel(m_Unit_element_CL, character.GetAccessory());

			// Level status and experience rows are filled only for leaders.
			if (character.m_Character.leader)
			{
				GameObject	pos_status_01	= personal.transform.FindChild("pos_status_01").gameObject;
				m_Unit_status_01 = UIManager.CreateUnitStatus01(pos_status_01.transform, character.GetLevel());


				GameObject ExpValue = personal.transform.FindChild("Label_Exp_value").gameObject;
				// Total experience is shown as is; GetExperienceRest supplies the remaining amount
				// for the next level.
				ExpValue.GetComponent<UILabel>().text = character.m_iExperienceTotal.ToString();

				//経験値
				GameObject NextLevelValue = personal.transform.FindChild("Label_NextLevel_value").gameObject;
				NextLevelValue.GetComponent<UILabel>().text = character.GetExperienceRest().ToString();

				GameObject ExpGauge = personal.transform.FindChild("Exp_Gauge").gameObject;
				ExpGauge.GetComponent<UISlider>().value = character.GetExperienceRatio();

			}
		}

		//HP
		Transform hp = obj.transform.FindChild("02_HP");
		if (hp != null)
		{
			GameObject HPValue = hp.transform.FindChild("Label_HP_value").gameObject;
			HPValue.GetComponent<UILabel>().text = character.m_iHitPoint.Value.ToString();
		}

		//ATK
		Transform atk = obj.transform.FindChild("03_ATK");
		if (atk != null)
		{
			GameObject	ATKValue = atk.transform.FindChild("Label_ATK_value").gameObject;
			ATKValue.GetComponent<UILabel>().text = character.m_iAttack.Value.ToString();
		}

		//小魔神
		Transform spm = obj.transform.FindChild("04_SPM");
		if (spm != null)
		{
			// If no special skill matches the ID, the name and detail labels keep whatever text
			// they had.
			ParameterStructures.SpecialSkill spm_param = SingletonMonoBehaviour<ParameterManager>.Instance.GetSpecialSkill(character.m_Character.special_skill_ID);

			if (spm_param != null)
			{
				GameObject	SPM_Name = spm.transform.FindChild("SPM_Name").gameObject;
				SPM_Name.GetComponent<UILabel>().text = spm_param.name_msg.GetMessage();

				GameObject	SPM_Details = spm.transform.FindChild("SPM_Details").gameObject;
				SPM_Details.GetComponent<UILabel>().text = spm_param.detail_msg.GetMessage();
			}
		
		}

		//サポートスキル
		Transform sp = obj.transform.FindChild("04_supportSkill");
		if (sp != null)
		{
			ParameterStructures.SupportSkill sp_param = SingletonMonoBehaviour<ParameterManager>.Instance.GetSupportSkill(character.m_Character.support_skill_ID);

			if (sp_param != null)
			{
				GameObject	SPM_Name = sp.FindChild("supportSkill_Name").gameObject;
				SPM_Name.GetComponent<UILabel>().text = sp_param.name_msg.GetMessage();

				GameObject	SPM_Details = sp.FindChild("supportSkill_Details").gameObject;
				SPM_Details.GetComponent<UILabel>().text = sp_param.detail_msg.GetMessage();

				//レベル
				GameObject	SPM_Value = sp.FindChild("supportSkill_Value").gameObject;
				SPM_Value.GetComponent<UILabel>().text = character.GetLevel().ToString();

				// exp gauge support skill
				GameObject SPM_ExpGauge = sp.FindChild("Exp_Gauge").gameObject;
				GameObject LabelNextLevelValue = SPM_ExpGauge.transform.FindChild("Label_NextLevel_value").gameObject;
				// Computed here rather than through GetExperienceRest: with next 500 and total 350
				// the label shows 150; when total reaches or passes next, the gauge is full and
				// the label shows 0.
				if (character.m_iExperienceNext > character.m_iExperienceTotal)
				{
					SPM_ExpGauge.GetComponent<UISlider>().value = character.GetExperienceRatio();

					int experienceRest =  character.m_iExperienceNext - character.m_iExperienceTotal;							
					LabelNextLevelValue.GetComponent<UILabel>().text = experienceRest.ToString();
				}
				else
				{
					SPM_ExpGauge.GetComponent<UISlider>().value = 1f;
					LabelNextLevelValue.GetComponent<UILabel>().text = "0";
				}
			}
		}

		//装飾品
		Transform acc = obj.transform.FindChild("05_Accessory");
		if (acc != null)
		{
			UserDataStructures.Accessory accessory = character.GetAccessory();
			GameObject	AccessoryName	= acc.FindChild("Accessory_Name").gameObject;
			GameObject	AccessoryDetails= acc.FindChild("Accessory_Details").gameObject;
			// With no accessory both labels are cleared so a previous character's accessory text
			// does not remain.
			if (accessory != null)
			{
				AccessoryName.GetComponent<UILabel>().text = accessory.m_Accessory.name_msg.GetMessage();
				AccessoryDetails.GetComponent<UILabel>().text = accessory.m_Accessory.detail_msg.GetMessage();
			}
			else
			{
				AccessoryName.GetComponent<UILabel>().text = "";
				AccessoryDetails.GetComponent<UILabel>().text = "";
			}
		}

		//特別説明
		Transform info = obj.transform.FindChild("06_Info");
		if (info != null)
		{
			GameObject	Label_Info		= info.FindChild("Label_Info").gameObject;
			Label_Info.GetComponent<UILabel>().text = character.m_Character.detail_msg.GetMessage();
		}
	}

	//----------------------------------
	// 表示を有効にするかどうか
	//----------------------------------
	protected void SetEnvironment(bool b)
	{
		// Activates or deactivates the character camera and anchor that display the 3D model.
		NGUITools.SetActive( m_Camera_CharacterInfo, b );
		NGUITools.SetActive( m_Anchor_characterInfo, b );
	}

	//----------------------------------
	// スキルリストボタンのアクティブ設定
	//----------------------------------
	public void SkillListButtonSetActive(bool b){
		// Toggles the skill combo button in the support window, which is the same object
		// registered as SKILL_COMBO in Setup.
		GameObject SkillListButton = m_Panel_CharacterInformation.transform.FindChild("Information/window02_trans/window02_Support_Details/Button_Skillcombo").gameObject;
		NGUITools.SetActive(SkillListButton, b);
	}

	//=========================================
	// protectedな関数
	//=========================================

	//----------------------------------
	// 長押しボタンのコールバック
	//----------------------------------
	protected override void Callback_OnHold(int index)
	{
		switch( index )
		{
		case (int)eButtonHold.TURN_LEFT:
				// Scaled by frame time so speed does not depend on frame rate: Transform.Rotate
				// takes degrees, so at 60 fps one call turns about 100 × 0.0167 ≈ 1.67 degrees;
				// left is positive around Y, right negative.
				m_Rotation.transform.Rotate(0.0f, ROTATE_SPEED* Time.deltaTime, 0.0f);
				break;
		case (int)eButtonHold.TURN_RIGHT:
				m_Rotation.transform.Rotate(0.0f, -ROTATE_SPEED* Time.deltaTime, 0.0f);
				break;
		}
	}

	//----------------------------------
	// 状態設定開始時の処理(コールバック)
	//----------------------------------
	protected override void Callback_SetIn(bool bSkip)
	{
		base.Callback_SetIn(bSkip);

		if (GlobalInterface.UICommonTop != null)
		{
			// Visibility is saved before hiding so SetOut restores what was there instead of
			// forcing it visible.
			m_bUICommonTopVisible = GlobalInterface.UICommonTop.IsVisible();
			GlobalInterface.UICommonTop.SetVisible(false);
		}
	
		if (GlobalInterface.UIMenus != null)
		{
			m_bUIMenusVisible = GlobalInterface.UIMenus.IsVisible();
			GlobalInterface.UIMenus.SetVisible(false);
		}

		// Each state is read just before it is changed, replacing the value captured in Setup.
		m_bViewUIActive = NGUITools.GetActive(m_ViewUI);
		NGUITools.SetActive(m_ViewUI, true);

		m_bCamera3DActive = NGUITools.GetActive(m_Camera3D);
		NGUITools.SetActive(m_Camera3D, false);

		// The model camera and anchor are enabled only for a leader or when no character has been
		// set yet; support characters show no 3D view.
		if (m_Character == null || m_Character.m_Character.leader)
		{
			SetEnvironment(true);
		}
	}

	//----------------------------------
	// 状態設定終了時の処理(コールバック)
	//----------------------------------
	protected override void Callback_SetOut(bool bSkip)
	{
		base.Callback_SetOut(bSkip);

		// Turned off before the global UI states are restored.
		SetEnvironment(false);

		if (GlobalInterface.UICommonTop != null)
		{
			GlobalInterface.UICommonTop.SetVisible(m_bUICommonTopVisible);
		}
		
		if (GlobalInterface.UIMenus != null)
		{
			GlobalInterface.UIMenus.SetVisible(m_bUIMenusVisible);
		}

		// Restores ViewUI and Camera3D to the states captured in SetIn.
		NGUITools.SetActive(m_ViewUI, m_bViewUIActive);
		NGUITools.SetActive(m_Camera3D, m_bCamera3DActive);

		//new演出を元に戻す
		if (m_logo_new != null)
		{
			// Stops the new-logo particle effects so they are not still playing the next time the
			// panel opens.
			ParticleSystem[] pss=m_logo_new.GetComponentsInChildren<ParticleSystem>();
			foreach( ParticleSystem ps in pss)
			{
				ps.Stop();
			}
		}

		if (m_bg_new_window != null)
		{
			NGUITools.SetActive(m_bg_new_window, false);
		}
		// Releases the model set up by UICharacter.Setup; the component itself remains until
		// UnInitialize destroys it.
		m_UICharacter.UnInitialize();
	}

	//----------------------------------
	// 終了
	//----------------------------------
	protected override void UnInitialize()
	{
		base.UnInitialize();

		// Removes the UICharacter component that Setup added to the bottom UI root.
		Destroy(m_UICharacter);
			
		SetEnvironment(false);

		// Restores the states last saved by Setup or SetIn.
		NGUITools.SetActive(m_ViewUI, m_bViewUIActive);
		NGUITools.SetActive(m_Camera3D, m_bCamera3DActive);
	}

	//=========================================
	// publicな関数
	//=========================================

	//閉じるボタン
	public bool IsClickCloseButton()
	{
		// Reports a click on the faded background, which serves as the close action.
		return IsClick((int)eButton.BG_FADE);
	}

	//スキルコンボボタン
	public bool IsClickSkillComboButton()
	{
		// Reports a click on the skill combo button registered at index 1.
		return IsClick((int)eButton.SKILL_COMBO);
	}
}
