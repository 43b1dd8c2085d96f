/*
 * Fetches news items from the news endpoint and adds one entry for each numerically keyed item to
 * the list from GetNewsList(true). Each entry keeps its type, body, article, four transition
 * values, open date and the non-empty banner URLs.
 */
using System.Collections;
using System.Collections.Generic;

//------------------------------------------------------------
// システムから受け取る特別なニュースを管理します.
//------------------------------------------------------------
public class NetworkElement_news : NetworkElement_JSON
{
	//============================================================
	// 生成と破棄.
	//============================================================
	public NetworkElement_news() : base()
	{
	}

	//============================================================
	// 通信.
	//============================================================
	//------------------------------------------------------------
	//------------------------------------------------------------
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "news";
	}

	//------------------------------------------------------------
	//------------------------------------------------------------
	protected override bool Callback_OnSuccess()
	{
		JsonDic json = GetJson();
		// The list is not cleared here. Items are appended to whatever GetNewsList(true) returns.
		List<UserDataStructures.News> list = UserDataManager.GetNewsList(true);

		JsonDic news_list = json.GetJsonDic("news_list");
		if (news_list != null) {
			ICollection keys = news_list.GetKeys();
			if (keys != null) {
				foreach (string key in keys) {
					JsonDic temp = news_list.GetJsonDic(key);
					UserDataStructures.News data = new UserDataStructures.News();
					// A key that is not a long skips the item entirely.
					if (long.TryParse(key, out data.m_lUniqueID) == true) {
						data.m_eNewsType		= (Constant.eNewsType)temp.GetInt("type");
						data.m_strBody			= temp.GetString("body", true);
						data.m_strArticle		= temp.GetString("article", true);
						// All four transition values are added for each item, so positions 0 to 3
						// line up with transitions_no_1 to transitions_no_4.
						data.m_aeTransition.Add((UINoticeForm.eTransition)temp.GetInt("transitions_no_1"));
						data.m_aeTransition.Add((UINoticeForm.eTransition)temp.GetInt("transitions_no_2"));
						data.m_aeTransition.Add((UINoticeForm.eTransition)temp.GetInt("transitions_no_3"));
						data.m_aeTransition.Add((UINoticeForm.eTransition)temp.GetInt("transitions_no_4"));
						System.DateTime.TryParse(temp.GetString("op_date", true), out data.m_dtOpDate);

						data.m_astrBanner_URL.Add(temp.GetString("banner_url_1", true));
						data.m_astrBanner_URL.Add(temp.GetString("banner_url_2", true));
						data.m_astrBanner_URL.Add(temp.GetString("banner_url_3", true));
						data.m_astrBanner_URL.Add(temp.GetString("banner_url_4", true));
						// Empty banner strings are removed after all four are added, so the list
						// holds 0 to 4 URLs and positions can shift. If only banner_url_1 and
						// banner_url_3 are set, the list holds those two at indices 0 and 1.
						data.m_astrBanner_URL.RemoveAll(delegate(string url) { return url == string.Empty; });

						list.Add(data);
					}
				}
			}
		}

		return true;
	}
}
