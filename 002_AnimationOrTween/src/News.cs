/*
 * Holds one news entry: its type, body, article and publish date. Its banner URL and transition
 * lists start empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UserDataStructures
{
	/// <summary>
	/// ニュース
	/// </summary>
	public class News : Base
	{
		public long				m_lUniqueID;						// ユニークID
		public Constant.eNewsType	m_eNewsType;						// ニュースタイプ
		public string			m_strBody;							// 本文
		public string			m_strArticle;						// 記事
		public System.DateTime	m_dtOpDate = new System.DateTime();	// 公開日時
		public List<UINoticeForm.eTransition>	m_aeTransition = new List<UINoticeForm.eTransition>();	// 遷移先
		public List<string>		m_astrBanner_URL = new List<string>();			// バナーURLリスト
	}
}
