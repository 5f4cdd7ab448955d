/*
 * Plain value container for motion figures: speeds, gait speed caps, planar and local velocities,
 * normalized and quantized direction values, a local direction angle and a turn delta. Because it
 * is a struct, it is copied on assignment, so a copy held elsewhere does not follow later changes.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Kinematic.Motor
{
    public struct YuKimCalculatedMotorStruct
    {
        // total speed movement
        public float TotalSpeed;

        // 점프 속도
        public float VerticalSpeed;


        // 평범한 속도 계산 - 평면 속도
        public Vector3 PlanarVelocity;

        public float PlanarSpeed;
        public bool IsPlanarMoving;

        public float WalkingMaxSpeed;
        public float RunningMaxSpeed;
        public float SprintingMaxSpeed;


        // 로컬 평면 벨로시티. XZ축 값
        public Vector3 LocalPlanarVelocity;

        public float LocalForwardSpeed;
        public float LocalRightSpeed;

        public float PlanarAcceleration;
        /// <summary>
        /// Stored next to PlanarSpeed; the struct computes nothing itself, so whatever fills it
        /// must set both values.
        /// </summary>
        public float PrevPlanarSpeed;


        // 0 ~ 1
        public float ForwardNormalized;

        public float RightNormalized;

        public Vector2 Direction;
        public Vector2 DirectionNormalized;


        // 방향값 Clamp, 원하는 값만 나오게끔
        public float ForwardQuantized;

        public float RightQuantized;
        public Vector2 DirectionQuantized;


        public float LocalDirectionAngle;

        public float TurnDelta;
    }
}
