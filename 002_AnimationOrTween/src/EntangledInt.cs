/// <summary>
/// 改竄検知付きint (暗号化した値と反転した控えを持ち, 食い違えば m_bValidate を落とす)
/// </summary>
public class EntangledInt : EncryptInt
{
	public static bool	m_bValidate = true;		// false: 改竄を検知した

	protected int	m_iShadow;					// 控え (値の反転)

	/// <summary>
	/// 値
	/// </summary>
	public new int Value
	{
		get
		{
			int value = base.Value;
			if( m_iShadow != ~value ) {
				m_bValidate = false;
			}
			return value;
		}
		set
		{
			base.Value	= value;
			m_iShadow	= ~value;
		}
	}

	public EntangledInt()
	{
		Value = 0;
	}
}
