/*
 * Posts the nickname the player typed, which is kept in the user's temporary data, and on success
 * stores the nickname the server sends back as the user's name, so the saved name is the server's
 * version rather than the raw input.
 */
using System.Collections.Generic;

/// <summary>
/// プレイヤー情報
/// </summary>
public class NetworkElement_player_edit : NetworkElement_player
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "edit";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost() {
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("nickname", UserDataManager.GetUser().m_Temp.m_strUserName );
		return dic;
	}

	/// <summary>
	/// 通信成功時のコールバック
	/// </summary>
	protected override bool Callback_OnSuccess()
	{
		JsonDic data = this.GetJson();

		string name = data.GetString("nickname");

		UserDataManager.GetUser().m_strName = name;
		return true;
	}
}
