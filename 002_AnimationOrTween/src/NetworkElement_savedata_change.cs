/*
 * Posts the hash from the save data's temporary copy to the change endpoint; the class adds no
 * success handling of its own.
 */
using System.Collections.Generic;

/// <summary>
/// セーブデータ引き継ぎ
/// </summary>
public class NetworkElement_savedata_change : NetworkElement_savedata
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "change";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();

		UserDataStructures.Save save = UserDataManager.GetSave();

		dic.Add("hash", save.m_Temp.m_strHash);

		return dic;
	}
}
