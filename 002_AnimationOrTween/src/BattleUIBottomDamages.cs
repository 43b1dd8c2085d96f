/*
 * Shows damage numbers in five fixed slots on the lower battle screen, counting each up to a new
 * value, then plays optional combo and full-perfect bonus sequences that scale every shown value.
 * Setup builds one DamageInfo per child of pos_support and fills it with the support character's
 * attack power. The outer state machine in Run steps through combo start, wait and end, then
 * full-perfect start, wait and end. In the same Run call, afterwards, it advances every slot that
 * is counting up. Callers store a combo with SetCombo and start it with DrawCombo; SkipCombo jumps
 * straight to the final values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// BattleUIBottomDamages.
/// 下画面ダメージ.
/// </summary>
public class BattleUIBottomDamages : UIBase {
	/// <summary>
	/// Count-up length in seconds; Setup divides the gap by COUNTUP_TIME*60, so every count-up is
	/// split into 36 equal steps.
	/// </summary>
	private const float COUNTUP_TIME = 0.6f;

	///
	/// 状態ID.
	///
	protected enum eState
	{
		/// <summary>
		/// Declaration order matters: SkipCombo compares states with &lt;=, so STATE_NONE counts as
		/// before both bonuses and STATE_COMBO and later count as combo already applied.
		/// </summary>
		STATE_NONE,
		STATE_COMBO_START,
		STATE_COMBO,
		STATE_COMBO_END,
		STATE_FULL_PERFECT_START,
		STATE_FULL_PERFECT,
		STATE_FULL_PERFECT_END,
	};

	///
	/// ダメージ情報.
	///
	protected class DamageInfo {
		///
		/// State.
		///
		public enum eState
		{
			/// <summary>
			/// NONE means the slot is idle; POP_UP means Run is still moving m_fValue toward
			/// m_fDestinationValue.
			/// </summary>
			NONE = 0,
			POP_UP,
		};

		// UIデータ.
		public GameObject		m_pos_damage = null;
		public GameObject		m_Trans_Damage_00 = null;
		public GameObject		m_Damages = null;
		public UISprite[]		m_num = null;
		public GameObject		m_weakpoint = null;
		public GameObject		m_block = null;

		// ロジックデータ.
		public float					m_fValue = 0.0f;
		/// <summary>
		/// Step size per unit of Utility.GetSyncCount(); it can be negative when the destination is
		/// below the current value.
		/// </summary>
		public float					m_fAddValue = 0.0f;
		public float					m_fDestinationValue = 0.0f;
		public float					m_fTime = 0.0f;
		public BattleUIBottomDamages.DrawInfo	m_DrawInfo;
		public Constant.eElement		m_eElement;
		public eState					m_eState = eState.NONE;
	
		/// <summary>
		/// セットアップ.
		/// </summary>
		/// <param name="draw">描画情報.</param>
		public void Setup( DrawInfo draw )
		{
			// Draws the current value first, so the count-up starts from what was already on
			// screen.
			Utility.SetNumberSprites((int)m_fValue, m_num, false);
			UIManager.SetBattleTransDamageColor(m_Trans_Damage_00, draw.m_eElement);
			m_fDestinationValue = draw.m_fValue;
			Utility.ReplayAnimation(m_Damages, "motion_damage_popup");
			// Example: going from 100 to 460 gives (460-100)/36 = 10 per step.
			m_fAddValue = (m_fDestinationValue-m_fValue)/(COUNTUP_TIME*60.0f);
			m_fTime = COUNTUP_TIME;
			m_DrawInfo = draw;
			m_eElement = draw.m_eElement;
			m_eState = eState.POP_UP;
			// Runs once at once, so the first step and the first deltaTime decrement happen in the
			// same frame as the popup.
			Run();
		}

		/// <summary>
		/// 更新.
		/// </summary>
		/// <returns>終了したらtrue.</returns>
		public bool Run()
		{
			// The final call only snaps to the exact destination. This removes float drift from
			// the stepped sum, and returning true lets the owner set the slot to NONE.
			if (0.0f >= m_fTime)
			{
				SetValue(m_fDestinationValue);
				return true;
			}

			m_fTime -= Time.deltaTime;
			// Min stops an upward count from passing the destination when a large sync count
			// arrives after a slow frame.
			SetValue(Mathf.Min(m_fValue + m_fAddValue * Utility.GetSyncCount(), m_fDestinationValue));

			return false;
		}

		/// <summary>
		/// 値のセット.
		/// </summary>
		/// <param name="fValue">値.</param>
		public void SetValue(float fValue)
		{
			m_fValue = fValue;

			// This only hides the number. Nothing here shows it for a positive value;
			// Callback_SetIn does that.
			if (0.0f >= fValue)
			{
				// 非表示.
				NGUITools.SetActive(m_Damages, false);
			}

			// 数値を描画.
			int iValue = (int)fValue;
			int digit = Utility.GetNumberDigit(iValue);
			// Moves the number right by DAMAGE_OFFSET_X for each digit after the first, so a
			// 3-digit value sits 2 offsets over.
			m_Damages.transform.localPosition = new Vector3(
					BattleDamageManager.DAMAGE_OFFSET_X*(digit-1),
					m_Damages.transform.localPosition.y,
					m_Damages.transform.localPosition.z);
			Utility.SetNumberSprites(iValue, m_num, false);
		}

		/// <summary>
		/// 値のセット.
		/// </summary>
		/// <param name="fValue">値.</param>
		/// <param name="element">属性.</param>
		public void SetValue(float fValue, Constant.eElement element)
		{
			UIManager.SetBattleTransDamageColor(m_Trans_Damage_00, element);
			SetValue(fValue);
		}

		/// <summary>
		/// 非表示へ.
		/// </summary>
		public void Reset()
		{
			m_fValue = 0.0f;
			NGUITools.SetActive(m_Damages, false);
		}

		/// <summary>
		/// 終了.
		/// </summary>
		/// <returns>終了したらtrue.</returns>
		public bool IsEnd()
		{
			// Only Run in the owner changes the state back to NONE, so a slot that never popped up
			// counts as ended.
			return (m_eState==eState.NONE) ? true : false;
		}
	};

	/// <summary>
	/// コンボ情報.
	/// </summary>
	public class ComboInfo {
		public int		m_iCombo = 0;				// コンボ数（0 = コンボ無し）.
		public float	m_fComboRatio = 0.0f;		// 総ダメージに対してのコンボ倍率.
		public bool		m_bFullPerfect = false;		// フルパーフェクトフラグ.
		public float	m_fFullPerfectRatio = 0.0f;	// 総ダメージに対してのフルパーフェクト倍率.
	};

	/// <summary>
	/// 描画情報.
	/// </summary>
	public class DrawInfo {
		/// <summary>
		/// Target value for the count-up; DrawDamage drops it when it is zero or negative.
		/// </summary>
		public float m_fValue = 0.0f;
		public Constant.eElement m_eElement;
	};

	private GameObject     m_Trans_Damage_Combo = null;
	private GameObject     m_Trans_Damage_Perfect = null;
	private GameObject     m_weakpoint = null;
	private GameObject     m_block = null;


	// 表示中ダメージ情報.
	private DamageInfo[]	m_aDamageInfo = new DamageInfo[ 5 ];
	/// <summary>
	/// Set by SetCombo and cleared at STATE_FULL_PERFECT_END or by SkipCombo. The combo states read
	/// it, so DrawCombo refuses to start without it.
	/// </summary>
	private ComboInfo		m_Combo			= null;
	private float			m_fTime = 0.0f;

	// 状態管理.
	private eState	m_eState			= eState.STATE_NONE;

	/// <summary>
	/// Setup this instance.
	/// </summary>
	override protected IEnumerator Setup( object[] args = null )
	{
		// プレハブの設定.
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_main_Bottom_damages", GlobalInterface.UIRootBottom.transform, false));
		SetTweener(prefab.GetComponents<UITweener>());

		// エフェクト位置.
		GameObject pos_support = prefab.transform.FindChild("pos_support").gameObject;
		int iPosNum = pos_support.transform.childCount;
		// Slots are indexed by Phrase.ButtonType cast to int, so the prefab must have exactly five
		// positions.
		if (iPosNum != 5 ) {
			Debug.LogError("iPosNum = " + iPosNum );
			SetupResult(false);
			yield break;
		}

		// ポジションごとの情報を取得.
		for ( int i=0 ; i<iPosNum ; i++ ) {
			DamageInfo info = new DamageInfo();
			GameObject pos = pos_support.transform.GetChild(i).gameObject;
			GameObject pos_damage = pos.transform.FindChild("pos_damage").gameObject;
			info.m_pos_damage = pos_damage;

			// エフェクト.
			info.m_Trans_Damage_00			= Utility.CreateGameObject("Prefabs/GUI/Trans_Damage_00", pos_damage.transform, false);
			info.m_Damages					= info.m_Trans_Damage_00.transform.FindChild("Damages").gameObject;
			// Stops the popup from playing on creation; it plays only through ReplayAnimation in
			// DamageInfo.Setup.
			info.m_Damages.GetComponent<Animation>().playAutomatically = false;
			info.m_num						= info.m_Damages.GetComponentsInChildren<UISprite>();
			info.m_weakpoint				= info.m_Damages.transform.FindChild("weakpoint").gameObject;
			info.m_block					= info.m_Damages.transform.FindChild("block").gameObject;
			
			NGUITools.SetActive(info.m_weakpoint, false);
			NGUITools.SetActive(info.m_block, false);
			NGUITools.SetActive(info.m_Damages, false);
			
			// サポート情報設定.
			BattleSupportCharacter	supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter(i);
			if (null != supportCharacter) {
				// Sets the initial value without a popup; it stays hidden until Callback_SetIn.
				info.SetValue(supportCharacter.GetAttackPowerTotal(), supportCharacter.GetCharacterParameter().element);
				info.m_eElement = supportCharacter.GetCharacterParameter().element;
			}

			m_aDamageInfo[i] = info;
		}
		
		// Both effects are attached under slot 2's damage position, the middle of the five.
		m_Trans_Damage_Combo		= Utility.CreateGameObject("Prefabs/GUI/Trans_Damage_Combo", m_aDamageInfo[2].m_pos_damage.transform, false);
		NGUITools.SetActive(m_Trans_Damage_Combo, false);
		m_Trans_Damage_Perfect		= Utility.CreateGameObject("Prefabs/GUI/Trans_Damage_Perfect", m_aDamageInfo[2].m_pos_damage.transform, false);
		NGUITools.SetActive(m_Trans_Damage_Perfect, false);

		yield break;
	}

	/// <summary>
	/// 毎フレーム実行する処理.
	/// </summary>
	protected override void Run() {
		switch (m_eState) {
		case eState.STATE_COMBO_START:
			// A combo of 0 or 1 skips the combo ratio entirely but can still reach full perfect.
			if (m_Combo.m_iCombo <= 1)
			{
				m_eState = eState.STATE_FULL_PERFECT_START;
				break;
			}

			// コンボ表示.
			GameObject pnl = m_Trans_Damage_Combo.transform.FindChild("combo_item").gameObject;
			Utility.ReplayAnimation(m_Trans_Damage_Combo.transform.FindChild("combo_item").gameObject);
			pnl.transform.FindChild("combo/combo_value").gameObject.GetComponent<UILabel>().text
					= Utility.ConvertNumberToDoubleByteString(m_Combo.m_iCombo);
			NGUITools.SetActive(m_Trans_Damage_Combo, true);

			// ダメージもコンボ倍率で再計算描画.
			for ( int i=0 ; i<m_aDamageInfo.Length ; i++)
			{
				// Slots with no damage are skipped, so they stay hidden and at zero.
				if (0.0f >= m_aDamageInfo[i].m_fValue)
				{
					continue;
				}
				DrawInfo draw = new DrawInfo();
				// Example: 200 with a combo ratio of 1.5 counts up to 300.
				draw.m_fValue = m_aDamageInfo[i].m_fValue * m_Combo.m_fComboRatio;
				draw.m_eElement = m_aDamageInfo[i].m_eElement;
				DrawDamage(draw, (Phrase.ButtonType)i);
			}

			m_eState = eState.STATE_COMBO;
			break;

		case eState.STATE_COMBO:
			// コンボエフェクトが終了していない.
			if(Utility.IsPlayAnimation(m_Trans_Damage_Combo.transform.FindChild("combo_item").gameObject)){
				break;
			}

			// ダメージ表示が終了していない.
			bool bEnd = true;
			for ( int i=0 ; i<m_aDamageInfo.Length ; i++)
			{
				if (false == m_aDamageInfo[i].IsEnd())
				{
					bEnd = false;
					break;
				}
			}

			if (false == bEnd)
			{
				break;
			}

			m_eState = eState.STATE_COMBO_END;
			break;

		case eState.STATE_COMBO_END:
			m_eState = eState.STATE_FULL_PERFECT_START;
			break;

		case eState.STATE_FULL_PERFECT_START:
			if (false == m_Combo.m_bFullPerfect)
			{
				m_eState = eState.STATE_FULL_PERFECT_END;
				break;
			}

			// フルパーフェクト表示.
			// ダメージもフルパーフェクト倍率で再計算描画.
			for ( int i=0 ; i<m_aDamageInfo.Length ; i++)
			{
				if (0.0f >= m_aDamageInfo[i].m_fValue)
				{
					continue;
				}
				DrawInfo draw = new DrawInfo();
				// Ratios compound: the 300 from the combo step, times a full-perfect ratio of 2,
				// counts up to 600.
				draw.m_fValue = m_aDamageInfo[i].m_fValue * m_Combo.m_fFullPerfectRatio;
				draw.m_eElement = m_aDamageInfo[i].m_eElement;
				DrawDamage(draw, (Phrase.ButtonType)i);
			}

			Utility.ReplayAnimation(m_Trans_Damage_Perfect.transform.FindChild("combo_item").gameObject);
			NGUITools.SetActive(m_Trans_Damage_Perfect, true);

			m_eState = eState.STATE_FULL_PERFECT;
			break;

		case eState.STATE_FULL_PERFECT:
			// フルパーフェクトエフェクトが終了していない.
			if(Utility.IsPlayAnimation(m_Trans_Damage_Perfect.transform.FindChild("combo_item").gameObject)){
				break;
			}

			// ダメージ表示が終了していない.
			bool bEndFullPerfect = true;
			for ( int i=0 ; i<m_aDamageInfo.Length ; i++)
			{
				if (false == m_aDamageInfo[i].IsEnd())
				{
					bEndFullPerfect = false;
					break;
				}
			}

			if (false == bEndFullPerfect)
			{
				break;
			}

			m_eState = eState.STATE_FULL_PERFECT_END;
			break;

		case eState.STATE_FULL_PERFECT_END:
			m_Combo = null;
			m_eState = eState.STATE_NONE;
			break;
		}

		// Slots advance after the state switch, so a count-up started above takes its second step
		// in this same call.
		for ( int i=0 ; i<m_aDamageInfo.Length ; i++ )
		{
			switch (m_aDamageInfo[i].m_eState) {
			case DamageInfo.eState.POP_UP:
				if (true == m_aDamageInfo[i].Run())
				{
					m_aDamageInfo[i].m_eState = DamageInfo.eState.NONE;
				}
				break;
			}
		}
	}

	/// <summary>
	/// 非表示へ.
	/// </summary>
	public void Reset() {
		// ダメージ情報を破棄して、全体非表示.
		for ( int i=0 ; i<m_aDamageInfo.Length ; i++ )
		{
			// Clears only the slots; the combo state and m_Combo are left as they are.
			m_aDamageInfo[i].Reset();
		}
	}

	/// <summary>
	/// コンボをセットします.
	/// </summary>
	/// <param name="combo">コンボ情報.</param>
	public void SetCombo(ComboInfo combo) {
		// 無効は無視.
		if (0 >= combo.m_iCombo)
		{
			return;
		}

		m_Combo = combo;
	}

	/// <summary>
	/// コンボ描画を開始します.
	/// </summary>
	public void DrawCombo() {
		// A new combo can start only when the previous sequence has returned to STATE_NONE.
		if (false == IsEnd())
		{
			return;
		}

		// セットされていないので処理しない.
		if (null == m_Combo)
		{
			return;
		}

		m_eState = eState.STATE_COMBO_START;
	}

	/// <summary>
	/// コンボ演出をスキップします.
	/// </summary>
	public void SkipCombo() {

		if (null == m_Combo)
		{
			return;
		}

		// Example: if skipped at STATE_NONE with value 200, combo ratio 1.5 and full perfect at 2,
		// both ratios apply and the result is 600.
		bool bComboDone = (eState.STATE_COMBO <= m_eState);
		bool bFullPerfectDone = (eState.STATE_FULL_PERFECT <= m_eState);

		// すでにあるダメージ表示をコンボ考慮で再設定して描画.
		for (int i=0 ; i<m_aDamageInfo.Length ; i++)
		{
			if (0.0f >= m_aDamageInfo[i].m_fValue)
			{
				continue;
			}

			// A slot still counting up already has its target scaled by the ratio in progress, so
			// the target is used instead of the partial value.
			float value = (DamageInfo.eState.POP_UP == m_aDamageInfo[i].m_eState) ? m_aDamageInfo[i].m_fDestinationValue : m_aDamageInfo[i].m_fValue;
			value *= bComboDone ? 1.0f : m_Combo.m_fComboRatio;
			// Matches the two animated steps not yet applied: the combo ratio, then the
			// full-perfect ratio only when that flag is set.
			value *= (m_Combo.m_bFullPerfect && !bFullPerfectDone) ? m_Combo.m_fFullPerfectRatio : 1.0f;
			// Setting the slot to NONE first keeps Run from stepping the value again after it is
			// set directly.
			m_aDamageInfo[i].m_eState = DamageInfo.eState.NONE;
			m_aDamageInfo[i].SetValue(value);
		}

		// Jumps straight to idle, clearing m_Combo and stopping any running count-up.
		m_Combo = null;
		m_eState = eState.STATE_NONE;
	}

	/// <summary>
	/// ダメージをセットします(UI描画はされない).
	/// </summary>
	/// <param name="iValue">ダメージ量.</param>
	/// <param name="buttonType">対象ポジション.</param>
	public void SetDamage(int iValue, Phrase.ButtonType buttonType) {
		// Changes the value without animation or visibility changes; the number shown updates but
		// stays hidden or shown as before.
		DamageInfo info = m_aDamageInfo[ (int)buttonType ];
		info.SetValue(iValue);
	}

	/// <summary>
	/// ダメージを表示します.
	/// </summary>
	/// <param name="draw">描画情報.</param>
	public void DrawDamage( DrawInfo draw, Phrase.ButtonType buttonType) {
		if (0.0f >= draw.m_fValue) {
			return;
		}

		DamageInfo info = m_aDamageInfo[ (int)buttonType ];
		// Counts up from the slot's current m_fValue to the new value, restarting any count-up
		// still running.
		info.Setup(draw);
	}

	/// <summary>
	/// 終了.
	/// </summary>
	/// <returns>終了したらtrue.</returns>
	public bool IsEnd() {
		return (m_eState==eState.STATE_NONE) ? true : false;
	}

	override protected void Callback_SetIn(bool bSkip) {
		base.Callback_SetIn(bSkip);
		
		// SetValue never activates a slot, so this is where slots with positive stored values
		// become visible.
		foreach( DamageInfo info in m_aDamageInfo ) {
			if (0.0f < info.m_fValue) {
				NGUITools.SetActive(info.m_Damages, true);
			}
		}
	}
};
