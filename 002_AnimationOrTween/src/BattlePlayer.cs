/*
 * Builds the player side of a battle and routes its turn events to damage and UI. Awake derives
 * attack from the team leader and HP from the user, team and optional friend, fills the support
 * slots and computes combination skills. Each judge feeds combo, score, the support slot tied to
 * the pressed button and the special-skill gauge. The attack request then deals the leader's
 * damage, then each support's, and resets the per-turn counts. A friend attack is a separate
 * three-step timed sequence that Run advances once RequestFriendAttackAction starts it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattlePlayer : BattleCharacter
{
	private BattleFriendCharacter m_FriendCharacter;

	private List<SkillManager.CombinationSkillInfo> m_CombinationSkillList;

	private float m_fPerfectUpTime;

	private int m_iFriendAttackState;

	public float GetPerfectUpTime()
	{
		return m_fPerfectUpTime;
	}

	public BattleFriendCharacter GetFriendCharacter()
	{
		return m_FriendCharacter;
	}

	public List<SkillManager.CombinationSkillInfo> GetCombinationSkillList()
	{
		return m_CombinationSkillList;
	}

	public override bool IsPlayer()
	{
		return true;
	}

	/// <summary>
	/// Example: user HP 100, team HP 500 and a friend with HP 200 in a NORMAL battle give both a
	/// maximum and a current HP of 800. Attack power comes only from the leader's attack.
	/// </summary>
	private void Awake()
	{
		UserDataStructures.User user = UserDataManager.GetUser();
		UserDataStructures.Team selectedTeam = UserDataManager.GetSelectedTeam();
		int iHitPoint = user.m_iHitPoint;
		int num = 0;
		UserDataStructures.Character character = UserDataManager.GetCharacter(selectedTeam.m_iLeaderCharacterID);
		num += character.m_iAttack.Value;
		m_Character = character;
		UserDataStructures.Accessory accessory = character.GetAccessory();
		if (accessory != null)
		{
			// Accessory bonuses are applied only when positive, so a zero or negative value leaves
			// the perfect-up time at 0 and the special-skill ratio unchanged.
			if (accessory.m_fPerfectUp > 0f)
			{
				m_fPerfectUpTime = accessory.m_fPerfectUp;
			}
			if (accessory.m_fSpecialSkillUp > 0f)
			{
				m_SpecialSkillData.SetAddRatio(accessory.m_fSpecialSkillUp);
			}
		}
		// Slot index i doubles as the button type, so m_aSupportCharacter must be at least as long
		// as the team's support ID array. Empty slots stay null and are skipped everywhere else.
		for (int i = 0; i < selectedTeam.m_aiSupportCharacterID.Length; i++)
		{
			UserDataStructures.Character supportCharacter = selectedTeam.GetSupportCharacter(i);
			if (supportCharacter != null)
			{
				m_aSupportCharacter[i] = new BattleSupportCharacter();
				m_aSupportCharacter[i].Initialize(supportCharacter, (Phrase.ButtonType)i);
			}
		}
		iHitPoint += selectedTeam.GetHitPoint();
		// The friend adds HP and enables friend attacks only when one is set and the battle type
		// is NORMAL; otherwise m_FriendCharacter stays null.
		if (user.m_BattleFriend != null && UserDataManager.GetTransition().m_eBattleType == Constant.eBattleType.NORMAL)
		{
			m_FriendCharacter = new BattleFriendCharacter();
			m_FriendCharacter.Initialize(user.m_BattleFriend);
			iHitPoint += user.m_BattleFriend.m_iHitPoint;
		}
		SetHitPointMax(iHitPoint);
		SetHitPoint(iHitPoint);
		SetAttackPower(num);
		List<ParameterStructures.Character> list = new List<ParameterStructures.Character>();
		for (int j = 0; j < m_aSupportCharacter.Length; j++)
		{
			BattleSupportCharacter battleSupportCharacter = m_aSupportCharacter[j];
			if (battleSupportCharacter != null)
			{
				list.Add(battleSupportCharacter.GetCharacterParameter());
			}
		}
		m_CombinationSkillList = SkillManager.CalcCombinationSkill(list);
		SetElement(GetCharacterParameter().element);
		SetupCamera();
	}

	/// <summary>
	/// State 0 is idle. State 1 shows the friend-attack banner and starts a 0.5 second wait. State
	/// 2 applies the friend's damage once that wait ends and starts another. State 3 returns to 0
	/// when the second wait ends.
	/// </summary>
	protected override void Run()
	{
		switch (m_iFriendAttackState)
		{
		case 1:
			BattleGlobalInterface.UICenter.DrawFriendAttack();
			m_iFriendAttackState++;
			Utility.WaitForTime(0.5f);
			break;
		case 2:
		{
			if (Utility.IsWaitForTime())
			{
				break;
			}
			BattleDamageManager.FriendAttackInfo info = new BattleDamageManager.FriendAttackInfo
			{
				m_Master = BattleGlobalInterface.Player,
				m_Owner = m_FriendCharacter,
				m_Target = BattleGlobalInterface.Enemy
			};
			BattleDamageManager.Damage(info, BattleGlobalInterface.UICenter.GetFriendAttackPosition(), true);
			m_iFriendAttackState++;
			Utility.WaitForTime(0.5f);
			break;
		}
		case 3:
			if (!Utility.IsWaitForTime())
			{
				m_iFriendAttackState = 0;
			}
			break;
		}
	}

	public override void RequestAttackTurnAction()
	{
		base.RequestAttackTurnAction();
		BattleUIBottomDamages.ComboInfo comboInfo = new BattleUIBottomDamages.ComboInfo();
		comboInfo.m_iCombo = BattleGlobalInterface.Parameter.GetCombo();
		comboInfo.m_fComboRatio = BattleDamageManager.CalcComboRatio(comboInfo.m_iCombo);
		comboInfo.m_bFullPerfect = BattleGlobalInterface.Parameter.IsJudgeAllPerfect();
		comboInfo.m_fFullPerfectRatio = BalanceAdjustingManager.SupportCharacter.m_FullPerfectRatio;
		BattleGlobalInterface.UIBottomDamages.SetCombo(comboInfo);
	}

	public override void RequestDamageCountUpAction()
	{
		BattleGlobalInterface.UIBottomDamages.DrawCombo();
	}

	/// <summary>
	/// The judge counts are copied rather than referenced, and the copy must fit m_aiJudgeCount. A
	/// support deals damage only if it has at least one non-miss judge this turn. Judge counts and
	/// attack totals are reset only after all damage is dealt, because the all-miss check reads
	/// them.
	/// </summary>
	public override void RequestAttackAction()
	{
		BattleDamageManager.AttackInfo attackInfo = new BattleDamageManager.AttackInfo();
		attackInfo.m_Owner = BattleGlobalInterface.Player;
		attackInfo.m_Target = BattleGlobalInterface.Enemy;
		BattleGlobalInterface.Parameter.GetJudgeCount().CopyTo(attackInfo.m_aiJudgeCount, 0);
		attackInfo.m_iCombo = BattleGlobalInterface.Parameter.GetCombo();
		BattleDamageManager.Damage(attackInfo);
		for (int i = 0; i < 5; i++)
		{
			if (GetSupportCharacter(i) != null && !GetSupportCharacter(i).IsJudgeAllMiss())
			{
				BattleDamageManager.Damage(new BattleDamageManager.SupportAttackInfo
				{
					m_Master = BattleGlobalInterface.Player,
					m_Owner = GetSupportCharacter(i),
					m_Target = BattleGlobalInterface.Enemy,
					m_iCombo = BattleGlobalInterface.Parameter.GetCombo(),
					m_bFullPerfect = BattleGlobalInterface.Parameter.IsJudgeAllPerfect()
				});
			}
		}
		for (int j = 0; j < m_aSupportCharacter.Length; j++)
		{
			BattleSupportCharacter battleSupportCharacter = m_aSupportCharacter[j];
			if (battleSupportCharacter != null)
			{
				battleSupportCharacter.ResetJudgeCount();
				battleSupportCharacter.ResetAttackPowerTotal();
			}
		}
		BattleGlobalInterface.UIBottomDamages.Reset();
		BattleGlobalInterface.DropManager.DrawingCharacter();
	}

	public override void RequestRecoverAction(BattleDamageManager.RecoverInfo info)
	{
		base.RequestRecoverAction(info);
	}

	public override void RequestConditionAction(BattleDamageManager.ConditionInfo info)
	{
		base.RequestConditionAction(info);
		BattleGlobalInterface.UIBottom.OrCondition(info.m_uiCondition);
	}

	public override void RequestJudgeAction(LevelManager.eJudge judge, Phrase.ButtonType buttonType)
	{
		base.RequestJudgeAction(judge, buttonType);
		BattleGlobalInterface.Parameter.AddJudgeCount(judge);
		BattleGlobalInterface.Parameter.AddCombo(judge);
		BattleGlobalInterface.Parameter.AddScore(judge);
		BattleGlobalInterface.DropManager.DrawingLeader();
		// buttonType indexes the support slots directly, so every button type must be a valid slot
		// index. GOOD and PERFECT add a count-up value and a damage popup; every judge, including
		// misses, is added to the slot's judge count.
		BattleSupportCharacter supportCharacter = m_aSupportCharacter[(int)buttonType];
		if (supportCharacter != null)
		{
			switch (judge)
			{
			case LevelManager.eJudge.GOOD:
			case LevelManager.eJudge.PERFECT:
			{
				float num = BattleDamageManager.CalcCountUp(supportCharacter, BattleGlobalInterface.Enemy, judge);
				supportCharacter.SetAttackPowerTotal(num);
				BattleUIBottomDamages.DrawInfo drawInfo = new BattleUIBottomDamages.DrawInfo();
				drawInfo.m_fValue = num;
				drawInfo.m_eElement = supportCharacter.GetCharacterParameter().element;
				BattleGlobalInterface.UIBottomDamages.DrawDamage(drawInfo, buttonType);
				break;
			}
			}
			supportCharacter.AddJudgeCount(judge);
		}
		// Usability is sampled before the gauge grows, so DrawSpmCollect fires only on the judge
		// that first makes the special skill usable.
		bool flag = this.IsEnableSpecialSkillUse();
		switch (judge)
		{
		case LevelManager.eJudge.GOOD:
			// The gauge gain is scaled by the skill's gauge percentage. For example, an add of 2
			// with a gauge of 150 gives 2 × 1.5 = 3.
			m_SpecialSkillData.AddGauge(BalanceAdjustingManager.SpecialSkill.m_GoodAdd * (GetSpecialSkillParameter().gauge / 100f));
			break;
		case LevelManager.eJudge.PERFECT:
			m_SpecialSkillData.AddGauge(BalanceAdjustingManager.SpecialSkill.m_PerfectAdd * (GetSpecialSkillParameter().gauge / 100f));
			break;
		}
		if (!flag && this.IsEnableSpecialSkillUse())
		{
			BattleGlobalInterface.UICenter.DrawSpmCollect();
		}
		BattleGlobalInterface.UICenter.DrawCombo(BattleGlobalInterface.Parameter.GetCombo());
	}

	public void RequestFriendAttackAction()
	{
		// Does nothing without a friend character, so a friend attack can start only in a battle
		// where Awake created one.
		if (!(m_FriendCharacter == null))
		{
			m_iFriendAttackState = 1;
		}
	}

	public bool IsFriendAttackAction()
	{
		// True from the moment a friend attack is requested until state 3 finishes.
		return (m_iFriendAttackState <= 0) ? false : true;
	}
}
