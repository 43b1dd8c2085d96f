/// <summary>
/// セーブデータ
/// </summary>
public class NetworkElement_savedata : NetworkElement_JSON
{
	/// <summary>
	/// URLの取得
	/// </summary>
	/// <returns></returns>
	public override string GetRequestURL()
	{
		// Base path for save-data requests. Subclasses append the action name after the slash.
		return base.GetRequestURL() + "savedata/";
	}
}
