//=============================================================================
/**
 *	 @file		SpecialSkillBalance.cs
 */
//=============================================================================

//-----------------------------------------------------------------------------
/*						 STRUCTURE
-----------------------------------------------------------------------------*/
[System.Serializable]
public class SpecialSkillBalance
{
	///< Custom変数
	//-------------------------------------------------------------------------
	public	float		m_PerfectAdd		= 10.0f;
	/// <summary>
	/// This class does not derive from BalanceBase, so these values are never hashed or checked.
	/// </summary>
	public	float		m_GoodAdd			= 5.0f;
	public	float		m_EnemyAddRatio		= 1.0f;
}
