// Stand-in for UnityEngine.Shader: a named shader asset and the stable property ids of PropertyToID.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new();

        private Shader() { }

        /// <summary>Every shader can run here: nothing is rendered.</summary>
        public bool isSupported => true;

        public int passCount => 1;

        /// <summary>One id per property name, the same for the life of the program.</summary>
        public static int PropertyToID(string name)
        {
            name ??= "";
            lock (Ids)
            {
                if (!Ids.TryGetValue(name, out var id))
                    Ids[name] = id = Ids.Count + 1;
                return id;
            }
        }
    }
}
