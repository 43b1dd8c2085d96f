/// <summary>
/// Appends "stage/" to the base request URL for stage endpoints.
/// </summary>
public class NetworkElement_stage : NetworkElement_JSON
{
	public NetworkElement_stage(){}
	
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "stage/";
	}
}
