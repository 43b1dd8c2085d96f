/// <summary>
/// 課金
/// </summary>
public class NetworkElement_purchase : NetworkElement_JSON
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		// Base path for purchase requests. Subclasses append the action name after the slash.
		return base.GetRequestURL() + "purchase/";
	}
}
