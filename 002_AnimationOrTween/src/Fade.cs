/*
 * Fades the alpha of the first UITexture found in this object or its children, showing it while
 * the fade runs and hiding it once it ends fully transparent. Awake caches the texture's object
 * and widget, and StartFade stores the parameters and, when both were found, waits on UpdateFade.
 * m_bFade blocks a new fade until the running one ends.
 */
using UnityEngine;
using System.Collections;

public class Fade : MonoBehaviour {
	
	public float FadeTime = 0.3f;
	
	protected GameObject fadeObject_;
	protected UIWidget fadeWidget_;
	
	protected float fromAlpha_;
	protected float toAlpha_;
	protected float fadeDuration_;
	protected float startTime_;
	
	protected bool m_bFade;
	
	protected virtual void Awake() {
		UITexture sp = gameObject.GetComponentInChildren<UITexture>();
		
		if( sp != null ) {
			fadeWidget_ = sp.GetComponent<UIWidget>();
			fadeObject_ = sp.gameObject;
		}
	}
	
	protected IEnumerator UpdateFade()
	{
		fadeObject_.SetActive( true );
		
		m_bFade = true;
		
		Color fadeColor = fadeWidget_.color;
		
		// Uses scaled Time.time, so the fade stalls while the time scale is 0. From 1 to 0 over
		// 0.3 s, alpha is 0.5 at 0.15 s.
		while( Time.time - startTime_ < fadeDuration_ ) {
			fadeColor.a = Mathf.Lerp(fromAlpha_, toAlpha_, (Time.time - startTime_) / fadeDuration_);
		
			fadeWidget_.color = fadeColor;
		
			yield return null;
		}
		
		fadeColor.a = toAlpha_;
		
		fadeWidget_.color = fadeColor;
		
		if( fadeColor.a <= 0.0f ) {
			fadeObject_.SetActive( false );
		}
		
		m_bFade = false;
	}
	
	public IEnumerator StartFade( float from, float to, float duration )
	{
		// A call made during a fade returns at once and changes nothing.
		if( m_bFade ) yield break;
		
		fromAlpha_    = from;
		toAlpha_      = to;
		fadeDuration_ = duration;
		startTime_    = Time.time;
		
		if( fadeObject_!=null && fadeWidget_!=null ) {
			yield return StartCoroutine( UpdateFade() );
		}
	}
	
	public IEnumerator StartFadeIn()
	{
		yield return StartCoroutine( StartFade( 1.0f, 0.0f, FadeTime ) );
	}
	
	public IEnumerator StartFadeOut()
	{
		yield return StartCoroutine( StartFade( 0.0f, 1.0f, FadeTime ) );
	}
	
	public bool IsFade()
	{
		return m_bFade;
	}
	
}
