using System.Collections.Generic;

/// <summary>
/// アセットバンドルのパックリストCSVアクセサ.
/// </summary>
public class ResourcePackList : ResourceCSV
{
	/// <summary>
	/// アセットバンドルのパックリストCSVカラムの識別子.
	/// </summary>
	public enum eColumn
	{
		GROUP = 0,
		FE_MD5,
		FE_DECODE_KEY,
		FILENAME_MD5,
		DATE,
		TIME,
		FILENAME,
		NUM,
	}

	/// <summary>
	/// 格納しているパックの種類.
	/// </summary>
	public enum eType
	{
		COMMON = 0,
		PLATFORM,
		NUM,
	}

	/// <summary>
	/// スクリプト用のパック情報構造体.
	/// </summary>
	public class PackInfo
	{
		public eType m_eType;						/// 格納しているパックの種類
		public string[] m_astrValue = new string[(int)eColumn.NUM];	/// カラムの値

		/// <summary>
		/// ファイル名を返す.
		/// </summary>
		/// <returns>ファイル名.</returns>
		public string GetFileName()
		{
			// Returns the hashed name column, not FILENAME, which holds the plain name used for
			// the extension check.
			return  m_astrValue[(int)eColumn.FILENAME_MD5];
		}

		/// <summary>
		/// サウンドファイルかどうかを返す.
		/// </summary>
		/// <returns>サウンドファイルかどうか.</returns>
		public bool IsSoundFile()
		{
			// Only .acb and .awb count as sound; the match is case-sensitive, so ".ACB" returns
			// false.
			string strExt = System.IO.Path.GetExtension(m_astrValue[(int)eColumn.FILENAME]);
			if(strExt == ".acb" || strExt == ".awb")
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// 格納しているパックの種類.
	/// </summary>
	public eType m_eType;

	/// <summary>
	/// アタッチ.
	/// </summary>
	/// <param name="csv">アタッチするCSVのテキスト.</param>
	/// <param name="type">格納しているパックの種類.</param>
	public void Attach(string csv, eType type)
	{
		Attach(csv);
		m_eType = type;
	}

	/// <summary>
	/// パック情報のリストを返す.
	/// </summary>
	/// <returns>パック情報のリスト.</returns>
	public List<PackInfo> GetPackList()
	{
		List<PackInfo> aPackInfo = new List<PackInfo>();
		int iPackNum = GetRowNumber();
		// Row 0 is skipped as the header, so a CSV with only a header, or an empty one, yields an
		// empty list.
		for (int iPackIdx = 1; iPackIdx < iPackNum; ++iPackIdx) {
			PackInfo packInfo = new PackInfo();
			// Every pack takes the type set by the last Attach(csv, type) call, so attach before
			// reading.
			packInfo.m_eType = m_eType;
			// Columns are read by position, so the order of eColumn must match the CSV column
			// order.
			for (int iColumnIdx = 0; iColumnIdx < (int)eColumn.NUM; ++iColumnIdx) {
				packInfo.m_astrValue[iColumnIdx] = GetString( iColumnIdx, iPackIdx );
			}

			aPackInfo.Add(packInfo);
		}
		return aPackInfo;
	}
}
