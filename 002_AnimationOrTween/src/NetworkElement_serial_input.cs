/*
 * Sends the serial code the player entered, with spaces removed, and stores the server's integer
 * result, cast to the serial code result enum, in the temporary data for the caller to inspect.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// シリアルコード入力
/// </summary>
public class NetworkElement_serial_input : NetworkElement_serial
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "input";
	}

	/// <summary>
	/// POSTデータの取得
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, object> GetPost()
	{
		Dictionary<string, object> dic = new Dictionary<string, object>();
		string snStr = UserDataManager.GetTemp().m_strSerialCode;
		// Only ASCII spaces are removed, so "ABCD EFGH" becomes "ABCDEFGH" while tabs and other
		// whitespace pass through.
		snStr = snStr.Replace(" ", string.Empty);
		dic.Add("serial_code", snStr);

		return dic;
	}

	/// <summary>
	/// 通信成功時のコールバック
	/// </summary>
	protected override bool Callback_OnSuccess()
	{
		JsonDic data = this.GetJson();

		UserDataStructures.Temp temp = UserDataManager.GetTemp();
		// The raw integer is cast without checking, so a result code with no enum member is stored
		// as that number.
		temp.m_eSerialCodeResult = (Constant.eSerialCodeResult)data.GetInt("result");

		return true;
	}
}
