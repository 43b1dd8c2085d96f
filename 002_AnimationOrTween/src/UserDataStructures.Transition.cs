/*
 * Carries screen state across a transition: the battle type, the area camera, and which player or
 * shop tab to open, with every flag off by default.
 */
using UnityEngine;

public partial class UserDataStructures
{
	/// <summary>
	/// 画面遷移
	/// </summary>
	public class Transition : Base
	{
		public Constant.eBattleType						m_eBattleType;																// バトルタイプ
		public Constant.eAreaCamera						m_eAreaCamera;																// カメラ
		public bool										m_bPlayerPresentSerial		= false;										// プレゼント
		public bool										m_bPlayerFriendPending		= false;										// 申請一覧
		public bool										m_bPlayerFriendInvite		= false;										// 申請
		public bool										m_bShopItemTab				= false;										// アイテム
	}
}
