/*
 * Carries one frame's look vector, zoom axis and aim-hold flag.
 */
using UnityEngine;

namespace Solbetor.ExtCamera
{
    public struct YuCaCameraIntent
    {
        public Vector2 LookVector;
        public float ZoomAxis;
        public bool IsAimHold;
    }
}
