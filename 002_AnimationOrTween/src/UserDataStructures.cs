using UnityEngine;

public partial class UserDataStructures
{
	/// <summary>
	/// 基底
	/// </summary>
	public abstract class Base
	{
	}
}
