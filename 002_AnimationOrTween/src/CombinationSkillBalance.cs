//=============================================================================
/**
 *	 @file		CombinationSkillBalance.cs
 */
//=============================================================================

//-----------------------------------------------------------------------------
/*						 STRUCTURE
-----------------------------------------------------------------------------*/
[System.Serializable]
public class CombinationSkillBalance
{
	///< Custom変数
	//-------------------------------------------------------------------------
	public float[]		m_AttackRatio		= { 1.0f, 1.0f, 1.1f, 1.15f, 1.20f, 1.25f, 1.30f, 1.35f, 1.40f, 1.45f, 1.50f };
	/// <summary>
	/// Both arrays have eleven entries: 1.0, 1.0, then steps of 0.05 from 1.1 up to 1.5. The
	/// recover values match the attack values one for one.
	/// </summary>
	public float[]		m_RecoverRatio		= { 1.0f, 1.0f, 1.1f, 1.15f, 1.20f, 1.25f, 1.30f, 1.35f, 1.40f, 1.45f, 1.50f };
}
