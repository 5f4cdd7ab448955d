// Stand-in for UnityEngine.MaterialPropertyBlock: per-renderer property overrides, held by value.
namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly MaterialProperties Properties = new();

        public bool isEmpty => Properties.IsEmpty;

        public void Clear() => Properties.Clear();

        public void SetColor(int nameID, Color value) => Properties.Colors[nameID] = value;
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public Color GetColor(int nameID) => Properties.GetColor(nameID, default);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));

        public void SetFloat(int nameID, float value) => Properties.Floats[nameID] = value;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(int nameID) => Properties.GetFloat(nameID);
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));

        public void SetVector(int nameID, Vector4 value) => Properties.Vectors[nameID] = value;
        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public Vector4 GetVector(int nameID) => Properties.GetVector(nameID);
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));

        public void SetTexture(int nameID, Texture value) => Properties.Textures[nameID] = value;
        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public Texture GetTexture(int nameID) => Properties.Textures.TryGetValue(nameID, out var t) ? t : null;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));

        public bool HasProperty(int nameID) => Properties.Has(nameID);
        public bool HasProperty(string name) => HasProperty(Shader.PropertyToID(name));
    }
}
