// Stand-in for NGUI's UITweener: the base of the tweens; moves its factor over game time and fires onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose onFinished is running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	/// <summary>While set, Update leaves the tween where it is.</summary>
	public bool pause;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool m_bStarted;
	float m_fDelayLeft;
	float m_fFactor;
	float m_fAmountPerDelta = 1000f;

	public float amountPerDelta
	{
		get {
			float a = duration > 0f ? 1f / duration : 1000f;
			if (a != Mathf.Abs(m_fAmountPerDelta)) m_fAmountPerDelta = m_fAmountPerDelta < 0f ? -a : a;
			return m_fAmountPerDelta;
		}
	}

	public float tweenFactor { get { return m_fFactor; } set { m_fFactor = Mathf.Clamp01(value); } }

	protected void Update()
	{
		if (pause) return;
		if (!m_bStarted) { m_bStarted = true; m_fDelayLeft = delay; }
		float dt = Time.deltaTime;
		if (m_fDelayLeft > 0f) { m_fDelayLeft -= dt; return; }

		m_fFactor += amountPerDelta * dt;
		if (style == Style.Loop) {
			if (m_fFactor > 1f) m_fFactor -= Mathf.FloorToInt(m_fFactor);
		}
		else if (style == Style.PingPong) {
			if (m_fFactor > 1f) { m_fFactor = 1f - (m_fFactor - Mathf.FloorToInt(m_fFactor)); m_fAmountPerDelta = -m_fAmountPerDelta; }
			else if (m_fFactor < 0f) { m_fFactor = -m_fFactor; m_fFactor -= Mathf.FloorToInt(m_fFactor); m_fAmountPerDelta = -m_fAmountPerDelta; }
		}

		if (style == Style.Once && (duration == 0f || m_fFactor > 1f || m_fFactor < 0f)) {
			m_fFactor = Mathf.Clamp01(m_fFactor);
			Sample(m_fFactor, true);
			if (duration == 0f || (m_fFactor == 1f && m_fAmountPerDelta > 0f) || (m_fFactor == 0f && m_fAmountPerDelta < 0f)) enabled = false;
			Finish();
		}
		else Sample(m_fFactor, false);
	}

	void Finish()
	{
		UITweener prev = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = prev; }
	}

	/// <summary>Applies the value for the factor, eased by the method.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(val, isFinished);
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Plays from the current factor towards 1 (forward) or 0.</summary>
	public void Play(bool forward)
	{
		m_fAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) m_fAmountPerDelta = -m_fAmountPerDelta;
		enabled = true;
		Sample(m_fFactor, false);
	}

	/// <summary>Goes back to the start of the current direction; the delay runs again.</summary>
	public void ResetToBeginning()
	{
		m_bStarted = false;
		m_fFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(m_fFactor, false);
	}

	/// <summary>Plays back the other way: towards 0 when past the start, else towards 1.</summary>
	public void Toggle()
	{
		m_fAmountPerDelta = m_fFactor > 0f ? -Mathf.Abs(amountPerDelta) : Mathf.Abs(amountPerDelta);
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets or adds the tween on the object and plays it once, forward, over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = null;
		foreach (T t in go.GetComponents<T>()) if (t.tweenGroup == 0) { comp = t; break; }
		if (comp == null) comp = go.AddComponent<T>();
		comp.m_bStarted = false;
		comp.duration = duration;
		comp.m_fFactor = 0f;
		comp.m_fAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
