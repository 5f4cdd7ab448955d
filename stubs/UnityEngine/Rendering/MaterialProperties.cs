// Stand-in engine internals: the property values a Material or MaterialPropertyBlock holds, by property id.
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class MaterialProperties
    {
        internal readonly Dictionary<int, Color> Colors = new();
        internal readonly Dictionary<int, float> Floats = new();
        internal readonly Dictionary<int, int> Ints = new();
        internal readonly Dictionary<int, Vector4> Vectors = new();
        internal readonly Dictionary<int, Texture> Textures = new();

        internal bool Has(int id) =>
            Colors.ContainsKey(id) || Floats.ContainsKey(id) || Ints.ContainsKey(id) || Vectors.ContainsKey(id) || Textures.ContainsKey(id);

        internal void Clear()
        {
            Colors.Clear();
            Floats.Clear();
            Ints.Clear();
            Vectors.Clear();
            Textures.Clear();
        }

        internal void CopyFrom(MaterialProperties other)
        {
            Clear();
            foreach (var p in other.Colors) Colors[p.Key] = p.Value;
            foreach (var p in other.Floats) Floats[p.Key] = p.Value;
            foreach (var p in other.Ints) Ints[p.Key] = p.Value;
            foreach (var p in other.Vectors) Vectors[p.Key] = p.Value;
            foreach (var p in other.Textures) Textures[p.Key] = p.Value;
        }

        internal Color GetColor(int id, Color fallback)
        {
            if (Colors.TryGetValue(id, out var c)) return c;
            return Vectors.TryGetValue(id, out var v) ? new Color(v.x, v.y, v.z, v.w) : fallback;
        }
    }
}
