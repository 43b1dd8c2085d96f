//=============================================================================
/**
 *	 @file		LevelBalance.cs
 */
//=============================================================================

//-----------------------------------------------------------------------------
/*						 STRUCTURE
-----------------------------------------------------------------------------*/
// LevelBalance
[System.Serializable]
public class LevelBalance : BalanceBase
{
	///< Custom変数
	//-------------------------------------------------------------------------
	// ナビーが先行で入力が完了してしまう秒数.
	public	float		m_NaviPrematureTime		= 0.5f;

	// BADタイミング秒数.
	public	float		m_BadTime				= 0.2f;

	// GOODタイミング秒数.
	public	float		m_GoodTime				= 0.2f;

	// PERFECTタイミング秒数.
	public	float		m_PerfectTime			= 0.1f;


	///< Custom関数
	//-------------------------------------------------------------------------
	/**
	 * @brief		Hashの取得
	 * @retval					string		バランスからHashを作成
	 */
	public override string GetHash()
	{
		// The four values are joined as text with no separator; with the defaults this gives
		// "0.50.20.20.1" under a culture that uses a dot as the decimal mark.
		string strHash = string.Empty;

		strHash += m_NaviPrematureTime.ToString();
		strHash += m_BadTime.ToString();
		strHash += m_GoodTime.ToString();
		strHash += m_PerfectTime.ToString();

		// Changing any of these fields after Awake makes IsCheat return true for this object.
		return strHash;
	}
}
