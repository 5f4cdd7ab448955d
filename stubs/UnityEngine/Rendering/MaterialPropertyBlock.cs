// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer property overrides, held by value.
namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly MaterialProperties Properties = new();

        public void Clear() => Properties.Clear();

        public void SetColor(int nameID, Color value) => Properties.Colors[nameID] = value;

    }
}
