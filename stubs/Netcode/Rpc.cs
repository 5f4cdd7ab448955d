// Stand-in for Unity Netcode's RPC and serialization types: an [Rpc] method runs in place on the host; nothing is serialized.
using System;

namespace Unity.Netcode
{
    public enum SendTo
    {
        Server,
        NotServer,
        ClientsAndHost
    }

    public enum RpcDelivery
    {
        Unreliable
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RpcAttribute : Attribute
    {
        public RpcAttribute(SendTo target)
        {
        }

        public RpcDelivery Delivery { get; set; }
    }

    /// <summary>default: sent by client 0, the host.</summary>
    public struct RpcParams
    {
        public RpcReceiveParams Receive;
    }

    public struct RpcReceiveParams
    {
        public ulong SenderClientId;
    }

    public interface IReaderWriter { }

    public interface INetworkSerializable
    {
        void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter;
    }

    public sealed class BufferSerializer<T> where T : IReaderWriter
    {
        public void SerializeValue<TValue>(ref TValue value) { }
    }
}
