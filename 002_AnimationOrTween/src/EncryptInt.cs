/// <summary>
/// 暗号化int (メモリ上は乱数の鍵でXORして持つ)
/// </summary>
public class EncryptInt
{
	private static System.Random	m_Random = new System.Random();

	protected int	m_iKey;						// 鍵
	protected int	m_iEncrypt;					// 暗号化した値

	public EncryptInt()
	{
		Value = 0;
	}

	/// <summary>
	/// 値 (書くたびに鍵を替える)
	/// </summary>
	public int Value
	{
		get { return m_iEncrypt ^ m_iKey; }
		set
		{
			m_iKey		= m_Random.Next( int.MinValue, int.MaxValue );
			m_iEncrypt	= value ^ m_iKey;
		}
	}
}
