/*
 * Drives the center battle overlay. Setup instantiates the panel prefab, builds a pool of nine
 * damage popups with their effects, creates one enemy attack effect for the enemy and one for each
 * of its support characters, loads the special-skill effects and banners, and hides most of them.
 * Game code calls the Draw and Set methods to start a presentation, usually by configuring a child
 * object, playing its tweens and switching it on; tween finish callbacks registered in Setup
 * switch the banners back off. Callback_Run advances the per-frame state those calls share: the
 * combo fade timer, damage popup lifetimes with their reserved offset slots, the support input
 * gauge and the enemy attack effect cycle. Setup must finish before any other method, because they
 * read the objects it fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleUICenter : UIBase
{
	// ボタン.
	public enum eButton
	{
		/// <summary>
		/// Index into the click list built in Setup; IsClickSkipButton passes this value to
		/// IsClick, so it must match the position of the skip button in that list.
		/// </summary>
		SKIP = 0,

		/// <summary>
		/// Count of buttons, one past the last real entry.
		/// </summary>
		MAX,
	}

	// 攻撃エフェクトの演出タイプ.
	public enum eEffect
	{
		/// <summary>
		/// DrawDamage has no case for NONE, so a damage drawn with it shows only the number, with
		/// no effect and no sound.
		/// </summary>
		NONE = 0,
		NORMAL,
		COOPERATION,
		SUPPORT_SKILL,
		ENEMY_SPECIAL_SKILL,
	}

	/// <summary>
	/// Size of the damage popup pool and of the offset table; a tenth popup requested while all
	/// nine are still timing out is dropped.
	/// </summary>
	private const int DAMAGE_NUM = 9;	// ダメージの数値表示数.
	/// <summary>
	/// Horizontal shift of the combo number per digit beyond the first, e.g. a three-digit combo
	/// moves it 2 × 16.5 = 33 units.
	/// </summary>
	private const float COMBO_OFFSET_X = 16.5f;	// コンボ数が増えた時の横のオフセット値.
	/// <summary>
	/// Seconds after the last combo increase before Callback_Run plays the fade-out animation.
	/// </summary>
	private const float COMBO_DRAW_TIME = 1.5f;	// コンボを表示する秒数.
	/// <summary>
	/// DrawAttackTurn and DrawDanceTurn clamp the turn count into 0..999, matching their three
	/// digit sprites.
	/// </summary>
	private const int TURN_MAX = 999;	// ターン数の最大値.
	/// <summary>
	/// Per-digit shift for the turn banners: the number moves right and the logo moves left by this
	/// much for each digit after the first.
	/// </summary>
	private const float TURN_OFFSET_X = 17.5f;	// ターン数が増えた時の横のオフセット値.
	/// <summary>
	/// Upper clamp for the remaining count in DrawDanceTurn, which picks a sprite named from a
	/// single digit.
	/// </summary>
	private const int ATTACK_TURN_REST_MAX = 9;	// アタックターン残り最大値.

	/// <summary>
	/// Root of the combo counter, hidden at the end of Setup and shown by replaying its animation.
	/// </summary>
	private GameObject m_Combo;		// コンボ関係.
	/// <summary>
	/// Last combo drawn; DrawCombo compares against it to skip repeats and to suppress animation
	/// when the count drops.
	/// </summary>
	private int m_iCombo;				// 表示するコンボ数.
	/// <summary>
	/// Countdown in seconds; Callback_Run starts the fade-out when it crosses zero.
	/// </summary>
	private float m_fComboTime;		// コンボ表示する時間.

	/// <summary>
	/// Pool of damage popups; a slot is free when its m_fTime is zero or less (see GetFreeDamage).
	/// </summary>
	private DamageInfo[] m_aDamage = new DamageInfo[DAMAGE_NUM];
	/// <summary>
	/// Flipped before each damage popup, so the first popup slides right, the second left, and so
	/// on.
	/// </summary>
	private bool m_bDamageDirection;	// ダメージ演出の文字分けを交互に変えるフラグ.

	/// <summary>
	/// Nine preset start positions for popups; each is marked in use while a popup occupies it and
	/// freed by Callback_Run when that popup times out.
	/// </summary>
	private DamageOffsetInfo[] m_aDamageOffset = new DamageOffsetInfo[DAMAGE_NUM];	// ダメージ演出のオフセット情報（表示座標を分散する為）.
	/// <summary>
	/// Common parent of the popups and every effect loaded in Setup, so one local position can be
	/// copied between them.
	/// </summary>
	private GameObject m_pos_damage;

	/// <summary>
	/// Holds the gauge whose fill Callback_Run updates while it is active.
	/// </summary>
	private InvokeTimeSkillInfo m_InvokeTimeSkill = new InvokeTimeSkillInfo();	// サポートスキル発動演出.
	/// <summary>
	/// m_iCombo is the last number drawn on the cooperation banner and is reset to 0 when its out
	/// tween finishes.
	/// </summary>
	private CombinationSkillInfo m_CombinationSkill = new CombinationSkillInfo();   // サポートアタック演出.
	private GameObject m_Enemy_Attack;	// 敵からの攻撃ポップ.

	/// <summary>
	/// Index 0 is the enemy's own effect, later entries follow its support characters;
	/// DrawAttackEffect hands out this same list.
	/// </summary>
	private List<AttackEffectInfo> m_aAttackEffect = new List<AttackEffectInfo>();	// エネミーの攻撃エフェクト.
	/// <summary>
	/// Single shared effect for the enemy special skill, repositioned by each ENEMY_SPECIAL_SKILL
	/// damage.
	/// </summary>
	private GameObject m_eff_spmattack_02;

	private SpecialSkillInfo m_SpecialSkill_Player = new SpecialSkillInfo();
	private SpecialSkillInfo m_SpecialSkill_Enemy = new SpecialSkillInfo();

	/// <summary>
	/// Filled only when the player has a friend character at Setup time.
	/// </summary>
	private FriendInfo m_Friend = new FriendInfo();	// フレンド演出
	/// <summary>
	/// Records which of the three variants DrawGetEffect started, so OnFinished_Eff_get can hide
	/// that variant's children.
	/// </summary>
	private GameObject m_Eff_get;
	private GameObject m_Eff_get_00;
	private GameObject m_Eff_get_01;
	private GameObject m_Eff_get_02;

	private GameObject m_Button_skip;		// スキップボタン.
	private GameObject m_turn_change;	// ターン演出.
	private GameObject m_logo;
	private GameObject m_attack_turn;	// 攻撃ターン演出.
	private GameObject m_dance_turn;		// 踊りターン演出.
	private GameObject m_spm_collect;		// 女の子ゲージ回収時の演出.
	private GameObject m_chara_get;
	private GameObject m_SupportSkill_Name;		// サポートスキル発動時に発動キャラ情報を表示する.
	private GameObject m_player_turn;			// プレイヤーターン開始直後に表示するメッセージ.
	private GameObject m_Trans_Speed_Bonus;

	private GameObject m_whiteOut;	// フェードの為の白

	/// <summary>
	/// Chooses the logo sprite in DrawTurnChange.
	/// </summary>
	public enum eTurnChange
	{
		PLAYER	= 0,
		ENEMY,
	}

	// ダメージ表示情報.
	protected class DamageInfo
	{
		/// <summary>
		/// Root of one popup; its TweenPosition slides the popup from the start to the end point
		/// chosen in DrawDamage.
		/// </summary>
		public GameObject m_Trans_Damage_00;
		public GameObject m_Damages;
		public GameObject m_eff_damage;
		public GameObject m_eff_attack_cooperation_00;
		/// <summary>
		/// One slot per element index 0..5; only elements found among the player's support
		/// characters at Setup get an effect, the others stay null.
		/// </summary>
		public GameObject[] m_eff_skill_ele = new GameObject[6];
		/// <summary>
		/// All UISprite components under m_Damages, written as digits by Utility.SetNumberSprites.
		/// </summary>
		public UISprite[] m_num;			// 数字(0-9).
		public GameObject m_weakpoint;	// 弱点(WEAK POINT).
		public GameObject m_block;		// 耐性(BLOCK).

		/// <summary>
		/// Callback_Run raises this toward m_fDestinationValue and counts down m_fTime only after
		/// it has reached the target.
		/// </summary>
		public float m_fValue;			// 現在の表示数値.
		public float m_fDestinationValue;	// 目的の表示数値.
		/// <summary>
		/// Seconds the popup still holds its slot; zero or less marks the slot free.
		/// </summary>
		public float m_fTime;				// 残り表示時間.

		/// <summary>
		/// Index into m_aDamageOffset, or -1 when the position was overridden or no offset slot was
		/// free.
		/// </summary>
		public int m_iOffsetIndex;		// オフセットの情報.
	}

	// オフセット情報.
	protected class DamageOffsetInfo
	{
		public Vector2 m_vOffset;		// オフセット値.
		/// <summary>
		/// Set when a popup takes this offset, cleared when that popup's time runs out, so
		/// simultaneous popups spread over different positions.
		/// </summary>
		public bool m_bUse;				// 使用中か?.
	}

	// サポートスキル発動演出の情報.
	protected class InvokeTimeSkillInfo
	{
		public GameObject m_invoketime_skill;
	}

	// サポートアタック演出の情報.
	protected class CombinationSkillInfo
	{
		public GameObject m_cooperation;
		/// <summary>
		/// Compared with the requested count so digits are redrawn only when the number changes.
		/// </summary>
		public int m_iCombo;
	}

	// 必殺技演出の情報.
	protected class SpecialSkillInfo
	{
		public GameObject m_eff_Spm;
		public GameObject m_eff_Spmassist_00;
	}

	// フレンド演出の情報.
	protected class FriendInfo
	{
		public GameObject m_Friend_Attack;
		public GameObject m_pos_friend;
	}

	// ダメージ演出の為のダメージ表示情報.
	public class DrawDamageInfo
	{
		/// <summary>
		/// Digit count of this value also sets the horizontal shift of the number.
		/// </summary>
		public int m_iValue;						// 表示するダメージ値.
		public Constant.eElement m_eElement;			// 属性情報.
		public DamageManager.eWeakPoint m_eWeakPoint;	// 弱点、耐性の有無情報.
		public eEffect m_eEffect;					// 演出の種別情報(通常/サポートスキル等).
		/// <summary>
		/// Only read when the caller passes bOverride, through the three-argument DrawDamage.
		/// </summary>
		public Vector2 m_vPos;						// 表示位置をオーバーライドする場合の表示位置.
		public bool m_bPosOverride;					// 表示位置をオーバーライドするかのフラグ.
		public bool m_bEnemy;						// エネミー情報.
	}

	// 攻撃エフェクトの情報.
	public class AttackEffectInfo
	{
		// 状態.
		public enum eState
		{
			NONE = 0,       // なし.
			WAIT,           // 発動待ち.
			RUN,            // 稼働中.
		}

		/// <summary>
		/// Instance of eff_attack_enemy_00 parented to the damage position object and tinted by
		/// element at the end of Setup.
		/// </summary>
		public GameObject m_eff_attack_enemy_00;		// エフェクトデータ.
		public Constant.eElement m_eElement;				// 属性情報.
		/// <summary>
		/// Delay before play; DrawAttackEffect staggers it and Callback_Run counts it down in WAIT.
		/// </summary>
		public float m_fTime;								// 待機時間.
		public int m_iIndex;								// 生成順.
		public eState m_eState;							// 状態.

		public Vector2 GetPosition()
		{
			// World position of the animated child rather than the root, so the point follows what
			// the effect shows; z is dropped.
			Vector3 vPos = Utility.GetWorldPosition(m_eff_attack_enemy_00.transform.FindChild("Trans/Animation").gameObject);
			Vector2 vPosition = new Vector2(vPos.x, vPos.y);
			return vPosition;
		}

		// 稼働中かの確認.
		public bool IsActive()
		{
			// WAIT also counts as active, so an effect still waiting for its delay reports true.
			return (m_eState != eState.NONE) ? true : false;
		}
	}

	// Setup.
	protected override IEnumerator Setup(object[] args = null)
	{
		// Every FindChild lookup below resolves inside this prefab, which is parented under the
		// shared center UI root.
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_main_Center", GlobalInterface.UIRootCenter.transform, false));

		// コンボ関係.
		m_Combo = prefab.transform.FindChild("Combo").gameObject;

		// 属性のリスト作成.
		List<Constant.eElement> elementList = new List<Constant.eElement>();
		// Collects the distinct elements of the player's up to five support characters; empty
		// slots return null and duplicates are skipped, so player support elements A, B, A give
		// the list [A, B].
		for ( int i = 0 ; i < 5; i++ )
		{
			BattleSupportCharacter supportCharacter = BattleGlobalInterface.Player.GetSupportCharacter( i );
			if ( supportCharacter == null )
			{
				continue;
			}

			// FindIndex returns -1 when the element is absent, so any value of 0 or more means it
			// is already listed.
			if ( elementList.FindIndex( element => element == supportCharacter.GetCharacterParameter().element ) >= 0 )
			{
				continue;
			}
			elementList.Add( supportCharacter.GetCharacterParameter().element );
		}

		// ダメージ表示.
		m_pos_damage = prefab.transform.FindChild( "pos_damage" ).gameObject;
		// Each pass builds one pooled popup; every resource load is awaited with yield return
		// before the next starts.
		for ( int i = 0; i < m_aDamage.Length; i++ )
		{
			m_aDamage[i] = new DamageInfo();

			// 通常ダメージ演出.
			m_aDamage[i].m_Trans_Damage_00 = Utility.CreateGameObject( "Prefabs/GUI/Trans_Damage_00", m_pos_damage.transform, false );
			m_aDamage[i].m_Damages = m_aDamage[i].m_Trans_Damage_00.transform.FindChild( "Damages" ).gameObject;
			// Stops the number animation from running on creation; DrawDamage replays it on
			// demand.
			m_aDamage[i].m_Damages.GetComponent<Animation>().playAutomatically = false;

			// ダメージ演出用のエフェクトを読み込み、親に割り当てる.
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("eff_damage_00", m_pos_damage.transform, (ret) =>
			{
				m_aDamage[i].m_eff_damage = ret;
			}));
			// Reads the effect right after the awaited load, relying on the callback having
			// already stored it.
			m_aDamage[i].m_eff_damage.GetComponent<Animation>().playAutomatically = false;

			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("eff_attack_cooperation_00", m_pos_damage.transform, (ret) =>
			{
				m_aDamage[i].m_eff_attack_cooperation_00 = ret;
			}));


			// サポート属性スキル攻撃のエフェクトを属性毎に生成.
			for ( int index = 0; index < m_aDamage[i].m_eff_skill_ele.Length; index++ )
			{
				// A per-iteration copy, so each lambda below refers to its own index and not to
				// the loop variable that keeps changing.
				int work = index;
				// Casts each listed element to int and compares it with the slot index, so the
				// effect is loaded only for elements the player's supports have.
				if ( elementList.FindIndex( element => (int)element == work ) < 0 )
				{
					continue;
				}
				// Builds the effect name from the slot index plus one, two digits wide: index 0
				// gives "eff_skill_ele01_00", index 5 gives "eff_skill_ele06_00".
				string work_effectFileName = string.Format( "{0}{1:00}_00", 
					"eff_skill_ele", 
					index + 1 );
				yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect( 
					work_effectFileName, m_pos_damage.transform, (ret) =>
				{
					m_aDamage[i].m_eff_skill_ele[work] = ret;
				}));
			}

			// Digit sprites come from every UISprite under Damages, in the order
			// GetComponentsInChildren returns them.
			m_aDamage[i].m_num = m_aDamage[i].m_Damages.GetComponentsInChildren<UISprite>();
			m_aDamage[i].m_weakpoint = m_aDamage[i].m_Damages.transform.FindChild( "weakpoint" ).gameObject;
			m_aDamage[i].m_block = m_aDamage[i].m_Damages.transform.FindChild( "block" ).gameObject;

			// All three parts start hidden; DrawDamage decides which label shows for each hit.
			NGUITools.SetActive( m_aDamage[i].m_weakpoint, false );
			NGUITools.SetActive( m_aDamage[i].m_block, false );
			NGUITools.SetActive( m_aDamage[i].m_Damages, false );
		}

		// The offset entries must exist before Callback_Run or DrawDamage touches m_bUse.
		for ( int i = 0; i < m_aDamageOffset.Length; i++ )
		{
			m_aDamageOffset[i] = new DamageOffsetInfo();
		}
		// オフセットの値.
		if( m_aDamageOffset.Length != DAMAGE_NUM )
		{
			// Reached only if the table size differs from the nine hard-coded offsets below.
			Debug.LogError( "offset info length = " + m_aDamageOffset.Length );
		}
		else
		{
			// Each Vector3 is converted to the Vector2 field, keeping x and y; these are local
			// start points relative to the damage position object.
			m_aDamageOffset[0].m_vOffset = new Vector3( -64f, 90f );
			m_aDamageOffset[1].m_vOffset = new Vector3( -30f, 65f );
			m_aDamageOffset[2].m_vOffset = new Vector3( 60f, 40f );
			m_aDamageOffset[3].m_vOffset = new Vector3( -54f, 0f );
			m_aDamageOffset[4].m_vOffset = new Vector3( -10f, 30f );
			m_aDamageOffset[5].m_vOffset = new Vector3( 50f, -15f );
			m_aDamageOffset[6].m_vOffset = new Vector3( -34f, -50f );
			m_aDamageOffset[7].m_vOffset = new Vector3( -4f, -90f );
			m_aDamageOffset[8].m_vOffset = new Vector3( 28f, -70f );
		}

		// 敵が攻撃するよポップ.
		m_Enemy_Attack = prefab.transform.FindChild( "Enemy_Attack" ).gameObject;

		// 敵スペシャルスキルエフェクト.
		yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("eff_spmattack_02", m_pos_damage.transform, (ret) =>
		{
			m_eff_spmattack_02 = ret;
		}));

		// 女の子ゲージ回収.
		m_Eff_get_00 = prefab.transform.FindChild( "Eff_get_00" ).gameObject;
		// All three variants share OnFinished_Eff_get, which uses m_Eff_get to tell which one
		// ended.
		TweenPosition tween = m_Eff_get_00.GetComponent<TweenPosition>();
		EventDelegate.Set(tween.onFinished, OnFinished_Eff_get);
		NGUITools.SetActive( m_Eff_get_00, false );

		m_Eff_get_01 = prefab.transform.FindChild( "Eff_get_01" ).gameObject;
		tween = m_Eff_get_01.GetComponent<TweenPosition>();
		EventDelegate.Set(tween.onFinished, OnFinished_Eff_get);
		NGUITools.SetActive( m_Eff_get_01, false );

		m_Eff_get_02 = prefab.transform.FindChild( "Eff_get_02" ).gameObject;
		tween = m_Eff_get_02.GetComponent<TweenPosition>();
		EventDelegate.Set(tween.onFinished, OnFinished_Eff_get);
		NGUITools.SetActive( m_Eff_get_02, false );

		// サポート発動時間.
		m_InvokeTimeSkill.m_invoketime_skill = prefab.transform.FindChild("invoketime_skill").gameObject;

		// Button order here defines the indices IsClick uses, so SKIP = 0 must stay the first
		// entry.
		List<GameObject> buttons = new List<GameObject>();
		// スキップボタン.
		m_Button_skip = prefab.transform.FindChild("Button_skip").gameObject;
		buttons.Add( m_Button_skip );
		InitializeClick( buttons );

		// ターン演出画像読み込み.
		m_turn_change = prefab.transform.FindChild("turn_change").gameObject;
		m_logo = m_turn_change.transform.FindChild("logo").gameObject;
		// When the logo tween ends, OnFinished_logo hides the whole turn banner.
		EventDelegate.Set(m_logo.GetComponent<UITweener>().onFinished, OnFinished_logo);

		m_attack_turn = prefab.transform.FindChild( "attack_turn" ).gameObject;
		m_dance_turn = prefab.transform.FindChild( "dance_turn" ).gameObject;
		EventDelegate.Set(m_attack_turn.GetComponent<UITweener>().onFinished, OnFinished_attack_turn);
		EventDelegate.Set(m_dance_turn.GetComponent<UITweener>().onFinished, OnFinished_dance_turn);

		// 女ゲージ回収演出.
		m_spm_collect = prefab.transform.FindChild( "spm_collect" ).gameObject;
		EventDelegate.Set(m_spm_collect.GetComponent<UITweener>().onFinished, OnFinished_spm_collect);

		// 敵かっぱらい.
		m_chara_get = prefab.transform.FindChild( "chara_get" ).gameObject;
		EventDelegate.Set(m_chara_get.GetComponent<UITweener>().onFinished, OnFinished_chara_get);


		m_CombinationSkill.m_cooperation = prefab.transform.FindChild("cooperation").gameObject;
		// Binds the second UITweener, the one SetCooperationOut plays, so the banner hides and
		// resets only after the out motion; the object needs at least two tweeners.
		EventDelegate.Set(m_CombinationSkill.m_cooperation.GetComponents<UITweener>()[1].onFinished, OnFinished_cooperation);

		// サポートスキル発動時にスキル名を表示する演出のプレハブ読み込み.
		m_SupportSkill_Name = Utility.CreateGameObject(
			"Prefabs/GUI/SupportSkill_Name", 
			m_pos_damage.transform, false );
		// Skill name popup is created from its own prefab and starts hidden until
		// DrawSupportSkillName.
		NGUITools.SetActive( m_SupportSkill_Name, false );

		// まず初めに発動するスキルが始めから解放されている場合のみ演出読み込み.
		UserDataStructures.Area firstArea = UserDataManager.GetAreaFromAreaID( 2 );
		// player_turn is looked up only in the tutorial or while area 2 is in the CLOSE state;
		// otherwise m_player_turn stays null.
		if ( TutorialManager.IsTutorial() ||
			( firstArea != null && firstArea.m_eState == Constant.eAreaState.CLOSE ) )
		{
			// チュートリアル&初回バトル専用、プレイヤーのターン開始直後のみメッセージ表示.
			m_player_turn = prefab.transform.FindChild( "player_turn" ).gameObject;
		}

		// スピードクリアボーナス表示.
		m_Trans_Speed_Bonus = Utility.CreateGameObject( 
			"Prefabs/GUI/Trans_Speed_Bonus", 
			m_pos_damage.transform, false );
		// Starts hidden; DrawSpeedClearBonus fills its label and shows it.
		NGUITools.SetActive( m_Trans_Speed_Bonus, false );


		// エネミーの属性に合わせて攻撃エフェクトを生成する.
		ParameterStructures.Character enemyChara = BattleGlobalInterface.Enemy.GetCharacterParameter();

		// エネミーの属性用のエフェクト生成.
		AttackEffectInfo AttackEffectInfo_work = new AttackEffectInfo();
		// Slot 0 always serves the enemy itself; its element tints the effect later in Setup.
		yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("eff_attack_enemy_00", m_pos_damage.transform, (ret) =>
		{
			AttackEffectInfo_work.m_eff_attack_enemy_00 = ret;
		}));
		AttackEffectInfo_work.m_eElement = enemyChara.element;
		// Generation order: 0 for the enemy, 1 + slot for each enemy support character, so slots 0
		// and 2 filled give indices 1 and 3.
		AttackEffectInfo_work.m_iIndex = 0;
		m_aAttackEffect.Add(AttackEffectInfo_work);

		// サポートキャラの属性用のエフェクト生成.
		for ( int i = 0 ; i < 5; i++ )
		{
			BattleSupportCharacter supportCharacter = BattleGlobalInterface.Enemy.GetSupportCharacter( i );
			if ( supportCharacter == null )
			{
				continue;
			}
			// A fresh object each pass, so the callback of this load writes into the entry about
			// to be added and not into the previous one.
			AttackEffectInfo_work = new AttackEffectInfo();
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("eff_attack_enemy_00", m_pos_damage.transform, (ret) =>
			{
				AttackEffectInfo_work.m_eff_attack_enemy_00 = ret;
			}));
			AttackEffectInfo_work.m_eElement = supportCharacter.GetCharacterParameter().element;
			AttackEffectInfo_work.m_iIndex = 1+i;
			m_aAttackEffect.Add(AttackEffectInfo_work);
		}

		// 画面白.
		m_whiteOut = prefab.transform.FindChild("whiteOut").gameObject;

		// フレンドが存在する場合は、フレンド攻撃アイコン読み込み.
		if ( BattleGlobalInterface.Player.GetFriendCharacter() != null )
		{
			// The friend attack icon is built under its anchor with the friend's unit element,
			// then hidden until DrawFriendAttack.
			GameObject pos_friend_attack = prefab.transform.FindChild( "pos_friend_attack" ).gameObject;
			m_Friend.m_Friend_Attack = Utility.CreateGameObject( "Prefabs/Units/Friend_Attack", pos_friend_attack.transform, false );
			m_Friend.m_pos_friend = m_Friend.m_Friend_Attack.transform.FindChild( "pos_friend" ).gameObject;

			UIManager.CreateUnitElementBT( BattleGlobalInterface.Player.GetFriendCharacter().GetFriend().m_Character, m_Friend.m_pos_friend.transform, false, true );

			NGUITools.SetActive( m_Friend.m_Friend_Attack, false );
		}

		// Colors each attack effect's "Trans" child by the element stored for it, after all
		// effects exist.
		for ( int i = 0; i < m_aAttackEffect.Count; i++ )
		{
			UIManager.SetBattleEffAttackColor( m_aAttackEffect[i].m_eff_attack_enemy_00.transform.FindChild( "Trans" ).gameObject, m_aAttackEffect[i].m_eElement );
		}

		// 必殺技演出.
		GameObject pos_spm = prefab.transform.FindChild( "pos_spm" ).gameObject;


		// The player's special skill picks which effect resource LoadSpecialSkill instantiates
		// under pos_spm.
		ParameterStructures.SpecialSkill playerSpmSkill = BattleGlobalInterface.Player.GetSpecialSkillParameter();
		// プレイヤー用の必殺技エフェクト生成.
		yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadSpecialSkill(playerSpmSkill.effect, pos_spm.transform, (ret) =>
		{
			m_SpecialSkill_Player.m_eff_Spm = ret;
		}));


		// 必殺技演出プレハブ読み込み.
		if ( playerSpmSkill.sort == Constant.eSkillSort.SUPPORT )
		{
			// The assist overlay is loaded only for SUPPORT skills; for other sorts
			// m_eff_Spmassist_00 stays null.
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("eff_Spmassist_00", pos_spm.transform, (ret) =>
			{
				m_SpecialSkill_Player.m_eff_Spmassist_00 = ret;
			}));
		}

		// エネミー用の必殺技エフェクト生成.
		ParameterStructures.SpecialSkill enemySpmSkill = BattleGlobalInterface.Enemy.GetSpecialSkillParameter();
		yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadSpecialSkill(enemySpmSkill.effect, pos_spm.transform, (ret) =>
		{
			m_SpecialSkill_Enemy.m_eff_Spm = ret;
		}));

		// 必殺技演出プレハブ読み込み.
		if ( enemySpmSkill.sort == Constant.eSkillSort.SUPPORT )
		{
			// Same rule as the player: the enemy assist overlay exists only when its skill sort is
			// SUPPORT.
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEffect("eff_Spmassist_00", pos_spm.transform, (ret) =>
			{
				m_SpecialSkill_Enemy.m_eff_Spmassist_00 = ret;
			}));
		}

		// コンボの同時再生防止.
		m_Combo.GetComponent<Animation>().playAutomatically = false;
		// The combo counter starts hidden; DrawCombo shows it by replaying its animation.
		NGUITools.SetActive( m_Combo, false );

		yield break;
	}

	// 常時動作.
	protected override void Callback_Run()
	{
		// コンボの表示されている時間.
		if ( m_fComboTime > 0 )
		{
			// The fade-out starts once, on the frame the timer crosses zero; afterwards the timer
			// stays at or below zero and this block is skipped.
			m_fComboTime -= Time.deltaTime;
			if ( m_fComboTime <= 0 )
			{
				Utility.ReplayAnimation( m_Combo, "motion_combo_fadeout" );
			}
		}

		// ダメージ値表示.
		for ( int i = 0; i < m_aDamage.Length; i++ )
		{
			DamageInfo info = m_aDamage[i];
			if ( info.m_fTime > 0 )
			{
				if ( info.m_fValue != info.m_fDestinationValue )
				{
					// Step equals one fifth of the destination per second, clamped with Min so it
					// never overshoots; e.g. destination 1000 and a 0.02 s frame add 100.
					float fAdd = info.m_fDestinationValue * Time.deltaTime * 5;
					info.m_fValue = Mathf.Min( info.m_fValue + fAdd, info.m_fDestinationValue );
					Utility.SetNumberSprites( (int)info.m_fValue, info.m_num, false );
				}

				// 目的量の数値まで上昇後、最後の発動位置に留まる.
				if ( info.m_fValue >= info.m_fDestinationValue )
				{
					// Lifetime counts down only after the displayed value has reached the
					// destination.
					info.m_fTime -= Time.deltaTime;
					if ( info.m_fTime <= 0 )
					{
						// もし、オフセット値を設定していた場合は、使用中フラグをfalseにする.
						if ( m_aDamage[i].m_iOffsetIndex >= 0 )
	  					{
							// Frees the reserved start position; m_iOffsetIndex keeps its value,
							// but m_fTime stays at or below zero, so this runs once per popup.
							m_aDamageOffset[ m_aDamage[i].m_iOffsetIndex ].m_bUse = false;
						}

						NGUITools.SetActive( info.m_weakpoint, false );
					}
				}
			}
		}

		// サポート発動時間.
		if( NGUITools.GetActive( m_InvokeTimeSkill.m_invoketime_skill ) )
		{
			GameObject invokeTime = m_InvokeTimeSkill.m_invoketime_skill.transform.FindChild( "BG/time" ).gameObject;
			// Remaining input time over the configured input time, e.g. 1.5 of 3.0 fills the gauge
			// to 0.5.
			float rateValue = BattleGlobalInterface.Parameter.SupportSkillInputTime / BalanceAdjustingManager.SupportSkill.m_InputTime;
			invokeTime.GetComponent<UISprite>().fillAmount = rateValue;
		}


		// 攻撃エフェクト.
		for ( int i = 0; i < m_aAttackEffect.Count; i++ )
		{
			switch ( m_aAttackEffect[i].m_eState )
			{
				// Counts down the stagger delay set by DrawAttackEffect, then starts the effect.
				case AttackEffectInfo.eState.WAIT:
				{
					m_aAttackEffect[i].m_fTime -= Time.deltaTime;
					if ( m_aAttackEffect[i].m_fTime <= 0 )
					{
						// 再生.
						Utility.PlayTween( m_aAttackEffect[i].m_eff_attack_enemy_00.GetComponent<UITweener>(), false );
						// Switching the effect off and on again restarts it from the beginning
						// even if it was left visible.
						NGUITools.SetActive( m_aAttackEffect[i].m_eff_attack_enemy_00, false );
						NGUITools.SetActive( m_aAttackEffect[i].m_eff_attack_enemy_00, true );

						// 稼働状態に変更.
						m_aAttackEffect[i].m_eState = AttackEffectInfo.eState.RUN;
					}
				}
				break;

				// Stays in RUN while the animated child reports isPlaying and drops to NONE on the
				// first frame it has stopped.
				case AttackEffectInfo.eState.RUN:
				{
					GameObject gameObject = m_aAttackEffect[i].m_eff_attack_enemy_00;
					if ( gameObject.transform.FindChild( "Trans/Animation" ).GetComponent<Animation>().isPlaying )
					{
						break;
					}
					// なしに変更.
					m_aAttackEffect[i].m_eState = AttackEffectInfo.eState.NONE;
				}
				break;

				case AttackEffectInfo.eState.NONE:
				{
				}
				break;
			}
		}
	}

	// コンボ描画.
	public void DrawCombo( int iCombo )
	{
		// A repeated count leaves the display and the fade timer untouched.
		if ( m_iCombo == iCombo )
		{
			return;
		}

		// 減っている場合はアニメーションを行わない.
		if ( m_iCombo > iCombo )
		{
			// A lower count, such as a reset after a broken chain, is stored without any
			// animation, so the next increase animates again.
			m_iCombo = iCombo;
			return;
		}

		// string.Empty lets ReplayAnimation choose the clip, restarting the counter's entry
		// motion.
		Utility.ReplayAnimation( m_Combo, string.Empty );

		GameObject num = m_Combo.transform.FindChild( "num" ).gameObject;
		UISprite[] numSprites = num.GetComponentsInChildren<UISprite>();
		Utility.SetNumberSprites( iCombo, numSprites, false );

		// 表示している数値の桁数を元に位置調整.
		int iDigit = Utility.GetNumberDigit(iCombo);
		GameObject goTrans = m_Combo.transform.FindChild("num").gameObject;
		// Shifts the number right by COMBO_OFFSET_X per extra digit: 7 stays at x = 0, 25 moves to
		// 16.5, 120 to 33.
		goTrans.transform.localPosition =
			new Vector3( COMBO_OFFSET_X * (iDigit - 1), goTrans.transform.localPosition.y, goTrans.transform.localPosition.z );

		m_iCombo = iCombo;
		// Restarting the timer on each increase delays the fade-out until 1.5 s after the last
		// one.
		m_fComboTime = COMBO_DRAW_TIME;
	}

	// ダメージ描画.
#region ダメージ演出.
	public void DrawDamage( DrawDamageInfo draw )
	{
		// Uses the random offset table instead of a caller-given position.
		DrawDamage( draw, Vector2.zero, false );
	}

	// ダメージ描画と表示位置のオーバーライド.
	public void DrawDamage( DrawDamageInfo draw, Vector2 vPos, bool bOverride )
	{
		// First pool slot whose time has run out; when all nine are busy the hit is not shown at
		// all.
		DamageInfo freeInfo = GetFreeDamage();
		if ( freeInfo == null )
		{
			// 空きがない.
			return;
		}

		// 桁数を取得.
		int iDigit = Utility.GetNumberDigit(draw.m_iValue);
		// オフセットを算出.
		float fOffset = BattleDamageManager.DAMAGE_OFFSET_X *(iDigit - 1);

		// データ表示.
		freeInfo.m_fValue = draw.m_iValue;
		freeInfo.m_fDestinationValue = (float)draw.m_iValue;
		// -1 until an offset slot is actually reserved, so Callback_Run frees nothing for
		// overridden or unplaced popups.
		freeInfo.m_iOffsetIndex = -1;

		// 設定位置初期化.
		freeInfo.m_Trans_Damage_00.transform.localPosition = Vector3.zero;
		freeInfo.m_Damages.transform.localPosition =
			new Vector3( fOffset, freeInfo.m_Damages.transform.localPosition.y, freeInfo.m_Damages.transform.localPosition.z);

		// 演出情報設定.
		TweenPosition tween = freeInfo.m_Trans_Damage_00.GetComponent<TweenPosition>();
		if ( bOverride == false )
		{
			// 空きのあるオフセットを探し、空きが存在した場合は使用中という情報に変更する.
			List<int> listFreeOffsetIndex = new List<int>();
			// Collects every unused offset index, then picks one at random so simultaneous popups
			// do not overlap.
			for ( int i = 0; i < m_aDamageOffset.Length; i++ )
			{
				if ( m_aDamageOffset[i].m_bUse )
				{
					// 使用中.
					continue;
				}

				listFreeOffsetIndex.Add( i );
			}

			if ( listFreeOffsetIndex.Count > 0 )
			{
				// 空きを発見.
				int iOffsetIndex = UnityEngine.Random.Range(0, listFreeOffsetIndex.Count);
				iOffsetIndex = listFreeOffsetIndex[iOffsetIndex];

				freeInfo.m_iOffsetIndex = iOffsetIndex;
				// Only x and y come from the table; z of the tween start is kept.
				tween.from = new Vector3(m_aDamageOffset[iOffsetIndex].m_vOffset.x, m_aDamageOffset[iOffsetIndex].m_vOffset.y, tween.from.z);
				m_aDamageOffset[iOffsetIndex].m_bUse = true;
			}
		}

		// 表示位置をオーバーライドする場合.
		else
		{
			// Caller-given position replaces the table; no offset slot is reserved.
			tween.from = new Vector3(vPos.x, vPos.y, tween.from.z );
		}
		// ダメージ演出.交互にダメージ演出の方向を変更する.
		m_bDamageDirection = !m_bDamageDirection;
		if ( m_bDamageDirection == true )
		{
			// End x is random in 160..300 to the right or -300..-160 to the left, with y and z
			// equal to the start, so the popup slides sideways only.
			tween.to = new Vector3( UnityEngine.Random.Range( 160f, 300f ), tween.from.y, tween.from.z );
		}
		else
		{
			tween.to = new Vector3( UnityEngine.Random.Range( -300f, -160f ), tween.from.y, tween.from.z );
		}
		Utility.PlayTween( tween, false );


		// ダメージ演出の時間設定.
		freeInfo.m_fTime = BattleDamageManager.DAMAGE_DRAW_TIME;

		// 残ダメージ値設定.
		Utility.SetNumberSprites( (int)freeInfo.m_fValue, freeInfo.m_num, false );

		// アニメーション設定.
		switch ( draw.m_eWeakPoint )
		{
			// EQUAL hides both labels; the enemy flag picks the enemy version of each clip.
			case DamageManager.eWeakPoint.EQUAL:       // 等倍.
			{
				Utility.ReplayAnimation( freeInfo.m_Damages, ( !draw.m_bEnemy ) ? "motion_damage_normal" : "motion_damage_normal_enemy" );
				NGUITools.SetActive( freeInfo.m_weakpoint, false );
				NGUITools.SetActive( freeInfo.m_block, false );
			}
			break;

			// STRONG shows the WEAK POINT label, moved to -fOffset so it sits opposite the
			// number's shift.
			case DamageManager.eWeakPoint.STRONG:    // 弱点.
			{
				Utility.ReplayAnimation( freeInfo.m_Damages, ( !draw.m_bEnemy ) ? "motion_damage_weak" : "motion_damage_weak_enemy" );
				freeInfo.m_weakpoint.transform.localPosition =
					new Vector3( -fOffset, freeInfo.m_weakpoint.transform.localPosition.y, freeInfo.m_weakpoint.transform.localPosition.z);
				NGUITools.SetActive( freeInfo.m_weakpoint, true );
				NGUITools.SetActive( freeInfo.m_block, false );
			}
			break;

			// WEAK shows the BLOCK label.
			case DamageManager.eWeakPoint.WEAK:      // 耐性.
			{
				Utility.ReplayAnimation( freeInfo.m_Damages, ( !draw.m_bEnemy ) ? "motion_damage_block" : "motion_damage_block_enemy" );
				NGUITools.SetActive( freeInfo.m_weakpoint, false );
				NGUITools.SetActive( freeInfo.m_block, true );
			}
			break;
		}

		// 属性カラー更新.
		UIManager.SetBattleTransDamageColor ( freeInfo.m_Trans_Damage_00, draw.m_eElement );

		// エフェクト設定.
		switch ( draw.m_eEffect )
		{
			case eEffect.NORMAL:    // 通常演出.
			{
				// The effect shares the popup's parent, so copying the tween start as local
				// position places it where the popup starts.
				freeInfo.m_eff_damage.transform.localPosition = tween.from;
				Utility.ReplayAnimation( freeInfo.m_eff_damage, string.Empty );
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se060", false, 1.0f );
			}
			break;

			// サポートアタック.
			case eEffect.COOPERATION:
			{
				freeInfo.m_eff_attack_cooperation_00.transform.localPosition = tween.from;
				NGUITools.SetActive(freeInfo.m_eff_attack_cooperation_00, false);
				NGUITools.SetActive(freeInfo.m_eff_attack_cooperation_00, true);
				Utility.ReplayAnimation(freeInfo.m_eff_attack_cooperation_00.transform.FindChild("eff_damage").gameObject, string.Empty);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se060", false, 1.0f );
			}
			break;

			// 属性サポートスキル.
			case eEffect.SUPPORT_SKILL:
			{
				// The slot is null when no player support character had this element at Setup; the
				// hit then gets the number but no skill effect or sound.
				if ( freeInfo.m_eff_skill_ele[ (int)draw.m_eElement ] == null )
				{
					Debug.LogWarning(draw.m_eElement.ToString() + " is not found." );
				}
				else
				{
					freeInfo.m_eff_skill_ele[(int)draw.m_eElement].transform.localPosition = tween.from;
					NGUITools.SetActive( freeInfo.m_eff_skill_ele[(int)draw.m_eElement], false );
					NGUITools.SetActive( freeInfo.m_eff_skill_ele[(int)draw.m_eElement], true );
					Utility.ReplayAnimation(freeInfo.m_eff_skill_ele[(int)draw.m_eElement].transform.FindChild("eff_damage").gameObject, string.Empty);
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se060", false, 1.0f );
				}
			}
			break;

			// 敵専用スペシャルスキル.
			case eEffect.ENEMY_SPECIAL_SKILL:
			{
				NGUITools.SetActive(m_eff_spmattack_02, false);
				NGUITools.SetActive(m_eff_spmattack_02, true);
				// Restarts the one shared enemy special effect; a second hit restarts it rather
				// than adding another.
				Utility.ReplayAnimation(m_eff_spmattack_02.transform.FindChild("eff_damage").gameObject, string.Empty);
				Vector3 vWorldPos = Utility.GetWorldPosition(m_eff_spmattack_02);
				// Moves the tween start to the effect's world position and keeps the end x, so the
				// popup travels sideways from that height.
				tween.from = new Vector3(vWorldPos.x, vWorldPos.y, tween.from.z);
				tween.to = new Vector3(tween.to.x, vWorldPos.y, tween.to.z);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se060", false, 1.0f );
			}
			break;
		}
	}
#endregion

	// ターンの描画.
	public void DrawTurnChange( eTurnChange type )
	{
		// Chooses the logo sprite, plays the logo tween and shows the banner; OnFinished_logo
		// hides it again.
		switch ( type )
		{
			// プレイヤーターンに合わせたグラフィック読み込み.
			case eTurnChange.PLAYER:
			{
				m_logo.GetComponent<UISprite>().spriteName = "turn_change_00";
			}
			break;

			// 敵ターンに合わせたグラフィック読み込み.
			case eTurnChange.ENEMY:
			{
				m_logo.GetComponent<UISprite>().spriteName = "turn_change_01";
			}
			break;

			// Any value outside the enum's two members returns without showing anything.
			default:
			// 表示しない.
			return;
		}

		Utility.PlayTween( m_logo.GetComponent<UITweener>(), false );
		NGUITools.SetActive( m_turn_change, true );
	}

	// アタックターン表示 total:総ターン数.
	public void DrawAttackTurn( int total )
	{
		// Clamped first, so e.g. 1500 displays as 999 and negative values as 0.
		total = Mathf.Clamp( total, 0, TURN_MAX );
		GameObject trans_num = m_attack_turn.transform.FindChild( "trans_num" ).gameObject;
		GameObject trans_logo = m_attack_turn.transform.FindChild( "trans_logo" ).gameObject;
		GameObject num = trans_num.transform.FindChild( "num" ).gameObject;
		UISprite[] numSprites = new UISprite[3];
		numSprites[0] = num.transform.FindChild( "count001" ).gameObject.GetComponent<UISprite>();
		numSprites[1] = num.transform.FindChild( "count010" ).gameObject.GetComponent<UISprite>();
		numSprites[2] = num.transform.FindChild( "count100" ).gameObject.GetComponent<UISprite>();

		// All three digit sprites are switched on before SetNumberSprites writes them, whatever an
		// earlier call left visible.
		NGUITools.SetActive( num.transform.FindChild( "count001" ).gameObject, true );
		NGUITools.SetActive( num.transform.FindChild( "count010" ).gameObject, true );
		NGUITools.SetActive( num.transform.FindChild( "count100" ).gameObject, true );
		Utility.SetNumberSprites( total, numSprites, false );

		int iDigit = Utility.GetNumberDigit( total );
		// Number and logo move apart symmetrically: a two-digit total shifts the number +17.5 and
		// the logo -17.5.
		trans_num.transform.localPosition = new Vector3( TURN_OFFSET_X * (iDigit - 1), trans_num.transform.localPosition.y, trans_num.transform.localPosition.z );
		trans_logo.transform.localPosition = new Vector3( -TURN_OFFSET_X * (iDigit-1), trans_logo.transform.localPosition.y, trans_logo.transform.localPosition.z );

		Utility.PlayTween( m_attack_turn.GetComponent<UITweener>(), false );
		NGUITools.SetActive( m_attack_turn, true );
	}
	
	// 踊りターン描画.
	public void DrawDanceTurn( int total, int rest )
	{
		total = Mathf.Clamp( total, 0, TURN_MAX );
		// Remaining count is clamped to 0..9 because it selects one single-digit sprite, e.g. rest
		// 3 uses "d_num3".
		rest = Mathf.Clamp( rest, 0, ATTACK_TURN_REST_MAX );
		GameObject trans_num = m_dance_turn.transform.FindChild( "trans_num" ).gameObject;
		GameObject trans_logo = m_dance_turn.transform.FindChild( "trans_logo" ).gameObject;
		GameObject num = trans_num.transform.FindChild( "num" ).gameObject;
		UISprite[] numSprites = new UISprite[3];
		numSprites[0] = num.transform.FindChild( "count001" ).gameObject.GetComponent<UISprite>();
		numSprites[1] = num.transform.FindChild( "count010" ).gameObject.GetComponent<UISprite>();
		numSprites[2] = num.transform.FindChild( "count100" ).gameObject.GetComponent<UISprite>();

		NGUITools.SetActive( num.transform.FindChild( "count001" ).gameObject, true );
		NGUITools.SetActive( num.transform.FindChild( "count010" ).gameObject, true );
		NGUITools.SetActive( num.transform.FindChild( "count100" ).gameObject, true );
		Utility.SetNumberSprites( total, numSprites, false );

		UISprite restSprite = m_dance_turn.transform.FindChild( "next_num/count" ).gameObject.GetComponent<UISprite>();
		restSprite.spriteName = "d_num" + rest.ToString();

		int iDigit = Utility.GetNumberDigit( total );
		trans_num.transform.localPosition = new Vector3( TURN_OFFSET_X * (iDigit - 1), trans_num.transform.localPosition.y, trans_num.transform.localPosition.z );
		trans_logo.transform.localPosition = new Vector3( -TURN_OFFSET_X * (iDigit-1), trans_logo.transform.localPosition.y, trans_logo.transform.localPosition.z );

		// OnFinished_dance_turn hides the banner when this tween ends.
		Utility.PlayTween( m_dance_turn.GetComponent<UITweener>(), false );
		NGUITools.SetActive( m_dance_turn, true );
	}

	// 回収演出の描画.
	public void DrawGetEffect( bool bLeader, int iRare = 1 )
	{
		// Leader gets variant 02; otherwise rarity 3 or less gets 00 and anything higher gets 01.
		if ( bLeader == true )
		{
			m_Eff_get = m_Eff_get_02;
		}
		else if ( iRare <= 3 )
		{
			m_Eff_get = m_Eff_get_00;
		}
		else
		{
			m_Eff_get = m_Eff_get_01;
		}
		TweenPosition[] aTween = m_Eff_get.GetComponents<TweenPosition>();
		// The first TweenPosition flies to the bottom UI's unit position, read at call time.
		aTween[0].to = BattleGlobalInterface.UIBottom.GetUnitsPosition();
		Utility.PlayTween(aTween, false);


		Utility.ReplayAnimation( m_Eff_get, string.Empty );
		// Variant 02 restarts three children named eff_00 to eff_02; the other variants restart
		// eff and eff_01.
		if ( m_Eff_get == m_Eff_get_02 )
		{
			GameObject eff_00 = m_Eff_get.transform.FindChild( "eff_00" ).gameObject;
			NGUITools.SetActive(eff_00, false);
			NGUITools.SetActive(eff_00, true);

			GameObject eff_01 = m_Eff_get.transform.FindChild( "eff_01" ).gameObject;
			NGUITools.SetActive(eff_01, false);
			NGUITools.SetActive(eff_01, true);

			GameObject eff_02 = m_Eff_get.transform.FindChild( "eff_02" ).gameObject;
			NGUITools.SetActive(eff_02, false);
			NGUITools.SetActive(eff_02, true);
		}
		else
		{
			GameObject eff = m_Eff_get.transform.FindChild( "eff" ).gameObject;
			NGUITools.SetActive(eff, false);
			NGUITools.SetActive(eff, true);

			GameObject eff_01 = m_Eff_get.transform.FindChild( "eff_01" ).gameObject;
			NGUITools.SetActive( eff_01, false );
			NGUITools.SetActive( eff_01, true );
		}

		GameObject icon = m_Eff_get.transform.FindChild( "icon" ).gameObject;
		Utility.PlayTween( icon.GetComponents<UITweener>(), false );

		// When the first TweenPosition finishes, OnFinished_Eff_get hides the children and tells
		// the bottom UI and drop manager the collection has ended.
		NGUITools.SetActive( m_Eff_get, true );
		
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "se045", false, 1.0f );
	}

	// 敵攻撃エフェクト描画.
	public List<AttackEffectInfo> DrawAttackEffect()
	{
		// Six fixed local positions, one per possible attack effect; each is used at most once per
		// call.
		List<Vector2> listPos = new List<Vector2>();
		listPos.Add( new Vector2( -200, -150 ) );
		listPos.Add( new Vector2( -125, -100 ) );
		listPos.Add( new Vector2(  -50,  -30 ) );
		listPos.Add( new Vector2(  150,  -80 ) );
		listPos.Add( new Vector2(  100,  -20 ) );
		listPos.Add( new Vector2(   20, -120 ) );

		// More effects than positions returns null and leaves every effect's state unchanged.
		if ( m_aAttackEffect.Count > listPos.Count )
		{
			Debug.LogError( "pos is few." );
			return null;
		}

		float fTmpTime = 1.0f;
		for ( int i = 0; i < m_aAttackEffect.Count; i++ )
		{
			GameObject gameObject = m_aAttackEffect[i].m_eff_attack_enemy_00;
			// Takes a random remaining position and removes it, so no two effects share a spot.
			int iPos = UnityEngine.Random.Range(0, listPos.Count);
			gameObject.transform.localPosition = new Vector3(listPos[iPos].x, listPos[iPos].y, gameObject.transform.localPosition.z);
			listPos.RemoveAt( iPos );

			// 時間差発動.
			m_aAttackEffect[i].m_fTime = fTmpTime;

			// 待機状態に変更.
			m_aAttackEffect[i].m_eState = AttackEffectInfo.eState.WAIT;

			fTmpTime += 0.2f;
		}

		// The same list Callback_Run updates, so callers can poll IsActive or GetPosition on the
		// returned entries.
		return m_aAttackEffect;
	}

	// フレンドの描画.
	public void DrawFriendAttack()
	{
		// Off then on restarts the friend icon's presentation; the icon exists only when a friend
		// was present at Setup.
		NGUITools.SetActive( m_Friend.m_Friend_Attack, false );
		NGUITools.SetActive( m_Friend.m_Friend_Attack, true );
	}

	// フレンド演出のworld情報.
	public Vector2 GetFriendAttackPosition()
	{
		// World position of the icon's anchor, with z dropped.
		Vector3 vPos = Utility.GetWorldPosition( m_Friend.m_pos_friend );
		return new Vector2( vPos.x, vPos.y );
	}


	// 女の子ゲージ回収演出.
	public void DrawSpmCollect()
	{
		// The tween's finish callback, OnFinished_spm_collect, hides it again.
		NGUITools.SetActive( m_spm_collect, true );
		Utility.PlayTween( m_spm_collect.GetComponent<UITweener>(), false );
	}

	// 敵かっぱらい演出.
	public void DrawCharaGet()
	{
		// スコア情報表示.
		GameObject valueObj = m_chara_get.transform.FindChild("Label_score").gameObject;
		// Message 112 formats the stage's enemy capture score and message 113 the enemy's name;
		// both are read at call time.
		valueObj.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 112, BattleGlobalInterface.Parameter.GetStageParameter().enemy_get_score.ToString() );

		// 獲得メッセージ表示.
		GameObject msgObj = m_chara_get.transform.FindChild("Label_get").gameObject;
		msgObj.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 113, BattleGlobalInterface.Enemy.GetCharacterParameter().name_msg.GetMessage() );

		NGUITools.SetActive( m_chara_get, true );
		Utility.PlayTween( m_chara_get, false, true, false );
	}

	// サポートスキル名の表示.
	public void DrawSupportSkillName( string name, int level )
	{
		NGUITools.SetActive( m_SupportSkill_Name, true );
		// Activated and replayed before the labels are set.
		Utility.PlayTween( m_SupportSkill_Name, false, true, false );

		GameObject supportSkillName = m_SupportSkill_Name.transform.FindChild("Label_skill").gameObject;
		supportSkillName.GetComponent<UILabel>().text = name;

		GameObject supportSkillLabel = m_SupportSkill_Name.transform.FindChild("Label_Lv_value").gameObject;
		// Message 20 formats the skill level shown beside the name.
		supportSkillLabel.GetComponent<UILabel>().text = UIManager.GetDialogMessage( 20, level );
	}
	
	// スピードクリアボーナス表示.
	public void DrawSpeedClearBonus( int bonus )
	{
		GameObject bonusValue = m_Trans_Speed_Bonus.transform.FindChild( "bonus_item/bonus/bonus_value" ).gameObject;
		// The bonus value is converted to a double-byte string before being shown.
		bonusValue.GetComponent<UILabel>().text =  Utility.ConvertNumberToDoubleByteString( bonus );
		NGUITools.SetActive( m_Trans_Speed_Bonus , true );
	}

	
	// Whiteの演出.
	public void WhiteIn()
	{
		UITweener tween = m_whiteOut.GetComponent<UITweener>();
		// Toggle reverses the white tween's current direction.
		tween.Toggle();
	}

	// White演出の呼び出し.
	public void WhiteOut()
	{
		UITweener uiTween = m_whiteOut.GetComponent<UITweener>();
		// Plays the white tween forward and makes sure the overlay is visible.
		uiTween.Play(true);
		NGUITools.SetActive(m_whiteOut, true);
	}

	// White演出表示のオンオフ.
	public void SetVisibleWhiteOut( bool b )
	{
		NGUITools.SetActive(m_whiteOut, b);
	}


	// 空きが存在しているかを取得.
	private DamageInfo GetFreeDamage()
	{
		// Linear scan in pool order, so lower indices are reused first.
		for ( int i = 0; i < m_aDamage.Length; i ++ )
		{
			if ( m_aDamage[i].m_fTime <= 0 )
			{
				return m_aDamage[i];
			}
		}
		return null;
	}

	// サポートアタック演出.
	public void SetCooperationIn( int combo )
	{
		// Counts of zero or less are ignored; nothing is shown.
		if ( combo <= 0 )
		{
			return;
		}
		// The in tween plays only when the banner is hidden, so repeated calls during one chain
		// only update the number.
		if ( NGUITools.GetActive( m_CombinationSkill.m_cooperation ) == false )
		{
			Utility.PlayTween( m_CombinationSkill.m_cooperation.GetComponent<UITweener>(), false );
			NGUITools.SetActive( m_CombinationSkill.m_cooperation, true );
		}

		// コンボに変更がある場合は更新を行う.
		if ( m_CombinationSkill.m_iCombo != combo )
		{
			GameObject num = m_CombinationSkill.m_cooperation.transform.FindChild( "num" ).gameObject;

			Utility.ReplayAnimation( num.transform.gameObject, string.Empty );
			// Two digit sprites, ones and tens, switched on before SetNumberSprites writes them.
			UISprite[] numSprites = new UISprite[2];
			numSprites[0] = num.transform.FindChild( "count01" ).gameObject.GetComponent<UISprite>();
			numSprites[1] = num.transform.FindChild( "count10" ).gameObject.GetComponent<UISprite>();
			NGUITools.SetActive( num.transform.FindChild( "count01" ).gameObject, true );
			NGUITools.SetActive( num.transform.FindChild( "count10" ).gameObject, true );

			Utility.SetNumberSprites( combo, numSprites, false );

			m_CombinationSkill.m_iCombo = combo;
		}
	}
	public void SetCooperationOut()
	{
		// Plays the second tweener, the one bound to OnFinished_cooperation in Setup, which hides
		// the banner and resets the count.
		Utility.PlayTween( m_CombinationSkill.m_cooperation.GetComponents<UITweener>()[1], false );
	}

	// エネミーアタック演出.
	public void SetEnemyAttackIn()
	{
		NGUITools.SetActive( m_Enemy_Attack, true );
	}
	public void SetEnemyAttackOut()
	{
		NGUITools.SetActive( m_Enemy_Attack, false );
	}

	// 発動時間のスキル演出.
	public void SetInvokeTimeSkillIn()
	{
		NGUITools.SetActive( m_InvokeTimeSkill.m_invoketime_skill, true );
	}
	public void SetInvokeTimeSkillOut()
	{
		NGUITools.SetActive( m_InvokeTimeSkill.m_invoketime_skill, false );
	}


	// スキップボタン演出.
	public void SetSkipButtonIn()
	{
		NGUITools.SetActive( m_Button_skip, true );
		// Shows the skip button and plays all of its tweens.
		Utility.PlayTween( m_Button_skip.GetComponents<UITweener>(), false );
	}
	public void SetSkipButtonOut()
	{
		NGUITools.SetActive( m_Button_skip, false );
	}

	// スペシャルスキルの必殺技演出.
	public void SetPlayerSpecialSkillEffectIn()
	{
		// The assist overlay is switched on as well; it was loaded only for SUPPORT skills.
		Utility.PlayTween( m_SpecialSkill_Player.m_eff_Spm, false, true, false );
		NGUITools.SetActive( m_SpecialSkill_Player.m_eff_Spm, true );
		NGUITools.SetActive( m_SpecialSkill_Player.m_eff_Spmassist_00, true );
	}
	public void SetPlayerSpecialSkillEffectOut()
	{
		// Out hides both the skill effect and its assist overlay.
		NGUITools.SetActive( m_SpecialSkill_Player.m_eff_Spm, false );
		NGUITools.SetActive( m_SpecialSkill_Player.m_eff_Spmassist_00, false );
	}

	// エネミーのスペシャルスキルの必殺技演出.
	public void SetEnemySpecialSkillEffectIn()
	{
		Utility.PlayTween( m_SpecialSkill_Enemy.m_eff_Spm, false, true, false );
		NGUITools.SetActive( m_SpecialSkill_Enemy.m_eff_Spm, true );
		NGUITools.SetActive( m_SpecialSkill_Enemy.m_eff_Spmassist_00, true );
	}
	public void SetEnemySpecialSkillEffectOut()
	{
		NGUITools.SetActive( m_SpecialSkill_Enemy.m_eff_Spm, false );
		NGUITools.SetActive( m_SpecialSkill_Enemy.m_eff_Spmassist_00, false );
	}

	// プレイヤーターン演出.
	public void SetPlayerTurnIn()
	{
		// Relies on m_player_turn having been found in Setup, which happens only in the tutorial
		// or while area 2 is closed.
		Utility.PlayTween( m_player_turn, false, true, false );
		NGUITools.SetActive( m_player_turn, true );
	}
	public void SetPlayerTurnOut()
	{
		NGUITools.SetActive( m_player_turn, false );
	}

	// ターン演出非表示.
	private void OnFinished_logo()
	{
		NGUITools.SetActive( m_turn_change, false );
	}

	// アタックターン表示終了.
	private void OnFinished_attack_turn()
	{
		NGUITools.SetActive( m_attack_turn, false );
	}

	// 踊りターン表示終了.
	private void OnFinished_dance_turn()
	{
		NGUITools.SetActive( m_dance_turn, false );
	}

	// 女ゲージ回収演出終了.
	private void OnFinished_spm_collect()
	{
		NGUITools.SetActive( m_spm_collect, false );
	}

	// 敵かっぱらい演出終了.
	private void OnFinished_chara_get()
	{
		NGUITools.SetActive( m_chara_get, false );
	}

	// コンビネーションアタック関連.
	private void OnFinished_cooperation()
	{
		// Bound to the cooperation banner's second tweener in Setup.
		NGUITools.SetActive( m_CombinationSkill.m_cooperation, false );

		// 次回描画の為、コンボリセット.
		m_CombinationSkill.m_iCombo = 0;
	}


	private void OnFinished_Eff_get()
	{
		// Hides the children restarted for the variant DrawGetEffect chose, then notifies the
		// bottom UI and drop manager that the collection has ended.
		if ( m_Eff_get == m_Eff_get_02 )
		{
			GameObject eff_00 = m_Eff_get.transform.FindChild( "eff_00" ).gameObject;
			NGUITools.SetActive(eff_00, false);

			GameObject eff_01 = m_Eff_get.transform.FindChild( "eff_01" ).gameObject;
			NGUITools.SetActive(eff_01, false);
		}
		else
		{
			GameObject eff = m_Eff_get.transform.FindChild( "eff" ).gameObject;
			NGUITools.SetActive(eff, false);
		}

		BattleGlobalInterface.UIBottom.DrawGetUnitsEffect();
		BattleGlobalInterface.DropManager.DrawingCharacterEnd();
	}





	public bool IsClickSkipButton()
	{
		// True when IsClick reports the skip button; its index is the position given to it in the
		// click list built in Setup.
		return IsClick( (int)eButton.SKIP );
	}
}
