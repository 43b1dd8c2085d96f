/// <summary>
/// プレゼント
/// </summary>
public class NetworkElement_present : NetworkElement_JSON
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		// Base path for gift requests. Subclasses append the action name after the slash.
		return base.GetRequestURL() + "present/";
	}
}
