/*
 * A serializable capsule size. Validate limits the radius to half the height, then keeps the
 * height at least twice the radius plus 0.01.
 */
using System;
using UnityEngine;

namespace Solbetor.Core
{
    [Serializable]
    public class TaltaLorCapsuleColliderDefinition
    {
        public float capsuleRadius = 0.5f;
        public float capsuleHeight = 2f;


        public void Validate()
        {
            capsuleRadius = Mathf.Clamp(capsuleRadius, 0, capsuleHeight * 0.5f);
            capsuleRadius = Mathf.Max(0, capsuleRadius);
            capsuleHeight = Mathf.Max(capsuleHeight, capsuleRadius * 2 + 0.01f);
        }
    }
}
