// Stand-in for NGUI's UICenterOnChild: remembers the child it was asked to centre on.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	GameObject m_Centered;

	public GameObject centeredObject { get { return m_Centered; } }

	public void CenterOn(Transform target) { m_Centered = target != null ? target.gameObject : null; }
}
