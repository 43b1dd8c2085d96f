/*
 * Parses every response body as JSON and takes the status code from it, or from NetworkManager's
 * default when that default is zero or more. Only OK (200) returns true, so subclass
 * Callback_OnSuccess code runs only for 200 replies, with the parsed data available through
 * GetJson. Before deciding, it syncs the user-data clock from "X-Serve-Date". For several non-OK
 * codes it stores side data in NetworkManager or the save temp area and then fails.
 */
using UnityEngine;
using System;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素
/// </summary>
public class NetworkElement_JSON : NetworkElement
{
	//! JSONデータ
	private JsonDic m_Json;

	/// <summary>
	/// JSONデータの取得
	/// </summary>
	/// <returns>JSONデータ</returns>
	protected JsonDic GetJson()
	{
		// Null until Callback_OnReceive parses a response; subclasses read it in
		// Callback_OnSuccess, which only runs after that parse.
		return m_Json;
	}

	/// <summary>
	/// レスポンス後のコールバック
	/// </summary>
	/// <returns>true:成功 false:失敗</returns>
	/// <param name="www">レスポンス値</param>
	protected override bool Callback_OnReceive(UnityEngine.WWW www)
	{
		// An empty body fails here, before any parsing, which gives the request the ON_RECEIVE
		// error.
		if (www.text == string.Empty)
		{
			Debug.LogWarning("www.text is nothing.");
			return false;
		}

		// JSON変換
		m_Json = new JsonDic(www.text);

		// ステータスコードの変換
		if (SingletonMonoBehaviour<NetworkManager>.Instance.GetDefaultStatusCode() < 0)
		{
			// A negative manager default means the code comes from "status_code" in the body.
			// Otherwise the default overrides the server, so a default of 200 makes every
			// non-empty reply count as success.
			m_iStatusCode = m_Json.GetInt("status_code");
		}
		else
		{
			m_iStatusCode = SingletonMonoBehaviour<NetworkManager>.Instance.GetDefaultStatusCode();
		}
		// 日時の同期
		DateTime serve_date;
		// If the value is missing or unparsable, the clock is left unchanged.
		if (DateTime.TryParse(m_Json.GetString("X-Serve-Date", true), out serve_date))
		{
			UserDataManager.GetEtc().SetTime(serve_date);
		}

		bool issuccess = false;
		// Only OK sets success; every other case, and any code without a case, returns false after
		// its side effects.
		switch ((eStatusCode)m_iStatusCode)
		{
		case eStatusCode.OK:
			issuccess = true;
			break;
		case eStatusCode.BAD_REQUEST:
			// エラーメッセージは意図的に見せるので、ダイアログには表示しなくていい
			string error_message = m_Json.GetString("error_message", true);
			Debug.LogWarning(error_message);
			break;
		case eStatusCode.CHANGE_HOST:
			// Switches the manager's root URL for later requests; this request still fails.
			SingletonMonoBehaviour<NetworkManager>.Instance.SetURL(NetworkManager.eURL.APPLE);
			break;
		case eStatusCode.REQUIRED_NEWEST_VERSION:
			// アップデートリンクは見せちゃう。
			string store_url = m_Json.GetString("store_url", true);
			Debug.LogWarning(store_url);
			// Keeps the store URL on the manager so it can be shown after the failure.
			SingletonMonoBehaviour<NetworkManager>.Instance.SetStoreURL(store_url);
			break;
		case eStatusCode.REQUIRED_NEWEST_REVISION:
			break;
		case eStatusCode.SERVICE_UNAVAILABLE:
			// メンテナンス中の表示内容を保持
			SingletonMonoBehaviour<NetworkManager>.Instance.SetMainteTitle(m_Json.GetString("title", true));
			SingletonMonoBehaviour<NetworkManager>.Instance.SetMainteBody(m_Json.GetString("body", true));
			break;

		// All three cases store "hash" in the save temp area. This case also reads uuid and
		// backupid from "savedata"; the case for 485 reads backupid only. A missing "savedata"
		// skips those reads.
		case eStatusCode.THE_DATA_SELECTED_BY_THE_USER:
			// 別端末のデータに移行しますか。
			UserDataManager.GetSave().m_Temp.m_strHash = m_Json.GetString("hash", true);

			JsonDic saveData1 = m_Json.GetJsonDic("savedata");
			if (saveData1 != null)
			{
				JsonDic backupId = saveData1.GetJsonDic("backupid");
				JsonDic uuid = saveData1.GetJsonDic("uuid");

				NetworkUtility.ReadSaveData(uuid, UserDataManager.GetSave().m_Temp.m_UUID);
				NetworkUtility.ReadSaveData(backupId, UserDataManager.GetSave().m_Temp.m_BackupID);
			}
			break;

		case eStatusCode.CHANGE_NOTIFICATION_OF_BACKUPID:
			// バックアップＩＤの変更通知です。
			UserDataManager.GetSave().m_Temp.m_strHash = m_Json.GetString("hash", true);
			break;

		case eStatusCode.CONTINUED_OF_NEW_PLAY_AFTER_RECOVERY:
			// 続きから遊びますか
			UserDataManager.GetSave().m_Temp.m_strHash = m_Json.GetString("hash", true);

			JsonDic saveData2 = m_Json.GetJsonDic("savedata");
			if (saveData2 != null)
			{
				JsonDic backupId = saveData2.GetJsonDic("backupid");
				NetworkUtility.ReadSaveData(backupId, UserDataManager.GetSave().m_Temp.m_BackupID);
			}
			break;
		}

		// False here makes WaitForRequest record ON_RECEIVE and skip Callback_OnSuccess.
		return issuccess;
	}
}
