/*
 * Turns battle attacks, heals and special-skill conditions into numbers and hands them to the
 * characters and the UI. Each kind of action has its own small info class. A static Damage,
 * Recover or Condition overload takes one of these, gets the value from the matching CalcDamage or
 * CalcRecover, and asks the target to apply it. For damage it then draws a number with element,
 * weak-point and effect data and shakes the camera. The calculations start from an attack power,
 * multiply in element, condition, combo and global ratios read from BalanceAdjustingManager, cap
 * the result at DAMAGE_MAX and truncate it to int.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleDamageManager : DamageManager
{
	/// <summary>
	/// Every CalcDamage and CalcRecover caps its float with Mathf.Min against this value before
	/// casting, which keeps the int cast within range.
	/// </summary>
	public static int					DAMAGE_MAX =999999999; // ダメージの最大値
	public static float					DAMAGE_OFFSET_X = 16f;
	public static float					DAMAGE_DRAW_TIME = 1f;
	public static float					DAMAGE_COMBO_BONUS_OFFSET_Y =	81.77f;
	/// <summary>
	/// Passed as the second ShakeCamera argument by every Damage overload except the support-skill
	/// one, which uses the value below.
	/// </summary>
	public static float					CAMERA_SHAKE_NORMAL_TIME = 0.333333343f;
	public static float					CAMERA_SHAKE_SUPPORT_SKILL_TIME = 0.25f;

	/// <summary>
	/// CalcDamageSize returns one of the first three values; NUM is only a count, not a size.
	/// </summary>
	public enum eDamageSize {
		SMALL,
		MEDIUM,
		LARGE,
		NUM,
	}

	/// <summary>
	/// m_aiJudgeCount is sized to eJudge.NUM, so it passes the length check in
	/// CalcJudgeRatio(int[]), which returns 1 for any other length.
	/// </summary>
	public class AttackInfo {
		public BattleCharacter					m_Owner;
		public BattleCharacter					m_Target;
		public int								m_iCombo = 0;
		public int[]							m_aiJudgeCount = new int[(int)LevelManager.eJudge.NUM];
	}
	
	/// <summary>
	/// m_Master supplies the element-invalid check and the attacker-side condition ratios, while
	/// m_Owner supplies the attack power and the element.
	/// </summary>
	public class SupportAttackInfo {
		public BattleCharacter					m_Master;
		public BattleSupportCharacter			m_Owner;
		public BattleCharacter					m_Target;
		public int								m_iCombo = 0;
		public bool								m_bFullPerfect = false;
	}
	
	public class SupportSkillAttackInfo {
		public BattleCharacter					m_Master;
		public BattleSupportCharacter			m_Owner;
		public BattleCharacter					m_Target;
	}
	
	/// <summary>
	/// m_iCombo is clamped into the range of CombinationSkill.m_AttackRatio before it is used as an
	/// index.
	/// </summary>
	public class CombinationSkillAttackInfo {
		public BattleSkillManager.CombinationSkillInfo		m_CombinationSkill;
		public BattleCharacter								m_Master;
		public BattleCharacter								m_Target;
		public int											m_iCombo;
	}

	public class SpecialSkillAttackInfo {
		public BattleCharacter					m_Owner;
		public BattleCharacter					m_Target;
		public BattleDamageManager.eDamageSize	m_eDamageSize;
	}

	public class FriendAttackInfo {
		public BattleCharacter					m_Master;
		public BattleFriendCharacter			m_Owner;
		public BattleCharacter					m_Target;
	}

	public class SupportSkillRecoverInfo {
		public BattleSupportCharacter			m_Owner;
		public BattleCharacter					m_Target;
	}
	
	public class CombinationSkillRecoverInfo {
		public List<BattleSkillManager.CombinationSkillInfo>	m_aList;
		public BattleCharacter									m_Target;
		public int												m_iCombo;
	}
	
	public class SpecialSkillRecoverInfo {
		public BattleCharacter					m_Owner;
		public BattleCharacter					m_Target;
	}
	
	public class SpecialSkillConditionInfo {
		public BattleCharacter					m_Owner;
		public BattleCharacter					m_Target;
	}
	
	public class DamageInfo {
		public int								m_iValue;
	}
	
	public class RecoverInfo {
		public int								m_iValue;
	}

	/// <summary>
	/// Holds the outcome of one special-skill condition; Condition fills only the ratio and the
	/// term for the single index that the skill uses.
	/// </summary>
	public class ConditionInfo {
		public uint								m_uiCondition;	// 効果中のコンディション
		public float							m_fAttackUp;	// 攻撃力アップ倍率
		public float							m_fAttackDown;	// 攻撃力ダウン倍率
		public float							m_fDamageUp;	// ダメージアップ倍率
		public float							m_fDamageDown;	// ダメージダウン倍率
		public float							m_fElementUp;	// 相性有利時ダメージアップ倍率
		/// <summary>
		/// Indexed by eConditionIndex, so its length tracks that enum's NUM.
		/// </summary>
		public int[]							m_aiTerm = new int[(int)Constant.eConditionIndex.NUM];	// コンディション効果時間

		// コンストラクタ
		public ConditionInfo() {
			// Every ratio and term starts at -1; Condition overwrites only one of them, so the
			// other four stay -1.
			m_fAttackUp = -1.0f;
			m_fAttackDown = -1.0f;
			m_fDamageUp = -1.0f;
			m_fDamageDown = -1.0f;
			m_fElementUp = -1.0f;
			m_aiTerm[(int)Constant.eConditionIndex.ATTACK_UP] = -1;
			m_aiTerm[(int)Constant.eConditionIndex.ATTACK_DOWN] = -1;
			m_aiTerm[(int)Constant.eConditionIndex.DAMAGE_UP] = -1;
			m_aiTerm[(int)Constant.eConditionIndex.DAMAGE_DOWN] = -1;
			m_aiTerm[(int)Constant.eConditionIndex.ELEMENT_UP] = -1;
		}
	}

	// ダメージ処理リクエスト
	public static void Damage(BattleDamageManager.AttackInfo info) {
		// Forwards with a zero position and no override; the same pattern is used by the support,
		// support-skill and friend overloads.
		Damage(info, Vector2.zero, false);
	}
	/// <summary>
	/// Order per hit: compute the value, request the damage action on the target, build and show
	/// the number, then shake the camera.
	/// </summary>
	public static void Damage(BattleDamageManager.AttackInfo info, Vector2 vPos, bool bOverride) {
		// ダメージ計算
		DamageInfo damage = new DamageInfo();
		// Uses only the owner's attack power, the element ratio, the condition ratio and the
		// global damage ratio.
		damage.m_iValue = CalcDamage(info);
		
		// ターゲットにダメージ処理リクエスト
		info.m_Target.RequestDamageAction(damage);

		// ダメージ表示
		BattleUICenter.DrawDamageInfo draw = new BattleUICenter.DrawDamageInfo();
		draw.m_iValue = damage.m_iValue;
		draw.m_eElement = info.m_Owner.GetElement();
		// The weak point is computed separately from the damage ratio, and it shows EQUAL if
		// either side has ELEMENT_INVALID.
		draw.m_eWeakPoint = BattleDamageManager.CalcWeakPoint(info.m_Owner, info.m_Target);
		draw.m_bEnemy = info.m_Owner.IsEnemy();
		draw.m_eEffect = BattleUICenter.eEffect.NORMAL;
		
		BattleGlobalInterface.UICenter.DrawDamage(draw, vPos, bOverride);

		// カメラ振動
		BattleGlobalInterface.CameraManager.ShakeCamera(0.3f, CAMERA_SHAKE_NORMAL_TIME);
	}
	
	// サポートキャラ攻撃処理
	public static void Damage(BattleDamageManager.SupportAttackInfo info) {
		Damage(info, Vector2.zero, false);
	}
	/// <summary>
	/// Computed inline instead of through CalcDamage: total attack × combo ratio × full-perfect
	/// ratio × non-support element ratio × condition ratio. For example 1000 × 1.2 × 1.5 × 1 × 1
	/// gives 1800.
	/// </summary>
	public static void Damage(BattleDamageManager.SupportAttackInfo info, Vector2 vPos, bool bOverride) {
		// 攻撃力
		float fAttack = info.m_Owner.GetAttackPowerTotal();	// 元になる攻撃力

		// コンボ補正
		fAttack *= BattleDamageManager.CalcComboRatio(info.m_iCombo);

		// フルパーフェクト補正
		fAttack *= (info.m_bFullPerfect == true) ? BalanceAdjustingManager.SupportCharacter.m_FullPerfectRatio : 1f;
		
		// 属性補正
		fAttack *= BattleDamageManager.CalcElementRatio(info.m_Master, info.m_Owner.GetCharacterParameter().element, info.m_Target, false);
		
		// コンディション補正
		fAttack *= BattleDamageManager.CalcConditionRatio(info.m_Master, info.m_Target);
		
		// ダメージ値（データ型変換）
		int iValue = (int)fAttack;
		
		// A zero or negative total returns before the target, the UI or the camera is touched, so
		// such a hit shows nothing at all.
		if(iValue <= 0){
			return;
		}

		// ダメージ計算
		DamageInfo damage = new DamageInfo();
		damage.m_iValue = iValue;
		
		// ターゲットにダメージ処理リクエスト
		info.m_Target.RequestDamageAction(damage);

		// ダメージ表示
		BattleUICenter.DrawDamageInfo draw = new BattleUICenter.DrawDamageInfo();
		draw.m_iValue = damage.m_iValue;
		draw.m_eElement = info.m_Owner.GetCharacterParameter().element;
		// This overload checks the master for ELEMENT_INVALID, then the target, before comparing
		// the owner's element with the target's.
		draw.m_eWeakPoint = CalcWeakPoint(info.m_Master, info.m_Owner.GetCharacterParameter().element, info.m_Target);
		draw.m_bEnemy = info.m_Master.IsEnemy();
		draw.m_eEffect = BattleUICenter.eEffect.NORMAL;
		
		BattleGlobalInterface.UICenter.DrawDamage(draw, vPos, bOverride);
		
		// カメラ振動
		BattleGlobalInterface.CameraManager.ShakeCamera(0.3f, CAMERA_SHAKE_NORMAL_TIME);
	}

	// サポートスキル処理リクエスト
	public static void Damage(BattleDamageManager.SupportSkillAttackInfo info) {
		Damage(info, Vector2.zero, false);
	}
	/// <summary>
	/// Support-skill damage goes through CalcDamage with the support element tables. It is drawn
	/// with the SUPPORT_SKILL effect and uses the shorter shake time.
	/// </summary>
	public static void Damage(BattleDamageManager.SupportSkillAttackInfo info, Vector2 vPos, bool bOverride) {
		// ダメージ計算
		DamageInfo damage = new DamageInfo();
		damage.m_iValue = CalcDamage(info);
		
		// ターゲットにダメージ処理リクエスト
		info.m_Target.RequestDamageAction(damage);
		
		// ダメージ表示
		BattleUICenter.DrawDamageInfo draw = new BattleUICenter.DrawDamageInfo();
		draw.m_iValue = damage.m_iValue;
		draw.m_eElement = info.m_Owner.GetSupportSkillParameter().element;
		draw.m_eWeakPoint = CalcWeakPoint(info.m_Master, info.m_Owner.GetSupportSkillParameter().element, info.m_Target);
		draw.m_eEffect = BattleUICenter.eEffect.SUPPORT_SKILL;

		BattleGlobalInterface.UICenter.DrawDamage(draw, vPos, bOverride);

		// カメラ振動
		BattleGlobalInterface.CameraManager.ShakeCamera(0.3f, CAMERA_SHAKE_SUPPORT_SKILL_TIME);
	}
	
	// 合体スキル処理リクエスト
	public static void Damage(BattleDamageManager.CombinationSkillAttackInfo info) {
		// ダメージ計算
		DamageInfo damage = new DamageInfo();
		// Combination damage is drawn with the COOPERATION effect; DrawDamage is called without a
		// position or an override argument.
		damage.m_iValue = CalcDamage(info);
		
		// ターゲットにダメージ処理リクエスト
		info.m_Target.RequestDamageAction(damage);

		// ダメージ表示
		BattleUICenter.DrawDamageInfo draw = new BattleUICenter.DrawDamageInfo();
		draw.m_iValue = damage.m_iValue;
		draw.m_eWeakPoint = CalcWeakPoint(info.m_Master, info.m_CombinationSkill.m_CombinationSkill.element, info.m_Target);
		draw.m_eElement = info.m_CombinationSkill.m_CombinationSkill.element;
		draw.m_eEffect = BattleUICenter.eEffect.COOPERATION;

		BattleGlobalInterface.UICenter.DrawDamage(draw);

		// カメラ振動
		BattleGlobalInterface.CameraManager.ShakeCamera(0.3f, CAMERA_SHAKE_NORMAL_TIME);
	}
	
	// 必殺技処理リクエスト
	public static void Damage(BattleDamageManager.SpecialSkillAttackInfo info) {
		// ダメージ計算
		DamageInfo damage = new DamageInfo();
		damage.m_iValue = CalcDamage(info);
		
		// ターゲットにダメージ処理リクエスト
		info.m_Target.RequestDamageAction(damage);

		// ダメージ表示
		BattleUICenter.DrawDamageInfo draw = new BattleUICenter.DrawDamageInfo();
		draw.m_iValue = damage.m_iValue;
		draw.m_eElement = info.m_Owner.GetElement();
		draw.m_eWeakPoint = CalcWeakPoint(info.m_Owner, info.m_Target);
		// An enemy owner gets the ENEMY_SPECIAL_SKILL effect and a player owner gets NORMAL; the
		// enemy flag is set from the same check.
		draw.m_eEffect = info.m_Owner.IsEnemy() ? BattleUICenter.eEffect.ENEMY_SPECIAL_SKILL : BattleUICenter.eEffect.NORMAL;
		draw.m_bEnemy = info.m_Owner.IsEnemy();
		
		BattleGlobalInterface.UICenter.DrawDamage(draw);

		// カメラ振動
		BattleGlobalInterface.CameraManager.ShakeCamera(0.3f, CAMERA_SHAKE_NORMAL_TIME);
	}
	
	// フレンド技処理リクエスト
	public static void Damage(BattleDamageManager.FriendAttackInfo info) {
		Damage(info, Vector2.zero, false);
	}
	/// <summary>
	/// The element for both the ratio and the display comes from the friend's character data, while
	/// the element-invalid check uses m_Master.
	/// </summary>
	public static void Damage(BattleDamageManager.FriendAttackInfo info, Vector2 vPos, bool bOverride) {
		// ダメージ計算
		DamageInfo damage = new DamageInfo();
		damage.m_iValue = CalcDamage(info);
		
		// ターゲットにダメージ処理リクエスト
		info.m_Target.RequestDamageAction(damage);
		
		// ダメージ表示
		BattleUICenter.DrawDamageInfo draw = new BattleUICenter.DrawDamageInfo();
		draw.m_iValue = damage.m_iValue;
		draw.m_eWeakPoint = CalcWeakPoint(info.m_Master, info.m_Owner.GetFriend().m_Character.element, info.m_Target);
		draw.m_eElement = info.m_Owner.GetFriend().m_Character.element;
		draw.m_eEffect = BattleUICenter.eEffect.NORMAL;

		BattleGlobalInterface.UICenter.DrawDamage(draw, vPos, bOverride);

		// カメラ振動
		BattleGlobalInterface.CameraManager.ShakeCamera(0.3f, CAMERA_SHAKE_NORMAL_TIME);
	}

	// サポートスキル回復処理
	public static void Recover(BattleDamageManager.SupportSkillRecoverInfo info) {
		// 回復計算
		RecoverInfo recover = new RecoverInfo();
		// Support-skill heals always show through UIBottom with the second argument false.
		recover.m_iValue = CalcRecover(info);
		
		// ターゲットに回復処理リクエスト
		info.m_Target.RequestRecoverAction(recover);

		BattleGlobalInterface.UIBottom.DrawHealEffect(recover.m_iValue, false);
	}
	
	// 合体スキル回復処理
	public static void Recover(BattleDamageManager.CombinationSkillRecoverInfo info) {
		// 回復するものがなければすぐに返却
		if (info.m_aList.Count <= 0)
		{
			return;
		}

		// 回復計算
		RecoverInfo recover = new RecoverInfo();
		recover.m_iValue = CalcRecover(info);
		
		// ターゲットに回復処理リクエスト
		info.m_Target.RequestRecoverAction(recover);

		// A combo of 2 or more passes true to the heal effect.
		BattleGlobalInterface.UIBottom.DrawHealEffect(recover.m_iValue, info.m_iCombo >= 2 ? true : false);
	}
	
	// 必殺技回復処理
	public static void Recover(BattleDamageManager.SpecialSkillRecoverInfo info) {
		// 回復計算
		RecoverInfo recover = new RecoverInfo();
		recover.m_iValue = CalcRecover(info);
		
		// ターゲットに回復処理リクエスト
		info.m_Target.RequestRecoverAction(recover);
		
		// 回復表示
		if(info.m_Target.IsPlayer() == true)
		{
			BattleGlobalInterface.UIBottom.DrawHealEffect(recover.m_iValue, false);
		}
		else
		{
			BattleGlobalInterface.UITop.DrawHealEffect(recover.m_iValue);
		}
	}
	
	// 必殺技コンディション影響
	public static void Condition(BattleDamageManager.SpecialSkillConditionInfo info)
	{
		// Reads the owner's special-skill parameters for the condition index, its term and its
		// ratio, then delivers the result according to the skill's who setting.
		ConditionInfo condition = new ConditionInfo();
		
		// コンディション設定
		Constant.eConditionIndex ci = info.m_Owner.GetSpecialSkillParameter().GetConditionIndex();
		// Maps the index to its condition value through Constant.aConditions, so ci must be a
		// valid position in that array.
		condition.m_uiCondition = (uint)Constant.aConditions[(int)ci];

		// 時間
		condition.m_aiTerm[(int)ci] = info.m_Owner.GetSpecialSkillParameter().term;

		// 補正率
		switch(ci)
		{
		case Constant.eConditionIndex.ATTACK_UP:
			condition.m_fAttackUp = info.m_Owner.GetSpecialSkillParameter().attack_up;
			break;
		case Constant.eConditionIndex.ATTACK_DOWN:
			condition.m_fAttackDown = info.m_Owner.GetSpecialSkillParameter().attack_down;
			break;
		case Constant.eConditionIndex.DAMAGE_UP:
			condition.m_fDamageUp = info.m_Owner.GetSpecialSkillParameter().damage_up;
			break;
		case Constant.eConditionIndex.DAMAGE_DOWN:
			condition.m_fDamageDown = info.m_Owner.GetSpecialSkillParameter().damage_cut;
			break;
		case Constant.eConditionIndex.ELEMENT_UP:
			condition.m_fElementUp = info.m_Owner.GetSpecialSkillParameter().element_up;
			break;
		}
		
		// ALL passes the same ConditionInfo object to both the owner and the target; a who value
		// with no case here reaches no one.
		switch(info.m_Owner.GetSpecialSkillParameter().who)
		{
		case Constant.eWho.MYSELF:
			info.m_Owner.RequestConditionAction(condition);
			break;
		case Constant.eWho.RIVAL:
			info.m_Target.RequestConditionAction(condition);
			break;
		case Constant.eWho.ALL:
			info.m_Owner.RequestConditionAction(condition);
			info.m_Target.RequestConditionAction(condition);
			break;
		}
	}

	// ダメージ計算
	public static int CalcDamage(BattleDamageManager.AttackInfo info) {
		// Example: attack 500 × strong element ratio 1.5 × condition 1.0 × global ratio 1.0 gives
		// 750.
		float fAttack = 0f;
		
		// 通常攻撃
		fAttack += info.m_Owner.GetAttackPower();
		// 属性補正
		fAttack *= BattleDamageManager.CalcElementRatio(info.m_Owner, info.m_Target);
		
		// フィールドやスキルのコンディション影響補正
		fAttack *= BattleDamageManager.CalcConditionRatio(info.m_Owner, info.m_Target);

		// ダメージ調整用の倍率
		fAttack *= BalanceAdjustingManager.Damage.m_Ratio;
		
		// After the cap, the cast truncates toward zero, so 750.9 becomes 750.
		fAttack = Mathf.Min(fAttack, DAMAGE_MAX);
		
		return (int)fAttack;
	}
	
	// サポートスキル
	public static int CalcDamage(BattleDamageManager.SupportSkillAttackInfo info) {
		// The base is truncated before any ratio is applied. For example, attack 333 at
		// m_iSkillAttackRatio 150 gives 499.5, which becomes 499.
		float fAttack = 0f;
		
		// サポートスキル
		fAttack += (int)(info.m_Owner.GetAttackPower() * (info.m_Owner.GetCharacter().m_iSkillAttackRatio / 100f));
		
		// 属性補正
		fAttack *= BattleDamageManager.CalcElementRatio(info.m_Master, info.m_Owner.GetSupportSkillParameter().element, info.m_Target, true);
		
		// フィールドやスキルのコンディション影響補正
		fAttack *= BattleDamageManager.CalcConditionRatio(info.m_Master, info.m_Target);
		
		// ダメージ調整用の倍率
		fAttack *= BalanceAdjustingManager.Damage.m_Ratio;
		
		// 最大値制限
		fAttack = Mathf.Min(fAttack, DAMAGE_MAX);
		
		return (int)fAttack;
	}
	
	// 合体スキル
	public static int CalcDamage(BattleDamageManager.CombinationSkillAttackInfo info) {
		// Sums the attack of every support character in the skill, then scales by attack_num
		// percent. For example 400 + 600 at attack_num 120 gives 1200, and an empty list gives 0.
		float fAttack = 0f;
		
		// サポートキャラ合計攻撃力
		foreach (BattleSupportCharacter character in info.m_CombinationSkill.m_aSupportCharacterList)
		{
			fAttack += character.GetAttackPower();
		}
		// 攻撃係数
		fAttack *= (info.m_CombinationSkill.m_CombinationSkill.attack_num / 100f);
		// 属性補正
		fAttack *= BattleDamageManager.CalcElementRatio(info.m_Master, info.m_CombinationSkill.m_CombinationSkill.element, info.m_Target);
		
		// フィールドやスキルのコンディション影響補正
		fAttack *= BattleDamageManager.CalcConditionRatio(info.m_Master, info.m_Target);
		
		// コンボ補正
		int iIndex = Mathf.Clamp(info.m_iCombo, 0, BalanceAdjustingManager.CombinationSkill.m_AttackRatio.Length - 1);
		fAttack *= BalanceAdjustingManager.CombinationSkill.m_AttackRatio[iIndex];
		
		// ダメージ調整用の倍率
		fAttack *= BalanceAdjustingManager.Damage.m_Ratio;
		
		// 最大値制限
		fAttack = Mathf.Min(fAttack, DAMAGE_MAX);
		
		return (int)fAttack;
	}
	
	// 必殺技
	public static int CalcDamage(BattleDamageManager.SpecialSkillAttackInfo info) {
		float fAttack = 0f;
		
		// 必殺技
		if(info.m_Owner.IsPlayer())
		{
			fAttack += info.m_Owner.GetAttackPower() * (info.m_Owner.GetSpecialSkillParameter().attack / 100f);
		}
		else
		{
			fAttack += info.m_Owner.GetAttackPower() * (info.m_Owner.GetSpecialSkillParameter().enemy_attack / 100f);
		}
		
		// 属性補正
		fAttack *= BattleDamageManager.CalcElementRatio(info.m_Owner, info.m_Target);
		
		// フィールドやスキルのコンディション影響補正
		fAttack *= BattleDamageManager.CalcConditionRatio(info.m_Owner, info.m_Target);

		// ダメージ調整用の倍率
		fAttack *= BalanceAdjustingManager.Damage.m_Ratio;
		
		// 最大値制限
		fAttack = Mathf.Min(fAttack, DAMAGE_MAX);
		
		return (int)fAttack;
	}
	
	// フレンド技
	public static int CalcDamage(BattleDamageManager.FriendAttackInfo info) {
		// Starts from the friend's fixed attack value; only the element ratio and the global ratio
		// are applied, with no condition ratio.
		float fAttack = 0f;
		
		// フレンド技攻撃力
		fAttack = info.m_Owner.GetFriend().m_iAttack;
		// 属性補正
		fAttack *= BattleDamageManager.CalcElementRatio(info.m_Master, info.m_Owner.GetFriend().m_Character.element, info.m_Target);
		
		// ダメージ調整用の倍率
		fAttack *= BalanceAdjustingManager.Damage.m_Ratio;

		// 最大値制限
		fAttack = Mathf.Min(fAttack, DAMAGE_MAX);
		
		return (int)fAttack;
	}

	// サポートスキル
	public static int CalcRecover(BattleDamageManager.SupportSkillRecoverInfo info) {
		float fRecover = 0;
		
		// サポートスキル
		fRecover += (int)(info.m_Owner.GetAttackPower() * (info.m_Owner.GetCharacter().m_iSkillRecoverRatio / 100f));
		
		// ダメージ調整用の倍率
		fRecover *= BalanceAdjustingManager.Damage.m_Ratio;
		
		// 最大値制限
		fRecover = Mathf.Min(fRecover, DAMAGE_MAX);
		
		return (int)fRecover;
	}
	
	// 合体スキル
	public static int CalcRecover(BattleDamageManager.CombinationSkillRecoverInfo info) {
		// Example: skill A has supports at 300 + 200 with recover_num 50, giving 250; skill B has
		// 400 at 100, giving 400. The total is 650, which is then scaled by m_RecoverRatio[combo].
		float fRecover = 0f;
		
		for (int i=0; i<info.m_aList.Count; i++) {
			// サポートキャラ合計攻撃力
			float fSkillRecover = 0f;
			foreach (BattleSupportCharacter character in info.m_aList[i].m_aSupportCharacterList)
			{
				fSkillRecover += character.GetAttackPower();
			}
			// 攻撃係数
			fRecover += fSkillRecover * (info.m_aList[i].m_CombinationSkill.recover_num / 100f);
		}
		
		// コンボ補正
		int iIndex = Mathf.Clamp(info.m_iCombo, 0, BalanceAdjustingManager.CombinationSkill.m_RecoverRatio.Length - 1);
		fRecover *= BalanceAdjustingManager.CombinationSkill.m_RecoverRatio[iIndex];
		
		// ダメージ調整用の倍率
		fRecover *= BalanceAdjustingManager.Damage.m_Ratio;
		
		// 最大値制限
		fRecover = Mathf.Min(fRecover, DAMAGE_MAX);
		
		return (int)fRecover;
	}
	
	// 必殺技
	public static int CalcRecover(BattleDamageManager.SpecialSkillRecoverInfo info) {
		float fRecover = 0;
		
		// 必殺技
		if(info.m_Owner.IsPlayer())
		{
			fRecover += info.m_Owner.GetAttackPower() * (info.m_Owner.GetSpecialSkillParameter().recover / 100f);
		}
		else
		{
			fRecover += info.m_Owner.GetAttackPower() * (info.m_Owner.GetSpecialSkillParameter().enemy_attack / 100f);
		}
		
		// ダメージ調整用の倍率
		fRecover *= BalanceAdjustingManager.Damage.m_Ratio;
		
		// 最大値制限
		fRecover = Mathf.Min(fRecover, DAMAGE_MAX);
		
		return (int)fRecover;
	}

	// 判定結果によるダメージ補正を求める
	public static float CalcJudgeRatio(int[] judgecount) {
		// 引数エラー
		if (judgecount == null || judgecount.Length != (int)LevelManager.eJudge.NUM) {
			return 1f;
		}

		// 合計ボタン数を求める
		float fTotalButton = 0f;
		for (int i = 0; i < (int)LevelManager.eJudge.NUM; i++) {
			fTotalButton += judgecount[i];
		}

		// 返却用補正値
		float fRatio = 1f;

		// 合計ボタン数が0もしくはマイナスの場合は割り算できないので例外
		if (fTotalButton > 0f) {
			for (int i = 0; i < (int)LevelManager.eJudge.NUM; i++) {
				fRatio += CalcJudgeRatio((LevelManager.eJudge)i, judgecount[i], fTotalButton);
			}
		}

		return fRatio;
	}

	// 判定結果とボタン数によるダメージ補正を求める
	public static float CalcJudgeRatio(LevelManager.eJudge judge, float fJudgeCount, float fTotalButton) {
		// 補正値
		float[] afRatio = { 
			BalanceAdjustingManager.Damage.m_MissRatio,
			BalanceAdjustingManager.Damage.m_BadRatio,
			BalanceAdjustingManager.Damage.m_GoodRatio,
			BalanceAdjustingManager.Damage.m_PerfectRatio 
		};

		// 引数エラー
		if (fTotalButton <= 0f) {
			return 0f;
		}

		// Example: 8 Perfects out of 10 buttons at ratio 0.5 contribute 0.4.
		return (fJudgeCount / fTotalButton) * afRatio[(int)judge];
	}

	// 判定結果によるダメージ補正を求める
	public static float CalcJudgeRatio(LevelManager.eJudge judge) {
		// 補正値
		float[] afRatio = { 
			BalanceAdjustingManager.Damage.m_MissRatio,
			BalanceAdjustingManager.Damage.m_BadRatio,
			BalanceAdjustingManager.Damage.m_GoodRatio,
			BalanceAdjustingManager.Damage.m_PerfectRatio 
		};
		// judge must be one of the four real results; NUM or higher would index past this array.
		return afRatio[(int)judge];
	}
	
	// 弱点属性チェック（行動不能処理を含む）
	public static DamageManager.eWeakPoint CalcWeakPoint(BattleCharacter master, Constant.eElement owner, BattleCharacter target) {
		if(master.IsCondition(Constant.eCondition.ELEMENT_INVALID) == true) {
			return DamageManager.eWeakPoint.EQUAL;
		}

		return CalcWeakPoint(owner, target, false);
	}
	public static DamageManager.eWeakPoint CalcWeakPoint(BattleCharacter owner, BattleCharacter target) {
		if(owner.IsCondition(Constant.eCondition.ELEMENT_INVALID) == true) {
			return DamageManager.eWeakPoint.EQUAL;
		}
		if(target.IsCondition(Constant.eCondition.ELEMENT_INVALID) == true) {
			return DamageManager.eWeakPoint.EQUAL;
		}
		
		return DamageManager.CalcWeakPoint(owner.GetCharacterParameter().element, target.GetCharacterParameter().element);
	}
	public static DamageManager.eWeakPoint CalcWeakPoint(Constant.eElement owner, BattleCharacter target, bool bSupport = false)
	{
		if(target.IsCondition(Constant.eCondition.ELEMENT_INVALID) == true) {
			return DamageManager.eWeakPoint.EQUAL;
		}
		
		return DamageManager.CalcWeakPoint(owner, target.GetCharacterParameter().element);
	}

	// 弱点属性ダメージ補正チェック（行動不能処理を含む）
	public static float CalcElementRatio(BattleCharacter master, Constant.eElement owner, BattleCharacter target, bool bSupport = false)
	{
		// 行動不能ならば1だった返す
		if(master.IsCondition(Constant.eCondition.ELEMENT_INVALID) == true) {
			return 1f;
		}
		
		float fRatio = CalcElementRatio(owner, target, bSupport);
		
		// When the target has ELEMENT_INVALID, CalcWeakPoint returns EQUAL, so the element-up
		// bonus is not applied to the plain 1 either.
		if(BattleDamageManager.CalcWeakPoint(owner, target, false) == DamageManager.eWeakPoint.STRONG)
		{
			fRatio *= master.GetConditionData().m_fElementUp;
		}

		return fRatio;
	}
	public static float CalcElementRatio(BattleCharacter owner, BattleCharacter target, bool bSupport = false)
	{
		// 行動不能ならば1だった返す
		if(owner.IsCondition(Constant.eCondition.ELEMENT_INVALID) == true) {
			return 1f;
		}
		
		float fRatio = CalcElementRatio(owner.GetCharacterParameter().element, target, bSupport);
		
		// Uses the overload that checks both the owner and the target for ELEMENT_INVALID before
		// comparing their elements.
		if(BattleDamageManager.CalcWeakPoint(owner, target) == DamageManager.eWeakPoint.STRONG)
		{
			fRatio *= owner.GetConditionData().m_fElementUp;
		}
		
		return fRatio;
	}
	public static float CalcElementRatio(Constant.eElement owner, BattleCharacter target, bool bSupport = false)
	{
		// 行動不能ならば1だった返す
		if(target.IsCondition(Constant.eCondition.ELEMENT_INVALID) == true) {
			return 1f;
		}
		
		return CalcElementRatio(owner, target.GetCharacterParameter().element, bSupport);
	}
	public static float CalcElementRatio(Constant.eElement owner, Constant.eElement target, bool bSupport = false)
	{
		// bSupport chooses the support-skill strong and weak tables instead of the normal ones.
		float fWeakRatio = (bSupport == true) ? BalanceAdjustingManager.Damage.m_ElementWeakSupportRatio : BalanceAdjustingManager.Damage.m_ElementWeakRatio;
		float fStrongRatio = (bSupport == true) ? BalanceAdjustingManager.Damage.m_ElementStrongSupportRatio : BalanceAdjustingManager.Damage.m_ElementStrongRatio;
		float fRatio = 1f;

		// Any weak-point value not listed here leaves the ratio at 1.
		switch (DamageManager.CalcWeakPoint(owner, target)) {
		case DamageManager.eWeakPoint.EQUAL:		fRatio = 1f;			break;
		case DamageManager.eWeakPoint.STRONG:		fRatio = fStrongRatio;	break;
		case DamageManager.eWeakPoint.WEAK:			fRatio = fWeakRatio;	break;
		}

		return fRatio;
	}

	// ダメージからダメージサイズを取得
	public static eDamageSize CalcDamageSize(int iValue) {
		if (iValue <= BalanceAdjustingManager.Damage.m_Size[0]) return BattleDamageManager.eDamageSize.SMALL;
		if (iValue <= BalanceAdjustingManager.Damage.m_Size[1]) return BattleDamageManager.eDamageSize.MEDIUM;
		return BattleDamageManager.eDamageSize.LARGE;
	}

	// コンディションダメージ補正チェック
	public static float CalcConditionRatio(BattleCharacter owner, BattleCharacter target)
	{
		// A missing owner or target makes the condition ratio neutral instead of throwing.
		if((owner == null) || (target == null)){
			return 1f;
		}
		
		float fRatio = 1f;
		// Multiplies the owner's attack up and down with the target's damage up and cut. For
		// example 1.2 × 1.0 × 1.5 × 1.0 gives 1.8.
		fRatio *= owner.GetConditionData().m_fAttackUp;
		fRatio *= owner.GetConditionData().m_fAttackDown;
		fRatio *= target.GetConditionData().m_fDamageUp;
		fRatio *= target.GetConditionData().m_fDamageDown;

		return fRatio;
	}
	
	// 突き抜け演出の計算
	public static float CalcCountUp(BattleSupportCharacter owner, BattleCharacter target, LevelManager.eJudge judge)
	{
		float fCountUp = 0.0f;
		// If the total attack is zero or less, the base falls back to the character's m_iAttack
		// value; either base is then scaled by the judge ratio and the global ratio, with no cap
		// or truncation.
		float fBaseValue = owner.GetAttackPowerTotal();
		if (fBaseValue <= 0.0f)
		{
			fCountUp += owner.GetCharacter().m_iAttack.Value;
			fCountUp *= CalcJudgeRatio(judge);
			fCountUp *= BalanceAdjustingManager.Damage.m_Ratio;
		}
		else
		{
			fCountUp += fBaseValue;
			fCountUp *= CalcJudgeRatio(judge);
			fCountUp *= BalanceAdjustingManager.Damage.m_Ratio;
		}
		return fCountUp;
	}

	// コンボ補正チェック
	public static float CalcComboRatio(int combo) {
		if(combo < 0) {
			return 1f;
		}
		if(combo >= BalanceAdjustingManager.SupportCharacter.m_ComboRatio.Length) {
			return BalanceAdjustingManager.SupportCharacter.m_ComboRatio[BalanceAdjustingManager.SupportCharacter.m_ComboRatio.Length - 1]; 
		}
		return BalanceAdjustingManager.SupportCharacter.m_ComboRatio[combo];
	}
}
