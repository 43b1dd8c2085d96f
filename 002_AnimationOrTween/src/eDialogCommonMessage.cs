/// <summary>
/// Ids of shared dialog messages. Each value is the message id of its row in the Dialog message
/// table (column 0), so UIManager.GetDialogMessage reads the row whose id equals the value.
/// </summary>
public enum eDialogCommonMessage
{
	/// <summary>
	/// DP gacha confirm, main label: the dance points the player holds (%DP%).
	/// </summary>
	D_GASHAPON_COMMIT_MESSAGE_01	= 1100,
	/// <summary>
	/// DP gacha confirm, single-draw button: the dance points one draw costs (%DP_1%).
	/// </summary>
	D_GASHAPON_COMMIT_MESSAGE_02	= 1101,
	/// <summary>
	/// DP gacha confirm, main label when the points do not cover one draw (%DP%).
	/// </summary>
	D_GASHAPON_COMMIT_MESSAGE_03	= 1110,
	/// <summary>
	/// DP gacha confirm, multi-draw button: the number of draws (%DPn%).
	/// </summary>
	D_GASHAPON_COMMIT_MESSAGE_04	= 1102,
	/// <summary>
	/// DP gacha confirm, multi-draw button: the dance points those draws cost (%DP_n%).
	/// </summary>
	D_GASHAPON_COMMIT_MESSAGE_05	= 1103,
}
