// Stand-in for UnityEngine.PropertyName: a name kept as an int id; equal names give equal ids.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct PropertyName : IEquatable<PropertyName>
    {
        private static readonly Dictionary<int, string> Names = new();

        [SerializeField] private int id;

        public PropertyName(string name) : this(Register(name)) { }

        public PropertyName(int id) => this.id = id;

        public static implicit operator PropertyName(string name) => new PropertyName(name);

        public static bool operator ==(PropertyName lhs, PropertyName rhs) => lhs.id == rhs.id;
        public static bool operator !=(PropertyName lhs, PropertyName rhs) => lhs.id != rhs.id;

        public bool Equals(PropertyName other) => id == other.id;
        public override bool Equals(object other) => other is PropertyName p && p.id == id;
        public override int GetHashCode() => id;

        /// <summary>The name it was made from (Unity shows "name:id" in the editor only).</summary>
        public override string ToString()
        {
            lock (Names)
                return Names.TryGetValue(id, out var name) ? name : $"Unknown:{id}";
        }

        private static int Register(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            var hash = Animator.StringToHash(name);
            lock (Names)
                Names[hash] = name;
            return hash;
        }
    }
}
