using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Directions relative to a camera, laid on the ground plane of a given up axis (the plane
    /// at right angles to up).
    /// </summary>
    public static class TaltaLorCameraExtensions
    {
        public static Vector3 ExtCameraRelativeDirection3(this Camera camera, Vector2 input)
        {
            return camera.ExtCameraRelativeDirection3(input, Vector3.up);
        }

        /// <summary>
        /// input.y moves along the camera's forward and input.x along its right, both flattened
        /// onto the plane. The result keeps the input's length, so a half-pushed stick gives a
        /// direction of length 0.5.
        /// </summary>
        public static Vector3 ExtCameraRelativeDirection3(this Camera camera, Vector2 input, Vector3 up)
        {
            up = up.normalized;
            Vector3 forward = camera.ExtCameraForwardAsRotateDirection(up);
            Vector3 right = Vector3.Cross(up, forward);
            return forward * input.y + right * input.x;
        }

        /// <summary>
        /// The camera's forward flattened onto the plane and normalized. A camera looking straight
        /// along the up axis uses its own up instead, the direction that is up on the screen.
        /// </summary>
        public static Vector3 ExtCameraForwardAsRotateDirection(this Camera camera, Vector3 up)
        {
            Transform t = camera.transform;
            Vector3 forward = Vector3.ProjectOnPlane(t.forward, up);
            if (forward.sqrMagnitude <= 1e-6f)
                forward = Vector3.ProjectOnPlane(t.up, up);
            return forward.normalized;
        }
    }
}
