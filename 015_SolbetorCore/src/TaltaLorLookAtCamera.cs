/*
 * Every LateUpdate, orients this object relative to the main camera. It can first move the object
 * to follow another transform, using the local position captured in Awake as a fixed world offset.
 * The mode chooses between leaving rotation alone, facing the camera, facing away from it, turning
 * only about the vertical axis, or copying the camera's forward.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public class TaltaLorLookAtCamera : TaltaLorMonoBehaviour
    {
        [SerializeField] private TaltaLorCameraModeEnum mode = TaltaLorCameraModeEnum.LookAtInverted;

        [SerializeField] private Camera _mainCamera;
        [SerializeField] private Transform _followTransform;

        private Vector3 _localPosition;

        private void Awake()
        {
            // A follow target equal to the parent is discarded with a warning.
            if (_followTransform == transform.parent)
            {
                _followTransform = null;
                Debug.LogWarning("Follow Transform is a child and can not be use!");
            }
            
            // Later added in world space to the follow target's position, so a localPosition of
            // (0,2,0) keeps the object 2 units above the target whatever the target's rotation.
            _localPosition = transform.localPosition;
        }

        private void LateUpdate()
        {
            if (!_mainCamera) { _mainCamera = Camera.main; }
            if (!_mainCamera) { return; }
            if (_followTransform) { transform.position = _followTransform.position + _localPosition; }

            switch (mode)
            {
                case TaltaLorCameraModeEnum.Manual:
                    break;

                case TaltaLorCameraModeEnum.LookAt:
                    transform.LookAt(_mainCamera.transform);
                    break;

                // Looks at the point mirrored past the object, so forward runs along the
                // camera-to-object direction, away from the camera.
                case TaltaLorCameraModeEnum.LookAtInverted:
                {
                    Vector3 sprite = transform.position;
                    Vector3 direction = sprite - _mainCamera.transform.position;
                    transform.LookAt(sprite + direction);
                    break;
                }

                case TaltaLorCameraModeEnum.LookAtIgnoreAxisY:
                {
                    Vector3 direction = _mainCamera.transform.position - transform.position;
                    // Flattening the direction keeps the object upright and turns it only about
                    // world y.
                    direction.y = 0f;
                    transform.rotation = Quaternion.LookRotation(direction);
                    break;
                }

                case TaltaLorCameraModeEnum.LookAtIgnoreAxisYInverted:
                {
                    Vector3 direction = _mainCamera.transform.position - transform.position;
                    direction.y = 0f;
                    // The 180 degree yaw is applied in local space, so the object faces away from
                    // the camera while staying upright.
                    transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(0f, 180f, 0f);
                    break;
                }

                case TaltaLorCameraModeEnum.CameraForward:
                    transform.forward = _mainCamera.transform.forward;
                    break;
                case TaltaLorCameraModeEnum.CameraForwardInverted:
                    transform.forward = -1 * _mainCamera.transform.forward;
                    break;
            }
        }
    }
}
