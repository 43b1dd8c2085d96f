//=============================================================================
/**
 *	 @file		DamageBalance.cs
 */
//=============================================================================

//-----------------------------------------------------------------------------
/*						 STRUCTURE
-----------------------------------------------------------------------------*/
[System.Serializable]
public class DamageBalance
{
	///< Custom変数
	//-------------------------------------------------------------------------
	// 基礎値
	public	float			m_MissRatio			= 0.0f;
	public	float			m_BadRatio			= 0.0f;
	/// <summary>
	/// Miss and bad ratios default to 0.0, while the other ratios climb from 1.0 to 1.25 and 1.5.
	/// </summary>
	public	int[]			m_Size				= { 300, 999 };
	public	float			m_Ratio				= 1.0f;
	public	float			m_GoodRatio			= 1.25f;
	public	float			m_PerfectRatio		= 1.5f;

	// 属性
	public	float			m_ElementWeakRatio			= 0.75f;
	/// <summary>
	/// The public fields are serialized, so these element defaults can be tuned per instance in
	/// Unity's Inspector.
	/// </summary>
	public	float			m_ElementStrongRatio		= 1.75f;

	// サポート属性
	public	float			m_ElementWeakSupportRatio	= 0.75f;
	/// <summary>
	/// The support values share the 0.75 and 1.75 defaults but are stored apart, so they can be
	/// tuned separately.
	/// </summary>
	public	float			m_ElementStrongSupportRatio	= 1.75f;
}
