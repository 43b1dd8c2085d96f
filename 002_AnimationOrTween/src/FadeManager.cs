/*
 * Routes fade requests to the Fade in the serialized Fades array at the index of the given eType,
 * so the array needs one entry per eType before MAX, in that order. Fade-in and fade-out use each
 * Fade's own FadeTime, and IsFade() reports whether any of them is still running.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : MonoBehaviour {
	
	public enum eType {
		ALL_MASK,
		DIALOG_MASK,
		
		MAX
	};
	
	[SerializeField]
	private Fade[] Fades;

	
	void Awake()
	{
	}

	
	public IEnumerator StartFade( eType type, float from, float to, float duration )
	{
		yield return StartCoroutine( GetFade( type ).StartFade( from, to, duration ) );
	}
	
	public IEnumerator StartFadeIn( eType type )
	{
		yield return StartCoroutine( GetFade( type ).StartFade( 1.0f, 0.0f, GetFade( type ).FadeTime ) );
	}
	
	public IEnumerator StartFadeOut( eType type )
	{
		yield return StartCoroutine( GetFade( type ).StartFade( 0.0f, 1.0f, GetFade( type ).FadeTime ) );
	}
	
	public bool IsFade( eType type )
	{
		return GetFade(type).IsFade();
	}
	
	public bool IsFade()
	{
		for( int i=0; i < Fades.Length; i++ ) { 
			if( Fades[i].IsFade() ) return true;
		}
		return false;
	}
	
	public void SetActive( eType type, bool bActive)
	{
		GetFade(type).gameObject.SetActive( bActive );
	}
	

	
	private Fade GetFade( eType type )
	{
		return Fades[(int)type];
	}

	
}
