/*
 * Input snapshot plus move direction, rotate direction and rotation mode, passed by reference to
 * intent candidates and the resolver.
 */
using Solbetor.Core;
using Solbetor.ExtInput;

namespace AtomicEntities.GameEntity.Elements
{
    using UnityEngine;

    public struct PlayerIntent
    {
        public YuInPlayerInput.InputSnapshot Input;
        public Vector3 MoveDirection;
        public Vector3 RotateDirection;
        public TaltaLorRotationMode RotationMode;
    }
}
