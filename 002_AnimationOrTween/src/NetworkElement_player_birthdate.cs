/*
 * Posts the birthdate held in the temporary user data, then on success copies the birthdate the
 * server returns into the persistent user record, so the stored value is the one the server
 * accepted.
 */
using System.Collections.Generic;

/// <summary>
/// プレイヤー生年月日
/// </summary>
public class NetworkElement_player_birthdate : NetworkElement_player
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "birthdate";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		// The value comes from the temporary data, not from the user record that the success
		// callback overwrites.
		dic.Add("birthdate", UserDataManager.GetTemp().m_strBirthDate);
		return dic;
	}

	/// <summary>
	/// 通信成功時のコールバック
	/// </summary>
	protected override bool Callback_OnSuccess()
	{
		JsonDic data = this.GetJson();

		UserDataManager.GetUser().m_strBirthDate = data.GetString("birthdate");

		return true;
	}
}
