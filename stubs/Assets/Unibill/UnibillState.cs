// Stand-in for Unibill's UnibillState: how the biller came up.
public enum UnibillState
{
	UNIBILL_NOT_READY,
	UNIBILL_RUNNING,
}
