/// <summary>
/// Appends "tutorial/" to the base request URL for tutorial endpoints.
/// </summary>
public class NetworkElement_tutorial : NetworkElement_JSON
{
	public NetworkElement_tutorial(){}
	
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "tutorial/";
	}
}
