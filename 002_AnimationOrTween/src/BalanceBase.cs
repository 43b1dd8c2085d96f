//=============================================================================
/**
 *  @file   BalanceBase.cs	
 */
//=============================================================================

//-----------------------------------------------------------------------------
/*                      STRUCTURE
-----------------------------------------------------------------------------*/
// BalanceBase
public abstract class BalanceBase
{
	///< Custom変数
	//-------------------------------------------------------------------------
	protected			string					m_strHash;


	///< Custom関数
	//-------------------------------------------------------------------------
	/**
	 * @brief		Hashの取得
	 * @retval					string		バランスからHashを作成
	 */
	public abstract string GetHash();


	/**
	 * @brief コンストラクタ
	 */
	protected BalanceBase(){}


	/**
	 * @brief		Hash値の設定
	 */
	public void SetHash()
	{
		// Snapshot of the current values; call after they are final, or the first check fails.
		m_strHash = this.GetHash();
	}

	/**
	 * @brief		チート検出
	 * @retval					bool		true	= チート判定
	 */
	public bool IsCheat()
	{
		// Any change to a hashed value after SetHash makes this return true.
		if( m_strHash == this.GetHash() ) return false;

		return true;
	}
}
