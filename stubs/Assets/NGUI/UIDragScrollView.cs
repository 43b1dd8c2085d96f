// Stand-in for NGUI's UIDragScrollView: marks an object whose drags scroll a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
