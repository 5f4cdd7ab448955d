/*
 * Network-serializable snapshot of one tick of owner input: the tick number, the move and rotate
 * directions, and the sprint and walk holds. Both the write and the read side go through the same
 * calls in the same order, so reordering them breaks the wire format.
 */
using Unity.Netcode;
using UnityEngine;

namespace Solbetor.GNO.Prediction
{
    public struct YuGnoPredictionInput : INetworkSerializable
    {
        public uint Tick;
        public Vector3 MoveDirection;
        public Vector3 RotateDirection;
        public bool IsSprintHold;
        public bool IsWalkHold;
        public void NetworkSerialize<T>(BufferSerializer<T> serializer)
            where T : IReaderWriter
        {
            serializer.SerializeValue(ref Tick);
            serializer.SerializeValue(ref MoveDirection);
            serializer.SerializeValue(ref RotateDirection);
            serializer.SerializeValue(ref IsSprintHold);
            serializer.SerializeValue(ref IsWalkHold);
        }
    }
}
