/// <summary>
/// Base path for "galmetro/" requests.
/// </summary>
public class NetworkElement_galmetro : NetworkElement_JSON
{
	public NetworkElement_galmetro(){}

	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "galmetro/";
	}
}
