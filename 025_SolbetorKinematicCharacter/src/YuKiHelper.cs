using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    public static class YuKiHelper
    {
        /// <summary>
        /// Calculates the 3D move/look directions and the 2D normalized input
        /// relative to the current camera rotation and YuKiMotor character up-direction.
        ///
        /// This method reconstructs the view basis from the camera rotation,
        /// projects it onto the character's gravity plane,
        /// and outputs a normalized 2D input suitable for animation graphs
        /// or directional locomotion systems.
        ///
        /// The choice between camera-relative movement and character-facing movement
        /// is controlled by <paramref name="rotateToMovement"/>.
        ///
        /// <para><b>Input:</b> 
        /// moveInput, cameraTransform, motor, rotateToMovement
        /// </para>
        ///
        /// <para><b>Output:</b> 
        /// moveDirection, lookDirection, calcInput
        /// </para>
        /// </summary>
        public static void CalculateByCameraRotation(Transform cameraTransform, YuKiMotor motor, Vector2 moveInput,
            ref Vector3 moveDirection, ref Vector3 lookDirection, ref Vector2 calcInput,
            bool rotateToMovement = false)
        {
            // Clamping keeps diagonal input from being faster. For example, (1,1) becomes about
            // (0.707, 0, 0.707).
            var move = Vector3.ClampMagnitude(new Vector3(moveInput.x, 0f, moveInput.y), 1f);
            var cameraForward = Vector3.ProjectOnPlane(cameraTransform.rotation * Vector3.forward, motor.CharacterUp).normalized;
            // When the camera looks straight along CharacterUp, the projection is zero. The
            // camera's up axis, projected onto the same plane, then serves as forward.
            if (cameraForward.sqrMagnitude == 0f)
            {
                cameraForward = Vector3.ProjectOnPlane(cameraTransform.rotation * Vector3.up, motor.CharacterUp).normalized;
            }
            
            var characterViewRotation = Quaternion.LookRotation(cameraForward, motor.CharacterUp);
            moveDirection = characterViewRotation * move;
            lookDirection = rotateToMovement ? moveDirection.normalized : cameraForward;

            if (rotateToMovement)
            {
                var md = moveDirection.normalized;
                // With zero movement, calcInput keeps the value passed in. Measured against its
                // own direction, the move has x near zero and z equal to its length.
                if (md.sqrMagnitude > 0.0001f)
                {
                    var localMove = Quaternion.Inverse(Quaternion.LookRotation(md, Vector3.up)) * moveDirection;
                    calcInput = new Vector2(localMove.x.ExtQuantized(0.5f), localMove.z.ExtQuantized(0.5f));
                }
            }
            else
            {
                var localCamMove = cameraTransform.InverseTransformDirection(moveDirection);
                calcInput = new Vector2(localCamMove.x.ExtQuantized(0.5f), localCamMove.z.ExtQuantized(0.5f));
            }
            
            // The result is a unit vector or zero, so the input's magnitude is not carried into
            // calcInput.
            calcInput.Normalize();
        }
    }
}
