/// <summary>
/// プレイヤー課金許可設定
/// </summary>
public class NetworkElement_player_consent : NetworkElement_player
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		// The class does not override GetPost, so the base class decides what this request sends.
		return base.GetRequestURL() + "consent";
	}

	/// <summary>
	/// 通信成功時のコールバック
	/// </summary>
	protected override bool Callback_OnSuccess()
	{
		JsonDic data = this.GetJson();

		UserDataStructures.User user = UserDataManager.GetUser();
		// Only an exact 1 counts as consent; 0 or any other number stores false.
		user.m_bPurchaseConsent = (data.GetInt("purchase_consent_flag") == 1) ? (true) : (false);

		return true;
	}
}
