/*
 * Queues server API calls and holds the base URLs they share. A request turns an eAPI value into a
 * NetworkElement component on this GameObject, or takes one built elsewhere, initializes it with
 * the log flag and a request id, and adds it to a pending list. Each frame Update polls that list;
 * once an element stops reporting TRANSMITTING, its callback coroutine starts with the element as
 * the only parameter, then the component is destroyed and its entry removed. SetURL switches the
 * API, resource and web bases together, and the Apple review flag is static so Awake can apply it
 * again. A separate callback list is started as a group through the three Callback_ methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ネットワーク管理
/// </summary>
public class NetworkManager : SingletonMonoBehaviour<NetworkManager> {

	//=========================================================================
	// 定義
	//=========================================================================
	/// <summary>
	/// API
	/// </summary>
	public enum eAPI {
		/// <summary>
		/// These values are used as switch labels in CreateNetworkElement, and each one from here
		/// to CHEAT_SEND has its own case there; adding a value means adding a case, or Request
		/// fails for it.
		/// </summary>
		MASTER_APPLISDK = 0,	// マスター（applisdk）
		MASTER_MANAGEMENT,		// マスター（管理サイト）
		PLAYER_INFO,			// プレイヤー（情報）
		PLAYER_REGIST,			// プレイヤー（登録）
		PLAYER_EDIT,			// プレイヤー（編集）
		PLAYER_BIRTHDATE,		// プレイヤー（年齢設定）
		PLAYER_CONSENT,			// プレイヤー（同意）
		NEWS,					// ニュース
		LOGINBONUS,				// ログインボーナス
		STAGE_COOPERATOR,		// ステージ（協力者申請）
		STAGE_START,			// ステージ（開始）
		STAGE_CONTINUE,			// ステージ（コンティニュー）
		STAGE_WEEK_START,		// ステージ（Weekly開始）
		STAGE_GUERRILLA_START,	// ステージ（ゲリラ開始）
		STAGE_RESULT,			// ステージ（リザルト）
		STAGE_WEEK_RESULT,		// ステージ（Weeklyリザルト）
		STAGE_GUERRILLA_RESULT,	// ステージ（ゲリラリザルト）
		STAGE_OPEN,				// ステージ（開放）
		FRIEND_LIST,			// フレンド（一覧）
		FRIEND_AGREE,			// フレンド（承認）
		FRIEND_REJECT,			// フレンド（拒否）
		FRIEND_DELETE,			// フレンド（削除）
		FRIEND_SEARCH,			// フレンド（検索）
		FRIEND_REQUEST,			// フレンド（申請）
		PRESENT_LIST,			// プレゼント（一覧）
		PRESENT_CHARA,			// プレゼント（キャラ）
		PRESENT_ACCESSORY,		// プレゼント（アクセ）
		PRESENT_GET,			// プレゼント（受け取り）
		PRESENT_LOG,			// プレゼント（ログ）
		CHARA_TEAM,				// キャラ（編成）
		CHARA_GROWTH,			// キャラ（成長）
		CHARA_ACCESSORY_SET,	// キャラ（装備）
		CHARA_ACCESSORY_REMOVE,	// キャラ（配置解除）
		CHARA_RETURN,			// キャラ（リターン）
		GALMETRO_BERRY_TEMPORARY,	// ヴィブレ（ベリー魂仮）
		GALMETRO_BERRY_RESULT,		// ヴィブレ（ベリー魂本）
		GALMETRO_COIN_TEMPORARY,	// ヴィブレ（コイン仮）
		GALMETRO_COIN_RESULT,		// ヴィブレ（コイン本）
		GALMETRO_EVENT_TEMPORARY,	// ヴィブレ（イベント仮）
		GALMETRO_EVENT_RESULT,		// ヴィブレ（イベント本）
		SHOP_RECOVERY,			// ショップ（回復）
		SHOP_EXTENSION,			// ショップ（拡張）
		SHOP_LIST,				// ショップ（一覧）
		SHOP_IOSCHECK,			// ショップ（iOSチェック）
		SHOP_IOSVERIFY,			// ショップ（iOS検証）
		SHOP_ANDROIDCHECK,		// ショップ（アンドロイドチェック）
		SHOP_ANDROIDVERIFY,		// ショップ（アンドロイド検証）
		SHOP_ITEM_PURCHASE,		// ショップ（アイテム購入）
		HALL_RIVAL,				// ハナアンド（対戦相手）
		HALL_START,				// ハナアンド（開始）
		HALL_RESULT,			// ハナアンド（リザルト）
		HALL_RANKING,			// ハナアンド（ランキング）
		HALL_EVENT_RIVAL,		// ハナアンドイベント（対戦相手）
		HALL_EVENT_START,		// ハナアンドイベント（開始）
		HALL_EVENT_RESULT,		// ハナアンドイベント（リザルト）
		HALL_EVENT_RANKING,		// ハナアンドイベント（ランキング）
		HALL_CONTINUE,			// ハナアンド（コンティニュー）
		DPGASYA_RESULT,			// ドパガシャ（リザルト）
		INVITE_INPUT,			// 協力者（入力）
		AREA_OPEN,				// エリア（開放）
		TUTORIAL_REGIST,		// チュートリアル（登録）
		TRANSFER_ISSUE,			// 引き継ぎコード（発行）
		TRANSFER_INPUT,			// 引き継ぎコード（入力）
		TRANSFER_EXECUTE,		// 引き継ぎ実行
		SAVEDATA_CONTINUED,		// 引き継ぎデータ（取得）
		SAVEDATA_SELECT,		// 引き継ぎデータ（選択）
		SAVEDATA_CHANGE,		// 引き継ぎデータ（切り替え）
		MISSION,				// ミッション
		SERIAL_INPUT,			// シリアルコード
		PURCHASE_HISTORY,		// 購入履歴
		CHEAT_SEND,				// cheatログ送信

		/// <summary>
		/// Count marker only; it has no case in CreateNetworkElement, so passing it logs an error
		/// and Request returns false.
		/// </summary>
		NUM,
	};

	/// <summary>
	/// 固定URL
	/// </summary>
	public enum eFixedURL {
		// FAQ
		FAQ = 0,

		/// <summary>
		/// Count marker; the values above index m_astrFixedURL, so the array must list its entries
		/// in this same order.
		/// </summary>
		NUM,
	};

	/// <summary>
	/// URL種別
	/// </summary>
	public enum eURL {
		/// <summary>
		/// Each value picks one case in SetURL, which sets the API, resource and web base URLs
		/// together and records the value in m_URLType.
		/// </summary>
		RELEASE = 0,	// リリース
		APPLE,			// Apple審査
		STAGING,		// ステージング
		DEVELOP,		// 開発
		MATRIX,			// Matrix用
	};

	/// <summary>
	/// ネットワーク要素情報
	/// </summary>
	public class NetworkElementInfo {
		//-------------------------------------------------------------------------
		// メンバ変数
		//-------------------------------------------------------------------------
		public NetworkElement	m_NetworkElement;	// 通信要素
		/// <summary>
		/// May be null; Update then just destroys the finished element without calling anything.
		/// </summary>
		public Callback			m_Callback;			// コールバック
	}

	//=========================================================================
	// メンバ変数
	//=========================================================================
	protected List<NetworkElementInfo> m_aNetworkElement = new List<NetworkElementInfo>();
	/// <summary>
	/// These starting values are the same as what SetURL(eURL.DEVELOP) assigns, which fits the
	/// DEVELOP default of m_URLType; as public fields they can still be changed in the Inspector.
	/// </summary>
	public string m_URL = "https://api-dev.example/api/";
	public string m_ResourceURL	= "https://resource-dev.example/PackedResource_MTX/";
	public string m_WebURL = "https://resource-dev.example/web/";
	/// <summary>
	/// SetURL never changes this one, so the log endpoint is the same whatever URL type is chosen.
	/// </summary>
	public string m_LogURL = "http://203.0.113.10:13201/apilog/apilog.php";
	/// <summary>
	/// Indexed by the eFixedURL value cast to int; it has one entry, for FAQ.
	/// </summary>
	protected string[] m_astrFixedURL = 
	{ 
		"http://faq.example/contact/faq_list/1606", 
	};
	/// <summary>
	/// Changed only by SetURL; Awake or SetAppleExamination switch it to APPLE.
	/// </summary>
	public eURL m_URLType = eURL.DEVELOP;
	/// <summary>
	/// This and the two maintenance strings are plain holders: callers set them, and this class
	/// does nothing with them but return them from the matching getters.
	/// </summary>
	protected string m_strStoreURL;
	protected string m_strMainteTitle;
	protected string m_strMainteBody;
	/// <summary>
	/// Only SetEnable and IsEnable touch this; Request and Update queue and poll requests whatever
	/// its value.
	/// </summary>
	[SerializeField] protected bool m_Enable;
	/// <summary>
	/// Passed into each element's Initialize when it is queued, so changing it affects only
	/// requests made afterwards.
	/// </summary>
	[SerializeField] protected bool m_LogEnable;
	/// <summary>
	/// Returned unchanged by GetDefaultStatusCode; -1 is the value unless set in the Inspector.
	/// </summary>
	[SerializeField] protected int	m_DefaultStatusCode = -1;

	// Apple審査
	private static bool	m_bAppleExamination = false;

	// コールバック
	protected List<Callback> m_aCallbackList = new List<Callback>();

	//=========================================================================
	// 関数
	//=========================================================================

	/// <summary>
	///	常時ひっかけ照会系API以降で使用する対象URLを返す.
	/// </summary>
	public string GetURL(){
		return m_URL;
	}
	
	/// <summary>
	///	常時ひっかけ照会系API以降で使用する対象URLを返す.
	/// </summary>
	public string GetResourceURL(){
		return m_ResourceURL;
	}
	
	/// <summary>
	///	ネットログAPIのURLを返す.
	/// </summary>
	public string GetLogURL(){
		return m_LogURL;
	}

	/// <summary>
	/// URL種別取得
	/// </summary>
	public eURL GetURLType() {
		return m_URLType;
	}

	/// <summary>
	/// 固定URL取得
	/// </summary>
	public string GetFixedURL(eFixedURL url) {
		// Valid for FAQ only; passing NUM indexes past the single entry and throws
		// IndexOutOfRangeException.
		return m_astrFixedURL[(int)url];
	}

	/// <summary>
	/// 協力済み申請の為のURL登録
	/// </summary>
	public void SetStoreURL( string URL )
	{
		m_strStoreURL = URL;
	}

	/// <summary>
	/// 協力済み申請の為のURL取得
	/// </summary>
	public string GetStoreURL()
	{
		return m_strStoreURL;
	}

	/// <summary>
	/// メンテモード タイトル登録
	/// </summary>
	public void SetMainteTitle( string title )
	{
		m_strMainteTitle = title;
	}

	/// <summary>
	/// メンテモード タイトル取得
	/// </summary>
	public string GetMainteTitle()
	{
		return m_strMainteTitle;
	}

	/// <summary>
	/// メンテモード 本文登録
	/// </summary>
	public void SetMainteBody( string body )
	{
		m_strMainteBody = body;
	}

	/// <summary>
	/// メンテモード 本文取得
	/// </summary>
	public string GetMainteBody()
	{
		return m_strMainteBody;
	}

	/// <summary>
	/// Apple審査版遷移
	/// </summary>
	public static void SetAppleExamination() {
		// URLs are switched first, then the static flag is set; since the flag is static it
		// outlives this instance, and Awake reads it to switch URLs again on a new instance.
		SingletonMonoBehaviour<NetworkManager>.Instance.SetURL(eURL.APPLE);
		m_bAppleExamination = true;
	}

	/// <summary>
	/// Apple審査版かどうか
	/// </summary>
	public static bool IsAppleExamination() {
		return m_bAppleExamination;
	}

	/// <summary>
	/// 利用規約URL取得
	/// </summary>
	public string GetAgreementURL() {
		// Built from m_WebURL, so it follows whatever base SetURL last chose; with the DEVELOP
		// base it ends in web/agreement_android.html.
		return m_WebURL + "agreement_android.html";
	}

	/// <summary>
	/// ヘルプURL取得
	/// </summary>
	public string GetHelpURL() {
		return m_WebURL + "help.html";
	}

	/// <summary>
	/// デフォルトのHTTPステータスコードを返す
	/// </summary>
	public int GetDefaultStatusCode() {
		return m_DefaultStatusCode;
	}

	/// <summary>
	/// 終了しているかどうか
	/// </summary>
	public bool IsEnd() {
		// Count is never negative, so this is true exactly when no requests are pending;
		// GetRequestCount gives the same list's size.
		return m_aNetworkElement.Count <= 0 ? true : false;
	}

	/// <summary>
	/// 有効の設定
	/// </summary>
	/// <param name="b">有効ならば true を指定</param>
	public void SetEnable(bool b) {
		m_Enable = b;
	}
	
	/// <summary>
	/// 現時点で有効かどうか
	/// </summary>
	public bool IsEnable() {
		return m_Enable;
	}
	
	/// <summary>
	/// ログ機能の有効の設定
	/// </summary>
	/// <param name="b">有効ならば true を指定</param>
	public void SetLogEnable(bool b) {
		m_LogEnable = b;
	}
	
	/// <summary>
	/// ログ機能が現時点で有効かどうか
	/// </summary>
	public bool IsLogEnable() {
		return m_LogEnable;
	}

	/// <summary>
	/// 起動時
	/// </summary>
	protected override void Awake() {
		// Runs the base Awake before reading the static flag, so a flag set earlier through
		// SetAppleExamination still gives this instance the APPLE URLs.
		base.Awake();

		// Apple審査版遷移
		if(IsAppleExamination()) {
			SetURL(eURL.APPLE);
		}
	}

	// Update
	void Update ()
	{
		// Polled every frame. Any result other than TRANSMITTING counts as finished, so the
		// callback runs on success and on failure alike and reads the outcome from the element it
		// is given.
		for (var i = 0; i < m_aNetworkElement.Count; i++)
		{
			NetworkElement networkElement = m_aNetworkElement[i].m_NetworkElement;

			// 進捗終了判定
			NetworkElement.eResult result = networkElement.GetResult();
			if (result == NetworkElement.eResult.TRANSMITTING)
			{
				continue;
			}

			// クールバックを呼び出す
			if (m_aNetworkElement[i].m_Callback != null)
			{
				// リザルト
				object[] aParam =
				{
					networkElement,
				};

				// 実行
				StartCoroutine(m_aNetworkElement[i].m_Callback.Callback_Execute(aParam));
			}

			// 通信要素削除
			Destroy(m_aNetworkElement[i].m_NetworkElement);

			// リクエスト要素削除
			m_aNetworkElement.RemoveAt(i);
		}
	}

	/// <summary>
	/// 通信リクエスト
	/// </summary>
	/// <param name="api">API</param>
	/// <param name="callback">コールバック</param>
	/// <param name="request_id">リクエスト識別ID</param>
	public bool Request(eAPI api, Callback callback = null, long request_id = -1) {
		// 通信要素作成
		NetworkElement networkElement = CreateNetworkElement(api);
		// Null means CreateNetworkElement found no case for this value and logged an error;
		// nothing is queued.
		if(networkElement == null) {
			return false;
		}

		// The request id, default -1, is passed on unchanged to the element's Initialize.
		return Request(networkElement, callback, request_id);
	}

	/// <summary>
	/// 通信リクエスト(外部ネットワーク要素)
	/// </summary>
	/// <param name="element">通信データ(外部で作る用)</param>
	/// <param name="callback">コールバック</param>
	/// <param name="request_id">リクエスト識別ID</param>
	public bool Request(NetworkElement element, Callback callback = null, long request_id = -1) {
		// This overload also serves elements built by callers; they pass through the same
		// Initialize and queue as ones made from an eAPI value.
		if(element == null) {
			return false;
		}

		// If Initialize reports failure, the element is not added to the list, so Update never
		// polls it and no callback runs.
		if (!element.Initialize(m_LogEnable, request_id))
		{ return false; }
		
		// 通信要素設定
		NetworkElementInfo networkElementInfo = new NetworkElementInfo();
		networkElementInfo.m_NetworkElement				= element;
		networkElementInfo.m_Callback					= callback;
		// Appended at the end; Update goes through the list from the front each frame.
		m_aNetworkElement.Add(networkElementInfo);

		return true;
	}

	/// <summary>
	/// 通信要素作成
	/// </summary>
	protected NetworkElement CreateNetworkElement(eAPI api) {
		// エレメント作成
		NetworkElement networkElement = null;

		// 通信要素作成
		switch (api) {

		// マスター（applisdk）
		case eAPI.MASTER_APPLISDK:			networkElement			= gameObject.AddComponent<NetworkElement_master_applisdk>();			break;
			
		// マスター（管理サイト）
		case eAPI.MASTER_MANAGEMENT:		networkElement			= gameObject.AddComponent<NetworkElement_master_management>();			break;
			
		// プレイヤー（情報）
		case eAPI.PLAYER_INFO:				networkElement			= gameObject.AddComponent<NetworkElement_player_info>();				break;
			
		// プレイヤー（登録）
		case eAPI.PLAYER_REGIST:			networkElement			= gameObject.AddComponent<NetworkElement_player_regist>();			break;
			
		// プレイヤー（編集）
		case eAPI.PLAYER_EDIT:				networkElement			= gameObject.AddComponent<NetworkElement_player_edit>();				break;
			
		// プレイヤー（年齢設定）
		case eAPI.PLAYER_BIRTHDATE:			networkElement			= gameObject.AddComponent<NetworkElement_player_birthdate>();			break;
			
		// プレイヤー（同意）
		case eAPI.PLAYER_CONSENT:			networkElement			= gameObject.AddComponent<NetworkElement_player_consent>();			break;
			
		// ニュース
		case eAPI.NEWS:						networkElement			= gameObject.AddComponent<NetworkElement_news>();						break;
			
		// ログインボーナス
		case eAPI.LOGINBONUS:				networkElement			= gameObject.AddComponent<NetworkElement_loginbonus>();				break;
			
		// ステージ（協力者申請）
		case eAPI.STAGE_COOPERATOR:			networkElement			= gameObject.AddComponent<NetworkElement_stage_cooperator>();			break;
			
		// ステージ（開始）
		case eAPI.STAGE_START:				networkElement			= gameObject.AddComponent<NetworkElement_stage_start>();				break;
			
		// ステージ（コンティニュー）
		case eAPI.STAGE_CONTINUE:			networkElement			= gameObject.AddComponent<NetworkElement_stage_continue>();			break;
			
		// ステージ（Weekly開始）
		case eAPI.STAGE_WEEK_START:			networkElement			= gameObject.AddComponent<NetworkElement_stage_week_start>();			break;
			
		// ステージ（ゲリラ開始）
		case eAPI.STAGE_GUERRILLA_START:	networkElement			= gameObject.AddComponent<NetworkElement_stage_guerrilla_start>();		break;
			
		// ステージ（リザルト）
		case eAPI.STAGE_RESULT:				networkElement			= gameObject.AddComponent<NetworkElement_stage_result>();				break;
			
		// ステージ（Weeklyリザルト）
		case eAPI.STAGE_WEEK_RESULT:		networkElement			= gameObject.AddComponent<NetworkElement_stage_week_result>();			break;
			
		// ステージ（ゲリラリザルト）
		case eAPI.STAGE_GUERRILLA_RESULT:	networkElement			= gameObject.AddComponent<NetworkElement_stage_guerrilla_result>();	break;
			
		// ステージ（開放）
		case eAPI.STAGE_OPEN:				networkElement			= gameObject.AddComponent<NetworkElement_stage_open>();				break;
			
		// フレンド（一覧）
		case eAPI.FRIEND_LIST:				networkElement			= gameObject.AddComponent<NetworkElement_friend_list>();				break;
			
		// フレンド（承認）
		case eAPI.FRIEND_AGREE:				networkElement			= gameObject.AddComponent<NetworkElement_friend_agree>();				break;
			
		// フレンド（拒否）
		case eAPI.FRIEND_REJECT:			networkElement			= gameObject.AddComponent<NetworkElement_friend_reject>();			break;
			
		// フレンド（削除）
		case eAPI.FRIEND_DELETE:			networkElement			= gameObject.AddComponent<NetworkElement_friend_delete>();			break;
			
		// フレンド（検索）
		case eAPI.FRIEND_SEARCH:			networkElement			= gameObject.AddComponent<NetworkElement_friend_search>();			break;
			
		// フレンド（申請）
		case eAPI.FRIEND_REQUEST:			networkElement			= gameObject.AddComponent<NetworkElement_friend_request>();			break;
			
		// プレゼント（一覧）
		case eAPI.PRESENT_LIST:				networkElement			= gameObject.AddComponent<NetworkElement_present_list>();				break;
			
		// プレゼント（キャラ）
		case eAPI.PRESENT_CHARA:			networkElement			= gameObject.AddComponent<NetworkElement_present_chara>();				break;
			
		// プレゼント（アクセ）
		case eAPI.PRESENT_ACCESSORY:		networkElement			= gameObject.AddComponent<NetworkElement_present_accessory>();		break;
			
		// プレゼント（受け取り）
		case eAPI.PRESENT_GET:				networkElement			= gameObject.AddComponent<NetworkElement_present_get>();				break;
			
		// プレゼント（ログ）
		case eAPI.PRESENT_LOG:				networkElement			= gameObject.AddComponent<NetworkElement_present_log>();				break;
			
		// キャラ（編成）
		case eAPI.CHARA_TEAM:				networkElement			= gameObject.AddComponent<NetworkElement_chara_team>();				break;
			
		// キャラ（成長）
		case eAPI.CHARA_GROWTH:				networkElement			= gameObject.AddComponent<NetworkElement_chara_growth>();				break;
			
		// キャラ（装備）
		case eAPI.CHARA_ACCESSORY_SET:		networkElement			= gameObject.AddComponent<NetworkElement_chara_accessory_set>();	break;
			
		// キャラ（配置解除）
		case eAPI.CHARA_ACCESSORY_REMOVE:	networkElement			= gameObject.AddComponent<NetworkElement_chara_accessory_remove>();	break;
			
		// キャラ（リターン）
		case eAPI.CHARA_RETURN:				networkElement			= gameObject.AddComponent<NetworkElement_chara_return>();				break;
			
		// ヴィブレ（ベリー魂仮）
		case eAPI.GALMETRO_BERRY_TEMPORARY:	networkElement			= gameObject.AddComponent<NetworkElement_galmetro_berry_temporary>();	break;
			
		// ヴィブレ（ベリー魂本）
		case eAPI.GALMETRO_BERRY_RESULT:		networkElement			= gameObject.AddComponent<NetworkElement_galmetro_berry_result>();		break;
			
		// ヴィブレ（コイン仮）
		case eAPI.GALMETRO_COIN_TEMPORARY:		networkElement			= gameObject.AddComponent<NetworkElement_galmetro_coin_temporary>();		break;
			
		// ヴィブレ（コイン本）
		case eAPI.GALMETRO_COIN_RESULT:		networkElement			= gameObject.AddComponent<NetworkElement_galmetro_coin_result>();		break;
			
		// ヴィブレ（イベント仮）
		case eAPI.GALMETRO_EVENT_TEMPORARY:	networkElement			= gameObject.AddComponent<NetworkElement_galmetro_event_temporary>();	break;
			
		// ヴィブレ（イベント本）
		case eAPI.GALMETRO_EVENT_RESULT:		networkElement			= gameObject.AddComponent<NetworkElement_galmetro_event_result>();		break;
			
		// ショップ（回復）
		case eAPI.SHOP_RECOVERY:			networkElement			= gameObject.AddComponent<NetworkElement_shop_recovery>();				break;
			
		// ショップ（拡張）
		case eAPI.SHOP_EXTENSION:			networkElement			= gameObject.AddComponent<NetworkElement_shop_extension>();			break;
			
		// ショップ（一覧）
		case eAPI.SHOP_LIST:				networkElement			= gameObject.AddComponent<NetworkElement_shop_list>();					break;
			
		// ショップ（iOSチェック）
		case eAPI.SHOP_IOSCHECK:			networkElement			= gameObject.AddComponent<NetworkElement_shop_ioscheck>();				break;
			
		// ショップ（iOS検証）
		case eAPI.SHOP_IOSVERIFY:			networkElement			= gameObject.AddComponent<NetworkElement_shop_iosverify>();			break;
			
		// ショップ（アンドロイドチェック）
		case eAPI.SHOP_ANDROIDCHECK:		networkElement			= gameObject.AddComponent<NetworkElement_shop_androidcheck>();		break;
			
		// ショップ（アンドロイド検証）
		case eAPI.SHOP_ANDROIDVERIFY:		networkElement			= gameObject.AddComponent<NetworkElement_shop_androidverify>();		break;
			
		// ショップ（アイテム購入）
		case eAPI.SHOP_ITEM_PURCHASE:		networkElement			= gameObject.AddComponent<NetworkElement_shop_item_purchase>();		break;
			
		// ハナアンド（対戦相手）
		case eAPI.HALL_RIVAL:				networkElement			= gameObject.AddComponent<NetworkElement_hall_rival>();				break;
			
		// ハナアンド（開始）
		case eAPI.HALL_START:				networkElement			= gameObject.AddComponent<NetworkElement_hall_start>();				break;
			
		// ハナアンド（リザルト）
		case eAPI.HALL_RESULT:				networkElement			= gameObject.AddComponent<NetworkElement_hall_result>();				break;
			
		// ハナアンド（ランキング）
		case eAPI.HALL_RANKING:				networkElement			= gameObject.AddComponent<NetworkElement_hall_ranking>();				break;
			
		// イベントハナアンド（対戦相手）
		case eAPI.HALL_EVENT_RIVAL:			networkElement			= gameObject.AddComponent<NetworkElement_hall_event_rival>();			break;
			
		// イベントハナアンド（開始）
		case eAPI.HALL_EVENT_START:			networkElement			= gameObject.AddComponent<NetworkElement_hall_event_start>();			break;
			
		// イベントハナアンド（リザルト）
		case eAPI.HALL_EVENT_RESULT:		networkElement			= gameObject.AddComponent<NetworkElement_hall_event_result>();		break;
			
		// イベントハナアンド（ランキング）
		case eAPI.HALL_EVENT_RANKING:		networkElement			= gameObject.AddComponent<NetworkElement_hall_event_ranking>();		break;
			
		// ハナアンド（コンティニュー）
		case eAPI.HALL_CONTINUE:			networkElement			= gameObject.AddComponent<NetworkElement_hall_continue>();			break;
			
		// ドパガシャ（リザルト）
		case eAPI.DPGASYA_RESULT:			networkElement			= gameObject.AddComponent<NetworkElement_dpgasha_result>();			break;
			
		// 協力者（入力）
		case eAPI.INVITE_INPUT:				networkElement			= gameObject.AddComponent<NetworkElement_invite_input>();			break;
			
		// チュートリアル（登録）
		case eAPI.TUTORIAL_REGIST:			networkElement			= gameObject.AddComponent<NetworkElement_tutorial_regist>();			break;
			
		// エリア（開放）
		case eAPI.AREA_OPEN:				networkElement			= gameObject.AddComponent<NetworkElement_area_open>();				break;
			
		// 引継ぎコード（発行）
		case eAPI.TRANSFER_ISSUE:			networkElement			= gameObject.AddComponent<NetworkElement_transfer_issue>();			break;
			
		// 引継ぎコード（入力）
		case eAPI.TRANSFER_INPUT:			networkElement			= gameObject.AddComponent<NetworkElement_transfer_input>();			break;
			
		// 引継ぎ実行
		case eAPI.TRANSFER_EXECUTE:			networkElement			= gameObject.AddComponent<NetworkElement_transfer_execute>();			break;
			
		// 引継ぎデータ（取得）
		case eAPI.SAVEDATA_CONTINUED:		networkElement			= gameObject.AddComponent<NetworkElement_savedata_continued>();		break;
			
		// 引継ぎデータ（選択）
		case eAPI.SAVEDATA_SELECT:			networkElement			= gameObject.AddComponent<NetworkElement_savedata_select>();			break;
			
		// 引継ぎデータ（切り替え）
		case eAPI.SAVEDATA_CHANGE:			networkElement			= gameObject.AddComponent<NetworkElement_savedata_change>();			break;
			
		// ミッション
		case eAPI.MISSION:					networkElement			= gameObject.AddComponent<NetworkElement_mission>();					break;
			
		// シリアルコード
		case eAPI.SERIAL_INPUT:				networkElement			= gameObject.AddComponent<NetworkElement_serial_input>();			break;
			
		// 購入履歴
		case eAPI.PURCHASE_HISTORY:			networkElement			= gameObject.AddComponent<NetworkElement_purchase_history>();		break;
			
		// cheatログ送信
		case eAPI.CHEAT_SEND:				networkElement			= gameObject.AddComponent<NetworkElement_cheat_send>();	break;
			

		// Reached by NUM or any value cast to eAPI outside the cases above; networkElement stays
		// null, so Request returns false.
		default:
			Debug.LogError("eAPI = " + api + " is not found.");
			break;
		}

		// Component types match their cases one to one, e.g. eAPI.NEWS adds a NetworkElement_news
		// to this GameObject.
		return networkElement;
	}


	/// <summary>
	/// 通信リクエスト作成
	/// </summary>
	/// <param name="api">API</param>
	public NetworkRequest CreateNetworkRequest(eAPI api) {
		// The NetworkRequest is added to this GameObject and initialized with the API value, but
		// it is not put into m_aNetworkElement, so Update, IsEnd and GetProgress do not see it.
		NetworkRequest networkRequest = gameObject.AddComponent<NetworkRequest>();
		networkRequest.Initialize(api);

		return networkRequest;
	}

	/// <summary>
	/// コールバック追加
	/// </summary>
	/// <param name="callback">コールバック</param>
	public void AddCallback(Callback callback)
	{
		// No duplicate or null check; each entry is started once per call of the three Callback_
		// methods below, in the order added.
		m_aCallbackList.Add(callback);
	}

	/// <summary>
	/// 進捗状況取得
	/// </summary>
	public float GetProgress() {
		// エレメントが1つもないならば 100%返す
		int cnt = m_aNetworkElement.Count;
		// An empty queue counts as complete, so a caller waiting for 1.0 is not left stuck when
		// nothing is pending.
		if (cnt <= 0) {
			return 1.0f;
		}

		float progress = 0f;
		for (int i = 0; i < m_aNetworkElement.Count; i++) {
			// Each element's progress is added to a running total, e.g. two pending elements
			// reporting 0.5 and 0.25 give 0.75.
			progress += (float)m_aNetworkElement[i].m_NetworkElement.GetProgress();
		}

		return progress;
	}

	/// <summary>
	/// 残りのリクエスト数を取得する
	/// </summary>
	public int GetRequestCount()
	{
		return m_aNetworkElement.Count;
	}

	/// <summary>
	/// URL種別設定
	/// </summary>
	public void SetURL(eURL url) {
		// Each case sets all three URLs from one base, e.g. for STAGING the web URL is that base
		// plus "web/", and GetHelpURL then ends in web/help.html.
		switch(url) {
		case eURL.RELEASE:
			m_URL						= "https://api.example/api/";
			string release				= "https://resource.example/";
			m_ResourceURL				= release + "PackedResource_MTX/";
			m_WebURL					= release + "web/";
			break;

		case eURL.APPLE:
			m_URL						= "https://api-review.example/api/";
			string apple				= "https://resource-review.example/";
			m_ResourceURL				= apple + "PackedResource_MTX/";
			m_WebURL					= apple + "web/";
			break;

		case eURL.STAGING:
			m_URL						= "https://api-staging.example/api/";
			string staging				= "https://resource-staging.example/";
			m_ResourceURL				= staging + "PackedResource_MTX/";
			m_WebURL					= staging + "web/";
			break;

		case eURL.DEVELOP:
			m_URL						= "https://api-dev.example/api/";
			string develop				= "https://resource-dev.example/";
			m_ResourceURL				= develop + "PackedResource_MTX/";
			m_WebURL					= develop + "web/";
			break;

		case eURL.MATRIX:
			// MATRIX keeps the development API URL; only the resource and web URLs come from its
			// own host, and its resource folder differs from the other cases.
			m_URL						= "https://api-dev.example/api/";
			string matrix				= "http://203.0.113.10:13200/";
			m_ResourceURL				= matrix + "resource/PackedResource5/";
			m_WebURL					= matrix + "web/";
			break;
		}

		// Set after the switch, so the type is recorded even for a value that matches no case, in
		// which case the three URLs keep their previous values.
		m_URLType = url;
	}
	
	/// <summary>
	/// URLスキーム取得
	/// </summary>
	public static string GetURLScheme() {
		string URLScheme =Utility.GetPackageName() + "://";
		return URLScheme;
	}

	/// <summary>
	/// 実行前
	/// </summary>
	public void Callback_PreExecute()
	{
		for( int i = 0;i < m_aCallbackList.Count;i++ )
		{
			// Every registered callback is started in turn and not awaited, so the coroutines run
			// side by side; the parameter is null, unlike the per-request callbacks in Update,
			// which get the element.
			StartCoroutine(m_aCallbackList[i].Callback_PreExecute(null));
		}
	}

	/// <summary>
	/// 実行
	/// </summary>
	public void Callback_Execute()
	{
		for( int i = 0;i < m_aCallbackList.Count;i++ )
		{
			// Same pattern as Callback_PreExecute: one coroutine per registered callback, with
			// null as the parameter; the order of the three phases is left to the caller.
			StartCoroutine(m_aCallbackList[i].Callback_Execute(null));
		}
	}

	/// <summary>
	/// 実行後
	/// </summary>
	public void Callback_PostExecute()
	{
		for( int i = 0;i < m_aCallbackList.Count;i++ )
		{
			// Also started without waiting, so a post-execute coroutine may still be running while
			// later code, or another phase started next, proceeds.
			StartCoroutine(m_aCallbackList[i].Callback_PostExecute(null));
		}
	}
}
