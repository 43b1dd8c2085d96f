// Stand-in for UnityEngine.Animation and AnimationState: legacy clip playback timed by game time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// No clip is sampled: each state keeps its own time, moved on by Time.time only when read, and
	/// stops at its clip's length; an unknown name gets a new state, where Unity gives null, so
	/// Play(name) always returns true.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_aStates = new List<AnimationState>();
		AnimationClip m_Clip;
		public bool playAutomatically = true;

		/// <summary>The default clip; a placeholder gets one named after its object.</summary>
		public AnimationClip clip
		{
			get { if (m_Clip == null) m_Clip = new AnimationClip { name = name ?? "default" }; return m_Clip; }
			set { m_Clip = value; }
		}
		public bool isPlaying { get { foreach (AnimationState s in m_aStates) if (s.IsPlaying()) return true; return false; } }

		/// <summary>The state of a clip, created on demand.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = Find(name);
				if (s == null)
				{
					AnimationClip c = (m_Clip != null && m_Clip.name == name) ? m_Clip : new AnimationClip { name = name };
					s = new AnimationState(name, c);
					m_aStates.Add(s);
				}
				return s;
			}
		}
		AnimationState Find(string name) { foreach (AnimationState s in m_aStates) if (s.name == name) return s; return null; }

		public AnimationClip GetClip(string name) { return this[name].clip; }
		public bool Play() { return Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState s in m_aStates) if (s != target) s.Halt();
			target.Start();
			return true;
		}
		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.IsPlaying(); }
		public void Rewind() { foreach (AnimationState s in m_aStates) s.time = 0f; }
		public void Stop() { foreach (AnimationState s in m_aStates) s.Halt(); }
		public IEnumerator GetEnumerator() { return m_aStates.ToArray().GetEnumerator(); }

		void OnEnable() { if (playAutomatically) Play(); }
		void OnDisable() { Stop(); }
	}

	public class AnimationState
	{
		bool m_bPlaying;
		float m_fTime, m_fStamp;
		public string name;
		public AnimationClip clip;
		public float speed = 1f;

		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }
		public float length { get { return clip.length; } }
		/// <summary>Playback time, advanced from game time on access.</summary>
		public float time { get { Advance(); return m_fTime; } set { Advance(); m_fTime = value; } }

		void Advance()
		{
			float now = Time.time;
			if (m_bPlaying)
			{
				m_fTime += (now - m_fStamp) * speed;
				if (m_fTime >= length) m_bPlaying = false;
			}
			m_fStamp = now;
		}
		internal bool IsPlaying() { Advance(); return m_bPlaying; }
		internal void Start() { Advance(); m_fTime = 0f; m_bPlaying = true; }
		internal void Halt() { Advance(); m_bPlaying = false; m_fTime = 0f; }
	}
}
