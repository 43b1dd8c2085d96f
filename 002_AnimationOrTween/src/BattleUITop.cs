/*
 * Builds and drives the enemy's top battle HUD: HP gauges, score digits, the enemy attack
 * countdown, cycling condition icons, the special skill gauge and the pause button. Setup runs as
 * a coroutine that instantiates the panel prefab, caches its child objects in the nested info
 * holders, waits for two effects to load and seeds HP, score and condition from the battle
 * globals. Callback_Run then polls those globals every frame and compares them with the cached
 * values, so an animation starts only when a value changes. HP changes go through UpdateHitPoint's
 * state machine, and score changes are counted up over a few frames. Setup has to finish before
 * Callback_Run runs, because the cached objects stay null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// バトル上部のUI
/// </summary>
public class BattleUITop : UIBase
{
	/// <summary>
	/// PAUSE is 0 because the pause button is the first and only entry in the list that Setup hands
	/// to InitializeClick, and NUM counts those entries.
	/// </summary>
	public enum eButton
	{
		PAUSE = 0,		// ポーズ

		NUM		// ボタンの総数
	};

	protected class TurnInfo
	{
		// ターンゲージ
		public GameObject	m_turn = null;
		// 敵の攻撃までのターン数
		public int	m_iEnemyAttack = 0;
	};
	private TurnInfo[]	m_aTurn = null;

	protected class EnemyAttackInfo
	{
		// かまえる
		public GameObject	m_enemy_attack = null;
		// 攻撃までの残りターン
		public int	m_iRest = 0;
	};
	/// <summary>
	/// m_iRest is the countdown value currently on screen. Callback_Run compares it with the live
	/// value, so the marker is only updated when the count changes.
	/// </summary>
	private EnemyAttackInfo m_EnemyAttack = new EnemyAttackInfo();

	/// <summary>
	/// m_dScore is the value drawn, m_dDestinationScore the target read from the parameters, and
	/// m_dSubScore the gap measured when the target last changed. That gap sets the size of each
	/// frame's step.
	/// </summary>
	protected class ScoreInfo
	{
		public UISprite[] m_scores = null;
		public GameObject m_eff_achieve = null;
		public double m_dScore = 0;				// 現在のスコア
		public double m_dDestinationScore = 0;	// このスコアに向かっている
		public double m_dSubScore = 0;			// スコアの差分
		public float m_fTime = 0.0f;
	}
	private ScoreInfo m_Score = new ScoreInfo();

	/// <summary>
	/// m_SPM holds the SPM_Gauge fill. The two collect effects are shown only while the enemy's
	/// special skill is usable.
	/// </summary>
	protected class SpecialSkillInfo
	{
		public GameObject	m_SPM = null;
		public GameObject	m_SPM_Collect = null;
		public GameObject	m_Eff_skill_collect = null;

	};
	private SpecialSkillInfo m_SpecialSkill = new SpecialSkillInfo();

	/// <summary>
	/// HP関係
	/// </summary>
	protected class HitPointInfo
	{
		/// <summary>
		/// 01 is the main HP bar. 02 trails behind it after damage and 03 runs ahead of it after a
		/// heal, so the changed amount stays visible while it animates.
		/// </summary>
		public GameObject	m_01_HP_gauge = null;
		public GameObject	m_02_damage_gauge = null;
		public GameObject	m_03_heal_gauge = null;
		public int	m_iHitPoint = 0;		// HP
		public int	m_iHitPointMax = 0;		// HP最大値
		/// <summary>
		/// The value being animated, which moves from the previous HP toward m_iHitPoint.
		/// </summary>
		public int	m_iHitPointDisp = 0;	// HP
		public int	m_iHitPointSub = 0;		// HPの差分
		public float m_fTime = 0.0f;		// 時間
		public eDamageKind m_eDamageKind = eDamageKind.NORMAL;	// ダメージの種類
		/// <summary>
		/// 0 means idle, 1 sets up the gauges, 2 waits one second and 3 steps m_iHitPointDisp until
		/// it reaches the target.
		/// </summary>
		public int m_iState = 0;			// 状態

		/// <summary>
		/// Returns iVal as a fraction of max HP. Zero or negative gives 0, and any positive value
		/// is floored at HP_GAUGE_VALUE_MIN so a sliver stays visible. For example, with max 1000
		/// and iVal 10 the ratio is 0.01, which is raised to 0.04.
		/// </summary>
		public float GetGaugeValue(int iVal)
		{
			if (iVal <= 0) { return 0.0f; }

			return Mathf.Max((float)(iVal) / (float)(m_iHitPointMax), HP_GAUGE_VALUE_MIN);
		}
	}

	// 定数
	private const int PHRASE_GRID_TURN_MAX = 10;			// フレーズゲージターン数最大

	/// <summary>
	/// コンディション関係
	/// </summary>
	protected class ConditionInfo
	{
		public GameObject m_result = null;
		public GameObject m_icon = null;
		public GameObject m_eff = null;
		/// <summary>
		/// The bitmask last passed to SetCondition. Callback_Run compares it with the enemy's live
		/// condition.
		/// </summary>
		public uint m_uiCondition = 0;
		/// <summary>
		/// Position in m_ConditionList of the icon shown. It is -1 after SetCondition, so the first
		/// advance lands on entry 0.
		/// </summary>
		public int m_iConditionIndex = -1;
		public float m_fTime = 0.0f;
		/// <summary>
		/// Indices into Constant.aConditions whose bits are set in m_uiCondition, in array order.
		/// </summary>
		public List<int> m_ConditionList = new List<int>();
	}
	private ConditionInfo m_Condition = new ConditionInfo();

	// ゲージの最小値
	private const float HP_GAUGE_VALUE_MIN	= 0.04f;

	/// <summary>
	/// ダメージの種類
	/// </summary>
	protected enum eDamageKind
	{
		NORMAL = 0,		// 通常
		RECOVER,		// 回復
	}

	// コンディションの切り替わり時間
	const float CONDITION_SWITCH_TIME = 2.0f;

	private HitPointInfo m_HitPoint = new HitPointInfo();		// HP
	private GameObject m_Label_value = null;			// HP数値
	/// <summary>
	/// Once set, Callback_Run stops updating the pause button, so the button stays as
	/// SetTutorialMode left it.
	/// </summary>
	private bool m_bTutorial = false;
	private GameObject m_eff_skill_heal_02 = null;		// 回復
	private GameObject m_get_anim = null;					// キャラゲット

	/// <summary>
	/// 初期化
	/// </summary>
	protected override IEnumerator Setup(object[] args = null)
	{
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_main_top", GlobalInterface.UIRootTop.transform));

		// 敵ゲージュ
		GameObject enemy_gauge = prefab.transform.FindChild("enemy_gauge").gameObject;

		m_Label_value = enemy_gauge.transform.FindChild("Label_value").gameObject;

		// HPゲージ
		m_HitPoint.m_01_HP_gauge = enemy_gauge.transform.FindChild("01_HP_gauge").gameObject;
		m_HitPoint.m_02_damage_gauge = enemy_gauge.transform.FindChild("02_damage_gauge").gameObject;
		m_HitPoint.m_03_heal_gauge = enemy_gauge.transform.FindChild("03_heal_gauge").gameObject;

		// 攻撃までのターン
		m_EnemyAttack.m_enemy_attack = enemy_gauge.transform.FindChild("enemy_attack").gameObject;
		// -1 is outside the 0–9 range the counter can show. The first Callback_Run therefore
		// always sees a difference and either shows or hides the marker.
		m_EnemyAttack.m_iRest = -1;
		NGUITools.SetActive(m_EnemyAttack.m_enemy_attack, false);

		// 敵
		GameObject pos_enemy = enemy_gauge.transform.FindChild("pos_enemy").gameObject;
		GameObject enemy = UIManager.CreateUnitElementBT(BattleGlobalInterface.Enemy.GetCharacterParameter(), pos_enemy.transform);
		// キャラゲット
		m_get_anim			= pos_enemy.transform.FindChild("get_anim").gameObject;
		// リーダーを仲間にしたら、リーダーの味方ゲットの文字を出す
		if(BattleGlobalInterface.DropManager.GetLeaderCharacterID() > 0){
			NGUITools.SetActive(m_get_anim, true);
			Utility.SkipTween(m_get_anim, false, true);
		}

		// スペシャルスキル
		GameObject Button_Unit = enemy.transform.FindChild("Unit").gameObject.transform.FindChild("Button_Unit").gameObject;

		// ゲージ
		m_SpecialSkill.m_SPM = Button_Unit.transform.FindChild("SPM").gameObject;
		// ゲージ側のエフェクト
		m_SpecialSkill.m_SPM_Collect = m_SpecialSkill.m_SPM.transform.FindChild("SPM_Collect").gameObject;
		// 発動したときのエフェクト
		yield return StartCoroutine(ResourceManager.Instance.LoadEffect("Eff_skill_collect", enemy_gauge.transform.FindChild("pos_eff").gameObject.transform, (ret) =>
		{
			m_SpecialSkill.m_Eff_skill_collect = ret;
		}));

		NGUITools.SetActive(m_SpecialSkill.m_SPM, true);
		NGUITools.SetActive(m_SpecialSkill.m_Eff_skill_collect, false);

		// 敵の名前
		GameObject Label_enemy = enemy_gauge.transform.FindChild("Label_enemy").gameObject;
		Label_enemy.GetComponent<UILabel>().text = BattleGlobalInterface.Enemy.GetCharacterParameter().name_msg.GetMessage();

		// スコア
		GameObject scores = prefab.transform.FindChild("scores").gameObject;
		// The digit sprites, in the order GetComponentsInChildren finds them, are the targets for
		// every SetNumberSprites call.
		m_Score.m_scores = scores.transform.FindChild("scores").GetComponentsInChildren<UISprite>();
		m_Score.m_eff_achieve = scores.transform.FindChild("eff_achieve").gameObject;
		
		// All
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add(prefab.transform.FindChild("Button_pause").gameObject);
		// The position in this list defines the eButton index, so PAUSE (0) refers to
		// Button_pause.
		InitializeClick(buttons);


		// 回復
		GameObject pos_eff = enemy_gauge.transform.FindChild("pos_eff").gameObject;
		yield return StartCoroutine(ResourceManager.Instance.LoadEffect("eff_skill_heal_02", pos_eff.transform, (ret) =>
		{
			m_eff_skill_heal_02 = ret;
		}));
		// The heal effect stays hidden until DrawHealEffect turns it on.
		NGUITools.SetActive(m_eff_skill_heal_02, false);

		// Condition
		m_Condition.m_result = enemy_gauge.transform.FindChild("result").gameObject;
		m_Condition.m_icon = m_Condition.m_result.transform.FindChild("icon").gameObject;
		m_Condition.m_eff = m_Condition.m_result.transform.FindChild("eff").gameObject;
		// Seeds m_uiCondition with the current condition, so Callback_Run reacts only to later
		// changes.
		SetCondition(BattleGlobalInterface.Enemy.GetCondition());

		// サポートキャラ
		GameObject Units_position_Enemy = prefab.transform.FindChild("Units_position_Enemy").gameObject;
		GameObject pos_support = Units_position_Enemy.transform.FindChild("pos_support").gameObject;

		// Counts only the support characters that are present, which packs them into the first
		// slots.
		int index = 0;
		// Checks five support slots and skips the empty ones. If only slots 0 and 3 hold
		// characters, they go to Constant.aSupportPos[0] and [1].
		for( int i = 0; i < 5; ++i ) {
			BattleSupportCharacter bsch = BattleGlobalInterface.Enemy.GetSupportCharacter(i);
			if(bsch == null){
				continue;
			}

			ParameterStructures.Character chr = bsch.GetCharacterParameter();
			GameObject Unit_element	= Add(UIManager.CreateUnitElementBT(chr, pos_support.transform.FindChild(Constant.aSupportPos[index++]), true, true));
			GameObject button		= Unit_element.transform.FindChild("Unit/Button_Unit").gameObject;
			// サポートキャラのボタンは押しても反応しないようにする
			button.GetComponent<Collider>().enabled = false;

			// Hides the skill display on each support unit.
			NGUITools.SetActive(button.transform.FindChild("Skill").gameObject, false);
		}

		// 勝利条件
		long lEnemyGetScore = BattleGlobalInterface.Parameter.GetStageParameter().enemy_get_score;
		GameObject goal = prefab.transform.FindChild("goal").gameObject;
		// The goal banner appears only when the stage sets a positive enemy score target, which is
		// formatted into dialog message 109. Otherwise the banner is hidden.
		if( lEnemyGetScore > 0 ) {
			GameObject Label = goal.transform.FindChild("Label").gameObject;
			object[] obj = new object[] { lEnemyGetScore };
			Label.GetComponent<UILabel>().text = UIManager.GetDialogMessage(109, obj);
		}
		else{
			NGUITools.SetActive(goal, false);
		}
		
		// HP
		m_HitPoint.m_iHitPoint		= BattleGlobalInterface.Enemy.GetHitPoint();
		// Shown and target HP start out equal and m_iState stays 0, so nothing animates until HP
		// changes. All three gauges start at the same value.
		m_HitPoint.m_iHitPointDisp	= m_HitPoint.m_iHitPoint;
		m_HitPoint.m_iHitPointMax	= BattleGlobalInterface.Enemy.GetHitPointMax();

		m_HitPoint.m_01_HP_gauge.GetComponent<UISlider>().value		= m_HitPoint.GetGaugeValue(m_HitPoint.m_iHitPoint);
		m_HitPoint.m_02_damage_gauge.GetComponent<UISlider>().value = m_HitPoint.GetGaugeValue(m_HitPoint.m_iHitPoint);
		m_HitPoint.m_03_heal_gauge.GetComponent<UISlider>().value	= m_HitPoint.GetGaugeValue(m_HitPoint.m_iHitPoint);

		// スコア
		m_Score.m_dScore					= BattleGlobalInterface.Parameter.GetScore();
		// Target and shown score start out equal, so Callback_Run does not count on its first
		// frame.
		m_Score.m_dDestinationScore			= m_Score.m_dScore;
		Utility.SetNumberSprites((long)(m_Score.m_dDestinationScore), m_Score.m_scores);


		yield break;
	}
	/// <summary>
	/// 実行
	/// </summary>
	protected override void Callback_Run()
	{
		// In tutorial mode the pause button is left alone, so it stays disabled.
		if (!m_bTutorial)
		{
			// ポーズボタン
			// ・ユーザー操作可能状態
			if(BattleGlobalInterface.Parameter.GetTurnType()==BattleParameter.eTurnType.ENEMY ||
				BattleGlobalInterface.Parameter.GetTurnType()==BattleParameter.eTurnType.PLAYER){
				// Pause is enabled only during ENEMY or PLAYER turns and disabled in every other
				// turn type.
				SetEnableButton((int)eButton.PAUSE, true);
			}else{
				SetEnableButton((int)eButton.PAUSE, false);
			}
		}

		// HP
		int iHitPoint = BattleGlobalInterface.Enemy.GetHitPoint();
		// On an HP change the gap and its direction are recorded and the animation restarts from
		// the previous target, not from the value currently shown. For example, going from 800 to
		// 650 gives a gap of 150, NORMAL, a shown value of 800 and state 1.
		if (m_HitPoint.m_iHitPoint != iHitPoint)
		{
			m_HitPoint.m_iHitPointSub = Mathf.Abs(iHitPoint - m_HitPoint.m_iHitPoint);
			m_HitPoint.m_eDamageKind = (m_HitPoint.m_iHitPoint > iHitPoint) ? eDamageKind.NORMAL : eDamageKind.RECOVER;

			m_HitPoint.m_iHitPointDisp = m_HitPoint.m_iHitPoint;
			m_HitPoint.m_iHitPoint = iHitPoint;

			m_HitPoint.m_iState = 1;
		}
		// Called every frame, so states 2 and 3 keep advancing after the change has been picked
		// up.
		UpdateHitPoint();

		// スコア
		if (m_Score.m_dDestinationScore != BattleGlobalInterface.Parameter.GetScore())
		{
			m_Score.m_dDestinationScore = BattleGlobalInterface.Parameter.GetScore();
			// The gap is measured from the value currently drawn, so a new target reached
			// mid-count sets a new step rate.
			m_Score.m_dSubScore = m_Score.m_dDestinationScore - m_Score.m_dScore;
		}

		if (m_Score.m_dScore != m_Score.m_dDestinationScore)
		{
			// Each frame moves 5 × deltaTime of the gap, so catch-up takes about 0.2 s whatever
			// the size. With a gap of 1000 and a deltaTime of 0.016 the step is 80, which finishes
			// in about 13 frames.
			double ds = (m_Score.m_dSubScore) * Time.deltaTime * 5.0f;	// 徐々に加算する
			m_Score.m_dScore += ds;

			// 念のため補正かけとく
			if (m_Score.m_dScore <= 0) { m_Score.m_dScore = 0; }

			// Only overshoot above the target is clamped. If the target is lower than the shown
			// score, this clamp snaps to it in the same frame, so only increases are counted up.
			if (m_Score.m_dScore > m_Score.m_dDestinationScore) { m_Score.m_dScore = m_Score.m_dDestinationScore;}

			Utility.SetNumberSprites((long)(m_Score.m_dScore), m_Score.m_scores);
		}


		// かまえるカウント
		int iRest = BattleGlobalInterface.Parameter.GetEnemyAttackTurnRest();
		if (m_EnemyAttack.m_iRest != iRest)
		{
			// The counter is built from the single-digit sprite "d_num" plus iRest, so only 0–9
			// are shown. Any other value, such as -1, hides the marker.
			if (iRest >= 0 && iRest <= 9)
			{
				GameObject Label = m_EnemyAttack.m_enemy_attack.transform.FindChild("count").gameObject;
				Label.GetComponent<UISprite>().spriteName = "d_num" + iRest;
				// The count tween is replayed on every change of the remaining turns.
				Utility.PlayTween(Label.GetComponents<UITweener>());

				NGUITools.SetActive(m_EnemyAttack.m_enemy_attack, true);
			}
			else
			{
				NGUITools.SetActive(m_EnemyAttack.m_enemy_attack, false);
			}

			m_EnemyAttack.m_iRest = iRest;
		}


		// コンディション
		uint uiCondition = BattleGlobalInterface.Enemy.GetCondition();
		if (m_Condition.m_uiCondition != uiCondition)
		{
			// SetCondition resets the timer to 0 and the index to -1, so the block below shows the
			// first icon on this same frame.
			SetCondition(uiCondition);
		}
		if (m_Condition.m_ConditionList.Count > 0)
		{
			m_Condition.m_fTime -= Time.deltaTime;
			if (m_Condition.m_fTime <= 0.0f)
			{
				// Advances and wraps every CONDITION_SWITCH_TIME seconds. A list [a, b] shows a,
				// then b after 2 s, then a again.
				++m_Condition.m_iConditionIndex;

				if (m_Condition.m_iConditionIndex >= m_Condition.m_ConditionList.Count)
				{
					m_Condition.m_iConditionIndex = 0;
				}

				string strIcon;
				string strBg;
				UIManager.GetBattleConditionSpriteName((Constant.eConditionIndex)(m_Condition.m_ConditionList[m_Condition.m_iConditionIndex]), out strIcon, out strBg);
				m_Condition.m_icon.GetComponent<UISprite>().spriteName	= strIcon;
				m_Condition.m_eff.GetComponent<UISprite>().spriteName	= strBg;
				m_Condition.m_fTime = CONDITION_SWITCH_TIME;
			}
		}

		// スペシャルスキル
		if(BattleGlobalInterface.Enemy.IsEnableSpecialSkillUse())
		{
			// The effects are toggled only on a state change, so se063 plays once each time the
			// skill becomes usable rather than every frame.
			if(NGUITools.GetActive(m_SpecialSkill.m_Eff_skill_collect) == false)
			{
				NGUITools.SetActive(m_SpecialSkill.m_Eff_skill_collect, true);
			}
			if(NGUITools.GetActive(m_SpecialSkill.m_SPM_Collect) == false)
			{
				NGUITools.SetActive(m_SpecialSkill.m_SPM_Collect, true);
				SoundManager.Instance.PlaySE("se063");
			}
		}
		else
		{
			if(NGUITools.GetActive(m_SpecialSkill.m_Eff_skill_collect) == true)
			{
				NGUITools.SetActive(m_SpecialSkill.m_Eff_skill_collect, false);
			}
			if(NGUITools.GetActive(m_SpecialSkill.m_SPM_Collect) == true)
			{
				NGUITools.SetActive(m_SpecialSkill.m_SPM_Collect, false);
			}
		}

		GameObject fiil = m_SpecialSkill.m_SPM.transform.FindChild("SPM_Gauge").gameObject;
		// The fill is set every frame to the special gauge divided by
		// BattleCharacter.SPECIAL_GAUGE_MAX.
		fiil.GetComponent<UISprite>().fillAmount = BattleGlobalInterface.Enemy.GetSpecialSkillGauge()/BattleCharacter.SPECIAL_GAUGE_MAX;
	}



	// 数字表示
	public void DrawHealEffect(int iValue)
	{
		// The sign is dropped, so the caller may pass either a positive or a negative amount.
		iValue = Mathf.Abs(iValue);

		GameObject obj_Label = m_eff_skill_heal_02.transform.FindChild("Label_heal").gameObject;
		string strHit = Utility.ConvertNumberToDoubleByteString(iValue);
		// The NGUI colour tag [99FF00]...[-] tints only the number.
		string str = string.Format("[99FF00]{0}[-]", strHit);
		obj_Label.GetComponent<UILabel>().text = str;
		// The effect is switched off around the tween replay and then switched back on, so it is
		// re-enabled on every call, even when already active.
		NGUITools.SetActive(m_eff_skill_heal_02, false);
		Utility.PlayTween(obj_Label.GetComponents<UITweener>());
		NGUITools.SetActive(m_eff_skill_heal_02, true);
	}

	//*** effect
	// 達成エフェクト
	public void DrawEffAchieve()
	{
		UITweener tween = m_Score.m_eff_achieve.GetComponent<UITweener>();
		// EventDelegate.Set replaces any earlier onFinished handlers, so repeated calls keep a
		// single handler. The chain runs from the achieve effect to get_anim to
		// UICenter.DrawCharaGet.
		EventDelegate.Set(tween.onFinished, OnFinished_eff_achieve);
		NGUITools.SetActive(m_Score.m_eff_achieve, true);
		Utility.PlayTween(m_Score.m_eff_achieve, false, true, false);
	}


	/// <summary>
	/// HP更新
	/// </summary>
	protected void UpdateHitPoint()
	{
		// Without a positive max the gauge ratios cannot be computed, so this returns before the
		// label is drawn too.
		if (m_HitPoint.m_iHitPointMax <= 0) { return; }

		switch(m_HitPoint.m_iState)	// 状態による分岐
		{
		case 0:		// なにもしていない
			break;

        case 1:     // 状態:1になったとき
            switch (m_HitPoint.m_eDamageKind)
            {
                case eDamageKind.NORMAL:
                    // Damage case: the main bar drops to the new HP at once, and the damage bar
                    // holds the old value to shrink later. For 800 to 650 of 1000, that gives 0.65
                    // and 0.8.
                    m_HitPoint.m_01_HP_gauge.GetComponent<UISlider>().value = m_HitPoint.GetGaugeValue(m_HitPoint.m_iHitPoint);
                    m_HitPoint.m_02_damage_gauge.GetComponent<UISlider>().value = m_HitPoint.GetGaugeValue(m_HitPoint.m_iHitPointDisp);

                    NGUITools.SetActive(m_HitPoint.m_02_damage_gauge, true);
                    NGUITools.SetActive(m_HitPoint.m_03_heal_gauge, false);
                    break;

                case eDamageKind.RECOVER:
                    // Heal case: the main bar stays at the old HP and the heal bar jumps to the
                    // new HP, so the main bar grows to meet it.
                    m_HitPoint.m_01_HP_gauge.GetComponent<UISlider>().value = m_HitPoint.GetGaugeValue(m_HitPoint.m_iHitPointDisp);
                    m_HitPoint.m_03_heal_gauge.GetComponent<UISlider>().value = m_HitPoint.GetGaugeValue(m_HitPoint.m_iHitPoint);

                    NGUITools.SetActive(m_HitPoint.m_02_damage_gauge, false);
                    NGUITools.SetActive(m_HitPoint.m_03_heal_gauge, true);
					SoundManager.Instance.PlaySE("se077");	// Heal
                    break;
            }

			// State 2 counts this second down before the shrinking or growing begins.
			m_HitPoint.m_fTime = 1.0f;
            ++m_HitPoint.m_iState;
			break;

        case 2:     // 状態:2になったとき
            m_HitPoint.m_fTime -= Time.deltaTime;
            if(m_HitPoint.m_fTime > 0.0f)	{ break; }
			
			++m_HitPoint.m_iState;
			break;

        case 3:     // 状態: 3になったとき
            // The step is a sixtieth of the gap but at least 1, and it is truncated to an int. A
            // gap of 150 gives 2.5, so 2 per frame and 75 frames. A gap of 30 gives 1 per frame.
            // The minimum guarantees the loop ends.
            float fParam = m_HitPoint.m_iHitPointSub / 60.0f;
            fParam = Mathf.Max(fParam, 1.0f);
            switch (m_HitPoint.m_eDamageKind)
            {
                case eDamageKind.NORMAL:
                    m_HitPoint.m_iHitPointDisp -= (int)fParam;
                    // The clamp stops the shown value from stepping past the target, which the
                    // equality check below needs.
                    m_HitPoint.m_iHitPointDisp = Mathf.Max(m_HitPoint.m_iHitPointDisp, m_HitPoint.m_iHitPoint);
                    m_HitPoint.m_02_damage_gauge.GetComponent<UISlider>().value = m_HitPoint.GetGaugeValue(m_HitPoint.m_iHitPointDisp);
                    break;

                case eDamageKind.RECOVER:
                    m_HitPoint.m_iHitPointDisp += (int)fParam;
                    m_HitPoint.m_iHitPointDisp = Mathf.Min(m_HitPoint.m_iHitPointDisp, m_HitPoint.m_iHitPoint);
                    m_HitPoint.m_01_HP_gauge.GetComponent<UISlider>().value = m_HitPoint.GetGaugeValue(m_HitPoint.m_iHitPointDisp);
                    break;
            }

            // 減らし終わったらキャンセル
            if (m_HitPoint.m_iHitPointDisp == m_HitPoint.m_iHitPoint)
            {
                m_HitPoint.m_iState = 0;
            }

			break;
		}

		// The label always shows the target HP, not the animated value, and is redrawn every
		// frame.
		string strHit = Utility.ConvertNumberToDoubleByteString(m_HitPoint.m_iHitPoint);
		string strMax = Utility.ConvertNumberToDoubleByteString(m_HitPoint.m_iHitPointMax);
		string strVal = string.Format("[f01c58]{0}[-]/[f01c58]{1}[-]", strHit, strMax);
		m_Label_value.GetComponent<UILabel>().text = strVal;
	}

	/// <summary>
	/// コンディションのセットアップ
	/// </summary>
	/// <param name="uiCondition"></param>
	public void SetCondition(uint uiCondition)
	{
		// Rebuilds the icon list from the bitmask. Each Constant.aConditions entry whose bits
		// overlap uiCondition adds its index, so bits matching entries 1 and 3 give [1, 3].
		m_Condition.m_ConditionList.Clear();

		// 状態なし
		if (uiCondition <= 0)
		{
			NGUITools.SetActive(m_Condition.m_result, false);
		}
		else
		{
			for (int i = 0; i < Constant.aConditions.Length; ++i)
			{
				if ((uiCondition & (uint)(Constant.aConditions[i])) > 0)
				{
					m_Condition.m_ConditionList.Add(i);
				}
			}

			NGUITools.SetActive(m_Condition.m_result, true);
		}

		// Reset so that Callback_Run shows entry 0 on its next frame.
		m_Condition.m_iConditionIndex = -1;
		m_Condition.m_fTime = 0.0f;

        m_Condition.m_uiCondition = uiCondition;
    }

	public void OrCondition(uint uiCondition)
	{
	}
	
	/// <summary>
	/// 達成エフェクト終了
	/// </summary>
	private void OnFinished_eff_achieve()
	{
		// Runs when the achieve tween ends: the effect is hidden, get_anim plays, and then the
		// center UI draws the character-get display.
		NGUITools.SetActive(m_Score.m_eff_achieve, false);

		NGUITools.SetActive(m_get_anim, true);
		Utility.PlayTween(m_get_anim, false, true, false);
		BattleGlobalInterface.UICenter.DrawCharaGet();
	}

	// チュートリアルモードの設定
	public void SetTutorialMode()
	{
		// The flag stops Callback_Run from re-enabling the button on later frames.
		SetEnableButton((int)eButton.PAUSE, false);
		m_bTutorial = true;
	}

	// ポーズボタンが押されてるか
	public bool IsClickPauseButton()
	{
		if (IsClick((int)eButton.PAUSE))
		{
			return true;
		}

		// Escape counts as a pause only while the pause button is enabled, so it is ignored
		// outside player or enemy turns and in tutorial mode.
		if (IsEnableButton((int)eButton.PAUSE) == true)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				return true;
			}
		}

		return false;
	}


};
