// Stand-in for UnityEngine.Shader: a named shader asset and the stable property ids of PropertyToID.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new();
        private static readonly Dictionary<string, Shader> Found = new();

        private Shader() { }

        /// <summary>Every shader can run here: nothing is rendered.</summary>
        public bool isSupported => true;

        public int passCount => 1;

        public int renderQueue { get; set; } = 2000;

        /// <summary>The shader of that name; the same object for the same name.</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (!Found.TryGetValue(name, out var shader) || !shader)
                Found[name] = shader = new Shader { name = name };
            return shader;
        }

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
