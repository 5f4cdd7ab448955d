/*
 * Camera tuning asset. YuKiCamera clones it at runtime and writes verticalAngle and
 * currentDistance on the clone, so those fields also hold live state. The sharpness fields are
 * rates for 1−exp(−sharpness·dt) smoothing, and 10000 acts as a snap.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    [CreateAssetMenu(
        fileName = nameof(YuKiCameraConfigSo),
        menuName = nameof(Solbetor) + "/" + "KinematicCharacter" + "/" + "New " + nameof(YuKiCameraConfigSo)
    )]
    public class YuKiCameraConfigSo : TaltaLorScriptableObject
    {
        public bool invertX;
        public bool invertY;
        
        [Header("System")]
        public YuKiCameraViewMode cameraViewMode = YuKiCameraViewMode.ThirdPerson;
        public float cameraFieldOfView = 60f;
        public float cameraRayCastMaxDistance = 100f;
        
        [Header("Framing")]
        public Vector2 followPointFraming = new Vector2(0f, 0f);
        public float followingSharpness = 10000f;

        [Header("Zoom")]
        public float currentDistance = 6f;
        public float minDistance = 2f;
        public float maxDistance = 10f;
        public float distanceMovementSpeed = 5f;
        public float distanceMovementSharpness = 10f;

        [Header("Rotations")]
        public bool canRotate = true;
        /// <summary>
        /// Clamped to minVerticalAngle..maxVerticalAngle on clone and on every update.
        /// </summary>
        [Range(-90f, 90f)] public float verticalAngle = 20f;
        [Range(-90f, 90f)] public float minVerticalAngle = -90f;
        [Range(-90f, 90f)] public float maxVerticalAngle = 90f;
        /// <summary>
        /// Degrees applied per unit of rotation input, for both yaw and pitch.
        /// </summary>
        public float rotationSpeed = 1.3f;
        public float rotationSharpness = 10000f;
        public bool rotateWithPhysicsMover = true;

        [Header("Obstructions")]
        public float obstructionCheckRadius = 0.2f;
        public float obstructionSharpness = 10000f;
        /// <summary>
        /// −1 sets every bit, so every layer is included.
        /// </summary>
        public LayerMask obstructionLayers = -1;
    }
}
