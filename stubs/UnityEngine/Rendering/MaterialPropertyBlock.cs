// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer property overrides, held by value.
namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly MaterialProperties Properties = new();

        public void Clear() => Properties.Clear();

        public void SetColor(int nameID, Color value) => Properties.Colors[nameID] = value;

        public void SetFloat(int nameID, float value) => Properties.Floats[nameID] = value;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
    }
}
