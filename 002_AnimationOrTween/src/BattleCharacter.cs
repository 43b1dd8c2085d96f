using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static ParameterStructures;

/// <summary>
/// バトル用キャラクタ.
/// </summary>
public class BattleCharacter : Character
{
	#region クラス

	/// <summary>
	/// ベースデータ
	/// </summary>
	public class BaseData
	{
		public Constant.eElement m_eElement;									// 属性
		public bool				m_bIsDead	= false;							// 死亡フラグ

		/// <summary>
		/// Always kept inside [m_iHitPointMin, m_iHitPointMax] when written through SetHitPoint;
		/// the bounds themselves are set without checks.
		/// </summary>
		public EntangledInt		m_iHitPoint			= new EntangledInt();		// 現在のヒットポイント
		public EntangledInt		m_iHitPointMin		= new EntangledInt();		// 最小値
		public EntangledInt		m_iHitPointMax		= new EntangledInt();		// 最大値
		public EntangledInt		m_iAttackPower		= new EntangledInt();		// 攻撃力
		/// <summary>
		/// Holds 1 or 0 rather than a bool; IsDisableDead treats only exactly 1 as true.
		/// </summary>
		public EntangledInt		m_bIsDisableDead	= new EntangledInt();		// 戦闘不能を無効にするか
	}

	/// <summary>
	/// スペシャルスキル専用データ
	/// </summary>
	public class SpecialSkillData
	{
		/// <summary>
		/// Written only through SetGauge/AddGauge, which clamp it to [SPECIAL_GAUGE_MIN,
		/// m_fGaugeMax], or zeroed by ResetGauge.
		/// </summary>
		protected float m_fGauge		= 0;								// スペシャルスキルのゲージ
		protected float m_fGaugeMax		= SPECIAL_GAUGE_MAX;				// スペシャルスキルのゲージの上限
		/// <summary>
		/// Multiplies every AddGauge amount, so 0.5 makes gains count half.
		/// </summary>
		protected float m_fAddRatio		= 1.0f;								// 加算比率

		public GameObject m_Eff_SpmBG;										// SPM背景エフェクト
		public GameObject m_eff_Spmattack_00;								// 00攻撃エフェクト

		/// <summary>
		/// <see cref="BattleCharacter.SpecialSkillData"/> はデストラクトされないので手動で解放する
		/// </summary>
		public void UnInitialize()
		{
			// These effects are created by SetupSpecialSkill under the UI root rather than under
			// this character, so they have to be destroyed explicitly here.
			GameObject.Destroy( m_Eff_SpmBG );
			GameObject.Destroy( m_eff_Spmattack_00 );
		}

		/// <summary>
		/// ゲージに値セット
		/// </summary>
		/// <param name="f">値</param>
		public void SetGauge( float f )
		{
			// Clamps against the per-instance maximum, so lowering it with SetGaugeMax affects
			// only later writes, not the value already stored.
			m_fGauge = Mathf.Clamp( f, SPECIAL_GAUGE_MIN, m_fGaugeMax );
		}

		/// <summary>
		/// ゲージ最大値に値セット
		/// </summary>
		/// <param name="f">値</param>
		public void SetGaugeMax( float f )
		{
			// Not re-clamping m_fGauge here means the stored gauge can stay above a newly lowered
			// maximum until the next SetGauge.
			m_fGaugeMax = f;
		}

		/// <summary>
		/// 加算比率に値セット
		/// </summary>
		/// <param name="f">値</param>
		public void SetAddRatio( float f )
		{
			m_fAddRatio = f;
		}

		/// <summary>
		/// ゲージを取得
		/// </summary>
		/// <returns>ゲージ</returns>
		public float GetGauge()
		{
			return m_fGauge;
		}

		/// <summary>
		/// ゲージリセット
		/// </summary>
		public void ResetGauge()
		{
			m_fGauge = 0;
		}

		/// <summary>
		/// ゲージを加算
		/// </summary>
		/// <param name="f">値</param>
		public void AddGauge( float f )
		{
			// The scaled amount is added first and the sum is then clamped; for example gauge 90,
			// f = 20, ratio 1 gives 110, stored as 100 when the maximum is 100.
			SetGauge( m_fGauge += f * m_fAddRatio );
		}
	}

	/// <summary>
	/// 状態異常データ
	/// </summary>
	public class ConditionData
	{
		/// <summary>
		/// Bit set of Constant.eCondition values, tested with IsCondition and cleared bit by bit in
		/// ClearCondition.
		/// </summary>
		public uint m_uiCondition				= 0;	// 状態異常フラグ
		/// <summary>
		/// One remaining-turn count per Constant.eConditionIndex; 0 means no countdown, and
		/// SubConditionTerm clears the condition when a positive count reaches 0.
		/// </summary>
		public int[] m_aiTerm					= new int[7];	// 有効ターン数

		/// <summary>
		/// The five multipliers start at 1, which is also the value ClearCondition restores, and
		/// are overwritten by RequestConditionAction only with positive values.
		/// </summary>
		public float m_fAttackUp				= 1;	// 攻撃上昇
		public float m_fAttackDown				= 1;	// 攻撃減少
		public float m_fDamageUp				= 1;	// 被攻撃上昇
		public float m_fDamageDown				= 1;	// 被攻撃減少
		public float m_fElementUp				= 1;	// 本属性上昇
	}

	/// <summary>
	/// 立ち位置.
	/// </summary>
	public enum ePosition
	{
		/// <summary>
		/// Each position maps to a scene anchor in SetPosition, and only NORMAL shows the element
		/// effect.
		/// </summary>
		PRELUDE,		//	プレリュード
		NORMAL,			//	通常カメラ参照位置
		SPECIAL,		//	スペシャルスキル
		ENDING,			//	エンディング
	}

	#endregion

	#region 定数
	/// <summary>
	/// Lower clamp bound for every gauge write.
	/// </summary>
	public static float SPECIAL_GAUGE_MIN	= 0;						// スペシャルスキルゲージ加算最小値
	/// <summary>
	/// Default gauge ceiling, and also the threshold IsEnableSpecialSkillUse compares against
	/// regardless of a per-instance maximum.
	/// </summary>
	public static float SPECIAL_GAUGE_MAX	= 100;						// スペシャルスキルゲージ加算上限値

	/// <summary>
	/// Sizes m_aCameraParameter; SetupCamera treats index CAMERA_NUM - 1 as the slot that also
	/// receives the motion-type specific cameras.
	/// </summary>
	public static int CAMERA_NUM				= 4;						// カメラ数

	#endregion

	#region メンバ変数

	protected BaseData m_BaseData						= new BaseData();	// ベースデータ
	protected SpecialSkillData m_SpecialSkillData		= new SpecialSkillData();// スペシャルスキル専用データ

	protected ConditionData m_ConditionData				= new ConditionData();// 状態異常データ

	/// <summary>
	/// Created by SetupModel and destroyed in UnInitialize.
	/// </summary>
	protected GameObject m_Eff_ele;											// 属性エフェクト
	/// <summary>
	/// Remembers whether the current position allows the element effect, so SetVisible can hide it
	/// and later restore it correctly.
	/// </summary>
	protected bool m_bEff_ele_Visible;										// 属性エフェクトの自身の表示フラグ

	/// <summary>
	/// Fixed five slots; GetSupportCharacter indexes it directly, so an index outside 0..4 throws.
	/// </summary>
	protected BattleSupportCharacter[] m_aSupportCharacter	= new BattleSupportCharacter[5];	// サポートキャラクタ

	/// <summary>
	/// Slots stay null until SetupCamera creates a list for each.
	/// </summary>
	protected List<BattleCamera>[] m_aCameraParameter	= new List<BattleCamera>[CAMERA_NUM];	// カメラ系バトルパラメータ

	protected ParameterStructures.SpecialSkill m_SpecialSkillParameter;	// スペシャルスキルのパラメータ

	/// <summary>
	/// One toggle per Phrase.ButtonType value; RequestButtonAction flips the entry, so two calls
	/// make a press and a release.
	/// </summary>
	protected bool[] m_abIsPressButton			= new bool[5];		// ボタンを押しているか
	/// <summary>
	/// Set by a RepeatPress callback; while set, presses drive PressDance instead of single dances,
	/// and the next release clears it.
	/// </summary>
	protected bool m_bIsRepeatDance				= false;									// 連打モーションを再生切れない時のリピートダンス動作中フラグ

	#endregion

	#region メンバ関数
	/// <summary>
	/// スペシャルスキルパラメータの取得
	/// </summary>
	/// <returns>スペシャルスキルパラメータ</returns>
	public ParameterStructures.SpecialSkill GetSpecialSkillParameter()
	{
		return m_SpecialSkillParameter;
	}

	/// <summary>
	/// サポートキャラクタの取得
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <returns>サポートキャラクタ</returns>
	public BattleSupportCharacter GetSupportCharacter( int index )
	{
		// No range check: an index outside the array throws IndexOutOfRangeException, and an
		// unassigned slot returns null.
		return m_aSupportCharacter[index];
	}

	/// <summary>
	/// ヒットポイントに値セット
	/// </summary>
	/// <param name="value">値</param>
	public void SetHitPoint( int value )
	{
		/* 下限値/上限値でクランプ */
		m_BaseData.m_iHitPoint.Value = Mathf.Clamp( value, GetHitPointMin(), GetHitPointMax() );
	}
	/// <summary>
	/// ヒットポイントを取得
	/// </summary>
	/// <returns>ヒットポイント</returns>
	public int GetHitPoint()
	{
		// The value is kept clamped by SetHitPoint, so it can be read without extra bounds checks.
		return m_BaseData.m_iHitPoint.Value;
	}

	/// <summary>
	/// 最小値に値セット
	/// </summary>
	/// <param name="value">値</param>
	public void SetHitPointMin( int value )
	{
		m_BaseData.m_iHitPointMin.Value = value;
	}
	/// <summary>
	/// 最小値を取得
	/// </summary>
	/// <returns>最小値</returns>
	public int GetHitPointMin()
	{
		// Acts as the lower clamp in SetHitPoint; if it is above 0, damage can never bring hit
		// points to 0, so RequestDamageAction never reaches game over.
		return m_BaseData.m_iHitPointMin.Value;
	}

	/// <summary>
	/// 最大値に値セット
	/// </summary>
	/// <param name="value">値</param>
	public void SetHitPointMax( int value )
	{
		m_BaseData.m_iHitPointMax.Value = value;
	}
	/// <summary>
	/// 最大値を取得
	/// </summary>
	/// <returns>最大値</returns>
	public int GetHitPointMax()
	{
		return m_BaseData.m_iHitPointMax.Value;
	}

	/// <summary>
	/// 攻撃力に値セット
	/// </summary>
	/// <param name="value">値</param>
	public void SetAttackPower( int value )
	{
		m_BaseData.m_iAttackPower.Value = value;
	}
	/// <summary>
	/// 攻撃力を取得
	/// </summary>
	/// <returns>攻撃力</returns>
	public int GetAttackPower()
	{
		return m_BaseData.m_iAttackPower.Value;
	}

	public void SetDisableDead( bool b )
	{
		// Stored as 1/0 in the EntangledInt rather than as a bool.
		m_BaseData.m_bIsDisableDead.Value = b ? 1 : 0;
	}

	public bool IsDisableDead()
	{
		return m_BaseData.m_bIsDisableDead.Value == 1 ? true : false;
	}

	/// <summary>
	/// 死亡フラグを取得
	/// </summary>
	/// <returns>死亡フラグ</returns>
	public bool IsDead()
	{
		// Set by RequestGameOverAction and cleared by RequestRevivalAction; SetHitPoint alone
		// never changes it.
		return m_BaseData.m_bIsDead;
	}

	/// <summary>
	/// 属性に値セット
	/// </summary>
	/// <param name="value">値</param>
	public void SetElement( Constant.eElement value )
	{
		m_BaseData.m_eElement = value;
	}
	/// <summary>
	/// 属性を取得
	/// </summary>
	/// <returns>属性</returns>
	public Constant.eElement GetElement()
	{
		return m_BaseData.m_eElement;
	}

	/// <summary>
	/// スペシャルスキルのゲージにセット
	/// </summary>
	/// <param name="value">値</param>
	public void SetSpecialSkillGauge( float value )
	{
		// Goes through the clamping SetGauge, so values outside [SPECIAL_GAUGE_MIN, maximum] are
		// cut to the range.
		m_SpecialSkillData.SetGauge( value );
	}

	/// <summary>
	/// スペシャルスキルのゲージの上限にセット
	/// </summary>
	/// <param name="value">値</param>
	public void SetSpecialSkillGaugeMax( float value )
	{
		m_SpecialSkillData.SetGaugeMax( value );
	}

	/// <summary>
	/// スペシャルスキルのゲージに値を取得
	/// </summary>
	/// <returns>スペシャルスキルのゲージ</returns>
	public float GetSpecialSkillGauge()
	{
		return m_SpecialSkillData.GetGauge();
	}

	/// <summary>
	/// ゲージを0にする
	/// </summary>
	public void ResetSpecialSkillGauge()
	{
		m_SpecialSkillData.ResetGauge();
	}

	/// <summary>
	/// プレイヤーか
	/// </summary>
	/// <returns>プレイヤーならtrue</returns>
	public virtual bool IsPlayer()
	{
		// Overridden by subclasses; the base returns false, which also selects enemy anchors in
		// SetupModel and SetPosition.
		return false;
	}

	/// <summary>
	/// 敵か
	/// </summary>
	/// <returns>敵ならtrue</returns>
	public virtual bool IsEnemy()
	{
		return false;
	}

	/// <summary>
	/// カメラパラメータを取得
	/// </summary>
	/// <param name="index">Camera_XXのインデックス</param>
	/// <returns>カメラパラメータ</returns>
	public List<BattleCamera> GetCameraParameter( int index )
	{
		// Returns null for indices outside 0..CAMERA_NUM-1; a valid slot is also null until
		// SetupCamera has run.
		if ( index < 0 || index >= m_aCameraParameter.Length )
		{
			return null;
		}
		return m_aCameraParameter[index];
	}

	/// <summary>
	/// スペシャルスキルの使用が許可されているか
	/// </summary>
	/// <returns>スペシャルスキルの使用が許可されていればtrue</returns>
	public bool IsEnableSpecialSkillUse()
	{
		// Uses the static SPECIAL_GAUGE_MAX rather than the instance's own maximum, so with the
		// default 100 a gauge of 99.9 is refused and 100 is allowed.
		if( m_SpecialSkillData.GetGauge() < SPECIAL_GAUGE_MAX )
		{
			return false;
		}
		return true;
	}

	#region 状態異常関係

	/// <summary>
	/// 条件チェック
	/// </summary>
	/// <param name="condition">チェックする条件</param>
	/// <param name="uiCondition">チェックされる対象の状態異常フラグ</param>
	/// <returns>フラグが立っていればtrue</returns>
	public static bool IsCondition(Constant.eCondition condition, uint uiCondition)
	{
		// NONE is treated as never set, so it never matches even when its value shares bits with
		// the flags.
		if (condition == Constant.eCondition.NONE)
		{
			return false;
		}

		// True if any bit of condition is present; for example flags 0b101 checked against 0b100
		// gives true, and against 0b010 gives false.
		return (uiCondition & (uint)condition) > 0 ? true : false;
	}

	/// <summary>
	/// 状態異常データの取得
	/// </summary>
	/// <returns>状態異常データ</returns>
	public ConditionData GetConditionData()
	{
		return m_ConditionData;
	}

	/// <summary>
	/// 状態異常フラグを取得
	/// </summary>
	/// <returns>状態異常フラグ</returns>
	public uint GetCondition()
	{
		return m_ConditionData.m_uiCondition;
	}

	/// <summary>
	/// 状態異常をチェック
	/// </summary>
	/// <param name="condition">チェックする状態異常名</param>
	/// <returns>指定の状態異常にかかっていたらtrue</returns>
	public bool IsCondition(Constant.eCondition condition)
	{
		return IsCondition(condition, GetCondition());
	}

	/// <summary>
	/// 状態異常効果をOR設定する
	/// </summary>
	/// <param name="condition">状態異常フラグ</param>
	/// <param name="term">有効期間</param>
	public void OrCondition(uint condition, int [] term)
	{
		// OR keeps conditions that are already active and adds the new bits.
		m_ConditionData.m_uiCondition |= condition;
		// term is read index by index against m_aiTerm's condition-index slots.
		for(int i = 0; i < term.Length; ++ i)
		{
			// A negative entry means "leave this slot alone", so an existing countdown survives; 0
			// or more overwrites it.
			if(term[i] >= 0)
			{
				m_ConditionData.m_aiTerm[i] = term[i];
			}
		}
	}

	/// <summary>
	/// 状態解除
	/// </summary>
	/// <param name="index">状態異常インデックス</param>
	public void ClearCondition(Constant.eConditionIndex index)
	{
		// Only these five conditions carry a multiplier to reset to 1; other indices just lose
		// their flag and term below.
		switch(index)
		{
		case Constant.eConditionIndex.ATTACK_UP:
			m_ConditionData.m_fAttackUp = 1;
			break;
		case Constant.eConditionIndex.ATTACK_DOWN:
			m_ConditionData.m_fAttackDown = 1;
			break;
		case Constant.eConditionIndex.DAMAGE_UP:
			m_ConditionData.m_fDamageUp = 1;
			break;
		case Constant.eConditionIndex.DAMAGE_DOWN:
			m_ConditionData.m_fDamageDown = 1;
			break;
		case Constant.eConditionIndex.ELEMENT_UP:
			m_ConditionData.m_fElementUp = 1;
			break;
		}
		// Constant.aConditions maps the index to its flag bit, which is masked off here.
		m_ConditionData.m_uiCondition &= ~(uint)Constant.aConditions[(int)index];
		// Zeroing the term stops SubConditionTerm from counting this slot again.
		m_ConditionData.m_aiTerm[(int)index] = 0;
	}

	/// <summary>
	/// 有効期間をデクリメント
	/// </summary>
	public void SubConditionTerm()
	{
		// Walks all seven term slots; called once per attack-turn end through
		// RequestAttackTurnEndAction.
		for(int i = 0; i < 7; ++ i)
		{
			// Slots at 0 are skipped, so a condition applied with term 0 stays until cleared some
			// other way.
			if(m_ConditionData.m_aiTerm[i] > 0)
			{
				-- m_ConditionData.m_aiTerm[i];
				// For example, a term of 2 survives one attack-turn end (becomes 1) and is cleared
				// at the next.
				if(m_ConditionData.m_aiTerm[i] <= 0)
				{
					ClearCondition((Constant.eConditionIndex)i);
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// 押しているボタンの数
	/// </summary>
	protected int GetPressButtonMultiple()
	{
		// Counts every held button, including the one just pressed, so RequestButtonAction sees 1
		// for a single button.
		int count = 0;
		foreach( bool bIsPress in m_abIsPressButton )
		{
			if( bIsPress )
			{
				++ count;
			}
		}
		return count;
	}

	/// <summary>
	/// モデルセットアップ
	/// </summary>
	/// <returns>コルーチン</returns>
	protected override IEnumerator SetupModel()
	{
		// The model and element effect are loaded first under the normal battle anchor and are
		// moved later by SetPosition.
		Transform parent = IsPlayer() ? BattleGlobalInterface.Position_player.transform : BattleGlobalInterface.Position_enemy.transform;

		yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadCharacter( GetCharacterParameter().model, parent, ( r ) =>
		{
			m_Model = r;
		}, true ) );

		// Element index plus one, two digits: element 0 gives "01", so the effect name becomes
		// "Eff_ele_01".
		string element = string.Format( "{0:00}", (int)GetCharacterParameter().element + 1 );
		yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect( "Eff_ele_" + element, parent, ( ret ) =>
		{
			m_Eff_ele = ret;
		}, true ) );

		// Runs after both loads so that the model is moved to its prelude anchor and the element
		// effect starts hidden.
		SetPosition( ePosition.PRELUDE );
	}
	/// <summary>
	/// アニメーションセットアップ
	/// </summary>
	/// <returns>コルーチン</returns>
	protected override IEnumerator SetupAnimation()
	{
		// Three tables feed the clip selection below: normal motions give the original clip names,
		// stage motions give the overrides, and the special motion gives the SPECIAL override.
		ParameterStructures.Motion normalMotionParameter	= new ParameterStructures.Motion();
		ParameterStructures.Motion battleMotionParameter	= new ParameterStructures.Motion();
		ParameterStructures.SpecialMotion specialMotionParameter	= new ParameterStructures.SpecialMotion();

		// The lower-case motion type is passed to loaders; the upper-case form builds the "BC"
		// table name.
		string type			= GetCharacterParameter().motion_type.ToString().ToLower();
		CharacterAnimator animator;

		{
			string stageMotion	= BattleGlobalInterface.Parameter.GetStageParameter().motion;

			// Either table failing to load reports setup failure and stops the coroutine before
			// any animator is touched.
			if( normalMotionParameter.Initialize( "BC" + type.ToUpper(), type ) == false || battleMotionParameter.Initialize( stageMotion, type ) == false )
			{
				SetupResult( false );
				yield break;
			}
			if ( specialMotionParameter.InitializeFromModel( GetCharacterParameter().model ) == false )
			{
				SetupResult( false );
				yield break;
			}

			// From here on, m_Model must already be set by SetupModel.
			animator = m_Model.GetComponent< CharacterAnimator >();
			if( animator == null )
			{
				yield break;
			}

			// m_Animation is attached here, so Callback_Execute ignores input until this point has
			// run.
			m_Animation			= gameObject.AddComponent< AnimationManager >();
			m_Animation.animator = animator;

			// Twenty slots: 0 to 15 are the common motions and 16 to 19 are four dance variants.
			AnimationClipPair[] aClip = new AnimationClipPair[ 20 ];
			for ( int i = 0; i < aClip.Length; ++ i )
			{
				aClip[ i ] = new AnimationClipPair();
				#region 共通モーション
				if ( i < 16 )
				{
					// Original clips always come from the normal table; the override is picked per
					// column below.
					string clipName = normalMotionParameter.motion_name[ i ];
					yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadBaseOriginalMotion( clipName, type, ( ret ) =>
					{
						aClip[ i ].originalClip = ret;
					} ) );

					string overrideFilename = string.Empty;
					// Table columns are offset by 2 from clip slots, so slot 0 reads column 2.
					ParameterStructures.Motion.eColumn column = (ParameterStructures.Motion.eColumn)( 2 + i );
					switch ( column )
					{
					case ParameterStructures.Motion.eColumn.SPECIAL:
						overrideFilename = specialMotionParameter.Base;
						break;
					default:
						overrideFilename = battleMotionParameter.motion_name[ i ];
						break;
					}

					// When the stage table names the same file, the original clip is reused
					// instead of loading it twice.
					if ( clipName == overrideFilename )
					{
						aClip[ i ].overrideClip = aClip[ i ].originalClip;
					}
					else
					{
						switch ( column )
						{
						// Prelude and ending overrides come from their own loaders; every other
						// column uses LoadBaseMotion.
						case ParameterStructures.Motion.eColumn.PRELUDE:			// プレリュードだけ上書き指定
							yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadPreludeMotion( overrideFilename, type, ( ret ) =>
							{
								aClip[ i ].overrideClip = ret;
							} ) );
							break;
						case ParameterStructures.Motion.eColumn.END:					// エンディングだけ上書き指定
							yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadEndingMotion( overrideFilename, type, ( ret ) =>
							{
								aClip[ i ].overrideClip = ret;
							} ) );
							break;
						default:
							yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadBaseMotion( overrideFilename, type, ( ret ) =>
							{
								aClip[ i ].overrideClip = ret;
							} ) );
							break;
						}
					}
				}
				#endregion
				#region ダンス
				else
				{
					// Dance variants take their base name from motion slot 6 of each table.
					int motionNo			= 6;						// ダンス
					int motionIndex			= i - 16;					// ダンスモーション番号
					// Suffix is the variant number in two digits; slot 17 gives motionIndex 1 and
					// the file "<name>_01".
					string originalFilename	= string.Format( "{0}_{1:00}", normalMotionParameter.motion_name[ motionNo ], motionIndex );
					string overrideFilename	= string.Format( "{0}_{1:00}", battleMotionParameter.motion_name[ motionNo ], motionIndex );
					yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadBaseOriginalMotion( originalFilename, type, ( ret ) =>
					{
						aClip[ i ].originalClip = ret;
					} ) );

					if ( originalFilename == overrideFilename )
					{
						aClip[ i ].overrideClip = aClip[ i ].originalClip;
					}
					else
					{
						yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadBaseMotion( overrideFilename, type, ( ret ) =>
						{
							aClip[ i ].overrideClip = ret;
						} ) );
					}
				}
				#endregion
				#region クリップの長さを指定
				// The override clip's length is recorded per animation type so AnimationManager
				// knows how long each motion runs.
				if ( aClip[ i ].overrideClip != null )
				{
					m_Animation.SetLength( ParameterStructures.Motion.CalcAnimationType( i ), aClip[ i ].overrideClip.length );
				}
				else
				{
					// A missing override only logs; dance slots report the slot-6 base name.
					Debug.LogWarning( ParameterStructures.Motion.CalcAnimationType( i ).ToString() + " filename = " + normalMotionParameter.motion_name[ i < 16 ? i : 6 ] );
				}
				#endregion
			}

			Animator animatorComponent = animator.GetComponent<Animator>();
			if( animatorComponent != null )
			{
				RuntimeAnimatorController controller = null;

				// Reloads the controller named like the animator's current one and wraps it so the
				// twenty clip pairs replace its clips.
				yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadMotionController( animatorComponent.runtimeAnimatorController.name, ( ret ) =>
				{
					controller = ret;
				} ) );

				AnimatorOverrideController rootController = new AnimatorOverrideController();
				rootController.runtimeAnimatorController = controller;
				rootController.clips = aClip;

				animatorComponent.runtimeAnimatorController = rootController;
			}
		}

		#region 物理演算モーション
		{
			ParameterStructures.PhysxMotion	physxMotionParameter	= new ParameterStructures.PhysxMotion();
			// A model without a physics table ends the coroutine here, after the main animator is
			// already set up.
			if ( physxMotionParameter.InitializeFromModel( GetCharacterParameter().model ) == false )
			{
				yield break;
			}

			string[] aPhysicsFile = new string[ 2 ]{ physxMotionParameter.Physx1, physxMotionParameter.Physx2 };
			string[] aSpecialPhysicsFile = new string[ 2 ]{ specialMotionParameter.Physx1, specialMotionParameter.Physx2 };

			// Index 0 of animators is skipped; physics file n drives animators[1 + n].
			Animator[] physxAnimator = animator.animators;
			for ( int index = 0; index < aPhysicsFile.Length; ++ index )
			{
				// Stops when there is no animator for this file, which also skips the following
				// file.
				if ( physxAnimator.Length < 2 + index )
				{
					break;
				}

				string branchNum	= aPhysicsFile[ index ];
				int physxFileNumber;
				// The branch number must parse as an integer; the parsed value itself is not used,
				// and the first failure stops the loop.
				if ( int.TryParse( branchNum, out physxFileNumber ) == false )
				{
					break;
				}

				ParameterStructures.Motion	physxPhysicsMotionParameter	= new ParameterStructures.Motion();
				if ( physxPhysicsMotionParameter.Initialize( "PC" + branchNum, type ) == false )
				{
					break;
				}

				// Physics animators get only the sixteen common slots, no dance variants.
				AnimationClipPair[] aPhysicsAnimation = new AnimationClipPair[ 16 ];
				for ( int i = 0; i < aPhysicsAnimation.Length; ++ i )
				{
					aPhysicsAnimation[ i ] = new AnimationClipPair();

					string clipName					= physxPhysicsMotionParameter.motion_name[ i ];
					yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadPhysxOriginalMotion( clipName, branchNum, ( ret ) =>
					{
						aPhysicsAnimation[ i ].originalClip = ret;
					} ) );

					ParameterStructures.Motion.eColumn column = (ParameterStructures.Motion.eColumn)( 2 + i );

					string overrideFilename = string.Empty;
					if ( column == ParameterStructures.Motion.eColumn.SPECIAL )
					{
						// For SPECIAL, the special-motion table names the physics file for this
						// branch directly.
						overrideFilename = aSpecialPhysicsFile[ index ];
					}
					else
					{
						overrideFilename = battleMotionParameter.motion_name[ i ];

						if ( overrideFilename != string.Empty )
						{
							// Derived from the stage motion name: the first character becomes "P",
							// the last is dropped and the branch number is appended, so "B_run_0"
							// with branch "2" becomes "P_run_2".
							overrideFilename = "P" + overrideFilename.Substring( 1 );
							overrideFilename = overrideFilename.Remove( overrideFilename.Length - 1 );
							overrideFilename = overrideFilename + branchNum;
						}
					}

					// An empty stage entry, or a derived name matching the original, keeps the
					// original clip.
					if ( clipName == overrideFilename || overrideFilename == string.Empty )
					{
						aPhysicsAnimation[ i ].overrideClip = aPhysicsAnimation[ i ].originalClip;
					}
					else
					{
						yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadPhysxMotion( overrideFilename, branchNum, ( ret ) =>
						{
							aPhysicsAnimation[ i ].overrideClip = ret;
						} ) );
					}
				}

				RuntimeAnimatorController controller = null;

				yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadMotionController( physxAnimator[ 1 + index ].runtimeAnimatorController.name, ( ret ) =>
				{
					controller = ret;
				} ) );

				AnimatorOverrideController rootPhysicsController = new AnimatorOverrideController();
				rootPhysicsController.runtimeAnimatorController = controller;
				rootPhysicsController.clips = aPhysicsAnimation;
				
				// Installs the override controller on the same animator whose controller name was
				// used for the load.
				physxAnimator[ 1 + index ].runtimeAnimatorController = rootPhysicsController;
			}
		}
		#endregion
	}

	/// <summary>
	/// カメラ登録
	/// </summary>
	protected bool SetupCamera()
	{
		// Without character parameters, no file names can be built, so nothing is registered and
		// false is returned.
		if( GetCharacterParameter() == null )
		{
			return false;
		}

		// カメラ登録
		for ( int i = 0; i < m_aCameraParameter.Length; ++ i )
		{
			m_aCameraParameter[ i ] = new List<BattleCamera>();
			// Open-ended loop: files are read in sequence until the first missing one, so a gap in
			// numbering hides all later files.
			for ( int j = 0; ; ++ j )
			{
				// Name is model, slot and sequence, each two-digit; for model "X", slot 2 reads
				// "X_02_00", "X_02_01", and so on.
				string filename	= string.Format( "{0}_{1:00}_{2:00}", GetCharacterParameter().model, i, j );

				BattleCamera battleCameraParameter = new BattleCamera();
				// Error logging is switched off because the failing load that ends each sequence
				// is expected.
				battleCameraParameter.m_bErrorLog = false;

				if ( battleCameraParameter.Initialize( filename ) == false )
				{
					break;
				}

				m_aCameraParameter[ i ].Add( battleCameraParameter );
			}
			// Only the last slot also receives extra cameras chosen by motion type.
			if ( i == m_aCameraParameter.Length - 1 )
			{
				for ( int k = 0; ; ++ k )
				{
					string bcFilename = null;
					switch ( GetCharacterParameter().motion_type )
					{
					case Constant.eMotionType.M:
						// M types read the 23 series and W types read the 33 series; any other
						// type adds none, because bcFilename stays null.
						bcFilename = string.Format( "{0}_{1:00}_{2:00}", GetCharacterParameter().model, 23, k );
						break;
					case Constant.eMotionType.W:
						bcFilename = string.Format( "{0}_{1:00}_{2:00}", GetCharacterParameter().model, 33, k );
						break;
					default:
						break;
					}
					if ( bcFilename == null )
					{
						break;
					}

					BattleCamera battleCameraParameter = new BattleCamera();
					battleCameraParameter.m_bErrorLog = false;

					if ( battleCameraParameter.Initialize( bcFilename ) == false )
					{
						break;
					}

					m_aCameraParameter[ i ].Add( battleCameraParameter );
				}
			}
		}

		return true;
	}

	/// <summary>
	/// スペシャルスキルセットアップ
	/// </summary>
	/// <returns>コルーチン</returns>
	public virtual IEnumerator SetupSpecialSkill()
	{
		if( GetCharacterParameter() == null )
		{
			SetupResult( false );
			yield break;
		}
		// The skill record is looked up by the character's special_skill_ID; a missing record
		// fails setup.
		m_SpecialSkillParameter = SingletonMonoBehaviour<ParameterManager>.Instance.GetSpecialSkill( GetCharacterParameter().special_skill_ID );
		if( m_SpecialSkillParameter == null )
		{
			SetupResult( false );
			yield break;
		}

		string element = string.Format( "{0:00}", (int)GetCharacterParameter().element + 1 );
		// Parented to the UI root rather than to the character, which is why
		// SpecialSkillData.UnInitialize must destroy it.
		yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect( "Eff_SpmBG_ele" + element, GlobalInterface.UIRootCenter.transform, ( ret ) =>
		{
			m_SpecialSkillData.m_Eff_SpmBG = ret;
		}, false ) );

		// sort is a bit set; RECOVER and SUPPORT each load an effect into the same field, so with
		// both bits set it ends up holding the assist effect.
		if( ( m_SpecialSkillParameter.sort & Constant.eSkillSort.RECOVER ) > 0 )
		{
			yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect( "eff_Spmheal_00", GlobalInterface.UIRootCenter.transform, ( ret ) =>
			{
				m_SpecialSkillData.m_eff_Spmattack_00 = ret;
			}, false ) );
		}

		if( ( m_SpecialSkillParameter.sort & Constant.eSkillSort.SUPPORT ) > 0 )
		{
			yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect( "eff_Spmassist_00", GlobalInterface.UIRootCenter.transform, ( ret ) =>
			{
				m_SpecialSkillData.m_eff_Spmattack_00 = ret;
			}, false ) );
		}
	}
	/// <summary>
	/// 座標参照に使用するゲームオブジェクトのセット
	/// </summary>
	/// <param name="position">立ち位置</param>
	public virtual void SetPosition( ePosition position )
	{
		// Does nothing before SetupModel has produced a model, including leaving the
		// element-effect flag unchanged.
		if( m_Model == null )
		{
			return;
		}
		// Only NORMAL turns the element effect on; every other position hides it.
		bool bVisible = false;
		switch ( position )
		{
		case ePosition.PRELUDE:
			Utility.SetParent( m_Model, IsPlayer() ? BattleGlobalInterface.Position_player_Prelude.transform : BattleGlobalInterface.Position_enemy_Prelude.transform, false );
			break;
		case ePosition.NORMAL:
			Utility.SetParent( m_Model, IsPlayer() ? BattleGlobalInterface.Position_player.transform : BattleGlobalInterface.Position_enemy.transform, false );
			bVisible = true;
			break;
		case ePosition.SPECIAL:
			Utility.SetParent( m_Model, BattleGlobalInterface.Position_SPM.transform, false );
			break;
		case ePosition.ENDING:
			Utility.SetParent( m_Model, BattleGlobalInterface.Position_Ending.transform, false );
			break;
		}
		if( m_Eff_ele != null )
		{
			// Both the live state and the remembered flag are updated, so a later SetVisible(true)
			// does not bring the effect back outside NORMAL.
			m_Eff_ele.SetActive( bVisible );
			m_bEff_ele_Visible = bVisible;
		}
	}

	/// <summary>
	/// ボタンアクション
	/// </summary>
	/// <param name="type">ボタンの種類</param>
	protected void RequestButtonAction( Phrase.ButtonType type )
	{
		// The flag decides press versus release, so calls for one button must alternate.
		if ( m_abIsPressButton[ (int)type ] == false )
		{
			m_abIsPressButton[ (int)type ] = true;
			if( m_bIsRepeatDance )
			{
				// During a repeat dance, a press only continues PressDance; no new dance is
				// chosen.
				StartCoroutine( m_Animation.PressDance( true ) );
			}
			else
			{
				// More than one held button, counting this one, plays Dance6; for example pressing
				// button 0 while button 2 is held gives a count of 2.
				if ( GetPressButtonMultiple() > 1 )
				{
					StartCoroutine( m_Animation.Dance( AnimationManager.eAnimType.Dance6 ) );
				}
				else
				{
					// A single button plays the animation type with the same numeric value as the
					// button type.
					StartCoroutine( m_Animation.Dance( (AnimationManager.eAnimType)type ) );
				}
			}
		}
		else
		{
			m_abIsPressButton[ (int)type ] = false;
			// A release outside a repeat dance only clears the flag; the running dance is left to
			// finish.
			if( m_bIsRepeatDance )
			{
				StartCoroutine( m_Animation.PressDance( false ) );
				m_bIsRepeatDance = false;
			}
		}
	}

	/// <summary>
	/// プレリュード
	/// </summary>
	public virtual void RequestPreludeAction()
	{
		// Restores normal speed before the prelude plays.
		SetMotionSpeed( 1 );
		PlayMotion( AnimationManager.eAnimType.Prelude );
	}

	/// <summary>
	/// ターン開始アクション
	/// </summary>
	public virtual void RequestTurnStart()
	{
	}

	/// <summary>
	/// ターン終了アクション
	/// </summary>
	public virtual void RequestTurnEnd()
	{
	}

	/// <summary>
	/// 攻撃ターンアクション
	/// </summary>
	public virtual void RequestAttackTurnAction()
	{
		PlayMotion( AnimationManager.eAnimType.Prelude );
	}

	/// <summary>
	/// 攻撃ターン終了アクション
	/// </summary>
	public virtual void RequestAttackTurnEndAction()
	{
		// Condition countdowns advance once per attack-turn end; see SubConditionTerm.
		SubConditionTerm();
	}

	/// <summary>
	/// ダメージ加算アクション
	/// </summary>
	public virtual void RequestDamageCountUpAction()
	{
	}

	/// <summary>
	/// 攻撃アクション
	/// </summary>
	public virtual void RequestPreAttackAction()
	{
		PlayMotion( AnimationManager.eAnimType.Hit );
		// The fight motion is stopped as the hit motion starts.
		StopMotion( AnimationManager.eAnimType.Fight );
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se041" );
	}

	/// <summary>
	/// 攻撃アクション
	/// </summary>
	public virtual void RequestAttackAction()
	{
	}

	/// <summary>
	/// 戦闘アクション
	/// </summary>
	public virtual void RequestFightAction()
	{
		PlayMotion( AnimationManager.eAnimType.Fight );
	}

	/// <summary>
	/// ダメージアクション
	/// </summary>
	/// <param name="info">ダメージ情報</param>
	public virtual void RequestDamageAction( BattleDamageManager.DamageInfo info )
	{
		if( IsPlayer() )
		{
			// The debug invincibility switch keeps current hit points; otherwise damage is
			// subtracted and SetHitPoint clamps the result, so 30 HP taking 50 with a minimum of 0
			// becomes 0.
			SetHitPoint( Debugger.IsBattlePlayerInvincible() ? GetHitPoint() : GetHitPoint() - info.m_iValue );
		}
		else
		{
			SetHitPoint( Debugger.IsBattleEnemyInvincible() ? GetHitPoint() : GetHitPoint() - info.m_iValue );
		}

		// Game over needs hit points at 0 or below and death not disabled; otherwise a frown and
		// the damage motion play.
		if ( GetHitPoint() <= 0 && IsDisableDead() == false )
		{
			RequestGameOverAction();
		}
		else
		{
			if( m_Animation != null )
			{
				// The frown uses the animation manager's default reset time, so it is skipped
				// while m_Animation is not set.
				SetFace( eFace.FROWN, false, m_Animation.GetDefaultResetTime() );
			}
			PlayMotion( AnimationManager.eAnimType.Damage );
		}
	}

	/// <summary>
	/// 回復アクション
	/// </summary>
	/// <param name="info">回復情報</param>
	public virtual void RequestRecoverAction( BattleDamageManager.RecoverInfo info )
	{
		// Clamped to the maximum by SetHitPoint; for example 90 plus 30 with a maximum of 100
		// becomes 100.
		SetHitPoint( GetHitPoint() + info.m_iValue );
	}

	/// <summary>
	/// 状態異常アクション
	/// </summary>
	/// <param name="info">状態異常情報</param>
	public virtual void RequestConditionAction(BattleDamageManager.ConditionInfo info)
	{
		//状態異常効果の値量
		if(info.m_fAttackUp > 0)
		{
			// Zero or negative values leave the current multiplier unchanged, so an info that
			// carries only flags does not reset the active effects.
			m_ConditionData.m_fAttackUp = info.m_fAttackUp;
		}
		if(info.m_fAttackDown > 0)
		{
			m_ConditionData.m_fAttackDown = info.m_fAttackDown;
		}
		if(info.m_fDamageUp > 0)
		{
			m_ConditionData.m_fDamageUp = info.m_fDamageUp;
		}
		if(info.m_fDamageDown > 0)
		{
			m_ConditionData.m_fDamageDown = info.m_fDamageDown;
		}
		if(info.m_fElementUp > 0)
		{
			m_ConditionData.m_fElementUp = info.m_fElementUp;
		}
		// Flags are ORed in, and terms are updated only for entries that are not negative.
		OrCondition(info.m_uiCondition, info.m_aiTerm);
	}

	/// <summary>
	/// 演奏音判定結果アクション
	/// </summary>
	/// <param name="judge">判定結果</param>
	/// <param name="buttonType">ボタンの種類</param>
	public virtual void RequestJudgeAction( LevelManager.eJudge judge, Phrase.ButtonType buttonType )
	{
		// Only MISS has a reaction here.
		switch( judge )
		{
		case LevelManager.eJudge.MISS:
			PlayMotion( AnimationManager.eAnimType.Miss );
			break;
		}
	}

	/// <summary>
	/// エンディングアクション
	/// </summary>
	public virtual void RequestEndingAction()
	{
		SetMotionSpeed( 1 );
		// Moved to the ending anchor first, which also hides the element effect.
		SetPosition( ePosition.ENDING );
		SetFace( eFace.SMILE );
		PlayMotion( AnimationManager.eAnimType.Ending );
	}

	/// <summary>
	/// スペシャルスキルアクション
	/// </summary>
	public virtual void RequestSpecialSkillAction()
	{
		// Moving to the SPECIAL anchor hides the element effect; CancelSpecialSkillAction moves
		// the character back to NORMAL.
		SetPosition( ePosition.SPECIAL );
		PlayMotion( AnimationManager.eAnimType.Special );
		BattleGlobalInterface.Background.SetVisible( false );
		// Needs the background effect loaded by SetupSpecialSkill.
		m_SpecialSkillData.m_Eff_SpmBG.SetActive( true );

		if( IsPlayer() )
		{
			BattleGlobalInterface.UICenter.SetPlayerSpecialSkillEffectIn();
		}
		else
		{
			BattleGlobalInterface.UICenter.SetEnemySpecialSkillEffectIn();
		}

		GameObject posSpmBG = BattleGlobalInterface.CameraManager.GetPosSpmBG( IsPlayer() );
		if( posSpmBG != null )
		{
			// The background effect is moved under the camera manager's anchor for this side when
			// one exists; otherwise it stays under the UI root.
			Utility.SetParent( m_SpecialSkillData.m_Eff_SpmBG, posSpmBG.transform, false );
		}

		// The attack overlay is shown for enemies only, and only when the skill's sort has the
		// ATTACK bit.
		if( IsEnemy() && ( m_SpecialSkillParameter.sort & Constant.eSkillSort.ATTACK ) > 0 )
		{
			BattleGlobalInterface.UICenter.SetEnemyAttackIn();
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se039" );
	}
	/// <summary>
	/// スペシャルスキル演出アクション_00
	/// </summary>
	public virtual void RequestSpecialSkillEffect00Action()
	{
		// Turning the effect off and on again re-enables it even if it was still active from an
		// earlier use.
		NGUITools.SetActive( m_SpecialSkillData.m_eff_Spmattack_00, false );
		NGUITools.SetActive( m_SpecialSkillData.m_eff_Spmattack_00, true );
		// The sound comes from the special-skill record loaded in SetupSpecialSkill.
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( m_SpecialSkillParameter.se );
	}

	/// <summary>
	/// ゲームオーバーアクション
	/// </summary>
	public virtual void RequestGameOverAction()
	{
		SetFace( eFace.FROWN, true );
		PlayMotion( AnimationManager.eAnimType.GameOver );
		// The flag is set last, after the game-over face and motion are started.
		m_BaseData.m_bIsDead = true;
	}

	/// <summary>
	/// 「つよき」を復活させる（操作不能と特殊ポーズ以外の見えてるモーションを止める）
	/// 現状は味方専用
	/// </summary>
	public virtual void RequestRevivalAction()
	{
		SetFace( eFace.NORMAL );
		StopMotion( AnimationManager.eAnimType.GameOver );
		// Revival always refills to the maximum.
		SetHitPoint( GetHitPointMax() );
		m_BaseData.m_bIsDead = false;
	}

	/// <summary>
	/// ボタンアクションキャンセル
	/// </summary>
	public virtual void CancelButtonAction()
	{
		// Clearing every flag makes the next RequestButtonAction for any button a press.
		for ( int i = 0; i < m_abIsPressButton.Length; ++ i )
		{
			m_abIsPressButton[ i ] = false;
		}
		m_bIsRepeatDance = false;

		StopAllMotion();
	}

	/// <summary>
	/// 攻撃ターンアクションキャンセル
	/// </summary>
	public virtual void CancelAttackTurnAction()
	{
		// Undoes the motions started by RequestAttackTurnAction, RequestPreAttackAction and
		// RequestFightAction, then returns to idle.
		StopMotion( AnimationManager.eAnimType.Hit );
		StopMotion( AnimationManager.eAnimType.Fight );
		StopMotion( AnimationManager.eAnimType.Prelude );
		PlayMotion( AnimationManager.eAnimType.Idle );
	}
	/// <summary>
	/// スペシャルスキルアクションキャンセル
	/// </summary>
	public virtual void CancelSpecialSkillAction()
	{
		// Returning to NORMAL reparents the model and shows the element effect again.
		SetPosition( ePosition.NORMAL );
		StopMotion( AnimationManager.eAnimType.Special );
		BattleGlobalInterface.Background.SetVisible( true );
		if( IsPlayer() )
		{
			BattleGlobalInterface.UICenter.SetPlayerSpecialSkillEffectOut();
		}
		else
		{
			BattleGlobalInterface.UICenter.SetEnemySpecialSkillEffectOut();
			// Enemies also hide the attack overlay shown by RequestSpecialSkillAction.
			BattleGlobalInterface.UICenter.SetEnemyAttackOut();
		}

		m_SpecialSkillData.m_Eff_SpmBG.SetActive( false );
	}
	/// <summary>
	/// プレリュードアクションキャンセル
	/// </summary>
	public virtual void CancelPreludeAction()
	{
		StopMotion( AnimationManager.eAnimType.Prelude );
	}

	/// <summary>
	/// プレリュードアクション中か
	/// </summary>
	/// <returns>プレリュードアクション中ならtrue</returns>
	public bool IsPreludeAction()
	{
		return IsPlayingMotion( AnimationManager.eAnimType.Prelude );
	}
	/// <summary>
	/// エンディングアクション中か
	/// </summary>
	/// <returns>エンディングアクション中ならtrue</returns>
	public bool IsEndingAction()
	{
		return IsPlayingMotion( AnimationManager.eAnimType.Ending );
	}
	/// <summary>
	/// ダメージ加算アクション中か
	/// </summary>
	/// <returns>ダメージ加算アクション中ならtrue</returns>
	public bool IsDamageCountUpAction()
	{
		// True while the bottom damage display has not finished.
		return ( BattleGlobalInterface.UIBottomDamages.IsEnd() == true ) ? false : true;
	}

	/// <summary>
	/// セットアップ前リクエスト処理
	/// </summary>
	/// <returns>コルーチン</returns>
	protected override IEnumerator Callback_Setup()
	{
		// Callback_Setup itself only loads the special skill and its effects.
		yield return StartCoroutine( SetupSpecialSkill() );
	}
	/// <summary>
	/// 演奏音リクエスト処理
	/// </summary>
	/// <param name="args">引数リスト</param>
	/// <returns>コルーチン</returns>
	public override IEnumerator Callback_Execute( params object[] args )
	{
		// Input arriving before SetupAnimation has attached the animation manager is ignored.
		if ( m_Animation == null )
		{
			yield break;
		}
		// Only four-argument callbacks are handled: callback kind, Phrase, then TapCheck.
		if( args.Length == 4 )
		{
			// パラメータ取得
			LevelManager.eCallback callback = (LevelManager.eCallback)args[ 0 ];
			switch( callback )
			{
			case LevelManager.eCallback.TAP:
				{
					Phrase phrase = (Phrase)args[ 1 ];
					Phrase.TapCheck tapcheck = (Phrase.TapCheck)args[ 2 ];
					Phrase.ButtonType buttonType = tapcheck.buttonType;
					Phrase.CheckButtonType checkButtonType = tapcheck.checkType;
					
					// The flag is set before the press, so this press already goes to PressDance.
					if( checkButtonType == Phrase.CheckButtonType.RepeatPress )
					{
						m_bIsRepeatDance = true;//リピートダンス動作中
					}

					// Tap and RepeatPress start a press; RepeatRelease only ends one.
					if( checkButtonType == Phrase.CheckButtonType.Tap || checkButtonType == Phrase.CheckButtonType.RepeatPress )
					{
						RequestButtonAction( buttonType );
					}

					if( checkButtonType == Phrase.CheckButtonType.Tap )
					{
						// 離すまでの時間を指定する
						yield return new WaitForSeconds( phrase.interval / 3 );
					}

					// This second toggle is the release, since the flag is now set.
					if( checkButtonType == Phrase.CheckButtonType.Tap || checkButtonType == Phrase.CheckButtonType.RepeatRelease )
					{
						RequestButtonAction( buttonType );
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// 表示/非表示
	/// </summary>
	/// <param name="b">値</param>
	public override void SetVisible( bool b )
	{
		base.SetVisible( b );

		if( m_Eff_ele != null )
		{
			// The effect is shown only if both the requested visibility and the current position
			// allow it.
			m_Eff_ele.SetActive( ( m_bEff_ele_Visible == true ) ? b : false );
		}
	}

	/// <summary>
	/// バトル終了時に手動で解放する必要があるアイテムを解放
	/// </summary>
	public override void UnInitialize()
	{
		base.UnInitialize();
		// Also destroys the special-skill effects, which live outside this character's hierarchy.
		m_SpecialSkillData.UnInitialize();

		GameObject.Destroy( m_Eff_ele );
	}
	#endregion
}
