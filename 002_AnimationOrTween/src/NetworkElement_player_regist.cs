/*
 * Registers a new player by posting the typed nickname, the invite code from the invite data's
 * temporary copy and the character ID of the first tutorial draw. On success it stores the
 * nickname the server returns as the user's name.
 */
using System.Collections.Generic;

/// <summary>
/// プレイヤー登録
/// </summary>
public class NetworkElement_player_regist : NetworkElement_player
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "regist";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("nickname", UserDataManager.GetUser().m_Temp.m_strUserName);
		dic.Add("invite_code", UserDataManager.GetInvite().m_Temp.m_strInviteCode);
		// The tutorial draw list needs at least one entry before this request is built, because
		// index 0 is read directly.
		dic.Add("get_chara_id", TutorialManager.DrawingCharacterList[0].m_Character.m_Character.charaID);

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
