/*
 * Holds the state of one battle: stage settings copied from user data by Initialize according to
 * the battle type, turn counters, score, combo, per-judge tallies and the result. Each counter
 * setter caps its value at a Constant maximum. The Add methods go through those setters, so
 * increments stop at the cap. The score keeps a second copy XORed with SCORE_KEY, and GetScore
 * checks that the two still match.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleParameter
{
    public enum eTurnType
    {
        INVALID = 0,
        PLAYER = 1,
        ENEMY,
        PLAYER_SPECIAL_SKILL,
        ENEMY_SPECIAL_SKILL,
        /// <summary>
        /// ATTACK_MIN and ATTACK_MAX bound ATTACK, SUPPORT_SKILL and ENEMY_ATTACK (values 5 to 7).
        /// GetEnemyAttackTurnRest treats this range as an ongoing attack, so a new attack kind must
        /// sit between the two bounds.
        /// </summary>
        ATTACK_MIN,
        ATTACK = ATTACK_MIN,
        SUPPORT_SKILL,
        ENEMY_ATTACK,
        ATTACK_MAX = ENEMY_ATTACK,
    }

    /// <summary>
    /// A flat record of one stage's battle settings. The five-entry purchase arrays are indexed by
    /// support slot, and BattleEnemy.Awake reads them that way. Initialize may replace the initial
    /// level_data and se_action arrays with arrays from user data.
    /// </summary>
    public class Stage
    {
        public ParameterStructures.Stage.eType type;
        public ParameterStructures.Stage.eDifficulty difficulty;
        public int StageID;
        public string map_ID;
        public string[] level_data = new string[3];
        public string motion;
        public string[] se_action = new string[5];
        public string se_long;
        public string se_long_succeed;
        public int enemy_characterID;
        public Constant.eElement enemy_element;
        public int enemy_HP;
        public int enemy_attack;
        public List<int> enemy_attack_timing;           // 敵の攻撃ターン
        public int special_gauge_num;
        public int purchase_leader_probability;
        public int[] purchase_character = new int[5];
        public int[] purchase_character_probability = new int[5];
        public int[] purchase_character_attack = new int[5];
        public int rate;
        public int win_exp;
        public int win_power;
        public int win_berry;
        public int win_ticket;
        public int win_point;
        public int lose_exp;
        public int lose_power;
        public int lose_berry;
        public int lose_ticket;
        public int lose_point;
        public int bonus_power;
        public int bonus_berry;
        /// <summary>
        /// This default is overwritten by both battle types that Initialize handles.
        /// </summary>
        public string vs_sound = "se_031";
        public long enemy_get_score;
        public int[] trophy = new int[3];
        public int speed_bonus_turn;
        public int speed_bonus;
    }

    ParameterStructures.Area m_AreaParameter;

    Stage m_StageParameter = new Stage();

    public ParameterStructures.Area AreaParameter { get { return m_AreaParameter; } }

    // バトルステージのパラメーターを取得する
    public Stage GetStageParameter() { return m_StageParameter; }

    // ダンスステージ演出:ターン種類
    eTurnType m_eTurnType;
    public void SetTurnType(eTurnType type) { m_eTurnType = type; }
    public eTurnType GetTurnType() { return m_eTurnType; }

    // ダンスステージ演出:ターン数  
    // MAX値：Constant.TURN_MAX
    int m_iTurn;
    /// <summary>
    /// Only the upper end is capped; negative values are stored as given.
    /// </summary>
    public void SetTurn(int turn) { m_iTurn = Mathf.Min(turn, (int)Constant.TURN_MAX); }
    public int GetTurn() { return m_iTurn; }
    /// <summary>
    /// Also advances the total, which ResetTurn does not reset.
    /// </summary>
    public void AddTurn() { SetTurn(m_iTurn + 1); AddTurnTotal(); }
    public void ResetTurn() { SetTurn(0); }

    // ダンスステージ演出:総合ターン数  
    // MAX値：Constant.TURN_MAX
    int m_iTurnTotal;
    public void SetTurnTotal(int turn) { m_iTurnTotal = Mathf.Min(turn, (int)Constant.TURN_MAX); }
    public int GetTurnTotal() { return m_iTurnTotal; }
    public void AddTurnTotal() { SetTurnTotal(m_iTurnTotal + 1); }

    // ダンスステージ演出:ターン数（オーバー、リミットではない、ターン制のみ有効な数）※攻撃行動のターン
    int m_iDanceTurn;
    public void SetDanceTurn(int turn) { m_iDanceTurn = Mathf.Min(turn, (int)Constant.TURN_MAX); }
    public int GetDanceTurn() { return m_iDanceTurn; }
    public void AddDanceTurn() { SetDanceTurn(m_iDanceTurn + 1); }

    // ダンスステージ演出:総合ターン数（オーバー、リミットではない、ターン制のみ有効な数）※攻撃行動のターン
    int m_iAttackTurnTotal;
    public void SetAttackTurnTotal(int turn) { m_iAttackTurnTotal = Mathf.Min(turn, (int)Constant.TURN_MAX); }
    public int GetAttackTurnTotal() { return m_iAttackTurnTotal; }
    public void AddAttackTurnTotal() { SetAttackTurnTotal(m_iAttackTurnTotal + 1); }

    // ダンスステージ演出:サポートスキルインプット時間
    float m_fSupportSkillInputTime;
    /// <summary>
    /// Negative input is stored as 0.
    /// </summary>
    public float SupportSkillInputTime { get { return m_fSupportSkillInputTime; } set { m_fSupportSkillInputTime = Mathf.Max(value, 0.0f); } }

    // ダンスステージ演出:スコア
    // MAX値：Constant.SCORE_MAX
    static long SCORE_KEY = 2139371606;
    long m_lScore;
    /// <summary>
    /// Starts as 0 XOR the key, so a fresh score of 0 passes IsValidScore.
    /// </summary>
    long m_lScoreOld = 0 ^ SCORE_KEY;

    /// <summary>
    /// Clamps the score to 0..SCORE_MAX, so -5 becomes 0. It then writes both the value and its
    /// XORed copy, so only changes made through this method keep IsValidScore true.
    /// </summary>
    public void SetScore(long score)
    {
        if (score < 0)
        {
            score = 0;
        }
        else if (score > Constant.SCORE_MAX)
        {
            score = Constant.SCORE_MAX;
        }

        m_lScore = score;
        m_lScoreOld = score ^ SCORE_KEY;
    }

    public long GetScore()
    {
        if (IsValidScore() == false)
        {
            // A mismatch clears the static EntangledInt.m_bValidate flag, but the stored score is
            // still returned.
            EntangledInt.m_bValidate = false;
        }
        return m_lScore;
    }

    /// <summary>
    /// MISS adds nothing, and BAD adds the base value with no combo ratio. Other judges multiply
    /// the base by the ratio for the combo as it stands at this call, so whether this hit counts
    /// depends on whether AddCombo ran first. For example, a base of 100 with ratio 1.5 adds 150;
    /// any fraction is dropped by the long cast.
    /// </summary>
    public void AddScore(LevelManager.eJudge judge)
    {
        if (judge == LevelManager.eJudge.MISS)
        {
            return;
        }

        if (judge == LevelManager.eJudge.BAD)
        {
            AddScore((long)BalanceAdjustingManager.Score.m_AddScore[(int)judge]);
        }
        else
        {
            AddScore((long)(BalanceAdjustingManager.Score.m_AddScore[(int)judge] * CalcScoreComboRatio(GetCombo())));
        }
    }

    /// <summary>
    /// Adds to m_lScore first, then passes the sum through SetScore, which clamps it and rewrites
    /// the copy.
    /// </summary>
    public void AddScore(long add) { SetScore(m_lScore += add); }

    public bool IsValidScore()
    {
        if (m_lScore != (m_lScoreOld ^ SCORE_KEY))
        {
            return false;
        }
        return true;
    }

    // ダンスステージ演出:コンボ
    // MAX値：Constant.COMBO_MAX
    int m_iCombo;
    public void SetCombo(int combo) { m_iCombo = Mathf.Min(combo, (int)Constant.COMBO_MAX); }
    public int GetCombo() { return m_iCombo; }
    public void AddCombo(LevelManager.eJudge judge)
    {
        // BAD and MISS drop the combo to 0 but leave the max combo unchanged.
        if (judge == LevelManager.eJudge.BAD || judge == LevelManager.eJudge.MISS)
        {
            m_iCombo = 0;
        }
        else
        {
            SetCombo(m_iCombo + 1);
            // The max follows the capped combo, so it never exceeds COMBO_MAX either.
            SetComboMax(Mathf.Max(GetCombo(), GetComboMax()));
        }
    }
    public void ResetCombo() { m_iCombo = 0; }

    // ダンスステージ演出:ＭＡＸコンボ
    // MAX値：Constant.COMBO_MAX
    int m_iComboMax;
    public void SetComboMax(int combo) { m_iComboMax = Mathf.Min(combo, (int)Constant.COMBO_MAX); }
    public int GetComboMax() { return m_iComboMax; }

    // ビート毎のジャッジ表示回数
    int[] m_aiJudgeCount = new int[(int)LevelManager.eJudge.NUM];
    /// <summary>
    /// One slot per LevelManager.eJudge value below NUM, in two sets: per-beat counts and
    /// battle-long totals.
    /// </summary>
    int[] m_aiJudgeCountTotal = new int[(int)LevelManager.eJudge.NUM];
    /// <summary>
    /// Sets only the per-beat count; the total is left as it is.
    /// </summary>
    public void SetJudgeCount(LevelManager.eJudge judge, int count) { m_aiJudgeCount[(int)judge] = count; }
    /// <summary>
    /// Returns the stored array itself, so writes by callers change the counts.
    /// </summary>
    public int[] GetJudgeCount() { return m_aiJudgeCount; }
    public int[] GetJudgeCountTotal() { return m_aiJudgeCountTotal; }
    public int GetJudgeCount(LevelManager.eJudge judge) { return m_aiJudgeCount[(int)judge]; }
    public void AddJudgeCount(LevelManager.eJudge judge) { m_aiJudgeCount[(int)judge]++; m_aiJudgeCountTotal[(int)judge]++; }
    /// <summary>
    /// Clears only the per-beat counts; the totals run for the whole battle.
    /// </summary>
    public void ResetJudgeCount()
    {
        for (int i = 0; i < (int)LevelManager.eJudge.NUM; i++)
        {
            m_aiJudgeCount[i] = 0;
        }
    }
    /// <summary>
    /// True when nothing but MISS was counted, including an all-zero beat.
    /// </summary>
    public bool IsJudgeAllMiss()
    {
        for (int i = 0; i < m_aiJudgeCount.Length; i++)
        {
            if (i == (int)LevelManager.eJudge.MISS)
            {
                continue;
            }
            if (0 < m_aiJudgeCount[i])
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// The PERFECT counterpart of IsJudgeAllMiss, and likewise true when every count is zero.
    /// </summary>
    public bool IsJudgeAllPerfect()
    {
        for (int i = 0; i < m_aiJudgeCount.Length; i++)
        {
            if (i == (int)LevelManager.eJudge.PERFECT)
            {
                continue;
            }
            if (0 < m_aiJudgeCount[i])
            {
                return false;
            }
        }
        return true;
    }

    // 結果
    Constant.eResult m_eResult = Constant.eResult.LOSE;
    /// <summary>
    /// Returns LOSE until SetResult is called.
    /// </summary>
    public Constant.eResult GetResult() { return m_eResult; }
    public void SetResult(Constant.eResult result) { m_eResult = result; }

    public bool Initialize()
    {
        UserDataStructures.User i_User = UserDataManager.GetUser();

        // Without an area record, AreaParameter stays null.
        if (i_User.m_Area != null)
        {
            m_AreaParameter = i_User.m_Area.m_Area;
        }

        // タイプにより処理分け
        Constant.eBattleType i_eBattleType = UserDataManager.GetTransition().m_eBattleType;
        // Battle types other than the three listed leave the stage settings at their initial
        // values, and Initialize still returns true.
        switch (i_eBattleType)
        {
            case Constant.eBattleType.NORMAL:
                ///////////////////////////////////////////////////////////////////////////////////
                // ステージ（ＮＯＲＭＡＬ）

                ParameterStructures.Stage stage = i_User.m_Stage.m_Stage;

                // Array fields in this branch are assigned by reference, so they share the stage's
                // arrays.
                m_StageParameter.type = stage.type;
                m_StageParameter.difficulty = stage.difficulty;
                m_StageParameter.vs_sound = stage.vs_sound;
                m_StageParameter.StageID = stage.StageID;
                m_StageParameter.map_ID = stage.map_ID;
                m_StageParameter.level_data = stage.level_data;
                m_StageParameter.motion = stage.motion;
                m_StageParameter.se_action = stage.se_action;
                m_StageParameter.se_long = stage.se_long;
                m_StageParameter.se_long_succeed = stage.se_long_succeed;

                m_StageParameter.enemy_characterID = stage.enemy_characterID;
                m_StageParameter.enemy_element = stage.enemy_element;
                m_StageParameter.enemy_HP = stage.enemy_HP;
                m_StageParameter.enemy_attack = stage.enemy_attack;
                m_StageParameter.enemy_attack_timing = stage.enemy_attack_timing;
                m_StageParameter.special_gauge_num = stage.special_gauge_num;

                m_StageParameter.purchase_leader_probability = stage.purchase_leader_probability;
                m_StageParameter.purchase_character = stage.purchase_character;
                m_StageParameter.purchase_character_probability = stage.purchase_character_probability;
                m_StageParameter.win_exp = stage.win_exp;
                m_StageParameter.win_power = stage.win_power;
                m_StageParameter.win_berry = stage.win_berry;
                m_StageParameter.win_ticket = stage.win_ticket;
                m_StageParameter.lose_exp = stage.lose_exp;
                m_StageParameter.lose_power = stage.lose_power;
                m_StageParameter.lose_berry = stage.lose_berry;
                m_StageParameter.lose_ticket = stage.lose_ticket;
                m_StageParameter.bonus_power = stage.bonus_power;
                m_StageParameter.bonus_berry = stage.bonus_berry;

                // When m_bEnemyGet is set, enemy_get_score is 0; otherwise it takes the stage's
                // value.
                m_StageParameter.enemy_get_score = i_User.m_Stage.m_bEnemyGet ? 0 : stage.enemy_get_score;

                m_StageParameter.trophy = stage.trophy;
                m_StageParameter.speed_bonus_turn = stage.speed_bonus_turn;
                m_StageParameter.speed_bonus = stage.speed_bonus;
                break;

            case Constant.eBattleType.DANCE_HALL:
            case Constant.eBattleType.EVENT_DANCE_HALL:
                UserDataStructures.DanceHall i_DanceHall = UserDataManager.GetDanceHall();

                // Dance halls use StageID 0; type, difficulty, enemy_element, trophy and the speed
                // bonus fields keep their initial values.
                m_StageParameter.StageID = 0;
                m_StageParameter.map_ID = i_DanceHall.m_SelectDanceHall.map_ID;
                m_StageParameter.level_data = i_DanceHall.m_SelectDanceHall.level_data;
                m_StageParameter.motion = i_DanceHall.m_SelectDanceHall.motion;
                m_StageParameter.se_action = i_DanceHall.m_SelectDanceHall.se_action;
                m_StageParameter.se_long = i_DanceHall.m_SelectDanceHall.se_long;
                m_StageParameter.se_long_succeed = i_DanceHall.m_SelectDanceHall.se_long_succeed;

                m_StageParameter.enemy_characterID = i_DanceHall.m_SelectDanceHallRival.m_iLeaderCharacterID;
                m_StageParameter.enemy_HP = i_DanceHall.m_SelectDanceHallRival.m_iHitPoint;
                m_StageParameter.enemy_attack = i_DanceHall.m_SelectDanceHallRival.m_iAttack;
                m_StageParameter.enemy_attack_timing = i_DanceHall.m_SelectDanceHall.enemy_attack_timing;
                m_StageParameter.special_gauge_num = i_DanceHall.m_SelectDanceHall.special_gauge_num;

                // Fills the existing arrays in place from the rival's support list, which must
                // have at least as many entries as the arrays.
                for (int i = 0; i < m_StageParameter.purchase_character.Length; i++)
                {
                    m_StageParameter.purchase_character[i] = i_DanceHall.m_SelectDanceHallRival.m_aSupportCharacterList[i].m_iCharacterID;
                }

                for (int i = 0; i < m_StageParameter.purchase_character_attack.Length; i++)
                {
                    m_StageParameter.purchase_character_attack[i] = i_DanceHall.m_SelectDanceHallRival.m_aSupportCharacterList[i].m_iAttack;
                }

                m_StageParameter.rate = i_DanceHall.m_SelectDanceHallRival.m_iRate;
                m_StageParameter.win_exp = i_DanceHall.m_SelectDanceHall.win_exp;
                m_StageParameter.win_power = i_DanceHall.m_SelectDanceHall.win_power;
                m_StageParameter.win_berry = i_DanceHall.m_SelectDanceHall.win_berry;
                m_StageParameter.win_point = i_DanceHall.m_SelectDanceHall.win_point;
                m_StageParameter.lose_exp = i_DanceHall.m_SelectDanceHall.lose_exp;
                m_StageParameter.lose_power = i_DanceHall.m_SelectDanceHall.lose_power;
                m_StageParameter.lose_berry = i_DanceHall.m_SelectDanceHall.lose_berry;
                m_StageParameter.lose_point = i_DanceHall.m_SelectDanceHall.lose_point;
                m_StageParameter.bonus_power = i_DanceHall.m_SelectDanceHall.bonus_power;
                m_StageParameter.bonus_berry = i_DanceHall.m_SelectDanceHall.bonus_berry;
                m_StageParameter.vs_sound = i_DanceHall.m_SelectDanceHall.vs_sound;
                break;
        }

        return true;
    }

    // 敵攻撃ターンまでのターンを返す、なし-1、バトル直後１
    public int GetEnemyAttackTurnRest()
    {
        // Returns -1 when the stage lists no attack turns.
        if ((m_StageParameter == null) || (m_StageParameter.enemy_attack_timing.Count <= 0))
        {
            return -1;
        }

        // During an attack turn type the result is 0.
        if((eTurnType.ATTACK_MIN <= GetTurnType()) && (GetTurnType() <= eTurnType.ATTACK_MAX))
        {
            return 0;
        }

        // Finds the first listed timing at or after the current turn and counts turns to it
        // inclusively. With timings 3 and 6: turn 2 gives 3 - 1 = 2, turn 3 gives 1, turn 4 gives
        // 6 - 3 = 3, and turn 7 matches nothing and gives -1.
        int rest = -1;
        for (int i = 0; i < m_StageParameter.enemy_attack_timing.Count; i++)
        {
            if (GetTurn() <= m_StageParameter.enemy_attack_timing[i])
            {
                rest = m_StageParameter.enemy_attack_timing[i] - (GetTurn() - 1);
                break;
            }
        }
        return rest;
    }

    public static float CalcScoreComboRatio(int combo)
    {
        // A combo of zero or less gives a ratio of 1.
        if (combo <= 0)
        {
            return 1.0f;
        }
        // Ranges are inclusive at both ends and the first match wins, so a boundary value uses the
        // lower bracket. A combo outside every range falls through to the ratio at the last range
        // index. With ranges {1, 10, 50}: combo 10 gives ratio[0], 30 gives ratio[1] and 80 gives
        // ratio[2].
        for (int i = 0; i < BalanceAdjustingManager.Score.m_ComboRange.Length - 1; ++i)
        {
            if (BalanceAdjustingManager.Score.m_ComboRange[i] <= combo 
                && combo <= BalanceAdjustingManager.Score.m_ComboRange[i + 1])
            {
                return BalanceAdjustingManager.Score.m_ComboRatio[i];
            }
        }
        return BalanceAdjustingManager.Score.m_ComboRatio[BalanceAdjustingManager.Score.m_ComboRange.Length - 1];
    }
}
