/*
 * Network-serializable server snapshot for one tick. It holds the tick, the motor pose and
 * velocity, the ground-moving flag and the input's sprint and walk holds, and it is built in
 * SendAuthoritativeState. Both the write and the read side go through the same calls in the same
 * order, so reordering them breaks the wire format.
 */
using Unity.Netcode;
using UnityEngine;

namespace Solbetor.GNO.Prediction
{
    public struct YuGnoPredictionState : INetworkSerializable
    {
        public uint ServerTick;
        public Vector3 Position;
        public Quaternion Rotation;
        public Vector3 Velocity;
        public bool IsGroundMoving;
        public bool IsSprintHold;
        public bool IsWalkHold;
        public void NetworkSerialize<T>(BufferSerializer<T> serializer)
            where T : IReaderWriter
        {
            serializer.SerializeValue(ref ServerTick);
            serializer.SerializeValue(ref Position);
            serializer.SerializeValue(ref Rotation);
            serializer.SerializeValue(ref Velocity);
            serializer.SerializeValue(ref IsGroundMoving);
            serializer.SerializeValue(ref IsSprintHold);
            serializer.SerializeValue(ref IsWalkHold);
        }
    }
}
