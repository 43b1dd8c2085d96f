// Stand-ins for NGUI's camera helpers UIDraggableCamera, UIDragCamera, UIViewport and UIAnchor: they keep the settings the code gives them.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	public Vector2 scale = Vector2.one;
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}
