using System.Collections;

/// <summary>
/// JSON配列
/// </summary>
public class JsonList
{
	private IList	m_aList;						// 中身

	public JsonList( IList list )
	{
		m_aList = list;
	}

	public int GetCount()
	{
		return m_aList.Count;
	}

	/// <summary>
	/// 要素 (数値はJSONの読みのまま)
	/// </summary>
	public IList GetList()
	{
		return m_aList;
	}

	public JsonDic GetJsonDic( int index )
	{
		return JsonDic.ToJsonDic( m_aList[index] );
	}
}
