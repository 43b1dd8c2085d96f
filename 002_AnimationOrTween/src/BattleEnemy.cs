/*
 * Runs the enemy side of a battle. Awake builds the enemy from the current stage parameters read
 * through BattleGlobalInterface. RequestAttackAction queues the attack effects drawn by the center
 * UI. Run then deals damage for one finished effect per frame, waits one second once the queue is
 * empty, and goes idle; IsAttackAction stays true until that point. The special gauge fills in
 * steps: RequestTurnStart fixes a target and a step size, AddSpecialSkillGauge adds one step per
 * call, and RequestTurnEnd snaps the gauge to the target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleEnemy : BattleCharacter
{
    /// <summary>
    /// States used by Run, in this order: 0 is idle, 1 deals damage for queued effects, and 2 waits
    /// one second after the last one.
    /// </summary>
    int m_iAttackState = 0;
    List<BattleUICenter.AttackEffectInfo> m_aAttackEffect = new List<BattleUICenter.AttackEffectInfo>();

    public override bool IsEnemy() { return true; }

    float m_fSpecialGaugeAdd = 0;
    float m_fSpecialGaugeDestination = 0;	// 演出上の数値なので、保存にはm_SpecialSkillDataを使用すること

    void Awake()
    {
        // ステージ終了時に破棄する為、BattleGlobalInterface.Parameterから直接初期化
        BattleParameter.Stage i_parameter = BattleGlobalInterface.Parameter.GetStageParameter();

        //-----------------------------------------------
        UserDataStructures.Character i_character = new UserDataStructures.Character();
        // A fresh UserDataStructures.Character is built around the master data for
        // enemy_characterID.
        i_character.m_Character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(i_parameter.enemy_characterID);
        m_Character = i_character;

        // HP
        SetHitPointMax(i_parameter.enemy_HP);
        SetHitPoint(i_parameter.enemy_HP);

        // ATK
        SetAttackPower(i_parameter.enemy_attack);

        // ELEMENT
        SetElement(GetCharacterParameter().element);

        // サポートキャラ設定
        for (int i = 0; i < m_aSupportCharacter.Length; i++)
        {
            // Slots whose ID is zero or negative are left untouched. The slot index also serves as
            // the support's Phrase.ButtonType. The purchase arrays must be at least as long as
            // m_aSupportCharacter.
            if (i_parameter.purchase_character[i] <= 0)
            {
                continue;
            }

            m_aSupportCharacter[i] = new BattleSupportCharacter();
            m_aSupportCharacter[i].Initialize(i_parameter.purchase_character[i], (Phrase.ButtonType)i);
            // Only a positive stage value overrides the attack that Initialize gave the support.
            if (0 < i_parameter.purchase_character_attack[i])
            {
                m_aSupportCharacter[i].SetAttackPower(i_parameter.purchase_character_attack[i]);
            }
            m_aSupportCharacter[i].SetAttackPowerTotal(m_aSupportCharacter[i].GetAttackPower());
        }

        //カメラパラメーター設定
        SetupCamera();
    }


    protected override void Run()
    {
        switch (m_iAttackState)
        {
            case 1:
                // Active effects are skipped. The first inactive one deals its damage, is removed,
                // and ends the loop, so at most one hit lands per frame.
                for (int i = 0; i < m_aAttackEffect.Count; i++)
                {
                    if (m_aAttackEffect[i].IsActive() == true)
                    {
                        continue;
                    }

                    // Index 0 is the leader and index n is support slot n - 1, so index 2 hits as
                    // GetSupportCharacter(1).
                    if (m_aAttackEffect[i].m_iIndex == 0)
                    {	// leader
                        BattleDamageManager.Damage(
                            new BattleDamageManager.AttackInfo
                            {
                                m_Owner = BattleGlobalInterface.Enemy,
                                m_Target = BattleGlobalInterface.Player
                            },
                            m_aAttackEffect[i].GetPosition(),
                            true
                        );
                    }
                    else
                    {	// support
                        BattleDamageManager.Damage(
                            new BattleDamageManager.SupportAttackInfo
                            {
                                m_Master = BattleGlobalInterface.Enemy,
                                m_Owner = GetSupportCharacter(m_aAttackEffect[i].m_iIndex - 1),
                                m_Target = BattleGlobalInterface.Player
                            },
                            m_aAttackEffect[i].GetPosition(),
                            true
                        );

                    }
                    m_aAttackEffect.RemoveAt(i);
                    break;
                }

                // This is also true on the first frame if RequestAttackAction supplied an empty
                // list.
                if (m_aAttackEffect.Count <= 0)
                {
                    m_iAttackState++;
                    Utility.WaitForTime(1f);
                }
                break;
            case 2:
                // Run stays in state 2 until the one-second wait started in state 1 has elapsed.
                if (Utility.IsWaitForTime())
                {
                    break;
                }
                m_iAttackState = 0;
                break;
        }
    }

    public override void RequestTurnStart()
    {
        // 今回の付与量を加算する
        float add = BattleGlobalInterface.Parameter.GetStageParameter().special_gauge_num * BalanceAdjustingManager.SpecialSkill.m_EnemyAddRatio * (GetSpecialSkillParameter().gauge / 100.0f);
        // The target is built from the stored gauge, so RequestTurnEnd lands on the same value
        // however many steps were shown.
        m_fSpecialGaugeDestination = m_SpecialSkillData.GetGauge() + add;
        // With a navi number of 8 each step is 40 / 8 = 5. A navi number of zero gives a step of
        // 0, so the gauge only jumps at turn end.
        m_fSpecialGaugeAdd = (0 < BattleGlobalInterface.LevelManager.GetNaviNumber() ? add / BattleGlobalInterface.LevelManager.GetNaviNumber() : 0.0f);
    }

    public override void RequestTurnEnd()
    {
        m_SpecialSkillData.SetGauge(m_fSpecialGaugeDestination);
    }

    public override void RequestAttackAction()
    {
        List<BattleUICenter.AttackEffectInfo> i_AttackEffect = BattleGlobalInterface.UICenter.DrawAttackEffect();

        // A null result leaves the queued effects and the attack state as they were.
        if (i_AttackEffect == null)
        {
            return;
        }

        // The effects are copied into this list so that the removals in Run leave the UI's list
        // intact.
        m_aAttackEffect.Clear();

        for (int i = 0; i < i_AttackEffect.Count; i++)
        {
            m_aAttackEffect.Add(i_AttackEffect[i]);
        }

        m_iAttackState = 1;
    }

    public override void RequestRecoverAction(BattleDamageManager.RecoverInfo info)
    {
        base.RequestRecoverAction(info);

        BattleGlobalInterface.UITop.DrawHealEffect(info.m_iValue);
    }

    public override void RequestConditionAction(BattleDamageManager.ConditionInfo info)
    {
        base.RequestConditionAction(info);

        BattleGlobalInterface.UITop.OrCondition(info.m_uiCondition);
    }

    public bool IsAttackAction()
    {
        // This is true in both state 1 and state 2, that is, until the post-attack wait ends.
        return (m_iAttackState > 0) ? true : false;
    }

    public override IEnumerator Callback_Execute(object[] args)
    {
        // Outside the enemy's turn this coroutine ends without doing anything.
        if (BattleGlobalInterface.Parameter.GetTurnType() != BattleParameter.eTurnType.ENEMY)
        {
            yield break;
        }

        // The base routine runs as its own coroutine, and this one ends at once without waiting
        // for it.
        StartCoroutine(base.Callback_Execute(args));
    }

    // 必殺技ゲージ増加呼び出し
    public void AddSpecialSkillGauge()
    {
        // Adds the step computed in RequestTurnStart. RequestTurnEnd overwrites the gauge with the
        // target in any case.
        m_SpecialSkillData.AddGauge(m_fSpecialGaugeAdd);
    }
}
