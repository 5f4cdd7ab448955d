/*
 * Animator values computed in Tick and held until LateTick applies them; ToFalling is always the
 * inverse of ToLocomotion.
 */
using UnityEngine;

namespace Solbetor.Locomotion.System.V1
{
    public struct YuLsCalculatedAnimStruct
    {
        public float MoveBlend1d;
        public Vector2 MoveBlend2d;
        public float MoveLean;
        public bool ToLocomotion;
        public bool ToFalling;
    }
}
