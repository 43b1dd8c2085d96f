/*
 * Each LateUpdate feeds this object's local scale into the child camera (x sets the near clip, y
 * the far clip, z the field of view), then points the camera at _targetTransform when it is
 * non-null.
 */
using UnityEngine;

public class MayaCameraConverter : MonoBehaviour
{
    private Camera _camera;
    private Transform _spaceTarget;
    private Transform _targetTransform;
    
    private void Awake()
    {
        _camera = GetComponentInChildren<Camera>();
    }
    
    private void LateUpdate()
    {
        _camera.nearClipPlane = transform.localScale.x;
        _camera.farClipPlane = transform.localScale.y;
        _camera.fieldOfView = transform.localScale.z;
        
        if (_targetTransform != null)
        {
            _camera.transform.LookAt( _targetTransform );
        }
    }
}
