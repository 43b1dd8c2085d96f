using UnityEngine;

public partial class UserDataStructures
{
	/// <summary>
	/// キャラログ
	/// </summary>
	public class CharacterLog : Base
	{
		/// <summary>
		/// Each entry records only the character ID.
		/// </summary>
		public int				m_iCharacterID;					// キャラID
	}
}
