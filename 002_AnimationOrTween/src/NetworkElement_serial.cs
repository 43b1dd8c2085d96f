/// <summary>
/// シリアルコード
/// </summary>
public class NetworkElement_serial : NetworkElement_JSON
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		// Base path for serial code requests. Subclasses append the action name after the slash.
		return base.GetRequestURL() + "serial/";
	}
}
