// Stand-in for UnityEngine.Animator and its state structs: parameters kept; the state is the last bool set true.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only the parameters are kept and no state machine runs, unlike Unity: the state infos are
	/// blank, layerCount is always two, and the current clip is a one-second clip named after the
	/// last bool set true.
	/// </summary>
	public class Animator : Behaviour
	{
		/// <summary>Length of a state in game seconds at speed 1.</summary>
		public const float STATE_LENGTH = 1f;
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly float[] m_afLayerWeight = new float[2];
		RuntimeAnimatorController m_Controller;
		string m_strState = "Idle";
		public float speed = 1f;

		public int layerCount { get { return m_afLayerWeight.Length; } }
		/// <summary>A placeholder animator holds a blank controller named after its object.</summary>
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { if (m_Controller == null) m_Controller = new RuntimeAnimatorController { name = name }; return m_Controller; }
			set { m_Controller = value; }
		}

		public bool GetBool(string name) { bool b; return m_Bools.TryGetValue(name, out b) && b; }
		public void SetBool(string name, bool value)
		{
			m_Bools[name] = value;
			if (value) m_strState = name;
		}
		public float GetFloat(string name) { float f; return m_Floats.TryGetValue(name, out f) ? f : 0f; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public void SetLayerWeight(int layer, float weight) { if (layer >= 0 && layer < m_afLayerWeight.Length) m_afLayerWeight[layer] = weight; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layer) { return new AnimatorTransitionInfo(); }
		public AnimationInfo[] GetCurrentAnimationClipState(int layer)
		{
			return new AnimationInfo[] { new AnimationInfo(new AnimationClip { name = m_strState, length = STATE_LENGTH }, 1f) };
		}
		public AnimationInfo[] GetNextAnimationClipState(int layer) { return new AnimationInfo[0]; }
	}

	public struct AnimatorStateInfo { }

	public struct AnimatorTransitionInfo { }

	public struct AnimationInfo
	{
		public AnimationClip clip { get; private set; }
		public float weight { get; private set; }
		internal AnimationInfo(AnimationClip c, float w) { clip = c; weight = w; }
	}
}
