/*
 * Downloads a resource archive from the resource server's base URL joined with m_strURL, with no
 * timeout. It keeps the raw bytes on receive, and after success extracts them into the resource
 * path. The MD5 map returned by extraction is merged into ResourceManager's map, and m_bSuccess is
 * set only after that merge, so IsSuccess turns true once everything is done.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// リソース
/// </summary>
public class NetworkElement_resource : NetworkElement
{
	/// <summary>
	/// Serialized so it can be set in the inspector; SetURL replaces it at runtime.
	/// </summary>
	[SerializeField]
	protected string m_strURL;

	protected byte[] m_aData;
	protected bool m_bSuccess;

	/// <summary>
	/// ルートURLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRootURL()
	{
		return SingletonMonoBehaviour<NetworkManager>.Instance.GetResourceURL() + m_strURL;
	}

	/// <summary>
	/// タイムアウトの設定(負の場合はタイムアウトしない)
	/// </summary>
	/// <returns></returns>
	public override float GetTimeOut()
	{
		// A negative value disables the timeout, as the base class documentation says, so large
		// downloads are not cut off.
		return -1f;
	}

	/// <summary>
	/// 成功しているかどうか.
	/// </summary>
	/// <returns><c>true</c>, if success was ised, <c>false</c> otherwise.</returns>
	public bool IsSuccess() {
		return m_bSuccess;
	}

	/// <summary>
	/// URLを設定する.
	/// </summary>
	/// <param name="url">URL.</param>
	public void SetURL( string url ) {
		m_strURL = url;
	}

	/// <summary>
	/// 通信完了時のコールバック
	/// </summary>
	/// <returns></returns>
	protected override bool Callback_OnReceive(WWW www)
	{
		m_aData = www.bytes;
		// Null bytes fail the receive, so the post-success extraction is not reached with no data.
		if ( m_aData == null ) {
			return false;
		}

		return true;
	}
	protected override IEnumerator Callback_OnPostSuccess () {
		Dictionary<string, string> md5List = null;

		yield return StartCoroutine( ResourceFileElementArchive.ExtractAll( SingletonMonoBehaviour<ResourceManager>.Instance.GetResourcePath(), m_aData, (_ret) => {
			md5List = _ret;
		}));
		// The archive bytes are dropped right after extraction so the buffer is not kept in
		// memory.
		m_aData = null;

		Dictionary<string, string> map = SingletonMonoBehaviour<ResourceManager>.Instance.GetMD5List();
		// Remove then Add acts as an overwrite: hashes from this archive replace any existing
		// entry with the same key.
		foreach ( var pair in md5List ) {
            if (map.ContainsKey(pair.Key))
            {
                map.Remove(pair.Key);
            }
			map.Add (pair.Key, pair.Value);
		}
		m_bSuccess = true;

		yield break;
	}
}
