//=============================================================================
/**
 *	 @file		BalanceAdjustingManager.cs
 */
//=============================================================================

//-----------------------------------------------------------------------------
/*						 INCLUDES
-----------------------------------------------------------------------------*/
using System.Collections.Generic;

//-----------------------------------------------------------------------------
/*						 STRUCTURE
-----------------------------------------------------------------------------*/
// BalanceAdjustingManager
public class BalanceAdjustingManager : SingletonMonoBehaviour<BalanceAdjustingManager>
{
	///< Custom変数
	//-------------------------------------------------------------------------
	// Hash保持用テーブル
	protected			List<BalanceBase>	m_aTable			= new List<BalanceBase>();

	// ハッシュチェック用テーブルの確認インデックス
	protected			int					m_iHashCheckIndex;

	// System
	public				SystemBalance		m_System			= new SystemBalance();

	// レベル
	public				LevelBalance		m_Level				= new LevelBalance();

	// サポートキャラクター
	public				SupportCharacterBalance	m_SupportCharacter	= new SupportCharacterBalance();

	// スコア
	public				ScoreBalance		m_Score				= new ScoreBalance();

	// 基礎値
	public				DamageBalance		m_Damage			= new DamageBalance();

	// サポートスキル
	public				SupportSkillBalance	m_SupportSkill		= new SupportSkillBalance();

	// 合体スキル
	public				CombinationSkillBalance	m_CombinationSkill	= new CombinationSkillBalance();

	// 必殺技
	public				SpecialSkillBalance	m_SpecialSkill		= new SpecialSkillBalance();

	// ドロップ
	public				DropBalance			m_Drop				= new DropBalance();


	///< Custom関数
	//-------------------------------------------------------------------------
	public static SystemBalance System
	{
		// Each static accessor goes through the singleton instance and returns the shared object,
		// so changes made through any caller are seen by all.
		get { return SingletonMonoBehaviour<BalanceAdjustingManager>.Instance.m_System; }
	}

	public static LevelBalance Level
	{
		get { return SingletonMonoBehaviour<BalanceAdjustingManager>.Instance.m_Level; }
	}

	public static SupportCharacterBalance SupportCharacter
	{
		get { return SingletonMonoBehaviour<BalanceAdjustingManager>.Instance.m_SupportCharacter; }
	}

	public static ScoreBalance Score
	{
		get { return SingletonMonoBehaviour<BalanceAdjustingManager>.Instance.m_Score; }
	}

	public static DamageBalance Damage
	{
		get { return SingletonMonoBehaviour<BalanceAdjustingManager>.Instance.m_Damage; }
	}

	public static SupportSkillBalance SupportSkill
	{
		get { return SingletonMonoBehaviour<BalanceAdjustingManager>.Instance.m_SupportSkill; }
	}

	public static CombinationSkillBalance CombinationSkill
	{
		get { return SingletonMonoBehaviour<BalanceAdjustingManager>.Instance.m_CombinationSkill; }
	}

	public static SpecialSkillBalance SpecialSkill
	{
		get { return SingletonMonoBehaviour<BalanceAdjustingManager>.Instance.m_SpecialSkill; }
	}

	public static DropBalance DropBalance
	{
		get { return SingletonMonoBehaviour<BalanceAdjustingManager>.Instance.m_Drop; }
	}


	/**
	 * @brief 初期化.
	 */
	protected override void Awake()
	{
		// The base singleton setup runs before the table is filled.
		base.Awake();

		// Hashテーブルに登録
		m_aTable.Add( m_System );
		// Only System and Level are hashed and checked; the other balance objects are never added
		// to the table.
		m_aTable.Add( m_Level );

		// Hash登録
		for( int i = 0; i < m_aTable.Count; i++ )
		{
			// Records each entry's hash of its values at Awake; IsCheat later compares the current
			// values against this snapshot.
			m_aTable[i].SetHash();
		}
	}


	/**
	 * @brief			更新.
	 */
	void Update()
	{
		// One table entry is checked per frame in rotation. With two entries, each is checked
		// every other frame. This relies on Awake having filled the table.
		if( m_aTable[m_iHashCheckIndex].IsCheat() )
		{ // チート判定
			// Nothing in this class sets the flag back to true.
			EntangledInt.m_bValidate = false;	// トラップ発動
		}

		m_iHashCheckIndex++;
		// Wraps the index back to the first entry.
		if( m_iHashCheckIndex >= m_aTable.Count )
		{
			m_iHashCheckIndex = 0;
		}
	}
}
