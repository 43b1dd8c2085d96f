/*
 * Sends one HTTP request per instance through Unity's WWW and records the outcome for callers, who
 * poll GetResult, GetErrorCode, GetStatusCode and GetProgress. Initialize builds the URL from
 * GetRootURL plus GetRequestURL, the body from GetPost and the headers from GetHeader, then starts
 * the WaitForRequest coroutine. That coroutine waits, with an optional timeout, and then runs
 * Callback_OnReceive, Callback_OnSuccess and Callback_OnPostSuccess in that order. The first
 * callback that fails sets its error code and skips the rest. Subclasses override these hooks to
 * give the endpoint path, the JSON body and the response handling. When NetworkManager reports the
 * feature disabled, no request is sent and the result is SUCCESS with the manager's default status
 * code.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素
/// </summary>
public abstract class NetworkElement : BaseMonoBehaviour
{
	/*
	 * 定数
	 */

	//! タイムアウト時間のデフォルト値
	private const float TIME_OUT_DEFAULT = 30.0f;

	/** エラー要因 */
	public enum eErrorCode
	{
		NONE,			//!< 無し
		/// <summary>
		/// Set only when GetTimeOut is positive and the elapsed Time.time reaches it before the
		/// request finishes.
		/// </summary>
		TIME_OUT,		//!< タイムアウト
		NETWORK_OFF,	//!< 通信環境無し
		/// <summary>
		/// Set when Callback_OnReceive returns false; Callback_OnSuccess is then not run.
		/// </summary>
		ON_RECEIVE,		//!< コールバックによる失敗
		/// <summary>
		/// Set when Callback_OnSuccess returns false; Callback_OnPostSuccess is then not run.
		/// </summary>
		ON_SUCCESS,		//!< コールバックによる失敗
	}

	/** 結果 */
	public enum eResult
	{
		NONE,			//!< 無し
		/// <summary>
		/// Set by Initialize just before the wait coroutine starts, and kept until WaitForRequest
		/// writes ERROR or SUCCESS.
		/// </summary>
		TRANSMITTING,	//!< 通信中
		ERROR,			//!< 失敗
		SUCCESS,		//!< 成功
	}

	/** ステータスコード */
	public enum eStatusCode
	{
		INVALID = -1,
		/// <summary>
		/// NetworkElement_JSON casts m_iStatusCode to this enum and treats only OK as success; a
		/// code not listed here still casts but matches no case, so it counts as failure.
		/// </summary>
		OK = 200,
		BAD_REQUEST = 400,
		FORBIDDEN = 403,
		NOT_FOUND = 404,
		CONFLICT = 409,
		CHEAT_DEVICE = 448,
		UNSUPPORTED_MODEL = 449,
		SUSPENDED_ACCOUNT = 450,
		CHANGE_HOST = 451,
		REQUIRED_NEWEST_VERSION = 452,
		REQUIRED_NEWEST_REVISION = 453,
		REQUIRED_PLAYER_INFO = 454,
		DATE_UPDATED = 455,
		CONTAINED_NGWORD = 456,
		INVALID_MIGRATION = 457,
		DP_SHORT = 458,
		POWER_SHORT = 459,
		TICKET_SHORT = 460,
		BERRY_SHORT = 461,
		COIN_SHORT = 462,
		SHORT = 463,
		ALREADY_SELECTED = 464,
		CLOSE = 465,
		NO_DATA = 466,
		REMAINNING_GASHA_DATA = 467,
		FRIEND_LIMIT = 468,
		OVER_LIMIT = 469,
		IN_PREPARATION = 470,
		INVALID_RECEIPT = 471,
		INVALID_SIGNATURE = 472,
		INVALID_TOKEN = 473,
		PURCHASE_STATE_CANCELED = 474,
		ALREADY_MAX_STRENGTH = 475,
		CHARACTER_IS_NOT_SET = 476,
		STAGE_CLOSE = 477,
		HALL_CLOSE = 478,
		CONFLICT_RESULT = 481,
		THE_DATA_SELECTED_BY_THE_USER = 483,
		CHANGE_NOTIFICATION_OF_BACKUPID = 484,
		CONTINUED_OF_NEW_PLAY_AFTER_RECOVERY = 485,
		CORRUPTION_OF_ACCESS_SAVE_DATA = 486,
		NOT_A_NORMAL_INSTALLATION_CHEAT = 487,
		SAME_TRANSACTION_ID_SENT = 495,
		INTERNAL_SERVER_ERROR = 500,
		SERVICE_UNAVAILABLE = 503,
		GATEWAY_TIMEOUT = 504,
	}

	/*
	 * メンバ変数
	 */
	private UnityEngine.WWW m_www = null;			//!< 通信の実体
	private float m_fProgress = 0.0f;				//!< 進捗度
	private string m_strStatusCode;					//!< ステータスコード
	private eResult m_eResult = eResult.NONE;		//!< 結果
	private eErrorCode m_eErrorCode = eErrorCode.NONE;	//!< エラーコード

	/// <summary>
	/// Stays 0 until Initialize takes the default code in dummy mode or a subclass's
	/// Callback_OnReceive sets it.
	/// </summary>
	protected int m_iStatusCode;					//!< ステータスコード
	/// <summary>
	/// Written by GetHeader as a side effect; it is either the caller's id or a Unix time taken
	/// from the user-data clock.
	/// </summary>
	protected long m_lRequestID = 0;				//!< リクエストID

	/// <summary>
	/// 結果の取得
	/// </summary>
	/// <returns>結果</returns>
	public eResult GetResult()
	{
		return m_eResult;
	}

	/// <summary>
	/// エラーコードの取得
	/// </summary>
	/// <returns>エラーコード</returns>
	public eErrorCode GetErrorCode()
	{
		return m_eErrorCode;
	}

	/// <summary>
	/// ステータスコードの取得
	/// </summary>
	/// <returns>ステータスコード</returns>
	public int GetStatusCode()
	{
		return m_iStatusCode;
	}

	/// <summary>
	/// タイムアウト時間の取得
	/// </summary>
	/// <returns>タイムアウト時間</returns>
	public virtual float GetTimeOut()
	{
		return TIME_OUT_DEFAULT;
	}

	/// <summary>
	/// 進捗度の取得
	/// </summary>
	/// <returns>進捗度</returns>
	public float GetProgress()
	{
		return m_fProgress;
	}

	/// <summary>
	/// リクエストIDの取得
	/// </summary>
	/// <returns>リクエストID</returns>
	public long GetRequestID()
	{
		return (m_lRequestID);
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	protected NetworkElement()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="log">ログを残す</param>
	public bool Initialize(bool log = false, long request_id = -1)
	{
		// Makes each instance single-use: once a WWW exists or a result has been recorded,
		// including the dummy SUCCESS, a second call returns false.
		if(m_www != null || m_eResult != eResult.NONE)
		{
			return false;
		}

		// この機能が無効になっている時
		if(! SingletonMonoBehaviour<NetworkManager>.Instance.IsEnable())
		{
			// ダミーの処理
			m_iStatusCode = SingletonMonoBehaviour<NetworkManager>.Instance.GetDefaultStatusCode();
			// In dummy mode no WWW is created and no callback runs, so the subclass's response
			// handling is skipped entirely.
			m_eResult = eResult.SUCCESS;
			return true;
		}

		// Plain concatenation of the two parts. For example, NetworkElement_chara_growth yields
		// root + "" + "chara/" + "growth", because each subclass appends to base.GetRequestURL.
		string url = GetRootURL() + GetRequestURL();
		Dictionary<string, object> post = GetPost();
		// GetHeader also assigns m_lRequestID, so GetRequestID is only meaningful after this call.
		Dictionary<string, string> header = GetHeader(request_id);

		// A null or empty post is sent with null data, which WWW issues as a GET; a post with
		// entries is sent as a JSON POST.
		if(post == null || post.Count <= 0)
		{
			if(log)
			{
				// The "URL" key goes into the same dictionary that is later passed to the main
				// request, so with log on the main request also carries it.
				header.Add("URL", url);
				// The log copy goes to NetworkManager's log URL with the same headers. Its
				// coroutine only waits and disposes, and its outcome never affects m_eResult.
				UnityEngine.WWW logRequest = new UnityEngine.WWW(SingletonMonoBehaviour<NetworkManager>.Instance.GetLogURL(), null, header);
				Debug.Log("time = " + System.DateTime.Now + " url = " + url);
				this.StartCoroutine(WaitForLogRequest(logRequest));
			}

			m_www = new UnityEngine.WWW(url, null, header);
		}
		else
		{
			// The UTF-8 JSON body matches the Content-Type application/json header that GetHeader
			// always adds.
			string postJson = Json.Serialize(post);
			byte[] postData = System.Text.Encoding.UTF8.GetBytes(postJson);

			if(log)
			{
				header.Add("URL", url);
				UnityEngine.WWW logRequest = new UnityEngine.WWW(SingletonMonoBehaviour<NetworkManager>.Instance.GetLogURL(), postData, header);
				Debug.Log("time = " + System.DateTime.Now + " url = " + url);
				this.StartCoroutine(WaitForLogRequest(logRequest));
			}

			m_www = new UnityEngine.WWW(url, postData, header);
		}
		m_eResult = eResult.TRANSMITTING;

		// Runs on this MonoBehaviour. If the object is disabled or destroyed mid-request, Unity
		// stops the coroutine and the result stays TRANSMITTING.
		this.StartCoroutine(WaitForRequest( m_www));
		return true;
	}

	/// <summary>
	/// リクエスト完了待ち
	/// </summary>
	/// <returns>The for request.</returns>
	/// <param name="www">Www.</param>
	protected IEnumerator WaitForRequest(UnityEngine.WWW www)
	{
		// タイムアウトの確認
		float timeout = GetTimeOut();
		// A timeout of zero or less waits with no limit. The default is 30 seconds of Time.time,
		// which follows Time.timeScale, so a time scale of 0 never times out.
		if(timeout > 0.0f)
		{
			float time = Time.time;
			while(! www.isDone)
			{
				// タイムアウト
				if(Time.time - time >= timeout)
				{
					m_eResult = eResult.ERROR;
					m_eErrorCode = eErrorCode.TIME_OUT;
					yield break;
				}

				// 進捗更新
				m_fProgress = www.progress;

				yield return null;
			}
		}
		// 通常の確認
		else
		{
			while(! www.isDone)
			{
				// 進捗更新
				m_fProgress = www.progress;

				yield return null;
			}
		}

		// 結果判定
		if(www.error != null)
		{
			// Logs the URL and the error text before marking the request as NETWORK_OFF.
			Debug.LogWarning(www.url);
			Debug.LogWarning(www.error);
			m_eResult = eResult.ERROR;
			m_eErrorCode = eErrorCode.NETWORK_OFF;
		}
		else if(! Callback_OnReceive(www))
		{
			// Reached only when transport succeeded; the subclass rejected or failed to parse the
			// response.
			m_eResult = eResult.ERROR;
			m_eErrorCode = eErrorCode.ON_RECEIVE;
		}
		else if(! Callback_OnSuccess())
		{
			// The response was accepted, but the endpoint-specific handling reported failure.
			m_eResult = eResult.ERROR;
			m_eErrorCode = eErrorCode.ON_SUCCESS;
		}
		else
		{
			// Callback_OnPostSuccess runs to completion before SUCCESS is published, so anyone
			// polling GetResult sees TRANSMITTING until it ends.
			yield return StartCoroutine(Callback_OnPostSuccess());
			m_eResult = eResult.SUCCESS;
		}

		// m_www still references this disposed object afterwards, which keeps the guard in
		// Initialize rejecting reuse.
		www.Dispose();
		yield break;
	}

	protected IEnumerator WaitForLogRequest(UnityEngine.WWW www)
	{
		// Yielding a WWW suspends the coroutine until that request completes.
		yield return www;
		www.Dispose();
		yield break;
	}

	/// <summary>
	/// リクエスト先ルートURLの取得
	/// </summary>
	/// <returns>リクエスト先ルートURL</returns>
	public virtual string GetRootURL()
	{
		// Read on every Initialize, so a CHANGE_HOST response that switches the manager's URL
		// affects all later requests.
		return SingletonMonoBehaviour<NetworkManager>.Instance.GetURL();
	}

	/// <summary>
	/// リクエスト先URLの取得
	/// </summary>
	/// <returns>リクエスト先URL</returns>
	public virtual string GetRequestURL()
	{
		// Empty root of the path chain; each subclass level appends its own segment.
		return string.Empty;
	}

	/// <summary>
	/// ポスト値の取得
	/// </summary>
	/// <returns>ポスト値</returns>
	protected virtual Dictionary<string, object> GetPost()
	{
		// Null by default, so endpoints that don't override GetPost are sent as bodiless GETs.
		return null;
	}

	/// <summary>
	/// ヘッダーの取得
	/// </summary>
	/// <returns>ヘッダー</returns>
	protected virtual Dictionary<string, string> GetHeader(long request_id = -1)
	{
		// A fresh dictionary is built per call, so the "URL" key that Initialize adds cannot
		// collide with an earlier request's.
		Dictionary<string, string> header = new Dictionary<string, string>();
		header.Add("X-App-Version", SingletonMonoBehaviour<ParameterManager>.Instance.GetVersion());
		header.Add("X-Resource-Date", UserDataManager.GetEtc().GetResourceTime().ToString("yyyy-MM-dd HH:mm:ss"));
		header.Add("X-Static-Date", UserDataManager.GetEtc().GetStaticTime().ToString("yyyy-MM-dd HH:mm:ss"));
		header.Add("X-Platform", Utility.GetPlatformString());
		header.Add("X-Platform-Version", Utility.GetPlatformVersion());
		header.Add("X-Platform_User_Id", Utility.GetPlatformUserID());
		header.Add("X-Model", Utility.GetDeviceModel());
		header.Add("X-Uuid", Utility.GetUUID("UUID"));
		header.Add("X-Backup-id", Utility.GetDeviceUniqueID());
		header.Add("Content-Type", "application/json");

		// A request_id of 0 or the default -1 falls back to the Unix time of the user-data clock,
		// which NetworkElement_JSON resyncs from X-Serve-Date.
		m_lRequestID = (request_id > 0) ? request_id : (long)Utility.GetUnixTime(UserDataManager.GetEtc().GetTime());
		header.Add("X-Request-Id", m_lRequestID.ToString());

		return header;
	}

	/// <summary>
	/// レスポンス後のコールバック
	/// </summary>
	/// <returns>true:成功 false:失敗</returns>
	/// <param name="www">レスポンス値</param>
	protected virtual bool Callback_OnReceive(UnityEngine.WWW www)
	{
		// Accepts any completed response by default; Callback_OnSuccess then decides the outcome.
		return true;
	}

	/// <summary>
	/// 通信成功後のコールバック
	/// </summary>
	/// <returns>true:成功 false:失敗</returns>
	protected virtual bool Callback_OnSuccess()
	{
		return true;
	}

	/// <summary>
	/// 完全成功（リトライを無視して、確実に成功してしまったコールバック）
	/// </summary>
	/// <returns>成功</returns>
	protected virtual IEnumerator Callback_OnPostSuccess()
	{
		// Empty by default; overrides can run multi-frame work that must finish before the result
		// becomes SUCCESS.
		yield break;
	}
}
