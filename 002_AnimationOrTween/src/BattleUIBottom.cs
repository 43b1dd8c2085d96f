/*
 * Runs the bottom battle panel: Setup builds it from a prefab, Callback_Run keeps it in step with
 * game state each frame, and the button handlers and Callback_Execute drive the rhythm judging.
 * Setup adds a leader unit, a row of player support buttons and an enemy row of dummy buttons, and
 * yields on each effect load in turn. Callback_Run polls BattleGlobalInterface for HP, skill
 * gauges, conditions, dropped units and the special gauge, and changes visuals or plays sounds
 * mostly when a cached value differs. Callback_Execute receives NAVI, TAP and MISS callbacks: NAVI
 * lights a guide effect and queues the note on that button. Press and release handlers judge the
 * oldest queued note, draw the result, play a sound and pass a TAP callback on to every registered
 * listener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バトル時の下UI.
/// </summary>
public class BattleUIBottom : UIBase {
	/// <summary>
	/// Picks which gauge UpdateHitPoint animates: NORMAL rolls the damage gauge down to the new HP,
	/// and RECOVER rolls the HP gauge up to it.
	/// </summary>
	protected enum eDamageKind {
		NORMAL,
		RECOVER,
	}

	/// <summary>
	/// LEADER is the index passed to IsClick, and it lines up with the leader button being the only
	/// entry in the list Setup hands to InitializeClick.
	/// </summary>
	public enum eButton {
		LEADER = 0
	}

	/// <summary>
	/// Names argument slots by position; BUTTON_TYPE is slot 0, which is the one element in the
	/// array OnClickButton builds, and NUM is the slot count.
	/// </summary>
	public enum eCallbackArgs {
		BUTTON_TYPE = 0,

		NUM,
	}
	/// <summary>
	/// One attack effect, either waiting or fired: the effect object, the TweenPosition that moves
	/// it, and a delay in seconds that Callback_Run counts down before firing it.
	/// </summary>
	public class AttackEffectInfo {
		public GameObject m_eff_attack_00;
		public UITweener m_tween;
		public float m_fTime;

		/// <summary>
		/// Takes the effect's world position and drops z, so the result is only its x and y.
		/// </summary>
		public Vector2 GetPosition() {
			Vector3 v = Utility.GetWorldPosition( this.m_eff_attack_00 );
			Vector2 v2 = new Vector2( v.x, v.y );
			return v2;
		}
	}

	/// <summary>
	/// Holds references under Leader_gauge for the player's leader: the unit element with its
	/// button, and the heal and attack effects loaded under pos_eff.
	/// </summary>
	protected class LeaderInfo {
		public GameObject m_pos_leader = null;
		public GameObject m_pos_eff = null;
		public GameObject m_Unit_element = null;
		public GameObject m_Button_Unit = null;
		public GameObject m_eff_skill_heal_01 = null;
		public GameObject m_eff_attack_00 = null;
	};

	/// <summary>
	/// State for cycling status icons. m_uiCondition is the last bit mask seen, m_ConditionList
	/// holds indexes into Constant.aConditions whose bits are set, m_iConditionIndex is the entry
	/// on show and m_fTime counts down to the next switch.
	/// </summary>
	protected class ConditionInfo {
		public GameObject m_result = null;
		public GameObject m_icon = null;
		public GameObject m_eff = null;
		public uint m_uiCondition = 0;
		public int m_iConditionIndex = 0;
		public float m_fTime = 0.0f;
		public List<int> m_ConditionList = new List<int>();
	};

	/// <summary>
	/// One pooled tap guide light. Each button owns NAVILIGHT_000_NUM of them, so tap notes that
	/// overlap on a button each get their own light, and m_TapCheck binds a light to the note it
	/// announces.
	/// </summary>
	protected class NaviLight000 {
		public GameObject m_Eff_navilight_000 = null;
		public GameObject m_Background = null;
		public GameObject m_eff_navipush_000 = null;
		public GameObject m_eff_navipush_001 = null;
		public Phrase.TapCheck m_TapCheck = null;

		/// <summary>
		/// A light is busy while its animation plays or while it still holds a TapCheck.
		/// GetFreeNaviLight000 only hands out lights that are neither, and GetNaviLight000 only
		/// searches busy ones. So a light whose animation has ended but whose note has not been
		/// pressed stays reserved.
		/// </summary>
		public bool IsEnable() {
			if( Utility.IsPlayAnimation( this.m_Eff_navilight_000, string.Empty ) ) {
				return true;
			}
			return ( this.m_TapCheck != null ) ? true : false;
		}

		/// <summary>
		/// Turning off playAutomatically before hiding keeps Unity from replaying the animation by
		/// itself when the object is next activated; the NAVI callback restarts it explicitly with
		/// ReplayAnimation.
		/// </summary>
		public void SetDeactive() {
			this.m_Eff_navilight_000.GetComponent<Animation>().playAutomatically = false;
			NGUITools.SetActive( this.m_Eff_navilight_000, false );
			NGUITools.SetActive( this.m_Background, false );
			NGUITools.SetActive( this.m_eff_navipush_000, false );
			NGUITools.SetActive( this.m_eff_navipush_001, false );
		}
	};

	/// <summary>
	/// Guide for a hold note, which is a RepeatPress followed by a RepeatRelease. There is one per
	/// button, with a press flash, a release flash and a Slider that shows how much hold time is
	/// left.
	/// </summary>
	protected class NaviLight002 {
		public GameObject m_Eff_navilight_002 = null;
		public GameObject m_eff_navipush_001 = null;
		public GameObject m_eff_navipush_002 = null;
		public GameObject m_Slider = null;

		/// <summary>
		/// The Animation component is looked up with a null check here, so a loaded effect that has
		/// no Animation component is still hidden without error.
		/// </summary>
		public void SetDeactive() {
			if( this.m_Eff_navilight_002.GetComponent<Animation>() != null ) {
				this.m_Eff_navilight_002.GetComponent<Animation>().playAutomatically = false;
			}
			NGUITools.SetActive( this.m_Eff_navilight_002, false );
			NGUITools.SetActive( this.m_eff_navipush_001, false );
			NGUITools.SetActive( this.m_eff_navipush_002, false );
			NGUITools.SetActive( this.m_Slider, false );
		}
	};

	/// <summary>
	/// Everything for one rhythm button slot, player or enemy. Enemy slots fill only the positions,
	/// a dummy element, the navi lights and m_Eff_push. Player slots without a support character
	/// leave the skill and attack effect fields null, and m_eff_skill_ele is set only for RECOVER
	/// supports.
	/// </summary>
	protected class DanceButtonInfo {
		public GameObject m_pos = null;
		public GameObject m_pos_eff = null;

		public GameObject m_Units_element = null;
		public GameObject m_Button_Unit = null;
		public GameObject m_eff_skill_ele = null;
		public GameObject m_eff_skill_push = null;
		public GameObject m_eff_attack_00 = null;
		public GameObject m_Eff_judgement = null;
		public GameObject m_Eff_push = null;
		public GameObject m_Tutorial_finger = null;

		/// <summary>
		/// The array is allocated here, but its three lights are loaded and stored in Setup.
		/// </summary>
		public NaviLight000[] m_aNaviLight000 = new NaviLight000[NAVILIGHT_000_NUM];
		public NaviLight002 m_NaviLight002 = null;

		/// <summary>
		/// Holds the looping sound that PlayJudgeSE starts for a hold press, so the next judge
		/// sound or ResetButtonInfo can stop it.
		/// </summary>
		public SoundElement m_SoundElement;

		/// <summary>
		/// Shows the tutorial finger, with child "01" visible when tap is false and child "02" when
		/// it is true. The finger object is only created during tutorials, so at any other time
		/// this returns without doing anything.
		/// </summary>
		public void SetTutorialFingerTap( bool tap ) {
			if( this.m_Tutorial_finger == null ) {
				return;
			}

			if( tap ) {
				NGUITools.SetActive( this.m_Tutorial_finger.transform.FindChild( "01" ).gameObject, false );
				NGUITools.SetActive( this.m_Tutorial_finger.transform.FindChild( "02" ).gameObject, true );
			} else {
				NGUITools.SetActive( this.m_Tutorial_finger.transform.FindChild( "01" ).gameObject, true );
				NGUITools.SetActive( this.m_Tutorial_finger.transform.FindChild( "02" ).gameObject, false );
			}
			NGUITools.SetActive( this.m_Tutorial_finger, true );
		}
	};

	/// <summary>
	/// Judge queue for one player button. m_TapCheck keeps notes in the order their NAVI callbacks
	/// arrived, and press and release judge entry 0. m_bIsPressButton marks a hold in progress, and
	/// m_bIsPressMiss marks a hold that already missed, so its release NAVI is dropped.
	/// </summary>
	protected class ButtonJudgeInfo {
		public bool m_bIsPressMiss = false;
		public bool m_bIsPressButton = false;
		public List<Phrase.TapCheck> m_TapCheck = new List<Phrase.TapCheck>();
	};

	/// <summary>
	/// UI for a support's skill gauge. It is created only for slots that have a support character,
	/// so m_aSkillInfo holds null for empty slots.
	/// </summary>
	protected class SkillInfo {
		public GameObject m_Skill = null;
		public GameObject m_Skill_Collect = null;
		public GameObject m_eff_skill_charge = null;
		public GameObject m_eff_skill_notice = null;
		public GameObject m_Eff_skill_collect = null;
	};

	/// <summary>
	/// Leader special move UI. m_bUseEnable caches the last IsEnableSpecialSkillUse result, so the
	/// effects and the se070 sound change only when that result flips.
	/// </summary>
	protected class SpecialSkillInfo {
		public GameObject m_SPM = null;
		public GameObject m_SPM_Collect = null;
		public GameObject m_eff_spm = null;
		public GameObject m_Eff_skill_collect = null;
		public bool m_bUseEnable = false;
	};

	/// <summary>
	/// HP gauge animation. m_iHitPoint is the real HP, m_iHitPointDisp the value the trailing gauge
	/// shows, m_iHitPointSub the size of the last change, and m_iState the UpdateHitPoint step: 0
	/// idle, 1 start, 2 hold, 3 roll.
	/// </summary>
	protected class HitPointInfo {
		public GameObject m_Label_value = null;
		public GameObject m_01_HP_gauge = null;
		public GameObject m_02_damage_gauge = null;
		public GameObject m_03_heal_gauge = null;

		public int m_iHitPoint = 0;
		public int m_iHitPointMax = 0;
		public int m_iHitPointDisp = 0;
		public int m_iHitPointSub = 0;
		public eDamageKind m_eDamageKind;
		public float m_fTime = 0.0f;
		public int m_iState = 0;
		/// <summary>
		/// Turns HP into a slider fraction. Zero or negative HP gives exactly 0, and any positive
		/// HP gives at least HP_GAUGE_VALUE_MIN, so a sliver stays visible. Example with max 1000:
		/// HP 10 gives 0.01, raised to 0.03, and HP 500 gives 0.5. m_iHitPointMax must be above
		/// zero for the division to mean anything.
		/// </summary>
		public float GetGaugeValue( int iVal ) {
			if( iVal <= 0 ) {
				return 0.0f;
			}
			return Mathf.Max( (float)iVal / this.m_iHitPointMax, HP_GAUGE_VALUE_MIN );
		}
	};
	/// <summary>
	/// Countdown for a hold-note slider, stepped in Callback_Run: state 1 resets it, 2 waits for
	/// the navi lead time, 3 drains it from 1 to 0 over m_fSlideTime, and 0 is idle.
	/// </summary>
	protected class SliderInfo {
		public GameObject m_obj = null;
		public UISlider m_slider;
		public float m_fTime = 0.0f;
		public float m_fSlideTime = 0.0f;
		public int m_iState = 0;
	};

	/// <summary>
	/// m_iGetUnits caches the count last written to the label, so the label text is rebuilt only
	/// when the count changes.
	/// </summary>
	protected class GetUnitsInfo {
		public GameObject m_Get_units = null;
		public int m_iGetUnits = 0;
	};

	/// <summary>
	/// Number of pooled tap lights per button, which is also the most tap notes that can be lit on
	/// one button at once; a NAVI that finds none free is queued without a light.
	/// </summary>
	private const int NAVILIGHT_000_NUM = 3;
	/// <summary>
	/// Seconds each condition icon stays on screen before Callback_Run moves to the next one.
	/// </summary>
	private const float CONDITION_SWITCH_TIME = 2.0f;

	/// <summary>
	/// Smallest gauge fraction shown for any positive HP; GetGaugeValue raises smaller fractions to
	/// this.
	/// </summary>
	private const float HP_GAUGE_VALUE_MIN = 0.03f;

	/// <summary>
	/// Each row object has a bool beside it recording whether the row has been tweened in, so
	/// repeated SetUnits*In/Out calls do nothing.
	/// </summary>
	private GameObject m_Units_position_Player = null;
	private bool m_Units_position_Player_In = false;
	private GameObject m_Units_position_Enemy = null;
	private bool m_Units_position_Enemy_In = false;

	private LeaderInfo m_Leader = new LeaderInfo();
	private ConditionInfo m_Condition = new ConditionInfo();
	private SpecialSkillInfo m_SpecialSkill = new SpecialSkillInfo();
	/// <summary>
	/// Player and enemy rows are indexed by Phrase.ButtonType, and Callback_Execute picks the row
	/// from whose turn it is.
	/// </summary>
	private DanceButtonInfo[] m_aButtonInfo_Player = new DanceButtonInfo[(int)Phrase.ButtonType.Max];
	private DanceButtonInfo[] m_aButtonInfo_Enemy = new DanceButtonInfo[(int)Phrase.ButtonType.Max];
	/// <summary>
	/// Judge queues exist only for player buttons; enemy notes are never queued.
	/// </summary>
	private ButtonJudgeInfo[] m_aButtonJudgeInfo = new ButtonJudgeInfo[(int)Phrase.ButtonType.Max];
	private SkillInfo[] m_aSkillInfo = new SkillInfo[(int)Phrase.ButtonType.Max];
	private HitPointInfo m_HitPoint = new HitPointInfo();
	private SliderInfo[] m_aSlider = new SliderInfo[(int)Phrase.ButtonType.Max];
	private GetUnitsInfo m_GetUnits = new GetUnitsInfo();
	/// <summary>
	/// Attack effects waiting out their delay; Callback_Run fires at most one of them per frame.
	/// </summary>
	private List<AttackEffectInfo> m_aAttackEffect = new List<AttackEffectInfo>();

	/// <summary>
	/// Starts true, and SetEnableTutorialFinger changes it only while a tutorial runs.
	/// </summary>
	private bool m_bEnableTutorialFinger = true;

	/// <summary>
	/// Listeners that get a TAP callback after each judged press and after each release that
	/// reaches the shared path.
	/// </summary>
	private List<Callback> m_aCallback = new List<Callback>();

	/// <summary>
	/// Called on every player button click, so SetClickCallback must have set it before any click
	/// reaches OnClickButton.
	/// </summary>
	private Callback m_ClickCallback = null;

	/// <summary>
	/// Builds the panel from the prefab and loads every effect in order. The player buttons are
	/// indexed 0 to ButtonType.Max-1 and the event wiring below assumes five of them. A missing support
	/// slot gets a dummy element and no SkillInfo, so skill code must skip empty slots.
	/// </summary>
	protected override IEnumerator Setup( object[] args = null ) {
		// Every lookup below goes by a child name inside this prefab. When a name is absent,
		// Unity's FindChild returns null and reading gameObject from it throws, which stops the
		// coroutine.
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_main_Bottom", GlobalInterface.UIRootBottom.transform, false ) );

		this.m_Units_position_Player = prefab.transform.FindChild ("Units_position_Player").gameObject;
		// The row tweens are disabled so both rows stay where they are until SetUnitsPlayerIn or
		// SetUnitsEnemyIn plays them.
		this.m_Units_position_Player.GetComponent<TweenPosition> ().enabled = false;
		this.m_Units_position_Enemy = prefab.transform.FindChild ("Units_position_Enemy").gameObject;
		this.m_Units_position_Enemy.GetComponent<TweenPosition>().enabled = false;

		this.m_GetUnits.m_Get_units = prefab.transform.FindChild( "Get_units" ).gameObject;

		List<GameObject> buttons = new List<GameObject>();

		// Leader_gauge.
		GameObject Leader_gauge = prefab.transform.FindChild( "Leader_gauge" ).gameObject;
		// Three overlaid sliders make up the HP display: the HP gauge, a damage gauge behind it
		// that shows HP just lost, and a heal gauge that shows HP just gained.
		this.m_HitPoint.m_Label_value = Leader_gauge.transform.FindChild( "Label_value" ).gameObject;
		this.m_HitPoint.m_01_HP_gauge = Leader_gauge.transform.FindChild( "01_HP_gauge" ).gameObject;
		this.m_HitPoint.m_02_damage_gauge = Leader_gauge.transform.FindChild( "02_damage_gauge" ).gameObject;
		this.m_HitPoint.m_03_heal_gauge = Leader_gauge.transform.FindChild( "03_heal_gauge" ).gameObject;
		{for( int i = 0; i < this.m_aSlider.Length; i++) {
			this.m_aSlider[i] = new SliderInfo();
		}}

		// Leader情報.
		this.m_Leader.m_pos_leader = Leader_gauge.transform.FindChild( "pos_leader" ).gameObject;
		// The leader's unit element is built from the player's character parameter under
		// pos_leader, and its accessory level is then applied to it.
		this.m_Leader.m_pos_eff = Leader_gauge.transform.FindChild( "pos_eff" ).gameObject;
		this.m_Leader.m_Unit_element = UIManager.CreateUnitElementBT( BattleGlobalInterface.Player.GetCharacterParameter(), this.m_Leader.m_pos_leader.transform, false, true );
		UIManager.SetUnitAccessoryLevel( this.m_Leader.m_Unit_element, BattleGlobalInterface.Player.GetCharacter().GetAccessory() );

		this.m_Leader.m_Button_Unit = this.m_Leader.m_Unit_element.transform.FindChild( "Unit/Button_Unit" ).gameObject;
		buttons.Add( this.m_Leader.m_Button_Unit );
		// SPM.
		this.m_SpecialSkill.m_SPM = this.m_Leader.m_Button_Unit.transform.FindChild( "SPM" ).gameObject;
		// The SPM block is visible from the start. Its ready sprite and effect stay hidden until
		// Callback_Run sees the special skill become usable.
		this.m_SpecialSkill.m_SPM_Collect = this.m_SpecialSkill.m_SPM.transform.FindChild( "SPM_Collect" ).gameObject;
		this.m_SpecialSkill.m_eff_spm = this.m_Leader.m_pos_leader.transform.FindChild( "eff_spm" ).gameObject;
		NGUITools.SetActive( this.m_SpecialSkill.m_SPM, true );
		NGUITools.SetActive( this.m_SpecialSkill.m_eff_spm, false );

		// Each LoadEffect runs as a nested coroutine and this method yields until it finishes. So
		// the delegate has stored the object before the next statement reads it, and loads
		// complete one at a time in this order.
		yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "Eff_skill_collect", this.m_Leader.m_pos_eff.transform, delegate( GameObject ret ) {
			this.m_SpecialSkill.m_Eff_skill_collect = ret;
		}, false ) );

		// SPM回復時.
		yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "eff_skill_heal_01", this.m_Leader.m_pos_eff.transform, delegate( GameObject ret ) {
			this.m_Leader.m_eff_skill_heal_01 = ret;
		}, false ) );

		// 攻撃
		yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "eff_attack_00", this.m_Leader.m_pos_eff.transform, delegate( GameObject ret ) {
			this.m_Leader.m_eff_attack_00 = ret;
		}, false ) );
		// The attack effect is tinted by the leader's element, which only works because the load
		// above has already stored the object.
		UIManager.SetBattleEffAttackColor( this.m_Leader.m_eff_attack_00, BattleGlobalInterface.Player.GetCharacterParameter().element );

		// 状態.
		this.m_Condition.m_result = Leader_gauge.transform.FindChild( "result" ).gameObject;
		this.m_Condition.m_icon = this.m_Condition.m_result.transform.FindChild( "icon" ).gameObject;
		this.m_Condition.m_eff = this.m_Condition.m_result.transform.FindChild( "eff" ).gameObject;
		// Applies the starting conditions now, because Callback_Run only calls SetCondition when
		// the mask changes.
		this.SetCondition( BattleGlobalInterface.Player.GetCondition() );

		// ボタン5つ.
		{
			GameObject pos_support = this.m_Units_position_Player.transform.Find( "pos_support" ).gameObject;
			// The child count is only logged; fewer children than ButtonType.Max would fail in
			// GetChild.
			if( pos_support.transform.childCount != (int)Phrase.ButtonType.Max ) {
				Debug.LogError( "pos_support child count = " + pos_support.transform.childCount + "." );
			}
			for( int i = 0; i < (int)Phrase.ButtonType.Max; i++ ) {
				DanceButtonInfo buttonInfo = new DanceButtonInfo();

				// Slot i is the i-th child of pos_support, so the child order in the prefab
				// decides which ButtonType each on-screen position stands for.
				buttonInfo.m_pos = pos_support.transform.GetChild( i ).gameObject;
				buttonInfo.m_pos_eff = buttonInfo.m_pos.transform.FindChild( "pos_eff" ).gameObject;

				{
					// チュートリアルの指.
					if( TutorialManager.IsTutorial() ) {
						// The finger is created hidden; the NAVI handling shows it through
						// SetTutorialFingerTap.
						buttonInfo.m_Tutorial_finger = Utility.CreateGameObject( "Prefabs/Units/Tutorial_finger", buttonInfo.m_pos.transform, false );
						NGUITools.SetActive( buttonInfo.m_Tutorial_finger, false );
					}
				}

				// サポートキャラ情報.
				BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter( i );
				// Only a real support character gets skill UI, push and attack effects; the else
				// branch builds a dummy instead.
				if( supportCharacter != null ) {
					buttonInfo.m_Units_element = UIManager.CreateUnitElementBT( supportCharacter.GetCharacterParameter(), buttonInfo.m_pos.transform, true, true );
					buttonInfo.m_Button_Unit = buttonInfo.m_Units_element.transform.FindChild( "Unit/Button_Unit" ).gameObject;

					yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "eff_skill_push", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
						buttonInfo.m_eff_skill_push = ret;
					}, false ) );

					yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "eff_attack_00", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
						buttonInfo.m_eff_attack_00 = ret;
					}, false ) );
					// The support's attack effect takes its tint from the support skill's element,
					// not from the character parameter.
					UIManager.SetBattleEffAttackColor( buttonInfo.m_eff_attack_00, supportCharacter.GetSupportSkillParameter().element );

					// SPスキル.
					SkillInfo skillinfo = new SkillInfo();
					// Skill gauge and notice objects live under the unit button, while the charge
					// effect lives under the slot's pos_eff and starts hidden.
					skillinfo.m_Skill = buttonInfo.m_Button_Unit.transform.FindChild( "Skill" ).gameObject;
					skillinfo.m_eff_skill_charge = buttonInfo.m_pos_eff.transform.FindChild( "eff_skill_charge" ).gameObject;
					skillinfo.m_eff_skill_notice = buttonInfo.m_Button_Unit.transform.FindChild( "eff_notice" ).gameObject;

					NGUITools.SetActive( skillinfo.m_eff_skill_charge, false );

					// サポートタイプによって、SPスキルの発動エフェクトを切り替える.
					switch( supportCharacter.GetSupportSkillParameter().sort ) {
						// RECOVER supports load the element skill effect and use the heal collect
						// sprite. ATTACK and SUPPORT use the attack collect sprite and have no
						// m_eff_skill_ele, so DrawSupportSkillEffect stops early for them. Any
						// other sort sets neither.
						case Constant.eSkillSort.RECOVER: {
							yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "eff_skill_ele07_00", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
								buttonInfo.m_eff_skill_ele = ret;
							}, false ) );
							skillinfo.m_Skill_Collect = skillinfo.m_Skill.transform.FindChild( "Skill_Collect_Heal" ).gameObject;
							break;
						}
						case Constant.eSkillSort.ATTACK:
						case Constant.eSkillSort.SUPPORT:
							skillinfo.m_Skill_Collect = skillinfo.m_Skill.transform.FindChild( "Skill_Collect_Attack" ).gameObject;
							break;
					}

					// SPスキルゲージ.
					yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "Eff_skill_collect", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
						skillinfo.m_Eff_skill_collect = ret;
					}, false ) );

					// A SkillInfo is stored only for slots with a support character, which is why
					// every reader of m_aSkillInfo first checks GetSupportCharacter(i) or checks
					// for null.
					this.m_aSkillInfo[i] = skillinfo;
				}
				else {
					// ダミー.
					buttonInfo.m_Units_element = Utility.CreateGameObject( "Prefabs/Units/Unit_element_00", buttonInfo.m_pos.transform, false );
					buttonInfo.m_Button_Unit = buttonInfo.m_Units_element.transform.FindChild( "Unit/Button_Unit" ).gameObject;
				}

				// Judgement and push effects are loaded for every player slot, filled or dummy,
				// because DrawJudgeEffect may be called for any button.
				yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "Eff_judgement_new", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
					buttonInfo.m_Eff_judgement = ret;
				}, true ) );
				yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "Eff_push", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
					buttonInfo.m_Eff_push = ret;
				}, false ) );

				// Loads three tap lights per button and hides each one at once, so all of them
				// start free for GetFreeNaviLight000.
				for( int j = 0; j < NAVILIGHT_000_NUM; j++ ) {
					NaviLight000 navilight_000 = new NaviLight000();
					yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "Eff_navilight_000", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
						navilight_000.m_Eff_navilight_000 = ret;
					}, false ) );
					navilight_000.m_Background = navilight_000.m_Eff_navilight_000.transform.FindChild( "Background" ).gameObject;
					navilight_000.m_eff_navipush_000 = navilight_000.m_Eff_navilight_000.transform.FindChild( "eff_navipush_000" ).gameObject;
					navilight_000.m_eff_navipush_001 = navilight_000.m_Eff_navilight_000.transform.FindChild( "eff_navipush_001" ).gameObject;
					navilight_000.SetDeactive();
					buttonInfo.m_aNaviLight000[j] = navilight_000;
				}

				// One hold guide per button, hidden until a RepeatPress NAVI callback replays it.
				NaviLight002 navilight_002 = new NaviLight002();
				yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "Eff_navilight_002", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
					navilight_002.m_Eff_navilight_002 = ret;
				}, false ) );
				navilight_002.m_eff_navipush_001 = navilight_002.m_Eff_navilight_002.transform.FindChild( "eff_navipush_001" ).gameObject;
				navilight_002.m_eff_navipush_002 = navilight_002.m_Eff_navilight_002.transform.FindChild( "eff_navipush_002" ).gameObject;
				navilight_002.m_Slider = navilight_002.m_Eff_navilight_002.transform.FindChild( "Slider" ).gameObject;
				navilight_002.SetDeactive();
				buttonInfo.m_NaviLight002 = navilight_002;

				// The slot is stored only after all of its effects have loaded.
				this.m_aButtonInfo_Player[i] = buttonInfo;
			}
		}

		// 判定用情報.
		for( int i = 0; i < this.m_aButtonJudgeInfo.Length; i++ ) {
			// A judge queue is made for every button index, because press, release, MISS and reset
			// code index the queue by button type without a null check.
			this.m_aButtonJudgeInfo[i] = new ButtonJudgeInfo();
		}

		// ボタン情報設定.
		{
			// Five wirings written out by hand. An added button type would need one more block and
			// one more set of OnPress, OnClick and OnRelease forwarders.
			UIEventTrigger UIEvent = this.m_aButtonInfo_Player[0].m_Button_Unit.GetComponent<UIEventTrigger>();
			EventDelegate.Set( UIEvent.onPress, OnPressButton1 );
			EventDelegate.Set( UIEvent.onClick, OnClickButton1 );
			EventDelegate.Set( UIEvent.onRelease, OnReleaseButton1 );

		}
		{
			UIEventTrigger UIEvent = this.m_aButtonInfo_Player[1].m_Button_Unit.GetComponent<UIEventTrigger>();
			EventDelegate.Set( UIEvent.onPress, OnPressButton2 );
			EventDelegate.Set( UIEvent.onClick, OnClickButton2 );
			EventDelegate.Set( UIEvent.onRelease, OnReleaseButton2 );
		}
		{
			UIEventTrigger UIEvent = this.m_aButtonInfo_Player[2].m_Button_Unit.GetComponent<UIEventTrigger>();
			EventDelegate.Set( UIEvent.onPress, OnPressButton3 );
			EventDelegate.Set( UIEvent.onClick, OnClickButton3 );
			EventDelegate.Set( UIEvent.onRelease, OnReleaseButton3 );
		}
		{
			UIEventTrigger UIEvent = this.m_aButtonInfo_Player[3].m_Button_Unit.GetComponent<UIEventTrigger>();
			EventDelegate.Set( UIEvent.onPress, OnPressButton4 );
			EventDelegate.Set( UIEvent.onClick, OnClickButton4 );
			EventDelegate.Set( UIEvent.onRelease, OnReleaseButton4 );
		}
		{
			UIEventTrigger UIEvent = this.m_aButtonInfo_Player[4].m_Button_Unit.GetComponent<UIEventTrigger>();
			EventDelegate.Set( UIEvent.onPress, OnPressButton5 );
			EventDelegate.Set( UIEvent.onClick, OnClickButton5 );
			EventDelegate.Set( UIEvent.onRelease, OnReleaseButton5 );
		}

		// Enemy.
		{
			// The enemy row copies the player layout, but it always uses dummy units and
			// enemy-specific navi and push effects, and has no judgement effect, tutorial finger
			// or skill UI.
			GameObject pos_support = this.m_Units_position_Enemy.transform.Find( "pos_support" ).gameObject;
			if( pos_support.transform.childCount != (int)Phrase.ButtonType.Max ) {
				Debug.LogError( "pos_support child count = " + pos_support.transform.childCount + "." );
			}
			for( int i = 0; i < (int)Phrase.ButtonType.Max; i++ ) {
				DanceButtonInfo buttonInfo = new DanceButtonInfo();

				buttonInfo.m_pos = pos_support.transform.GetChild( i ).gameObject;
				buttonInfo.m_pos_eff = buttonInfo.m_pos.transform.FindChild( "pos_eff" ).gameObject;

				{
					// ダミー.
					buttonInfo.m_Units_element = Utility.CreateGameObject( "Prefabs/Units/Unit_element_00", buttonInfo.m_pos.transform, false );
					buttonInfo.m_Button_Unit = buttonInfo.m_Units_element.transform.FindChild( "Unit/Button_Unit" ).gameObject;

					for( int j = 0; j < NAVILIGHT_000_NUM; j++ ) {
						NaviLight000 navilight_000 = new NaviLight000();
						yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "Eff_navilight_000_enemy", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
							navilight_000.m_Eff_navilight_000 = ret;
						}, false ) );
						navilight_000.m_Background = navilight_000.m_Eff_navilight_000.transform.FindChild( "Background" ).gameObject;
						navilight_000.m_eff_navipush_000 = navilight_000.m_Eff_navilight_000.transform.FindChild( "eff_navipush_000" ).gameObject;
						navilight_000.m_eff_navipush_001 = navilight_000.m_Eff_navilight_000.transform.FindChild( "eff_navipush_001" ).gameObject;
						navilight_000.SetDeactive();
						buttonInfo.m_aNaviLight000[j] = navilight_000;
					}

					NaviLight002 navilight_002 = new NaviLight002();
					yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "Eff_navilight_002_enemy_new", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
						navilight_002.m_Eff_navilight_002 = ret;
					}, false ) );
					// Eff_push_enemy becomes this slot's push effect, which the TAP callback
					// replays when an enemy hold is released.
					yield return this.StartCoroutine( ResourceManager.Instance.LoadEffect( "Eff_push_enemy", buttonInfo.m_pos_eff.transform, delegate( GameObject ret ) {
						buttonInfo.m_Eff_push = ret;
					}, false ) );
					navilight_002.m_eff_navipush_001 = navilight_002.m_Eff_navilight_002.transform.FindChild( "eff_navipush_001" ).gameObject;
					navilight_002.m_eff_navipush_002 = navilight_002.m_Eff_navilight_002.transform.FindChild( "eff_navipush_002" ).gameObject;
					navilight_002.m_Slider = navilight_002.m_Eff_navilight_002.transform.FindChild( "Slider" ).gameObject;
					navilight_002.SetDeactive();
					buttonInfo.m_NaviLight002 = navilight_002;
				}

				this.m_aButtonInfo_Enemy[i] = buttonInfo;
			}
		}

		// get hp.
		this.m_HitPoint.m_iHitPoint = BattleGlobalInterface.Player.GetHitPoint();
		// The display HP starts equal to the real HP, so the HP and damage gauges show the same
		// fill and UpdateHitPoint starts idle.
		this.m_HitPoint.m_iHitPointDisp = this.m_HitPoint.m_iHitPoint;
		this.m_HitPoint.m_iHitPointMax = BattleGlobalInterface.Player.GetHitPointMax();
		this.m_HitPoint.m_01_HP_gauge.GetComponent<UISlider>().value = this.m_HitPoint.GetGaugeValue( this.m_HitPoint.m_iHitPoint );
		this.m_HitPoint.m_02_damage_gauge.GetComponent<UISlider>().value = this.m_HitPoint.GetGaugeValue( this.m_HitPoint.m_iHitPointDisp );
		this.m_HitPoint.m_03_heal_gauge.GetComponent<UISlider>().value = this.m_HitPoint.GetGaugeValue( this.m_HitPoint.m_iHitPoint );

		// The leader button becomes click index 0 for IsClick.
		this.InitializeClick( buttons );

		// Buttonの音
		this.SetButtonSE( 0, string.Empty );
		// The default tempo sets how long each player slot's pulse tween lasts, through SetBPM.
		this.SetBPM( LevelManager.DEFAULT_BPM );

		yield break;
	}
	/// <summary>
	/// Per-frame sync with game state. Each block polls one value: HP, support skill gauges, slider
	/// countdowns, conditions, dropped-unit count, the special gauge and delayed attack effects.
	/// Most changes to visuals and sounds happen only when a polled value differs from the cached
	/// one.
	/// </summary>
	protected override void Callback_Run() {
		// ヒットポイント.
		{
			int iHitPoint = BattleGlobalInterface.Player.GetHitPoint();
			// On a change, the old real value becomes the display start, the absolute difference
			// sets the roll speed, and the direction sets the kind. State 1 restarts the animation
			// even in the middle of a roll. Example: HP 800 to 650 gives Sub 150, NORMAL, and Disp
			// 800.
			if( this.m_HitPoint.m_iHitPoint != iHitPoint ) {
				this.m_HitPoint.m_iHitPointSub = Mathf.Abs( iHitPoint - this.m_HitPoint.m_iHitPoint );
				this.m_HitPoint.m_eDamageKind = ( this.m_HitPoint.m_iHitPoint > iHitPoint ) ? eDamageKind.NORMAL : eDamageKind.RECOVER;
				this.m_HitPoint.m_iHitPointDisp = this.m_HitPoint.m_iHitPoint;
				this.m_HitPoint.m_iHitPoint = iHitPoint;

				this.m_HitPoint.m_iState = 1;
			}

			// Runs every frame, even when idle, so the HP label is refreshed every frame too.
			this.UpdateHitPoint();
		}

		// もう一人キャラクター.
		for( int i = 0; i < (int)Phrase.ButtonType.Max; i++ ) {
			// Empty slots are skipped, so m_aSkillInfo[i] is only read for slots that got a
			// SkillInfo in Setup.
			BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter( i );
			if( supportCharacter == null ) {
				continue;
			}
			// SPスキルゲージ.
			SkillInfo skillinfo = this.m_aSkillInfo[i];
			// The gauge fill is written every frame from GetSkillGauge; SetSkillGauge expects a
			// value from 0 to 1.
			float fSkillGauge = supportCharacter.GetSkillGauge();
			this.SetSkillGauge( skillinfo.m_Skill, fSkillGauge );
			// The GetActive checks make se063 play once, when the collect sprite first appears,
			// and not on every frame the gauge stays full.
			if( supportCharacter.IsSkillGaugeMax() ) {
				if( !NGUITools.GetActive( skillinfo.m_Eff_skill_collect ) ) {
					NGUITools.SetActive( skillinfo.m_Eff_skill_collect, true );
				}
				if( !NGUITools.GetActive( skillinfo.m_Skill_Collect ) ) {
					NGUITools.SetActive( skillinfo.m_Skill_Collect, true );
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se063" );
				}
			}
			else {
				if( NGUITools.GetActive( skillinfo.m_Eff_skill_collect ) ) {
					NGUITools.SetActive( skillinfo.m_Eff_skill_collect, false );
				}
				if( NGUITools.GetActive( skillinfo.m_Skill_Collect ) ) {
					NGUITools.SetActive( skillinfo.m_Skill_Collect, false );
				}
			}
		}

		// スライダー.
		for( int i = 0; i < this.m_aSlider.Length; i++ ) {
			// Steps each slider armed by SetSliderAnimation; a slider in state 0 is left alone.
			switch( this.m_aSlider[i].m_iState ) {
				// Starts hidden at full value with the timer at zero.
				case 1: {
					this.m_aSlider[i].m_slider.alpha = 0.0f;
					this.m_aSlider[i].m_slider.value = 1.0f;
					this.m_aSlider[i].m_fTime = 0.0f;
					this.m_aSlider[i].m_iState++;
					break;
				}
				// The slider stays hidden for m_NaviPrematureTime seconds, the lead time before
				// the note is due, and is then shown.
				case 2: {
					this.m_aSlider[i].m_fTime += Time.deltaTime;
					if( this.m_aSlider[i].m_fTime < SingletonMonoBehaviour<BalanceAdjustingManager>.Instance.m_Level.m_NaviPrematureTime ) {
						break;
					}
					// The timer is reloaded with the full hold time so state 3 can count it down.
					// Example: a 2-second hold shows 0.5 after one second of draining.
					this.m_aSlider[i].m_fTime = this.m_aSlider[i].m_fSlideTime;
					this.m_aSlider[i].m_slider.alpha = 1.0f;
					this.m_aSlider[i].m_iState++;
					break;
				}
				case 3: {
					this.m_aSlider[i].m_fTime -= Time.deltaTime;
					this.m_aSlider[i].m_slider.value = this.m_aSlider[i].m_fTime / this.m_aSlider[i].m_fSlideTime;
					this.m_aSlider[i].m_slider.value = Mathf.Max( this.m_aSlider[i].m_slider.value, 0.0f );
					// The slider ends at zero, or early once its object is hidden by a release or
					// a miss, and then goes back to idle.
					if( NGUITools.GetActive( this.m_aSlider[i].m_obj ) && this.m_aSlider[i].m_slider.value > 0.0f ) {
						break;
					}
					this.m_aSlider[i].m_iState = 0;
					break;
				}
			}
		}

		// 状態.
		{
			uint uiCondition = BattleGlobalInterface.Player.GetCondition();
			// SetCondition sets the index to -1 and the timer to 0, so the block below switches to
			// entry 0 in the same frame.
			if( this.m_Condition.m_uiCondition != uiCondition ) {
				this.SetCondition( uiCondition );
			}
			// An empty list means no active condition, so nothing cycles. With a single condition
			// the same icon is simply set again every switch period.
			if( this.m_Condition.m_ConditionList.Count > 0 ) {
				this.m_Condition.m_fTime -= Time.deltaTime;
				// Example with list [2,5]: index -1 becomes 0 and shows condition 2, two seconds
				// later index 1 shows 5, and after that it wraps back to 0.
				if( this.m_Condition.m_fTime <= 0.0f ) {
					this.m_Condition.m_iConditionIndex++;
					if( this.m_Condition.m_iConditionIndex >= this.m_Condition.m_ConditionList.Count ) {
						this.m_Condition.m_iConditionIndex = 0;
					}
					string sprite_name_0;
					string sprite_name_1;
					UIManager.GetBattleConditionSpriteName( (Constant.eConditionIndex)this.m_Condition.m_ConditionList[this.m_Condition.m_iConditionIndex], out sprite_name_0, out sprite_name_1 );
					this.m_Condition.m_icon.GetComponent<UISprite>().spriteName = sprite_name_0;
					this.m_Condition.m_eff.GetComponent<UISprite>().spriteName = sprite_name_1;
					this.m_Condition.m_fTime = CONDITION_SWITCH_TIME;
				}
			}
		}

		// 出現キャラ.
		{
			// The count adds one when the leader has been dropped as well.
			int iGetUnits = BattleGlobalInterface.DropManager.GetCharacterCount();
			if( BattleGlobalInterface.DropManager.IsGetLeader() ) {
				iGetUnits++;
			}
			if( this.m_GetUnits.m_iGetUnits != iGetUnits ) {
				// 文字入力.
				string sValText = Utility.ConvertNumberToDoubleByteString( iGetUnits );
				// The label is looked up only when the count changes, and shows the number as
				// double-byte digits.
				UILabel Label_value_count = this.m_GetUnits.m_Get_units.transform.FindChild( "get/Label" ).gameObject.GetComponent<UILabel>();
				Label_value_count.text = sValText;

				this.m_GetUnits.m_iGetUnits = iGetUnits;
			}
		}

		// SPM.
		{
			// On a flip, the ready effect, the collect effect and the ready sprite all follow the
			// new value, and se070 plays only when the skill becomes usable.
			bool bUseEnable = BattleGlobalInterface.Player.IsEnableSpecialSkillUse();
			if( this.m_SpecialSkill.m_bUseEnable != bUseEnable ) {
				// 発動したら.
				NGUITools.SetActive( this.m_SpecialSkill.m_eff_spm, bUseEnable );
				NGUITools.SetActive( this.m_SpecialSkill.m_Eff_skill_collect, bUseEnable );
				NGUITools.SetActive( this.m_SpecialSkill.m_SPM_Collect, bUseEnable );
				if( bUseEnable ) {
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se070" );
				}

				this.m_SpecialSkill.m_bUseEnable = bUseEnable;
			}
			GameObject SPM_Gauge = this.m_SpecialSkill.m_SPM.transform.FindChild( "SPM_Gauge" ).gameObject;
			// The special gauge fill is recomputed every frame from the player's gauge divided by
			// SPECIAL_GAUGE_MAX.
			float percentage = BattleGlobalInterface.Player.GetSpecialSkillGauge() / BattleCharacter.SPECIAL_GAUGE_MAX;
			SPM_Gauge.GetComponent<UISprite>().fillAmount = percentage;

			// ターンが変わったら.
			if( ( BattleGlobalInterface.Parameter.GetTurnType() != BattleParameter.eTurnType.PLAYER ) &&
				( BattleGlobalInterface.Parameter.GetTurnType() != BattleParameter.eTurnType.ENEMY ) ) {
				// Outside PLAYER and ENEMY turns the ready sprite and effect are hidden even while
				// the skill is usable, and they return when a turn resumes. m_Eff_skill_collect is
				// not switched by this turn check.
				if( this.m_SpecialSkill.m_bUseEnable ) {
					NGUITools.SetActive( this.m_SpecialSkill.m_SPM_Collect, false );
					NGUITools.SetActive( this.m_SpecialSkill.m_eff_spm, false );
				}
			}
			else {
				if( this.m_SpecialSkill.m_bUseEnable ) {
					NGUITools.SetActive( this.m_SpecialSkill.m_SPM_Collect, true );
					NGUITools.SetActive( this.m_SpecialSkill.m_eff_spm, true );
				}
			}
		}

		// 攻撃エフェクト.
		for( int i = 0; i < this.m_aAttackEffect.Count; i++ ) {
			// Each delay is decremented until an entry reaches zero. That entry is fired and
			// removed, and the loop breaks because RemoveAt shifts later indexes, so entries after
			// it are not decremented in that frame.
			this.m_aAttackEffect[i].m_fTime -= Time.deltaTime;
			if( 0.0f >= this.m_aAttackEffect[i].m_fTime ) {
				// Playing the tween and switching the object off and on restarts the effect from
				// its beginning.
				Utility.PlayTween( this.m_aAttackEffect[i].m_tween, false );
				NGUITools.SetActive( this.m_aAttackEffect[i].m_eff_attack_00, false );
				NGUITools.SetActive( this.m_aAttackEffect[i].m_eff_attack_00, true );
				this.m_aAttackEffect.RemoveAt( i );
				break;
			}
		}
	}
	protected void UpdateHitPoint() {
		// Nothing happens until HP max is positive, which keeps GetGaugeValue from dividing by
		// zero.
		if( this.m_HitPoint.m_iHitPointMax <= 0 ) {
			return;
		}

		switch( this.m_HitPoint.m_iState ) {
			case 0: {
				break;
			}
			// Start step. On damage, the HP gauge drops to the new value while the damage gauge
			// stays at the old one, showing the loss. On recovery, the heal gauge jumps to the new
			// value while the HP gauge stays at the old one, and se077 plays. Both then hold for
			// one second.
			case 1: {
				switch( this.m_HitPoint.m_eDamageKind ) {
					case eDamageKind.NORMAL: {
						this.m_HitPoint.m_01_HP_gauge.GetComponent<UISlider>().value = this.m_HitPoint.GetGaugeValue( this.m_HitPoint.m_iHitPoint );
						this.m_HitPoint.m_02_damage_gauge.GetComponent<UISlider>().value = this.m_HitPoint.GetGaugeValue( this.m_HitPoint.m_iHitPointDisp );
						NGUITools.SetActive( this.m_HitPoint.m_02_damage_gauge, true );
						NGUITools.SetActive( this.m_HitPoint.m_03_heal_gauge, false );
						break;
					}
					case eDamageKind.RECOVER: {
						this.m_HitPoint.m_01_HP_gauge.GetComponent<UISlider>().value = this.m_HitPoint.GetGaugeValue( this.m_HitPoint.m_iHitPointDisp );
						this.m_HitPoint.m_03_heal_gauge.GetComponent<UISlider>().value = this.m_HitPoint.GetGaugeValue( this.m_HitPoint.m_iHitPoint );
						NGUITools.SetActive( this.m_HitPoint.m_02_damage_gauge, false );
						NGUITools.SetActive( this.m_HitPoint.m_03_heal_gauge, true );
						SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se077" );
						break;
					}
				}
				this.m_HitPoint.m_fTime = 1.0f;
				this.m_HitPoint.m_iState++;
				break;
			}
			// Holds both gauges still until the one-second timer runs out.
			case 2: {
				this.m_HitPoint.m_fTime -= Time.deltaTime;
				if( this.m_HitPoint.m_fTime > 0.0f ) {
					break;
				}
				this.m_HitPoint.m_iState++;
				break;
			}
			case 3: {
				// The roll step is Sub/60, at least 1, cut to an int. Example: 150 damage gives
				// 2.5, so 2 HP per frame, about 75 frames. 30 damage gives 0.5, raised to 1 per
				// frame. The Max and Min clamps below stop the display from passing the real
				// value.
				float fSubDamageVal = this.m_HitPoint.m_iHitPointSub / 60.0f;
				fSubDamageVal = Mathf.Max( fSubDamageVal, 1.0f );
				switch( this.m_HitPoint.m_eDamageKind ) {
					case eDamageKind.NORMAL: {
						this.m_HitPoint.m_iHitPointDisp -= (int)fSubDamageVal;
						this.m_HitPoint.m_iHitPointDisp = Mathf.Max( this.m_HitPoint.m_iHitPointDisp, this.m_HitPoint.m_iHitPoint );
						this.m_HitPoint.m_02_damage_gauge.GetComponent<UISlider>().value = this.m_HitPoint.GetGaugeValue( this.m_HitPoint.m_iHitPointDisp );
						break;
					}
					case eDamageKind.RECOVER: {
						this.m_HitPoint.m_iHitPointDisp += (int)fSubDamageVal;
						this.m_HitPoint.m_iHitPointDisp = Mathf.Min( this.m_HitPoint.m_iHitPointDisp, this.m_HitPoint.m_iHitPoint );
						this.m_HitPoint.m_01_HP_gauge.GetComponent<UISlider>().value = this.m_HitPoint.GetGaugeValue( this.m_HitPoint.m_iHitPointDisp );
						break;
					}
				}
				// The roll ends exactly when the display value reaches the real value, because the
				// clamp makes that value reachable.
				if( this.m_HitPoint.m_iHitPointDisp == this.m_HitPoint.m_iHitPoint ) {
					this.m_HitPoint.m_iState = 0;
				}
				break;
			}
		}

		// 文字入力.
		string sValText = Utility.ConvertNumberToDoubleByteString( this.m_HitPoint.m_iHitPoint );
		// The label always shows the real HP, not the rolling display value. Each number is
		// wrapped in an NGUI color tag, and the two are joined by a slash.
		string sMaxText = Utility.ConvertNumberToDoubleByteString( this.m_HitPoint.m_iHitPointMax );
		string sValDivText = string.Format( "[1cdaf1]{0}[-]/[1cdaf1]{1}[-]", sValText, sMaxText );

		this.m_HitPoint.m_Label_value.GetComponent<UILabel>().text = sValDivText;
	}
	/// <summary>
	/// Sets each support's charge effect on or off from SkillManager.IsCombinationSkillJoin for
	/// that button type; empty slots are skipped.
	/// </summary>
	public void UpdateSkillCharge() {
		for( int i = 0; i < (int)Phrase.ButtonType.Max; i++ ) {
			BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter( i );
			if( supportCharacter == null ) {
				continue;
			}
			if( BattleGlobalInterface.SkillManager.IsCombinationSkillJoin( (Phrase.ButtonType)i ) ) {
				NGUITools.SetActive( this.m_aSkillInfo[i].m_eff_skill_charge, true );
			}
			else {
				NGUITools.SetActive( this.m_aSkillInfo[i].m_eff_skill_charge, false );
			}
		}
	}
	/// <summary>
	/// Sets the fill of the Skill_Gauge child under the given skill object.
	/// </summary>
	protected void SetSkillGauge( GameObject Skill, float fValue ) {
		// 最終値は 0.0f~1.0f
		// SPスキル.
		GameObject Skill_Gauge = Skill.transform.FindChild( "Skill_Gauge" ).gameObject;
		Skill_Gauge.GetComponent<UISprite>().fillAmount = fValue;
	}
	/// <summary>
	/// Only turns charge effects on, for supports that the combination check marks;
	/// SetSkillChargeOut turns them off. The flag array has five entries, indexed the same way as
	/// the button loop.
	/// </summary>
	public void SetSkillChargeIn() {
		bool[] bArray = new bool[5];
		BattleGlobalInterface.SkillManager.IsCombinationSkillJoin( bArray );

		for( int i = 0; i < (int)Phrase.ButtonType.Max; i++ ) {
			BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter( i );
			if( supportCharacter == null ) {
				continue;
			}

			if( bArray[i] ) {
				// スキル発動可能.
				NGUITools.SetActive( this.m_aSkillInfo[i].m_eff_skill_charge, true );
			}
		}
	}
	/// <summary>
	/// Hides the charge effect for every filled support slot, whatever the combination state.
	/// </summary>
	public void SetSkillChargeOut() {
		// スキル発動不可能.
		for( int i = 0; i < (int)Phrase.ButtonType.Max; i++ ) {
			BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter( i );
			if( supportCharacter == null ) {
				continue;
			}

			NGUITools.SetActive( this.m_aSkillInfo[i].m_eff_skill_charge, false );
		}
	}
	/// <summary>
	/// Handles LevelManager callbacks whose args are [callback kind, Phrase, TapCheck, release
	/// TapCheck or null]; args of any other length do nothing. The row comes from the current turn:
	/// PLAYER uses the player row, and any other turn uses the enemy row.
	/// </summary>
	public override IEnumerator Callback_Execute( object[] args ) {
		bool bPlayer = ( BattleGlobalInterface.Parameter.GetTurnType() == BattleParameter.eTurnType.PLAYER ) ? true : false;
		if( args.Length == 4 ) {
			LevelManager.eCallback callback = (LevelManager.eCallback)(int)args[0];
			Phrase phrase = (Phrase)args[1];
			Phrase.TapCheck tapcheck = (Phrase.TapCheck)args[2];
			Phrase.ButtonType buttonType = tapcheck.buttonType;
			Phrase.CheckButtonType checkButtonType = tapcheck.checkType;
			int buttonIndex = (int)buttonType;
			DanceButtonInfo buttonInfo = ( bPlayer ) ? this.m_aButtonInfo_Player[buttonIndex] : this.m_aButtonInfo_Enemy[buttonIndex];
			switch( callback ) {
				// TAP acts out the enemy pressing its own buttons: it adds to the enemy special
				// gauge, shows the button pressed through SendMessage, flashes the guides and
				// plays the perfect sound on the enemy row. During the player's turn it returns at
				// once.
				case LevelManager.eCallback.TAP: {
					if( bPlayer == true ) {
						yield break;
					}
					BattleGlobalInterface.Enemy.AddSpecialSkillGauge();

					GameObject button = buttonInfo.m_Button_Unit;
					if( checkButtonType == Phrase.CheckButtonType.Tap ) {
						// The tap light bound to this note is found by time, flashed and released
						// so it can take a later note.
						button.GetComponent<UIButton>().SendMessage( "OnPress", true );
						// 解除.
						NaviLight000 navilight000 = this.GetNaviLight000( buttonInfo, tapcheck );
						if( navilight000 != null ) {
							NGUITools.SetActive( navilight000.m_eff_navipush_000, false );
							NGUITools.SetActive( navilight000.m_eff_navipush_000, true );
							Utility.PlayTween( navilight000.m_eff_navipush_001.GetComponents<UITweener>(), false );
							NGUITools.SetActive( navilight000.m_eff_navipush_001, true );
							navilight000.m_TapCheck = null;
						}

						// 判定音.
						this.PlayJudgeSE( buttonType, checkButtonType, LevelManager.eJudge.PERFECT, false );
					}
					if( checkButtonType == Phrase.CheckButtonType.RepeatPress ) {
						button.GetComponent<UIButton>().SendMessage( "OnPress", true );
						NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_001, false );
						NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_001, true );
						// 判定音.
						this.PlayJudgeSE( buttonType, checkButtonType, LevelManager.eJudge.PERFECT, false );
					}

					if( checkButtonType == Phrase.CheckButtonType.Tap ) {
						// An enemy tap keeps the pressed look for a third of the phrase interval
						// before it is released. Example: an interval of 0.6 seconds gives 0.2
						// seconds.
						yield return new WaitForSeconds( phrase.interval / 3.0f );
					}

					// 開放.
					if( checkButtonType == Phrase.CheckButtonType.Tap ) {
						button.GetComponent<UIButton>().SendMessage( "OnPress", false );
					}
					// An enemy hold release clears the hold guides and the slider, then replays
					// the push effect.
					if( checkButtonType == Phrase.CheckButtonType.RepeatRelease ) {
						button.GetComponent<UIButton>().SendMessage( "OnPress", false );
						NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_001, false );
						NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_002, false );
						NGUITools.SetActive( buttonInfo.m_NaviLight002.m_Slider, false );

						Utility.ReplayAnimation( buttonInfo.m_Eff_push.transform.FindChild( "Animation" ).gameObject, string.Empty );
						NGUITools.SetActive( buttonInfo.m_Eff_push, true );

						// 判定音.
						this.PlayJudgeSE( buttonType, checkButtonType, LevelManager.eJudge.PERFECT, false );
					}

					yield break;
				}
				case LevelManager.eCallback.NAVI: {
					// NAVI means a note is coming up. A tap takes a free light and binds the note
					// to it. If all lights are busy, no light is shown, but the note is still
					// queued for the player below.
					if( checkButtonType == Phrase.CheckButtonType.Tap ) {
						NaviLight000 navilight000 = this.GetFreeNaviLight000( buttonInfo );
						if( navilight000 != null ) {
							NGUITools.SetActive( navilight000.m_Background, true );
							Utility.ReplayAnimation( navilight000.m_Eff_navilight_000, string.Empty );
							navilight000.m_TapCheck = tapcheck;
						}
					}
					// A hold press replays the hold guide and clears any earlier press miss.
					// args[3] is the matching release, and the hold length (release time minus
					// press time) drives the slider countdown.
					if( checkButtonType == Phrase.CheckButtonType.RepeatPress ) {
						Utility.ReplayAnimation( buttonInfo.m_NaviLight002.m_Eff_navilight_002, string.Empty );
						if( bPlayer ) {
							this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressMiss = false;
						}
						NGUITools.SetActive( buttonInfo.m_NaviLight002.m_Slider, true );
						Phrase.TapCheck releasecheck = (Phrase.TapCheck)args[3];
						float fTime = releasecheck.time - tapcheck.time;
						this.SetSliderAnimation( buttonInfo.m_NaviLight002.m_Slider, fTime, buttonType );

					}
					// When the hold press already missed, the release NAVI is dropped, so no
					// release is queued for a hold that never started.
					if( checkButtonType == Phrase.CheckButtonType.RepeatRelease ) {
						if( bPlayer && this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressMiss ) {
							this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressMiss = false;
							yield break;
						}
					}

					// Player notes join the queue in arrival order, which OnPressButton,
					// OnReleaseButton and the MISS handling all depend on.
					if( bPlayer ) {
						this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck.Add( tapcheck );
						if( this.m_bEnableTutorialFinger ) {
							if( checkButtonType == Phrase.CheckButtonType.Tap ) {
								buttonInfo.SetTutorialFingerTap( false );
								// Tutorial finger timing: it shows raised, switches to pressed 0.2
								// seconds before the navi lead time ends, then hides after twice
								// the perfect window. For a hold it stays pressed for the hold
								// length and is raised before hiding.
								yield return new WaitForSeconds( BalanceAdjustingManager.Level.m_NaviPrematureTime - 0.2f );
								buttonInfo.SetTutorialFingerTap( true );
								yield return new WaitForSeconds( BalanceAdjustingManager.Level.m_PerfectTime * 2.0f );
								NGUITools.SetActive( buttonInfo.m_Tutorial_finger, false );
							}
							if( checkButtonType == Phrase.CheckButtonType.RepeatPress ) {
								buttonInfo.SetTutorialFingerTap( false );
								yield return new WaitForSeconds( BalanceAdjustingManager.Level.m_NaviPrematureTime - 0.2f );
								buttonInfo.SetTutorialFingerTap( true );
								Phrase.TapCheck releasecheck = (Phrase.TapCheck)args[3];
								float fTime = releasecheck.time - tapcheck.time;
								yield return new WaitForSeconds( fTime );
								buttonInfo.SetTutorialFingerTap( false );
								yield return new WaitForSeconds( BalanceAdjustingManager.Level.m_PerfectTime * 2.0f );
								NGUITools.SetActive( buttonInfo.m_Tutorial_finger, false );
							}
						}
					}

					yield break;
				}
				// MISS applies only to the player. It looks for the queued note with the same
				// time, judges it MISS and removes it; a note no longer in the queue is ignored.
				case LevelManager.eCallback.MISS: {
					if( !bPlayer ) {
						yield break;
					}
					for( int j = 0; j < this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck.Count; j++ ) {
						Phrase.TapCheck misscheck = this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck[j];
						if( tapcheck.time == misscheck.time ) {
							// 解除.
							NaviLight000 navilight000 = this.GetNaviLight000( buttonInfo, tapcheck );
							if( navilight000 != null ) {
								navilight000.m_TapCheck = null;
							}

							LevelManager.eJudge judge = LevelManager.eJudge.MISS;
							this.DrawJudgeEffect( buttonType, judge );

							// 結果.
							this.PlayJudgeSE( buttonType, checkButtonType, judge );
							BattleGlobalInterface.Player.RequestJudgeAction( judge, buttonType );

							// 蓄積.
							BattleGlobalInterface.Parameter.AddJudgeCount( judge );

							this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck.RemoveAt( j );
							// A missed hold press counts one more MISS for the release that now
							// can't be judged, hides the hold guides, sets the press-miss flag and
							// removes the first queued RepeatRelease on this button.
							if( ( tapcheck.checkType == Phrase.CheckButtonType.RepeatPress ) ) {
								// 開放成功を減らす.
								BattleGlobalInterface.Parameter.AddJudgeCount( judge );
								NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_001, false );
								NGUITools.SetActive( buttonInfo.m_NaviLight002.m_Slider, false );
								this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressMiss = true;
								for( int k = 0; k < this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck.Count; k++ ) {
									Phrase.TapCheck releasecheck = this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck[k];
									if( releasecheck.checkType == Phrase.CheckButtonType.RepeatRelease ) {
										this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck.RemoveAt( k );
										break;
									}
								}
							}
							// A missed release ends the hold, so both hold flags are cleared.
							if( tapcheck.checkType == Phrase.CheckButtonType.RepeatRelease ) {
								this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressMiss = false;
								this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressButton = false;
								NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_001, false );
								NGUITools.SetActive( buttonInfo.m_NaviLight002.m_Slider, false );
							}
							break;
						}
					}
					break;
				}
			}
		}

	}

	/// <summary>
	/// Enemyユニットを登場させる.
	/// </summary>
	public void SetUnitsEnemyIn() {
		// Shows the enemy row by playing its tween forward; repeated calls while it is already
		// shown do nothing.
		if( this.m_Units_position_Enemy_In == true ) {
			return;
		}
		this.m_Units_position_Enemy.GetComponent<TweenPosition>().Play(true);
		this.m_Units_position_Enemy_In = true;
	}
	/// <summary>
	/// Enemyユニットを退場させる.
	/// </summary>
	public void SetUnitsEnemyOut() {
		// Toggle reverses the tween, which slides the row back out.
		if( this.m_Units_position_Enemy_In == false ) {
			return;
		}
		this.m_Units_position_Enemy.GetComponent<TweenPosition>().Toggle();
		this.m_Units_position_Enemy_In = false;
	}
	/// <summary>
	/// ユニットを登場させる.
	/// </summary>
	public void SetUnitsPlayerIn() {
		// Shows the player row in the same way, and also calls SetIn(false) on UIBottomDamages.
		if( this.m_Units_position_Player_In == true ) {
			return;
		}
		this.m_Units_position_Player.GetComponent<TweenPosition>().Play(true);
		this.m_Units_position_Player_In = true;

		// ダメージ計測のカウントをしたいので、オープンさせる？
		// 効果音再生のため、Tweenだけ再生されている.
		BattleGlobalInterface.UIBottomDamages.SetIn( false );
	}
	/// <summary>
	/// ユニットを退場させる.
	/// </summary>
	public void SetUnitsPlayerOut() {
		// Slides the player row out with Toggle and calls SetOut(false) on UIBottomDamages.
		if( this.m_Units_position_Player_In == false ) {
			return;
		}
		this.m_Units_position_Player.GetComponent<TweenPosition>().Toggle();
		this.m_Units_position_Player_In = false;

		// ダメージ計測のカウントをしたいので、オープンさせる？
		BattleGlobalInterface.UIBottomDamages.SetOut( false );
	}
	/// <summary>
	/// Buttonクリック.
	/// </summary>
	void OnClickButton1() {
		this.OnClickButton( Phrase.ButtonType.Button1 );
	}
	void OnClickButton2() {
		this.OnClickButton( Phrase.ButtonType.Button2 );
	}
	void OnClickButton3() {
		this.OnClickButton( Phrase.ButtonType.Button3 );
	}
	void OnClickButton4() {
		this.OnClickButton( Phrase.ButtonType.Button4 );
	}
	void OnClickButton5() {
		this.OnClickButton( Phrase.ButtonType.Button5 );
	}
	/// <summary>
	/// Packs the button type as the only argument and runs m_ClickCallback's Callback_Execute as a
	/// coroutine.
	/// </summary>
	void OnClickButton( Phrase.ButtonType buttonType ) {
		object[] args = new object[] { buttonType };
		this.StartCoroutine( this.m_ClickCallback.Callback_Execute( args ) );
	}
	/// <summary>
	/// Buttonプレス.
	/// </summary>
	void OnPressButton1() {
		this.OnPressButton( Phrase.ButtonType.Button1 );
	}
	void OnPressButton2() {
		this.OnPressButton( Phrase.ButtonType.Button2 );
	}
	void OnPressButton3() {
		this.OnPressButton( Phrase.ButtonType.Button3 );
	}
	void OnPressButton4() {
		this.OnPressButton( Phrase.ButtonType.Button4 );
	}
	void OnPressButton5() {
		this.OnPressButton( Phrase.ButtonType.Button5 );
	}
	/// <summary>
	/// Judges the oldest queued note on this button. The note is removed before any effects run. A
	/// Tap clears its bound light, and a RepeatPress marks the hold as started so its loop sound
	/// begins in PlayJudgeSE.
	/// </summary>
	void OnPressButton( Phrase.ButtonType buttonType ) {
		int buttonIndex = (int)buttonType;
		// A press with nothing queued is ignored: no judgement, no sound and no callback.
		if( 0 >= this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck.Count ) {
			return;
		}
		Phrase.TapCheck tapcheck = this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck[0];
		Phrase.CheckButtonType checkButtonType = tapcheck.checkType;
		LevelManager.eJudge judge = BattleGlobalInterface.LevelManager.Judge( tapcheck );
		this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck.RemoveAt( 0 );
		DanceButtonInfo buttonInfo = this.m_aButtonInfo_Player[buttonIndex];
		bool bPerfect = true;
		switch( tapcheck.checkType ) {
			case Phrase.CheckButtonType.Tap: {
				NaviLight000 navilight000 = this.GetNaviLight000( buttonInfo, tapcheck );
				if( navilight000 != null ) {
					NGUITools.SetActive( navilight000.m_Background, false );
					NGUITools.SetActive( navilight000.m_eff_navipush_000, false );
					NGUITools.SetActive( navilight000.m_eff_navipush_000, true );
					Utility.ReplayAnimation( navilight000.m_eff_navipush_001, string.Empty );
					navilight000.m_TapCheck = null;
				}
				break;
			}
			case Phrase.CheckButtonType.RepeatPress: {
				buttonInfo.m_NaviLight002.m_Eff_navilight_002.GetComponent<Animation>().Play();
				NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_001, false );
				NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_001, true );
				this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressButton = true;
				break;
			}
			// A release was expected and a press came instead, so the result is forced to MISS,
			// and bPerfect stops listeners from getting a TAP callback. RequestJudgeAction still
			// runs.
			case Phrase.CheckButtonType.RepeatRelease: {
				judge = LevelManager.eJudge.MISS;
				bPerfect = false;
				break;
			}
		}
		this.DrawJudgeEffect( buttonType, judge );

		this.PlayJudgeSE( buttonType, checkButtonType, judge );

		// bPerfect is false only in the case above. It controls whether listeners are notified,
		// not the judge grade, so a GOOD tap still notifies them.
		if( bPerfect ) {
			for( int i = 0; i < this.m_aCallback.Count; i++ ) {
				Callback callback = this.m_aCallback[i];
				object[] args = new object[] { LevelManager.eCallback.TAP, BattleGlobalInterface.LevelManager.GetPhrase(), tapcheck, null };
				this.StartCoroutine( callback.Callback_Execute( args ) );
			}
		}
		BattleGlobalInterface.Player.RequestJudgeAction( judge, buttonType );
	}
	/// <summary>
	/// Buttonリリース.
	/// </summary>
	void OnReleaseButton1() {
		this.OnReleaseButton( Phrase.ButtonType.Button1 );
	}
	void OnReleaseButton2() {
		this.OnReleaseButton( Phrase.ButtonType.Button2 );
	}
	void OnReleaseButton3() {
		this.OnReleaseButton( Phrase.ButtonType.Button3 );
	}
	void OnReleaseButton4() {
		this.OnReleaseButton( Phrase.ButtonType.Button4 );
	}
	void OnReleaseButton5() {
		this.OnReleaseButton( Phrase.ButtonType.Button5 );
	}
	/// <summary>
	/// A release only matters for holds. With a RepeatRelease at the head of the queue,
	/// LevelManager judges it and removes it. A Tap or RepeatPress at the head means the release
	/// came before the next note, so it is ignored.
	/// </summary>
	void OnReleaseButton( Phrase.ButtonType buttonType ) {
		int buttonIndex = (int)buttonType;

		Phrase.CheckButtonType checkButtonType = Phrase.CheckButtonType.Tap;
		Phrase.TapCheck tapcheck;
		LevelManager.eJudge judge = LevelManager.eJudge.MISS;
		DanceButtonInfo buttonInfo = this.m_aButtonInfo_Player[buttonIndex];
		// With an empty queue, a release in the middle of a hold stands for letting go too early.
		// A RepeatRelease at time 0 is made and judged MISS, and the press-miss flag makes the
		// later release NAVI be dropped. With no hold active, nothing happens.
		if( 0 >= this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck.Count ) {
			NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_001, false );
			if( this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressButton ) {
				tapcheck = new Phrase.TapCheck( 0.0f, buttonType, Phrase.CheckButtonType.RepeatRelease );
				this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressMiss = true;
				this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressButton = false;
				NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_001, false );
				NGUITools.SetActive( buttonInfo.m_NaviLight002.m_Slider, false );
			}
			else {
				return;
			}
		}
		else {
			// The head note is only peeked here; it is removed only when it turns out to be a
			// RepeatRelease.
			tapcheck = this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck[0];
			checkButtonType = tapcheck.checkType;
			judge = BattleGlobalInterface.LevelManager.Judge( tapcheck );
			switch( checkButtonType ) {
				case Phrase.CheckButtonType.Tap:
				case Phrase.CheckButtonType.RepeatPress: {
					return;
				}
				case Phrase.CheckButtonType.RepeatRelease: {
					this.m_aButtonJudgeInfo[buttonIndex].m_TapCheck.RemoveAt( 0 );
					NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_001, false );
					NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_002, false );
					NGUITools.SetActive( buttonInfo.m_NaviLight002.m_eff_navipush_002, true );
					NGUITools.SetActive( buttonInfo.m_NaviLight002.m_Slider, false );
					this.m_aButtonJudgeInfo[buttonIndex].m_bIsPressButton = false;
					break;
				}
			}
		}
		// Shared ending for both release paths: draw the result, play the sound, notify every
		// listener with a TAP callback, then request the judge action.
		this.DrawJudgeEffect( buttonType, judge );

		//リピートキーを離したときにだけ押される音
		this.PlayJudgeSE( buttonType, checkButtonType, judge );

		// 判定できたら.
		for( int i = 0; i < this.m_aCallback.Count; i++ ) {
			Callback callback = this.m_aCallback[i];
			object[] args = new object[] { LevelManager.eCallback.TAP, BattleGlobalInterface.LevelManager.GetPhrase(), tapcheck, null };
			this.StartCoroutine( callback.Callback_Execute( args ) );
		}
		BattleGlobalInterface.Player.RequestJudgeAction( judge, buttonType );
	}
	/// <summary>
	/// 判定結果EFFをつける.
	/// </summary>
	/// <param name="buttonType">Button type.</param>
	/// <param name="judge">Judge.</param>
	protected void DrawJudgeEffect( Phrase.ButtonType buttonType, LevelManager.eJudge judge ) {
		// Always draws on the player row. MISS shows its sprite but no push effect. A judge value
		// with no case here leaves the sprite name empty, so nothing is drawn.
		int buttonIndex = (int)buttonType;
		DanceButtonInfo buttonInfo = this.m_aButtonInfo_Player[buttonIndex];
		GameObject eff_push = buttonInfo.m_Eff_push;
		string sprite_name = string.Empty;

		GameObject judge_label = buttonInfo.m_Eff_judgement.transform.FindChild( "judge" ).gameObject;
		switch( judge ) {
			case LevelManager.eJudge.MISS: {
				sprite_name = "eff_judg_003";
				eff_push = null;
				break;
			}
			case LevelManager.eJudge.BAD: {
				sprite_name = "eff_judg_002";
				break;
			}
			case LevelManager.eJudge.GOOD: {
				sprite_name = "eff_judg_001";
				break;
			}
			case LevelManager.eJudge.PERFECT: {
				sprite_name = "eff_judg_000";
				break;
			}
		}
		if( sprite_name != string.Empty ) {
			judge_label.GetComponent<UISprite>().spriteName = sprite_name;
			Utility.PlayTween( judge_label.GetComponents<UITweener>(), false );
			NGUITools.SetActive( judge_label, true );
		}
		if( eff_push != null ) {
			Utility.ReplayAnimation( eff_push.transform.FindChild( "Animation" ).gameObject, string.Empty );
			NGUITools.SetActive( eff_push, true );
		}
	}

	/// <summary>
	/// Replays the notice tweens. Then, for supports that have the element effect, it moves that
	/// effect from the slot toward the leader. It reads m_aSkillInfo without a null check, so it
	/// must only be called for slots that have a support character.
	/// </summary>
	public void DrawSupportSkillEffect( Phrase.ButtonType buttonType ) {
		int buttonIndex = (int)buttonType;

		GameObject eff_skill_notice = this.m_aSkillInfo[buttonIndex].m_eff_skill_notice;

		NGUITools.SetActive( eff_skill_notice, false );
		NGUITools.SetActive( eff_skill_notice, true );
		Utility.PlayTween( eff_skill_notice.transform.FindChild( "00" ).gameObject, false, true, false );
		Utility.PlayTween( eff_skill_notice.transform.FindChild( "01" ).gameObject, false, true, false );

		DanceButtonInfo buttonInfo = this.m_aButtonInfo_Player[buttonIndex];
		if( buttonInfo.m_eff_skill_ele == null ) {
			return;
		}
		if( null != buttonInfo.m_eff_skill_ele.transform.FindChild( "eff_damage" ) ) {
			Utility.ReplayAnimation( buttonInfo.m_eff_skill_ele.transform.FindChild( "eff_damage" ).gameObject, string.Empty );
		}
		TweenPosition ele_Tween = buttonInfo.m_eff_skill_ele.GetComponent<TweenPosition>();
		if( null != ele_Tween ) {
			// The effect is reset to its slot. The tween target is the leader's world position
			// minus the effect's world position, taken at that moment.
			buttonInfo.m_eff_skill_ele.transform.localPosition = Vector3.zero;
			Vector3 v = Utility.GetWorldPosition( this.m_Leader.m_pos_leader ) - Utility.GetWorldPosition( buttonInfo.m_eff_skill_ele );
			ele_Tween.to = v;
			Utility.PlayTween( ele_Tween, false );
		}
		NGUITools.SetActive( buttonInfo.m_eff_skill_ele, false );
		NGUITools.SetActive( buttonInfo.m_eff_skill_ele, true );
	}
	/// <summary>
	/// Restarts the skill push effect and all of its child tweens from the beginning.
	/// </summary>
	public void SetSupportSkillPushEffectIn( Phrase.ButtonType buttonType ) {
		int buttonIndex = (int)buttonType;

		DanceButtonInfo buttonInfo = this.m_aButtonInfo_Player[buttonIndex];

		NGUITools.SetActive( buttonInfo.m_eff_skill_push, false );
		NGUITools.SetActive( buttonInfo.m_eff_skill_push, true );
		Utility.PlayTween( buttonInfo.m_eff_skill_push.GetComponentsInChildren<UITweener>(), false );
	}
	/// <summary>
	/// Hides the push effect, and also the charge effect when the slot has skill UI; the null check
	/// covers empty slots.
	/// </summary>
	public void SetSupportSkillPushEffectOut( Phrase.ButtonType buttonType ) {
		int buttonIndex = (int)buttonType;

		DanceButtonInfo buttonInfo = this.m_aButtonInfo_Player[buttonIndex];

		NGUITools.SetActive( buttonInfo.m_eff_skill_push, false );

		SkillInfo skillInfo = this.m_aSkillInfo[buttonIndex];
		if( skillInfo == null ) {
			return;
		}
		NGUITools.SetActive( skillInfo.m_eff_skill_charge, false );
	}
	/// <summary>
	/// Shows a heal number in green as double-byte digits, using the absolute value, so a negative
	/// amount is shown as positive. The combo-bonus label is visible only when asked for. Switching
	/// the effect off and on restarts it.
	/// </summary>
	public void DrawHealEffect( int iValue, bool bComboBonus = false ) {
		iValue = Mathf.Abs( iValue );

		GameObject value = this.m_Leader.m_eff_skill_heal_01.transform.FindChild( "Label_heal/Label_value" ).gameObject;

		string sValText = Utility.ConvertNumberToDoubleByteString( iValue );
		string sValDivText = string.Format( "[99FF00]{0}[-]", sValText );

		value.GetComponent<UILabel>().text = sValDivText;

		GameObject combobonus = this.m_Leader.m_eff_skill_heal_01.transform.FindChild( "Label_heal/Label_Combobonus" ).gameObject;

		if( !bComboBonus ) {
			NGUITools.SetActive( combobonus, false );
		}
		else {
			NGUITools.SetActive( combobonus, true );
		}

		NGUITools.SetActive( this.m_Leader.m_eff_skill_heal_01, false );
		Utility.PlayTween( value.GetComponents<UITweener>(), false );
		NGUITools.SetActive( this.m_Leader.m_eff_skill_heal_01, true );
	}
	public float DrawAttackEffect() {
		float fTime = 0.0f;
		// Queues one effect per support whose total attack power is positive, each 0.1 seconds
		// after the last, then the leader's effect last.
		for( int i = 0; i < (int)Phrase.ButtonType.Max; i++ ) {
			BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter( i );
			if( ( supportCharacter == null ) ||
				( 0.0f >= supportCharacter.GetAttackPowerTotal() ) ) {
				continue;
			}

			Vector3 v = Utility.GetWorldPosition( this.m_aButtonInfo_Player[i].m_pos );
			TweenPosition tweenposition = this.m_aButtonInfo_Player[i].m_eff_attack_00.GetComponent<TweenPosition>();
			// The tween target is a random offset of up to 50 on x and y, minus the slot's world
			// position, with z kept as is.
			tweenposition.to = new Vector3( Random.Range( -50.0f, 50.0f ) - v.x, Random.Range( -50.0f, 50.0f ) - v.y, v.z );

			AttackEffectInfo attackeffectInfo = new AttackEffectInfo();
			attackeffectInfo.m_eff_attack_00 = this.m_aButtonInfo_Player[i].m_eff_attack_00;
			attackeffectInfo.m_tween = tweenposition;
			attackeffectInfo.m_fTime = fTime;
			//delay.
			this.m_aAttackEffect.Add( attackeffectInfo );
			fTime += 0.1f;
		}

		{
			// The leader's effect is always queued, even when no support attacks.
			Vector3 v = Utility.GetWorldPosition( this.m_Leader.m_pos_eff );
			TweenPosition tweenposition = this.m_Leader.m_eff_attack_00.GetComponent<TweenPosition>();
			tweenposition.to = new Vector3( Random.Range( -50.0f, 50.0f ) - v.x, Random.Range( -50.0f, 50.0f ) - v.y, v.z );

			AttackEffectInfo attackeffectInfo = new AttackEffectInfo();
			attackeffectInfo.m_eff_attack_00 = this.m_Leader.m_eff_attack_00;
			attackeffectInfo.m_tween = tweenposition;
			attackeffectInfo.m_fTime = fTime;
			//delay.
			this.m_aAttackEffect.Add( attackeffectInfo );

		}

		// Returns the leader's delay plus one second. Example: three attacking supports get delays
		// 0, 0.1 and 0.2, the leader gets 0.3, and the result is 1.3. With none attacking the
		// result is 1.0.
		return fTime + 1.0f;
	}
	/// <summary>
	/// もう一人キャラのスキルエフェクト.
	/// </summary>
	public AttackEffectInfo DrawSupportSkillAttackEffect( Phrase.ButtonType buttonType ) {
		// Uses the same target formula as DrawAttackEffect but fires at once rather than queuing.
		// The returned info has a delay of 0 and is not added to m_aAttackEffect.
		int buttonIndex = (int)buttonType;

		Vector3 v = Utility.GetWorldPosition( this.m_aButtonInfo_Player[buttonIndex].m_pos );
		TweenPosition tweenposition = this.m_aButtonInfo_Player[buttonIndex].m_eff_attack_00.GetComponent<TweenPosition>();
		tweenposition.to = new Vector3( Random.Range( -50.0f, 50.0f ) - v.x, Random.Range( -50.0f, 50.0f ) - v.y, v.z );

		AttackEffectInfo attackeffectInfo = new AttackEffectInfo();
		attackeffectInfo.m_eff_attack_00 = this.m_aButtonInfo_Player[buttonIndex].m_eff_attack_00;
		attackeffectInfo.m_tween = tweenposition;

		Utility.PlayTween( tweenposition, false );
		//EFFの再生位置を元に戻す
		NGUITools.SetActive( attackeffectInfo.m_eff_attack_00, false );
		NGUITools.SetActive( attackeffectInfo.m_eff_attack_00, true );

		return attackeffectInfo;
	}
	/// <summary>
	/// Shows the get-units effect and plays the tweens on its bg child.
	/// </summary>
	public void DrawGetUnitsEffect() {
		GameObject eff = this.m_GetUnits.m_Get_units.transform.FindChild( "eff" ).gameObject;
		NGUITools.SetActive( eff, true );
		GameObject bgimg = eff.transform.FindChild( "bg" ).gameObject;
		Utility.PlayTween( bgimg.GetComponents<UITweener>(), false );
	}
	/// <summary>
	/// 判定音再生.
	/// </summary>
	/// <param name="buttonType">Button type.</param>
	/// <param name="checkButtonType">Check button type.</param>
	/// <param name="judge">Judge.</param>
	protected void PlayJudgeSE( Phrase.ButtonType buttonType, Phrase.CheckButtonType checkButtonType, LevelManager.eJudge judge, bool bPlayer = true ) {
		int buttonIndex = (int)buttonType;
		DanceButtonInfo buttonInfo = ( bPlayer ) ? this.m_aButtonInfo_Player[buttonIndex] : this.m_aButtonInfo_Enemy[buttonIndex];
		// Any loop sound still playing on this button is stopped first, so a new judgement always
		// ends the previous hold loop.
		buttonInfo.m_SoundElement.playback.Stop();
		string se_name = string.Empty;
		string se_name_loop = string.Empty;

		// On success, the sound comes from the stage parameters: a per-button sound for taps, the
		// long-success sound plus the looping long sound for a hold press, and the long-success
		// sound for a release.
		if( judge != LevelManager.eJudge.MISS ) {
			if( checkButtonType == Phrase.CheckButtonType.Tap ) {
				se_name = BattleGlobalInterface.Parameter.GetStageParameter().se_action[buttonIndex];
			}
			if( checkButtonType == Phrase.CheckButtonType.RepeatPress ) {
				se_name = BattleGlobalInterface.Parameter.GetStageParameter().se_long_succeed;
				se_name_loop = BattleGlobalInterface.Parameter.GetStageParameter().se_long;
			}
			if( checkButtonType == Phrase.CheckButtonType.RepeatRelease ) {
				se_name = BattleGlobalInterface.Parameter.GetStageParameter().se_long_succeed;
			}
		}
		else {
			// A miss plays se022 whatever the note type, and never starts a loop.
			se_name = "se022";
		}

		if( se_name != string.Empty ) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( se_name );
		}
		if( se_name_loop != string.Empty ) {
			buttonInfo.m_SoundElement = SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( se_name_loop, true );
		}
	}
	/// <summary>
	/// Ignores a missing slider or a hold length of zero or less. Otherwise it records the slider
	/// and the length and sets state 1, and Callback_Run does the rest.
	/// </summary>
	private void SetSliderAnimation( GameObject slider, float fTime, Phrase.ButtonType buttonType ) {
		if( slider == null ) {
			return;
		}
		if( 0 >= fTime ) {
			return;
		}

		int buttonIndex = (int)buttonType;
		this.m_aSlider[buttonIndex].m_obj = slider;
		this.m_aSlider[buttonIndex].m_slider = slider.GetComponent<UISlider>();
		this.m_aSlider[buttonIndex].m_fSlideTime = fTime;
		this.m_aSlider[buttonIndex].m_iState = 1;
	}
	/// <summary>
	/// One beat lasts 60/bpm seconds, and that becomes each player slot's pulse tween length; 120
	/// bpm gives 0.5 seconds. A bpm of zero or less is ignored, and the enemy row is not changed.
	/// </summary>
	public void SetBPM( int bpm ) {
		if( bpm <= 0 ) {
			return;
		}
		float duration = 60.0f / bpm;

		// ボタン演出.
		for( int i = 0; i < this.m_aButtonInfo_Player.Length; i++ ) {
			this.m_aButtonInfo_Player[i].m_pos.GetComponent<UITweener>().duration = duration;
		}
	}
	/// <summary>
	/// Rebuilds the icon list from the bit mask by adding each index i whose aConditions[i] bit is
	/// set. A mask of 0 hides the icon block. The index is set to -1 and the timer to 0, so
	/// Callback_Run shows the first icon on its next pass.
	/// </summary>
	public void SetCondition( uint uiCondition ) {
		this.m_Condition.m_ConditionList.Clear();

		if( uiCondition <= 0 ) {
			NGUITools.SetActive( this.m_Condition.m_result, false );
		}
		else {
			for( int i = 0; i < Constant.aConditions.Length; i++ ) {
				if( ( uiCondition & (uint)Constant.aConditions[i] ) > 0 ) {
					this.m_Condition.m_ConditionList.Add( i );
				}
			}
			NGUITools.SetActive( this.m_Condition.m_result, true );
		}
		this.m_Condition.m_iConditionIndex = -1;
		this.m_Condition.m_fTime = 0.0f;
		this.m_Condition.m_uiCondition = uiCondition;
	}
	public void OrCondition( uint uiCondition ) {
	}
	/// <summary>
	/// 判定時間が一致するNaviLight000を探す.
	/// </summary>
	/// <returns>The navi light 000.</returns>
	/// <param name="buttonInfo">Button info.</param>
	/// <param name="tapcheck">Tap check.</param>
	NaviLight000 GetNaviLight000( DanceButtonInfo buttonInfo, Phrase.TapCheck tapcheck ) {
		// Returns the first busy light bound to a note with the same time as tapcheck, or null
		// when no light is bound to it.
		for( int i = 0; i < buttonInfo.m_aNaviLight000.Length; i++ ) {
			if( buttonInfo.m_aNaviLight000[i].IsEnable() == false ) {
				continue;
			}
			if( buttonInfo.m_aNaviLight000[i].m_TapCheck == null ) {
				continue;
			}
			if( buttonInfo.m_aNaviLight000[i].m_TapCheck.time == tapcheck.time ) {
				return buttonInfo.m_aNaviLight000[i];
			}
		}
		return null;
	}
	/// <summary>
	/// 空いているNaviLight000を探す.
	/// </summary>
	/// <returns>The free light 000.</returns>
	/// <param name="buttonInfo">Button info.</param>
	NaviLight000 GetFreeNaviLight000( DanceButtonInfo buttonInfo ) {
		// Returns the first light that is not busy, or null when all NAVILIGHT_000_NUM lights on
		// the button are in use.
		for( int i = 0; i < buttonInfo.m_aNaviLight000.Length; i++ ) {
			if( buttonInfo.m_aNaviLight000[i].IsEnable() == false ) {
				return buttonInfo.m_aNaviLight000[i];
			}
		}
		Debug.Log( "not found free navilight." );
		return null;
	}

	/// <summary>
	/// Getー位置取得のメソッド.
	/// </summary>
	/// <returns>prefabの位置</returns>
	public Vector3 GetUnitsPosition() {
		// World position of the Get_units block.
		return Utility.GetWorldPosition( this.m_GetUnits.m_Get_units );
	}

	/// <summary>
	/// Tapバッファを空にする.
	/// </summary>
	public void ResetTapCheck() {
		// Empties every judge queue and unbinds the player tap lights. A light still animating
		// stays busy until its animation ends. Enemy lights and the hold flags are not touched.
		for( int i = 0; i < this.m_aButtonJudgeInfo.Length; i++ ) {
			this.m_aButtonJudgeInfo[i].m_TapCheck.Clear();
		}
		foreach( DanceButtonInfo buttonInfo in this.m_aButtonInfo_Player ) {
			foreach( NaviLight000 navilight000 in buttonInfo.m_aNaviLight000 ) {
				navilight000.m_TapCheck = null;
			}
		}
	}

	/// <summary>
	/// Clears hold-in-progress flags, stops loop sounds and hides hold guides on both rows. The
	/// press-miss flags and the queues are left as they are.
	/// </summary>
	public void ResetButtonInfo() {
		for( int i = 0; i < this.m_aButtonJudgeInfo.Length; i++ ) {
			this.m_aButtonJudgeInfo[i].m_bIsPressButton = false;
		}


		for( int i = 0; i < this.m_aButtonInfo_Player.Length; i++ ) {
			this.m_aButtonInfo_Player[i].m_SoundElement.playback.Stop();
			this.m_aButtonInfo_Player[i].m_NaviLight002.SetDeactive();
		}

		for( int i = 0; i < this.m_aButtonInfo_Enemy.Length; i++ ) {
			this.m_aButtonInfo_Enemy[i].m_SoundElement.playback.Stop();
			this.m_aButtonInfo_Enemy[i].m_NaviLight002.SetDeactive();
		}
	}

	/// <summary>
	/// コールバックを追加する.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void AddCallback( Callback callback ) {
		// Appends without checking for duplicates, so a listener added twice gets every TAP
		// callback twice.
		this.m_aCallback.Add( callback );
	}

	/// <summary>
	/// Ignored outside tutorials, so the finger flag stays true there.
	/// </summary>
	public void SetEnableTutorialFinger( bool enable ) {
		if( !TutorialManager.IsTutorial() ) {
			return;
		}
		this.m_bEnableTutorialFinger = enable;
	}

	/// <summary>
	/// Replaces any earlier click callback; OnClickButton uses whatever is set at the time of the
	/// click.
	/// </summary>
	public void SetClickCallback( Callback callback ) {
		this.m_ClickCallback = callback;
	}

	/// <summary>
	///	リーダークリック.
	/// </summary>
	public bool IsClickLeaderButton() {
		// IsClick runs first on every call. Its result is returned only during a PLAYER or ENEMY
		// turn while the special skill is usable; otherwise the answer is false.
		bool result = IsClick( (int)eButton.LEADER );
		if( ( BattleGlobalInterface.Parameter.GetTurnType() != BattleParameter.eTurnType.ENEMY ) &&
			( BattleGlobalInterface.Parameter.GetTurnType() != BattleParameter.eTurnType.PLAYER ) ) {
			return false;
		}

		if( BattleGlobalInterface.Player.IsEnableSpecialSkillUse() == false ) {
			return false;
		}

		return result;
	}
}
