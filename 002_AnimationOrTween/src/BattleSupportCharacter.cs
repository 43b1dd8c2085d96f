/*
 * Holds one support character's battle state: a skill gauge from 0 to 1, per-judge hit counts, its
 * attack values and the button slot it sits on. AddJudgeCount counts judged hits and charges the
 * gauge on GOOD or PERFECT, and BattleSkillManager reads IsSkillGaugeMax to decide whether the
 * supporter can be registered. UseSupportSkill is a coroutine that shows the skill and then
 * applies damage, healing or both according to the sort bits.
 */
using System.Collections;
using UnityEngine;
using static UserDataStructures;
using static ParameterStructures;

public class BattleSupportCharacter 
{
	private const float SKILL_GAUGE_MIN = 0.0f;
	private const float SKILL_GAUGE_MAX = 1.0f;

	/// <summary>
	/// キャラクター
	/// </summary>
	protected UserDataStructures.Character m_Character;
    /// <summary>
    /// サポートスキルパラメーター格納先
    /// </summary>
    protected SupportSkill m_SupportSkillParameter;
	/// <summary>
	/// サポートスキルゲージ
	/// </summary>
	protected float m_fSkillGauge;
	/// <summary>
	/// 使用済みの攻撃力
	/// </summary>
	protected float m_fAttackPowerTotal;
	/// <summary>
	/// ボタンタイプ
	/// </summary>
	protected Phrase.ButtonType m_eButtonType;
    /// <summary>
    /// セリフのポイント計算用配列
    /// </summary>
    protected int[] m_aiJudgeCount = new int[(int)LevelManager.eJudge.NUM];
	/// <summary>
	/// 攻撃力（付加有）
	/// </summary>
    protected EntangledInt m_iAttackPower = new EntangledInt();

    #region == public ==
    public UserDataStructures.Character GetCharacter()
    {
        return m_Character;
    }
    public ParameterStructures.Character GetCharacterParameter()
    {
        return m_Character.m_Character;
    }
    public SupportSkill GetSupportSkillParameter()
    {
        return m_SupportSkillParameter;
    }
    public Phrase.ButtonType GetButtonType()
    {
        return m_eButtonType;
    }
	public void SetSkillGauge(float value){
		this.m_fSkillGauge = value;
	}
	public float GetSkillGauge(){
		return this.m_fSkillGauge;
	}
	public void SetAttackPower(int value){
		this.m_iAttackPower.Value = value;
	}
	public int GetAttackPower(){
		return this.m_iAttackPower.Value;
	}
	public void SetAttackPowerTotal(float value){
		// The stored total is capped at BattleDamageManager.DAMAGE_MAX.
		this.m_fAttackPowerTotal = Mathf.Min(value, (float)BattleDamageManager.DAMAGE_MAX);
	}
	public float GetAttackPowerTotal(){
		return this.m_fAttackPowerTotal;
	}
	public void ResetAttackPowerTotal(){
		this.m_fAttackPowerTotal = 0.0f;
	}
    public void SetJudgeCount(LevelManager.eJudge judge, int count)
    {
        m_aiJudgeCount[(int)judge] = count;
    }
    /// <summary>
    /// Returns the internal array itself, so changes made by the caller change these counts.
    /// </summary>
    public int[] GetJudgeCount()
    {
        return m_aiJudgeCount;
    }
    public int GetJudgeCount(LevelManager.eJudge judge)
    {
        return m_aiJudgeCount[(int)judge];
    }
    /// <summary>
    /// Only GOOD and PERFECT charge the gauge; every judge, MISS included, is counted.
    /// </summary>
    public void AddJudgeCount(LevelManager.eJudge judge)
    {
        switch(judge)
        {
        case LevelManager.eJudge.GOOD: 
        case LevelManager.eJudge.PERFECT:
            AddSkillGauge();
            break;
        }
        ++m_aiJudgeCount[(int)judge];
    }
    public void ResetJudgeCount()
    {
        for(int i = 0; i < (int)LevelManager.eJudge.NUM; ++i)
        {
            m_aiJudgeCount[i] = 0;
        }
    }
    /// <summary>
    /// True when every judge other than MISS is zero, which also holds when nothing has been judged
    /// yet.
    /// </summary>
    public bool IsJudgeAllMiss()
    {
        for(int i = 0; i < m_aiJudgeCount.Length; ++i)
        {
            if(i == (int)LevelManager.eJudge.MISS)
            {
                continue;
            }
            if(m_aiJudgeCount[i] > 0)
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Builds a character straight from parameter data with its level-1 attack, then runs the
    /// common initialisation.
    /// </summary>
    public bool Initialize(int id, Phrase.ButtonType buttonType)
    {
        var character = new UserDataStructures.Character();
        character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(id);
        character.m_iAttack.Value = character.m_Character.Lv1_attack;//プレイキャラクタデフォを採用

        return Initialize(character, buttonType);
    }

	/// <summary>
	/// 初期化
	/// </summary>
	public bool Initialize(UserDataStructures.Character character, Phrase.ButtonType buttonType)
	{
        m_iAttackPower.Value = character.m_iAttack.Value;
		this.m_Character = character;
        m_SupportSkillParameter = SingletonMonoBehaviour<ParameterManager>.Instance.GetSupportSkill(GetCharacterParameter().support_skill_ID);
        this.m_eButtonType = buttonType;


        return true;
	}

	/// <summary>
	/// 実行処理（サポートスキル）
	/// </summary>
	public IEnumerator UseSupportSkill()
    {
        var supportskill = this.GetSupportSkillParameter();
        Constant.eSkillSort sort = supportskill.sort;

        // サポートスキル演出実行 
        BattleGlobalInterface.UIBottom.DrawSupportSkillEffect(m_eButtonType);

        // サポートスキル名経験値演出実行 
        SupportSkill supportSkill = this.GetSupportSkillParameter();
        BattleGlobalInterface.UICenter.DrawSupportSkillName(supportSkill.name_msg.GetMessage(), this.GetCharacter().GetLevel());

        // 攻撃効果を発動
        if (((int)sort & (int)Constant.eSkillSort.ATTACK) > 0)
        {
            BattleUIBottom.AttackEffectInfo attackeffect = BattleGlobalInterface.UIBottom.DrawSupportSkillAttackEffect(this.GetButtonType());
            yield return new WaitForSeconds(0.9f);

            // 攻撃処理 
            BattleDamageManager.Damage(new BattleDamageManager.SupportSkillAttackInfo()
            {
                m_Master = BattleGlobalInterface.Player,
                m_Owner = this,
                m_Target = BattleGlobalInterface.Enemy,
            }, attackeffect.GetPosition(), true);
        }

        // 回復処理
        if (((int)sort & (int)Constant.eSkillSort.RECOVER) > 0)
        {
            yield return new WaitForSeconds(0.5f);
            BattleDamageManager.Recover(new BattleDamageManager.SupportSkillRecoverInfo()
            {
                m_Owner = this,
                m_Target = BattleGlobalInterface.Player,
            });
        }
	}

	/// <summary>
	/// スキルゲージを加算する
	/// </summary>
	public void AddSkillGauge()
	{
		// Each hit adds (1 / m_SkillMaxCount) × (gauge / 100). Example: with m_SkillMaxCount 20
		// and gauge 50, each hit adds 0.025, so 40 hits fill it; the clamp stops it at 1.
		m_fSkillGauge += 1.0f / BalanceAdjustingManager.SupportCharacter.m_SkillMaxCount * (m_SupportSkillParameter.gauge / 100.0f);
		m_fSkillGauge = Mathf.Clamp(m_fSkillGauge, SKILL_GAUGE_MIN, SKILL_GAUGE_MAX);
	}

	/// <summary>
	/// スキルゲージをリセットする
	/// </summary>
	public void ResetSkillGauge()
	{
		m_fSkillGauge = SKILL_GAUGE_MIN;
	}

	/// <summary>
	/// スキルゲージの最大値判定
	/// </summary>
	public bool IsSkillGaugeMax()
	{
		if(m_fSkillGauge < SKILL_GAUGE_MAX)
		{
			return false;
		}
		return true;
	}

    /// <summary>
    /// サポートスキルが攻撃属性か
    /// </summary>
    public bool IsSkillAttack()
    {
        // An exact comparison, so a sort that combines ATTACK with other bits returns false here.
        return ( (this.GetSupportSkillParameter().sort == Constant.eSkillSort.ATTACK) ? true : false );
    }
}
