/*
 * Drives the battle's skill phases: support skills chosen by button, the combination skills those
 * supporters unlock, and the player and enemy special skills. Each button press during the
 * support-skill turn registers a supporter with a full gauge and calls SetupSkill, which rebuilds
 * the combination list, the per-slot join flags and the per-sort caches. Callers then start work
 * through CombinationSkillCutin, UseCombinationSkill, UsePlayerSpecialSkill or
 * UseEnemySpecialSkill, which only set a state to 1. Each Run call then advances four independent
 * integer state machines, where 0 means idle. The matching Is…End methods report when a state has
 * returned to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static ParameterStructures;
using static UserDataStructures;

/// <summary>
/// The five-slot arrays below are indexed by the integer value of a Phrase.ButtonType, so the
/// button values are expected to fall in 0..4.
/// </summary>
public class BattleSkillManager : Callback
{
    /// <summary>
    /// Holds the supporter registered on one button slot for this support-skill turn; a null
    /// character means the slot is empty.
    /// </summary>
    public class SupportSkillInfo
    {
        /// <summary>
        /// サポートスキル発動キャラクター
        /// </summary>
        public BattleSupportCharacter m_SupportCharacter;

        #region == public ==
        public SupportSkillInfo(){}
        /// <summary>
        /// Returns true when a supporter is registered in this slot.
        /// </summary>
        public bool IsRegist()
        {
            if(m_SupportCharacter == null)
            {
                return false;
            }
            return true;
        }
        public void Reset()
        {
            m_SupportCharacter = null;
        }
        #endregion
    }

    /// <summary>
    /// Pairs a combination skill with the supporters chosen to perform it; the list is filled by
    /// SetupSkill only for skills that keep enough participants.
    /// </summary>
    public class CombinationSkillInfo
    {
        /// <summary>
        /// スキル構造体
        /// </summary>
        public ParameterStructures.CombinationSkill m_CombinationSkill;
        /// <summary>
        /// サポート発動キャラクターリスト
        /// </summary>
        public List<BattleSupportCharacter> m_aSupportCharacterList;

        #region == public ==
        public CombinationSkillInfo(){}
        #endregion
    }

    /// <summary>
    /// Carries one side's special-skill progress: 0 is idle, 1 is set by the Use…SpecialSkill
    /// methods, and Run advances it until it returns to 0.
    /// </summary>
    public class SpecialSkillInfo
    {
        /// <summary>
        /// 処理状態
        /// </summary>
        public int m_iState;

        #region == public ==
        public SpecialSkillInfo(){}
        #endregion
    }

    /// <summary> 演出状態 </summary>
    private int m_iCombinationSkillCutinState;
    /// <summary> サポートスキル発動キャラクターリスト </summary>
    private SupportSkillInfo[] m_aSupportSkillList = new SupportSkillInfo[5];
    /// <summary>
    /// コンビネーションスキルリスト
    /// </summary>
    private List<CombinationSkillInfo> m_aCombinationSkillList = new List<CombinationSkillInfo>();
    /// <summary>
    /// コンビネーションスキルキャッシュリスト
    /// </summary>
    private List<CombinationSkillInfo>[] m_aCombinationSkillListCache = new List<CombinationSkillInfo>[Constant.Battle.COMBINATION_SKILL_SORT_MAX];
    /// <summary>
    /// コンビネーションスキルに参加するスロット
    /// </summary>
    private bool[] m_abCombinationSkillJoin = new bool[5];
    /// <summary> コンビネーション進行状態 </summary>
    private int m_iCombinationSkillState;
    /// <summary> コンビネーション配列番号 </summary>
    private int m_iCombinationSkillIndex;
    /// <summary> コンビネーション数 </summary>
    private int m_iCombinationSkillCombo;
    /// <summary>
    /// SPスキル（プレイヤー）
    /// </summary>
    private SpecialSkillInfo m_SpecialSkill_player = new SpecialSkillInfo();
    /// <summary>
    /// SPスキル（エネミー）
    /// </summary>
    private SpecialSkillInfo m_SpecialSkill_enemy = new SpecialSkillInfo();

    #region == public ==
    /// <summary>
    /// True while SetupSkill has left at least one combination skill whose character requirement is
    /// met.
    /// </summary>
    public bool IsExistCombinationSkill()
    {
        return ((m_aCombinationSkillList.Count > 0) ? true : false);
    }
    /// <summary>
    /// Returns the live list itself, so the caller sees later rebuilds and the clear made by
    /// UseCombinationSkill.
    /// </summary>
    public List<CombinationSkillInfo> GetCombinationSkillList()
    {
        return m_aCombinationSkillList;
    }
    #endregion

    /// <summary>
    /// Creates the slot objects and the per-sort cache lists; until this runs, those array entries
    /// are null and every method that reads them would fail.
    /// </summary>
    private void Awake()
    {
        // サポートスキル
        for(int i = 0; i < m_aSupportSkillList.Length; ++i)
        {
            m_aSupportSkillList[i] = new SupportSkillInfo();
        }

        // コンビネーションスキル
        for(int i = 0; i < m_aCombinationSkillListCache.Length; ++i)
        {
            m_aCombinationSkillListCache[i] = new List<CombinationSkillInfo>();
        }
    }

    /// <summary>
    /// Advances, in order, the cutin, the combination execution, the player special skill and the
    /// enemy special skill. Each switch does at most one step per call, so a sequence spans several
    /// calls. Steps that begin with IsWaitForTime stay in place until the timer that an earlier
    /// step set with WaitForTime has run out.
    /// </summary>
    protected override void Run()
    {
        switch(m_iCombinationSkillCutinState)
        {
        // Cutin start: log every combination skill, halve both background volumes, then show all
        // the skills in one cutin.
        case 1:

            for(int i = 0; i < m_aCombinationSkillList.Count; ++i)
            {
                BattleGlobalInterface.LogManager.Add(m_aCombinationSkillList[i].m_CombinationSkill);
            }
            SingletonMonoBehaviour<SoundManager>.Instance.SetBGMVolume(0.5f);
            SingletonMonoBehaviour<SoundManager>.Instance.SetLoopBGMVolume(0.5f);
            BattleGlobalInterface.UICutin.DrawCutin(m_aCombinationSkillList);
            ++m_iCombinationSkillCutinState;

            break;
        // Waits here, honouring the skip button, until the cutin UI stops drawing.
        case 2:

            if(BattleGlobalInterface.UICutin.IsClickSkipButton())
            {
                BattleGlobalInterface.UICutin.Skip();
            }
            if(BattleGlobalInterface.UICutin.IsDraw())
            {
                break;//終了待
            }
            ++m_iCombinationSkillCutinState;

            break;
        // Back to idle and restore the default volumes, so IsCombinationSkillCutinEnd turns true
        // only after this call.
        case 3:
            m_iCombinationSkillCutinState = 0;
            SingletonMonoBehaviour<SoundManager>.Instance.SetBGMVolume(SoundManager.VOLUME_DEFAULT);
            SingletonMonoBehaviour<SoundManager>.Instance.SetLoopBGMVolume(SoundManager.VOLUME_DEFAULT);
            break;
        }

        switch(m_iCombinationSkillState)
        {
        // Recovery runs once, before any attack. The combo value is the total number of
        // combination skills saved by UseCombinationSkill, not the size of the recover cache. If
        // no attack skill exists, the sequence ends here and the participants' gauges are reset.
        case 1:

            BattleDamageManager.Recover(new BattleDamageManager.CombinationSkillRecoverInfo()
            {
                m_aList = m_aCombinationSkillListCache[Constant.Battle.COMBINATION_SKILL_SORT_RECOVER],
                m_Target = BattleGlobalInterface.Player,
                m_iCombo = m_iCombinationSkillCombo,
            });

            m_aCombinationSkillListCache[Constant.Battle.COMBINATION_SKILL_SORT_RECOVER].Clear();
            if(m_aCombinationSkillListCache[Constant.Battle.COMBINATION_SKILL_SORT_ATTACK].Count <= 0)
            {
                ResetSkillGauge();
                m_iCombinationSkillState = 0;
                break;
            }
            ++m_iCombinationSkillState;

            break;
        // Runs once before the first attack; the attack loop below returns to state 3, not to this
        // state.
        case 2:

            // 自キャラメッセージ
            BattleGlobalInterface.DropManager.DrawingCharacter();
            ++m_iCombinationSkillState;

            break;
        // Applies the attack-cache skill at the current index. Example: with three attack skills,
        // indices 0, 1 and 2 hit in turn with 0.2 s between them, and then the gauges are reset.
        case 3:

            if(Utility.IsWaitForTime())
            {
                break;
            }
            BattleDamageManager.Damage( new BattleDamageManager.CombinationSkillAttackInfo()
            {
                m_CombinationSkill = m_aCombinationSkillListCache[Constant.Battle.COMBINATION_SKILL_SORT_ATTACK][m_iCombinationSkillIndex],
                m_Master = BattleGlobalInterface.Player,
                m_Target = BattleGlobalInterface.Enemy,
                m_iCombo = m_iCombinationSkillCombo,
            });
            ++m_iCombinationSkillState;

            break;
        // Moves to the next attack skill, or finishes the sequence when the index passes the end
        // of the attack cache.
        case 4:

            ++m_iCombinationSkillIndex;

            if(m_aCombinationSkillListCache[Constant.Battle.COMBINATION_SKILL_SORT_ATTACK].Count <= m_iCombinationSkillIndex)
            {
                ResetSkillGauge();
                m_iCombinationSkillState = 0;
                break;
            }
            m_iCombinationSkillState = 3;
            Utility.WaitForTime(0.2f);

            break;
        }

        // Player special-skill sequence. The sort field is a bit set, so one skill can attack,
        // recover and apply a condition. Example: with sort ATTACK|RECOVER, step 4 switches to the
        // enemy camera and step 6 applies the recovery and then the damage.
        switch(m_SpecialSkill_player.m_iState)
        {
        // Intro: lower the volumes, show the special-move banner, slide out both sides' units,
        // empty the player's special gauge, then wait 1 s.
        case 1:

            SingletonMonoBehaviour<SoundManager>.Instance.SetBGMVolume(0.5f);
            SingletonMonoBehaviour<SoundManager>.Instance.SetMusicVolume(0.5f);
            BattleGlobalInterface.UISpecialMove.SetIn( BattleUISpecialMove.eType.PLAYER, BattleGlobalInterface.Player.GetSpecialSkillParameter() );
            BattleGlobalInterface.UIBottom.SetUnitsPlayerOut();
            BattleGlobalInterface.UIBottom.SetUnitsEnemyOut();
            BattleGlobalInterface.Player.ResetSpecialSkillGauge();
            m_SpecialSkill_player.m_iState += 1;
            Utility.WaitForTime(1.0f);

            break;
        // Stops both sides' pending button actions, starts the camera animation and the player's
        // skill action, and hides the enemy for 2 s.
        case 2:

            if(Utility.IsWaitForTime())
            {
                break;
            }
            BattleGlobalInterface.Player.CancelButtonAction();
            BattleGlobalInterface.CameraManager.PlayPlayerSpecialSkillAnimation();
            BattleGlobalInterface.Player.RequestSpecialSkillAction();
            BattleGlobalInterface.Enemy.CancelButtonAction();
            BattleGlobalInterface.Enemy.SetVisible(false);
            m_SpecialSkill_player.m_iState += 1;
            Utility.WaitForTime(2.0f);

            break;
        case 3:

            if(Utility.IsWaitForTime())
            {
                break;
            }
            BattleGlobalInterface.Player.RequestSpecialSkillEffect00Action();
            m_SpecialSkill_player.m_iState += 1;
            Utility.WaitForTime(1.0f);

            break;
        // Attack skills cut the player animation here and move to the enemy camera, showing the
        // enemy again; other skills keep the enemy hidden until step 7.
        case 4:

            if(Utility.IsWaitForTime())
            {
                break;
            }
            if( ((int)BattleGlobalInterface.Player.GetSpecialSkillParameter().sort & (int)Constant.eSkillSort.ATTACK) > 0)
            {
                BattleGlobalInterface.Player.CancelSpecialSkillAction();
                BattleGlobalInterface.CameraManager.StopPlayerSpecialSkillAnimation();
                BattleGlobalInterface.CameraManager.Switch(BattleCameraManager.eType.ENEMY);
                Utility.WaitForTime(0.3f);
                BattleGlobalInterface.Enemy.SetVisible(true);
            }
            m_SpecialSkill_player.m_iState += 1;

            break;
        case 5:

            if(Utility.IsWaitForTime())
            {
                break;
            }
            if( ((int)BattleGlobalInterface.Player.GetSpecialSkillParameter().sort & (int)Constant.eSkillSort.ATTACK) > 0)
            {
                Utility.WaitForTime(0.1f);
            }
            m_SpecialSkill_player.m_iState += 1;

            break;
        // Applies the effects in the order recovery, condition on the enemy, then damage. Each
        // applied effect sets a new wait before step 7.
        case 6:

            if(Utility.IsWaitForTime())
            {
                break;
            }

            if( ((int)BattleGlobalInterface.Player.GetSpecialSkillParameter().sort & (int)Constant.eSkillSort.RECOVER) > 0)
            {
                BattleDamageManager.Recover(new BattleDamageManager.SpecialSkillRecoverInfo()
                {
                    m_Owner = BattleGlobalInterface.Player,
                    m_Target = BattleGlobalInterface.Player
                });
                Utility.WaitForTime(2.0f);
            }

            if( ((int)BattleGlobalInterface.Player.GetSpecialSkillParameter().sort & (int)Constant.eSkillSort.SUPPORT) > 0)
            {
                BattleDamageManager.Condition(new BattleDamageManager.SpecialSkillConditionInfo()
                {
                    m_Owner     = BattleGlobalInterface.Player,
                    m_Target    = BattleGlobalInterface.Enemy
                });
                Utility.WaitForTime(2.0f);
            }

            if( ((int)BattleGlobalInterface.Player.GetSpecialSkillParameter().sort & (int)Constant.eSkillSort.ATTACK) > 0)
            {
                BattleDamageManager.Damage(new BattleDamageManager.SpecialSkillAttackInfo()
                {
                    m_Owner = BattleGlobalInterface.Player,
                    m_Target = BattleGlobalInterface.Enemy
                });

                BattleGlobalInterface.DropManager.DrawingCharacter();

                Utility.WaitForTime(0);
            }

            m_SpecialSkill_player.m_iState += 1;

            break;
        // Cleanup. The enemy is shown here only when step 4 did not already show it, that is, for
        // skills without the ATTACK bit.
        case 7:

            if(Utility.IsWaitForTime())
            {
                break;
            }
            if( ((int)BattleGlobalInterface.Player.GetSpecialSkillParameter().sort & (int)Constant.eSkillSort.ATTACK) <= 0)
            {
                BattleGlobalInterface.Enemy.SetVisible(true);
            }
            BattleGlobalInterface.Player.CancelSpecialSkillAction();
            BattleGlobalInterface.CameraManager.StopPlayerSpecialSkillAnimation();
            SingletonMonoBehaviour<SoundManager>.Instance.SetBGMVolume(SoundManager.VOLUME_DEFAULT);
            SingletonMonoBehaviour<SoundManager>.Instance.SetMusicVolume(SoundManager.VOLUME_DEFAULT);
            m_SpecialSkill_player.m_iState = 0;

            break;
        }

        // Enemy special-skill sequence. Unlike the player one, it applies damage first, then
        // recovery, then the condition, and step 4 does not wait on the timer.
        switch(m_SpecialSkill_enemy.m_iState)
        {
        case 1:

            SingletonMonoBehaviour<SoundManager>.Instance.SetBGMVolume(0.5f);
            SingletonMonoBehaviour<SoundManager>.Instance.SetMusicVolume(0.5f);
            BattleGlobalInterface.UISpecialMove.SetIn(BattleUISpecialMove.eType.ENEMY, BattleGlobalInterface.Enemy.GetSpecialSkillParameter());
            BattleGlobalInterface.Enemy.ResetSpecialSkillGauge();
            m_SpecialSkill_enemy.m_iState += 1;
            Utility.WaitForTime(1.0f);

            break;
        case 2:

            if(Utility.IsWaitForTime())
            {
                break;
            }
            BattleGlobalInterface.CameraManager.PlayEnemySpecialSkillAnimation();
            BattleGlobalInterface.Enemy.RequestSpecialSkillAction();
            BattleGlobalInterface.Player.SetVisible(false);
            m_SpecialSkill_enemy.m_iState += 1;
            Utility.WaitForTime(2.0f);

            break;
        case 3:

            if(Utility.IsWaitForTime())
            {
                break;
            }
            BattleGlobalInterface.Enemy.RequestSpecialSkillEffect00Action();
            m_SpecialSkill_enemy.m_iState += 1;

            break;
        case 4:

            if( ((int)BattleGlobalInterface.Enemy.GetSpecialSkillParameter().sort & (int)Constant.eSkillSort.ATTACK) > 0)
            {
                BattleDamageManager.Damage(new BattleDamageManager.SpecialSkillAttackInfo()
                {
                    m_Owner = BattleGlobalInterface.Enemy,
                    m_Target = BattleGlobalInterface.Player,
                });
                Utility.WaitForTime(1.0f);
            }

            if( ((int)BattleGlobalInterface.Enemy.GetSpecialSkillParameter().sort & (int)Constant.eSkillSort.RECOVER) > 0)
            {
                BattleDamageManager.Recover(new BattleDamageManager.SpecialSkillRecoverInfo()
                {
                    m_Owner = BattleGlobalInterface.Enemy,
                    m_Target = BattleGlobalInterface.Enemy,
                });
                Utility.WaitForTime(2.0f);
            }

            if( ((int)BattleGlobalInterface.Enemy.GetSpecialSkillParameter().sort & (int)Constant.eSkillSort.SUPPORT) > 0)
            {
                BattleDamageManager.Condition(new BattleDamageManager.SpecialSkillConditionInfo()
                {
                    m_Owner     = BattleGlobalInterface.Enemy,
                    m_Target    = BattleGlobalInterface.Player
                });
                Utility.WaitForTime(2.0f);
            }

            m_SpecialSkill_enemy.m_iState += 1;

            break;
        // After the enemy's skill, a player at 0 HP or below gets the game-over action unless
        // IsDisableDead says death is disabled.
        case 5:

            if(Utility.IsWaitForTime())
            {
                break;
            }
            BattleGlobalInterface.Player.SetVisible(true);
            if(BattleGlobalInterface.Player.GetHitPoint() <= 0 && !BattleGlobalInterface.Player.IsDisableDead())
            {
                BattleGlobalInterface.Player.RequestGameOverAction();
            }
            BattleGlobalInterface.Enemy.CancelSpecialSkillAction();
            BattleGlobalInterface.CameraManager.StopEnemySpecialSkillAnimation();
            SingletonMonoBehaviour<SoundManager>.Instance.SetBGMVolume(SoundManager.VOLUME_DEFAULT);
            SingletonMonoBehaviour<SoundManager>.Instance.SetMusicVolume(SoundManager.VOLUME_DEFAULT);
            m_SpecialSkill_enemy.m_iState = 0;

            break;
        }
    }

    /// <summary>
    /// スキルの組み合わせ計算
    /// </summary>
    public void SetupSkill(SupportSkillInfo[] skillinfo)
    {
        if(skillinfo == null)
        {
            return;
        }
        m_aCombinationSkillList.Clear();

        #region == 条件に合うコンビスキル取得 ==
        foreach(SkillManager.CombinationSkillInfo uniqueCombinationSkill in BattleGlobalInterface.Player.GetCombinationSkillList())
        {
            CombinationSkillInfo info = new CombinationSkillInfo();
            info.m_CombinationSkill = uniqueCombinationSkill.m_CombinationSkill;
            m_aCombinationSkillList.Add(info);
        }
        #endregion

        #region == キャラがコンビスキルの条件に満たしているのか判定 ==
        // The join flags are cleared once here, before the retry loop, and are not cleared again
        // when a retry pass starts.
        for(int i = 0; i < m_abCombinationSkillJoin.Length; ++i)
        {
            m_abCombinationSkillJoin[i] = false;
        }
        // Removing a skill shifts the list indices, so the scan stops and restarts from the first
        // skill. It repeats until one full pass removes nothing.
        while(true)
        {
            bool bCombinationSkillEnd = true;
            for(int i = 0; i < m_aCombinationSkillList.Count; ++i)
            {
                CombinationSkillInfo info = m_aCombinationSkillList[i];
                ParameterStructures.CombinationSkill combinationSkill = info.m_CombinationSkill;
                List<BattleSupportCharacter> list = new List<BattleSupportCharacter>();
                for(int j = 0; j < skillinfo.Length; ++j)
                {
                    if(!skillinfo[j].IsRegist())
                    {
                        continue;
                    }

                    // 該当キャラがコンビスキルに参加できる条件を満たしているか
                    if(!skillinfo[j].m_SupportCharacter.GetCharacterParameter().IsUseCombinationSkill(combinationSkill.combinationSkillID))
                    {
                        continue;
                    }

                    // 特定の下4桁が[同じ]キャラクター判定
                    // Attackが大きい方を採用。
                    bool skip = false;
                    // Supporters whose character IDs match in the lowest four digits count as one
                    // person. The higher attack is kept, and on a tie the later slot wins.
                    // Example: an earlier pick with attack 100 and a new one with attack 120 share
                    // those digits, so the earlier pick is removed and the new one is added.
                    for(int j2 = 0; j2 < list.Count;)
                    {
                        int codenum = skillinfo[j].m_SupportCharacter.GetCharacterParameter().GetCharacterID_UnderDigitNumber(4);
                        if(codenum == list[j2].GetCharacterParameter().GetCharacterID_UnderDigitNumber(4))
                        {
                            if(skillinfo[j].m_SupportCharacter.GetCharacter().m_iAttack.Value >= list[j2].GetCharacter().m_iAttack.Value)
                            {
                                list.RemoveAt(j2);
                                break;
                            }
                            else
                            {
                                skip = true;
                                break;
                            }
                        }
                        ++j2;
                    }
                    if(skip)
                    {
                        continue;
                    }

                    // コンビスキルを出すために必要なキャラに存在する場合
                    list.Add(skillinfo[j].m_SupportCharacter);
                }
                // Example: a skill with chara_count 3 that found only two distinct eligible
                // supporters is dropped.
                if (combinationSkill.chara_count > list.Count)
                {
                    // キャラが足りないためコンビスキル消滅
                    m_aCombinationSkillList.RemoveAt(i);
                    bCombinationSkillEnd = false;
                    break;
                }
                for (int k = 0; k < list.Count; ++k)
                {
                    // このキャラクターはコンビスキルに参加しています
                    m_abCombinationSkillJoin[(int)list[k].GetButtonType()] = true;
                }
                info.m_aSupportCharacterList = list;
            }
            if(bCombinationSkillEnd)
            {
                break;
            }
        }
        #endregion

        #region == コンビスキルキャッシュ ==
        for(int i = 0; i < m_aCombinationSkillListCache.Length; ++i)
        {
            m_aCombinationSkillListCache[i].Clear();
        }
        // A skill whose sort has several bits set goes into several caches, so it can both heal
        // and attack.
        for(int i = 0; i < m_aCombinationSkillList.Count; ++i)
        {
            Constant.eSkillSort sort = m_aCombinationSkillList[i].m_CombinationSkill.sort;
            if( ((int)sort & (int)Constant.eSkillSort.ATTACK) > 0)
            {
                m_aCombinationSkillListCache[Constant.Battle.COMBINATION_SKILL_SORT_ATTACK].Add(m_aCombinationSkillList[i]);
            }
            if( ((int)sort & (int)Constant.eSkillSort.RECOVER) > 0)
            {
                m_aCombinationSkillListCache[Constant.Battle.COMBINATION_SKILL_SORT_RECOVER].Add(m_aCombinationSkillList[i]);
            }
            if( ((int)sort & (int)Constant.eSkillSort.SUPPORT) > 0)
            {
                m_aCombinationSkillListCache[Constant.Battle.COMBINATION_SKILL_SORT_CONDITION].Add(m_aCombinationSkillList[i]);
            }
        }
        #endregion
    }

    /// <summary>
    /// コンビネーションスキルに参加するゲージを抜粋する
    /// </summary>
    public void IsCombinationSkillJoin(bool[] join)
    {
        if(join == null)
        {
            return;
        }

        SupportSkillInfo[] supportSkillInfoList = new SupportSkillInfo[5];
        for(int i = 0; i < supportSkillInfoList.Length; ++i)  
        {
            supportSkillInfoList[i] = new SupportSkillInfo();
            BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter(i);
            if(supportCharacter == null || !supportCharacter.IsSkillGaugeMax()) 
            {
                continue;
            }
            supportSkillInfoList[i].m_SupportCharacter = supportCharacter;
        }
        SetupSkill(supportSkillInfoList);
        m_abCombinationSkillJoin.CopyTo(join, 0);
        SetupSkill(m_aSupportSkillList);
    }

    /// <summary>
    /// コンビネーションスキルに参加するか
    /// </summary>
    public bool IsCombinationSkillJoin(Phrase.ButtonType buttonType)
    {
        int buttonIndex = (int)buttonType;
        if(m_abCombinationSkillJoin[buttonIndex] || m_aSupportSkillList[buttonIndex].IsRegist())
        {
            return false;
        }
        if(BattleGlobalInterface.Player.GetSupportCharacter(buttonIndex) == null || !BattleGlobalInterface.Player.GetSupportCharacter(buttonIndex).IsSkillGaugeMax())
        {
            return false;
        }

        #region == 擬似的にリストを取得して参加可能化を判定する ==
        int num1 = m_aCombinationSkillList.Count;
        m_aSupportSkillList[buttonIndex].m_SupportCharacter = BattleGlobalInterface.Player.GetSupportCharacter(buttonIndex);
        SetupSkill(m_aSupportSkillList);
        int num2 = m_aCombinationSkillList.Count;
        m_aSupportSkillList[buttonIndex].m_SupportCharacter = null;
        SetupSkill(m_aSupportSkillList);
        return ( (num1 < num2) ? true : false );
        #endregion
    }

    /// <summary>
    /// 実行処理（サポートスキル）
    /// </summary>
    public IEnumerator UseSupportSkill()
    {
        for(Phrase.ButtonType i = Phrase.ButtonType.Button1; i < Phrase.ButtonType.Max; ++i)
        {
            BattleGlobalInterface.UIBottom.SetSupportSkillPushEffectOut(i);
        }

        bool bDrawing = false;
        for(int i = 0; i < m_aSupportSkillList.Length; ++i)
        {
            if(!m_aSupportSkillList[i].IsRegist())
            {
                continue;
            }
            if(!m_abCombinationSkillJoin[(int)m_aSupportSkillList[i].m_SupportCharacter.GetButtonType()])
            {
                m_aSupportSkillList[i].m_SupportCharacter.ResetSkillGauge();
            }
            
            yield return StartCoroutine(m_aSupportSkillList[i].m_SupportCharacter.UseSupportSkill());

            // IsSkillAttack requires a sort equal to ATTACK, so a skill with mixed bits does not
            // trigger the final drawing call.
            if (!bDrawing && m_aSupportSkillList[i].m_SupportCharacter.IsSkillAttack())
            {
                bDrawing = true;
            }
        }

        for(int i = 0; i < m_aSupportSkillList.Length; ++i)
        {
            m_aSupportSkillList[i].Reset();
        }

        if (bDrawing)
        {
            BattleGlobalInterface.DropManager.DrawingCharacter();
        }
    }

    /// <summary>
    /// 実行処理（コンビネーションスキル演出）
    /// </summary>
    public void CombinationSkillCutin()
    {
        if(m_aCombinationSkillList.Count <= 0)
        {
            m_iCombinationSkillCutinState = 0;
            return;
        }

        #region == コンビスキルリスト内部ソート ==
        var list = m_aCombinationSkillList;
        // CombinationSkillID早い順
        for (int i = 0; i < list.Count - 1; ++i)
        {
            for (int j = i + 1; j < list.Count; ++j)
            {
                if (list[i].m_CombinationSkill.combinationSkillID > list[j].m_CombinationSkill.combinationSkillID)
                {
                    CombinationSkillInfo work = list[i];
                    list[i] = list[j];
                    list[j] = work;
                }
            }
        }

        // 組み合わせ数の少ない方が優先
        for (int i = 0; i < list.Count - 1; ++i)
        {
            for (int j = i + 1; j < list.Count; ++j)
            {
                if (list[i].m_CombinationSkill.chara_count > list[j].m_CombinationSkill.chara_count)
                {
                    CombinationSkillInfo work = list[i];
                    list[i] = list[j];
                    list[j] = work;
                }
            }
        }

        #endregion

        m_iCombinationSkillCutinState = 1;
    }

    /// <summary>
    /// 実行処理（コンビネーションスキル実行）
    /// </summary>
    public void UseCombinationSkill()
    {
        if(m_aCombinationSkillList.Count <= 0)
        {
            return;
        }
        m_iCombinationSkillIndex = 0;
        m_iCombinationSkillState = 1;
        m_iCombinationSkillCombo = m_aCombinationSkillList.Count;
        // The list is cleared here, and Run uses the count saved above as the combo value; the cached
        // per-sort lists keep the skills to apply.
        m_aCombinationSkillList.Clear();
    }

    /// <summary>
    /// 実行処理（プレイヤーSPスキル噴射）
    /// </summary>
    public void UsePlayerSpecialSkill()
    {
        m_SpecialSkill_player.m_iState = 1;
    }

    /// <summary>
    /// 実行処理（エネミーSPスキル噴射）
    /// </summary>
    public void UseEnemySpecialSkill()
    {
        m_SpecialSkill_enemy.m_iState = 1;
    }

    /// <summary>
    /// コンビネーションスキル演出終了か
    /// </summary>
    public bool IsCombinationSkillCutinEnd()
    {
        return ((m_iCombinationSkillCutinState <= 0) ? true : false);
    }

    /// <summary>
    /// コンビネーションスキル終了か
    /// </summary>
    public bool IsCombinationSkillEnd()
    {
        return ((m_iCombinationSkillState <= 0) ? true : false);
    }

    /// <summary>
    /// プレイヤーSPスキル終了か
    /// </summary>
    public bool IsPlayerSpecialSkillEnd()
    {
        return ((m_SpecialSkill_player.m_iState <= 0) ? true : false);
    }

    /// <summary>
    /// エネミーSPスキル終了か
    /// </summary>
    public bool IsEnemySpecialSkillEnd()
    {
        return ((m_SpecialSkill_enemy.m_iState <= 0) ? true : false);
    }

    /// <summary>
    /// サポートスキルゲージの最大分が存在するか（１つ以上）
    /// </summary>
    public bool IsSkillGaugeMax()
    {
        for(int i = 0; i < 5; ++i)
        {
            BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter(i);
            if(supportCharacter == null)
            {
                continue;
            }
            if (supportCharacter.IsSkillGaugeMax() )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// ボタンのゲージ(コンビスキルに参加した分だけをリセット)
    /// </summary>
    public void ResetSkillGauge()
    {
        for(int i = 0; i < m_abCombinationSkillJoin.Length; ++i)
        {
            if(m_abCombinationSkillJoin[i])
            {
                BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter(i);
                if(supportCharacter == null || !supportCharacter.IsSkillGaugeMax())
                {
                    continue;
                }
                supportCharacter.ResetSkillGauge();
            }
        }
    }

    /// <summary>
    /// Acts only during the SUPPORT_SKILL turn and only when given exactly one argument. That
    /// argument is unboxed as int, so it must be a boxed int; a boxed enum would throw
    /// InvalidCastException. A press on a slot already registered, or on one whose supporter is
    /// missing or not full, is ignored. Otherwise the supporter is registered, the combinations are
    /// recomputed and the UI and sound respond.
    /// </summary>
    public override IEnumerator Callback_Execute(params object[] args)
    {
        if(BattleGlobalInterface.Parameter.GetTurnType() != BattleParameter.eTurnType.SUPPORT_SKILL)
        {
            yield break;
        }

        // ボタンを押したときだけ通過されるところ
        if (args.Length == 1)
        {
            Phrase.ButtonType buttonType = (Phrase.ButtonType)(int)args[0];
            int buttonIndex = (int)buttonType;
            if (m_aSupportSkillList[buttonIndex].IsRegist())
            {
                yield break;
            }
            if (BattleGlobalInterface.Player.GetSupportCharacter(buttonIndex) == null || !BattleGlobalInterface.Player.GetSupportCharacter(buttonIndex).IsSkillGaugeMax())
            {
                yield break;
            }

            BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter(buttonIndex);
            m_aSupportSkillList[buttonIndex].m_SupportCharacter = supportCharacter;

            BattleGlobalInterface.UIBottom.SetSupportSkillPushEffectIn(buttonType);
            SetupSkill(m_aSupportSkillList);
            BattleGlobalInterface.UIBottom.UpdateSkillCharge();

            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se056", false, 1.0f);
        }
    }
}
