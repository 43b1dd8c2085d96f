/*
 * Gives form widgets access to their object at index 0, which SetParent reparents and SetName
 * renames; both do nothing when it is null.
 */
using UnityEngine;

public abstract class UIFormBase : UIBase
{
	protected UIFormBase()
	{
	}

	// 親を設定
	public void SetParent( Transform parent )
	{
		GameObject obj = GetPrefab();
		if( obj == null ) {
			return;
		}
		Utility.SetParent( obj, parent, true );
	}

	// 名前を設定
	public void SetName( string name )
	{
		GameObject obj = GetPrefab();
		if( obj == null ) {
			return;
		}
		obj.name = name;
	}

	public GameObject GetPrefab()
	{
		return GetPrefab( 0 );
	}
}
