/*
 * Tracks the characters won during a battle: a leader unlocked by reaching the stage's score
 * target, and characters drawn by per-stage probabilities. Each drawing puts its winners into a
 * reserve and starts a get effect in the UI. DrawingCharacterEnd later either marks the leader as
 * obtained (score drop) or moves the reserve into the obtained list. Starting a new drawing while
 * results are pending ends the pending one first.
 */
using UnityEngine;
using System.Collections.Generic;
using static ParameterStructures;

public class BattleDropManager : BaseMonoBehaviour
{
	/// <summary>
	/// The reserve holds drawn IDs until DrawingCharacterEnd; m_bScoreDrop tells that method
	/// whether the pending effect was the score-target leader.
	/// </summary>
	protected class CharacterInfo {
		public int						m_iLeaderCharacterID;
		public List<int>				m_aiCharacterIDList = new List<int>();
		public List<int>				m_aiCharacterIDListReserve = new List<int>();
		public bool						m_bScoreDrop;
	}

	protected CharacterInfo				m_Character = new CharacterInfo();
	/// <summary>
	/// Set by SetLeaderCharacterID for positive IDs, or by DrawingCharacterEnd after a score drop.
	/// </summary>
	private bool						m_bGetLeader = false;	// リーダーゲットフラグ


	// リーダーIDをセット
	public void SetLeaderCharacterID(int id) {
		m_Character.m_iLeaderCharacterID = id;
		m_bGetLeader = (id > 0) ? true : false;
	}
	
	// リーダーIDを取得
	public int GetLeaderCharacterID() {
		return m_Character.m_iLeaderCharacterID;
	}
	
	// 手に入れたキャラクターIDリスト取得
	public List<int> GetCharacterIDList() {
		return m_Character.m_aiCharacterIDList;
	}
	
	// 手に入れたキャラクターIDを追加
	public void AddCharacterID(int id) {
		m_Character.m_aiCharacterIDList.Add(id);
	}
	
	// 手に入れた数を取得
	public int GetCharacterCount() {
		return m_Character.m_aiCharacterIDList.Count;
	}

	// リーダーゲットフラグ取得
	public bool IsGetLeader() {
		return m_bGetLeader;
	}
	
	// リーダードロップ演出開始
	public void DrawingLeader() {
		// Does nothing if a leader is already set, if the stage has no score target, or if the
		// score is still below that target.
		if (m_Character.m_iLeaderCharacterID > 0) {
			return;
		}
		if (BattleGlobalInterface.Parameter.GetStageParameter().enemy_get_score <= 0) {
			return;
		}
		if (BattleGlobalInterface.Parameter.GetScore() < BattleGlobalInterface.Parameter.GetStageParameter().enemy_get_score) {
			return;
		}
		if (m_Character.m_aiCharacterIDListReserve.Count > 0) {
			DrawingCharacterEnd();
		}
		BattleGlobalInterface.UITop.DrawEffAchieve();
		m_Character.m_iLeaderCharacterID = BattleGlobalInterface.Parameter.GetStageParameter().enemy_characterID;
		m_Character.m_bScoreDrop = true;
		BattleGlobalInterface.UICenter.DrawGetEffect(true, 1);
	}
	
	// キャラクタードロップ演出開始
	public void DrawingCharacter() {
		// ドロップキャラクターリスト作成
		List<int> aDropList = new List<int>();
		
		// 目標スコアドロップキャラクター
		if (BattleGlobalInterface.Parameter.GetStageParameter().enemy_get_score <= 0) {
			// The leader can only be drawn by chance when the stage has no score target; the
			// absolute-drop flag forces the probability to 100.
			int iProbability = BattleGlobalInterface.Parameter.GetStageParameter().purchase_leader_probability;
			if(BalanceAdjustingManager.DropBalance.m_AbsoluteCharacterDrop == true) iProbability = 100;
			
			if (iProbability > 0) {
				// Index 0 counts as a win; for example, p = 30 gives the pair {30, 70}.
				float[] afProbability = { iProbability, 100-iProbability };
				int iChoose = Utility.RandomChoose(afProbability);
				if (iChoose == 0) {     // 当たり
					aDropList.Add(BattleGlobalInterface.Parameter.GetStageParameter().enemy_characterID);
				}
			}
		}
		// ドロップキャラクター
		for (int i = 0; i < BattleGlobalInterface.Parameter.GetStageParameter().purchase_character.Length; i++) {
			// キャラクターID
			int iId = BattleGlobalInterface.Parameter.GetStageParameter().purchase_character[i];
			
			// 無効
			if (iId <= 0) continue;
			
			int iProbability = BattleGlobalInterface.Parameter.GetStageParameter().purchase_character_probability[i];
			if(BalanceAdjustingManager.DropBalance.m_AbsoluteCharacterDrop == true) iProbability = 100;
			
			// 範囲外は抽選なし
			if (iProbability <= 0 || iProbability > 100) continue;
			
			// 確率計算
			float[] afProbability = { iProbability, 100 - iProbability };
			
			// ランダム
			int iChoose = Utility.RandomChoose(afProbability);
			
			// 外れ
			if (iChoose > 0) continue;
			
			// キャラクター追加
			aDropList.Add(iId);
		}

		if (aDropList.Count > 0) {
			// 既に演出中のものがあるなら、強制終了
			if (m_Character.m_bScoreDrop || m_Character.m_aiCharacterIDListReserve.Count > 0) {
				DrawingCharacterEnd();
			}

			// The effect shows the highest rarity among the drops, starting at 1, and shows leader
			// if any dropped character is a leader.
			int rare = 1;
			bool leader = false;
			for (int i = 0; i < aDropList.Count; i++) {
				m_Character.m_aiCharacterIDListReserve.Add(aDropList[i]);
				ParameterStructures.Character character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(aDropList[i]);
				if (rare < character.rare) rare = character.rare;
				if (character.leader) leader = true;
			}

			m_Character.m_bScoreDrop = false;
			BattleGlobalInterface.UICenter.DrawGetEffect(leader, rare);
		}
	}
	
	// キャラクタードロップ演出終了
	public void DrawingCharacterEnd() {
		// A score drop only sets the leader flag, because the leader ID was already stored by
		// DrawingLeader.
		if (m_Character.m_bScoreDrop) {
			m_bGetLeader = true;
		}
		else {
			// 配列のコピー
			for (int i = 0; i < m_Character.m_aiCharacterIDListReserve.Count; i++) {
				m_Character.m_aiCharacterIDList.Add(m_Character.m_aiCharacterIDListReserve[i]);
			}
			// すでに演出が完了しているので、一応空にしておく。
			m_Character.m_aiCharacterIDListReserve.Clear();
		}
	}
}
