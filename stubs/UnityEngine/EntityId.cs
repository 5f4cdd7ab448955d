// Stand-in for UnityEngine.EntityId: an object's identity, equal for the same object only.
using System;

namespace UnityEngine
{
    public readonly struct EntityId : IEquatable<EntityId>
    {
        private readonly int _id;

        internal EntityId(int id) => _id = id;

        public bool Equals(EntityId other) => _id == other._id;
        public override bool Equals(object obj) => obj is EntityId other && Equals(other);
        public override int GetHashCode() => _id;
    }
}
