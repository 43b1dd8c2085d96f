/// <summary>
/// Appends "transfer/" to the base request URL for transfer endpoints.
/// </summary>
public class NetworkElement_transfer : NetworkElement_JSON
{
	public NetworkElement_transfer(){}
	
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "transfer/";
	}
}
