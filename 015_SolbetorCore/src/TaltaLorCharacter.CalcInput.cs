/*
 * Converts a world-space move direction into a two-axis input relative to the facing direction,
 * both flattened onto the horizontal plane and normalized before their dot products are taken.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorCharacter
    {
        public static Vector2 CalcHorizontalInput(Vector3 moveDirection, Vector3 rotateDirection)
        {
            moveDirection.y = 0f;
            rotateDirection.y = 0f;

            moveDirection.Normalize();
            rotateDirection.Normalize();

            // In Unity's left-handed axes, up × forward gives the facing's right; a move equal to
            // the facing gives forwardDot 1 and rightDot 0.
            Vector3 right = Vector3.Cross(Vector3.up, rotateDirection);
            float forwardDot = Vector3.Dot(moveDirection, rotateDirection);
            float rightDot = Vector3.Dot(moveDirection, right);

            float rightAxis = rightDot.ExtQuantized(0.5f);
            float forwardAxis = forwardDot.ExtQuantized(0.5f);

            return new Vector2(rightAxis, forwardAxis);
        }
    }
}
