/*
 * Result of CalcAnimationState. The speed blend, direction blend and rotation mode are fixed at
 * construction, while IsGrounded starts false and stays writable.
 */
using Solbetor.Core;
using UnityEngine;

namespace Solbetor.Animation
{
    public struct YuAnAnimationState
    {
        public readonly float VelocityBlend;
        public readonly Vector2 LookingBlend;
        public readonly TaltaLorRotationMode RotationMode;
        public bool IsGrounded;

        public YuAnAnimationState(float velocityBlend, Vector2 lookingBlend, TaltaLorRotationMode rotationMode)
        {
            VelocityBlend = velocityBlend;
            LookingBlend = lookingBlend;
            RotationMode = rotationMode;
            IsGrounded = false;
        }
    }
}
