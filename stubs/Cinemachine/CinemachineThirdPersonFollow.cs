// Stand-in for Unity.Cinemachine.CinemachineThirdPersonFollow: the follow values CinemachinePlacement places its
// camera by; the obstacle-avoidance values are held only.
using System;
using UnityEngine;

namespace Unity.Cinemachine
{
    public class CinemachineThirdPersonFollow : MonoBehaviour
    {
        public Vector3 Damping;
        public Vector3 ShoulderOffset;
        public float VerticalArmLength;
        public float CameraSide;
        public float CameraDistance;
        public ObstacleSettings AvoidObstacles;

        [Serializable]
        public struct ObstacleSettings
        {
            public bool Enabled;
            public LayerMask CollisionFilter;
            public string IgnoreTag;
            public float CameraRadius;
            public float DampingIntoCollision;
            public float DampingFromCollision;
        }
    }
}
