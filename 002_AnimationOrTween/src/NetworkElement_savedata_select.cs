using System.Collections.Generic;

/// <summary>
/// セーブデータ選択
/// </summary>
public class NetworkElement_savedata_select : NetworkElement_savedata
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "select";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();

		UserDataStructures.Save save = UserDataManager.GetSave();

		// Only BACKUPID and NEW set a type here; UUID and any other value send the hash alone,
		// unlike the continuation check, which accepts UUID.
		switch (save.m_Temp.m_eSaveDataType)
		{
			case Constant.eSaveDataType.BACKUPID: dic.Add("type", "backupid"); break;
			case Constant.eSaveDataType.NEW: dic.Add("type", "new"); break;
		}
		dic.Add("hash", save.m_Temp.m_strHash);

		return dic;
	}
}
