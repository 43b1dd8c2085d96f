/// <summary>
/// ショップ
/// </summary>
public class NetworkElement_shop : NetworkElement_JSON
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		// Base path for shop requests. Subclasses append the action name after the slash.
		return base.GetRequestURL() + "shop/";
	}
}
