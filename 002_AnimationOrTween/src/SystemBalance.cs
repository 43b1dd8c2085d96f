//=============================================================================
/**
 *	 @file		SystemBalance.cs
 */
//=============================================================================

//-----------------------------------------------------------------------------
/*						 STRUCTURE
-----------------------------------------------------------------------------*/
[System.Serializable]
public class SystemBalance : BalanceBase
{
	///< Custom変数
	//-------------------------------------------------------------------------
	// スタミナコイン消費量
	public int	m_StaminaCoin	= 1;

	// コンティニューコイン消費量
	public int	m_ContinueCoin	= 1;


	///< Custom関数
	//-------------------------------------------------------------------------
	/**
	 * @brief		Hashの取得
	 * @retval					string		バランスからHashを作成
	 */
	public override string GetHash()
	{
		// With the defaults this gives "11". Changing either coin count after Awake makes the hash
		// differ from the snapshot, and IsCheat returns true.
		string strHash = string.Empty;

		strHash += m_StaminaCoin.ToString();
		strHash += m_ContinueCoin.ToString();

		return strHash;
	}
}
