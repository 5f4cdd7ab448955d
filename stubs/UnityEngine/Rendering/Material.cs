// Stand-in for UnityEngine.Material: a shader and the property values, keywords and render queue it holds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object, IInstantiableAsset
    {
        private static readonly int ColorId = Shader.PropertyToID("_Color");
        private static readonly int BaseColorId = Shader.PropertyToID("_BaseColor");
        private static readonly int MainTexId = Shader.PropertyToID("_MainTex");

        internal readonly MaterialProperties Properties = new();
        private readonly Dictionary<int, Vector4> _textureScaleOffset = new();
        private readonly HashSet<string> _keywords = new();
        private int _renderQueue = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
            _renderQueue = source._renderQueue;
        }

        public Shader shader { get; set; }

        /// <summary>
        /// The main colour: "_Color", or "_BaseColor" when the material holds only that one (URP). White until set.
        /// </summary>
        public Color color
        {
            get => Properties.GetColor(MainColorId, Color.white);
            set => Properties.Colors[MainColorId] = value;
        }

        private int MainColorId => !Properties.Has(ColorId) && Properties.Has(BaseColorId) ? BaseColorId : ColorId;

        public Texture mainTexture
        {
            get => GetTexture(MainTexId);
            set => SetTexture(MainTexId, value);
        }

        public Vector2 mainTextureScale
        {
            get => GetTextureScale(MainTexId);
            set => SetTextureScale(MainTexId, value);
        }

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset(MainTexId);
            set => SetTextureOffset(MainTexId, value);
        }

        /// <summary>-1 means the shader's queue.</summary>
        public int renderQueue
        {
            get => _renderQueue >= 0 ? _renderQueue : shader != null ? shader.renderQueue : 2000;
            set => _renderQueue = value;
        }

        public int passCount => shader != null ? shader.passCount : 0;

        public string[] shaderKeywords
        {
            get => _keywords.ToArray();
            set
            {
                _keywords.Clear();
                if (value != null) _keywords.UnionWith(value);
            }
        }

        public void EnableKeyword(string keyword) => _keywords.Add(keyword);
        public void DisableKeyword(string keyword) => _keywords.Remove(keyword);
        public bool IsKeywordEnabled(string keyword) => _keywords.Contains(keyword);

        /// <summary>True when the material holds a value for the property (no shader declares properties here).</summary>
        public bool HasProperty(int nameID) => Properties.Has(nameID) || _textureScaleOffset.ContainsKey(nameID);
        public bool HasProperty(string name) => HasProperty(Shader.PropertyToID(name));

        public void SetColor(int nameID, Color value) => Properties.Colors[nameID] = value;
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public Color GetColor(int nameID) => Properties.GetColor(nameID, default);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));

        public void SetFloat(int nameID, float value) => Properties.Floats[nameID] = value;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public float GetFloat(int nameID) => Properties.GetFloat(nameID);
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));

        public void SetInt(int nameID, int value) => Properties.Ints[nameID] = value;
        public void SetInt(string name, int value) => SetInt(Shader.PropertyToID(name), value);
        public int GetInt(int nameID) => Properties.GetInt(nameID);
        public int GetInt(string name) => GetInt(Shader.PropertyToID(name));

        public void SetVector(int nameID, Vector4 value) => Properties.Vectors[nameID] = value;
        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);
        public Vector4 GetVector(int nameID) => Properties.GetVector(nameID);
        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));

        public void SetTexture(int nameID, Texture value) => Properties.Textures[nameID] = value;
        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public Texture GetTexture(int nameID) => Properties.Textures.TryGetValue(nameID, out var t) ? t : null;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));

        public void SetTextureScale(int nameID, Vector2 value)
        {
            var st = ScaleOffset(nameID);
            _textureScaleOffset[nameID] = new Vector4(value.x, value.y, st.z, st.w);
        }

        public void SetTextureScale(string name, Vector2 value) => SetTextureScale(Shader.PropertyToID(name), value);
        public Vector2 GetTextureScale(int nameID) => ScaleOffset(nameID);
        public Vector2 GetTextureScale(string name) => GetTextureScale(Shader.PropertyToID(name));

        public void SetTextureOffset(int nameID, Vector2 value)
        {
            var st = ScaleOffset(nameID);
            _textureScaleOffset[nameID] = new Vector4(st.x, st.y, value.x, value.y);
        }

        public void SetTextureOffset(string name, Vector2 value) => SetTextureOffset(Shader.PropertyToID(name), value);

        public Vector2 GetTextureOffset(int nameID)
        {
            var st = ScaleOffset(nameID);
            return new Vector2(st.z, st.w);
        }

        public Vector2 GetTextureOffset(string name) => GetTextureOffset(Shader.PropertyToID(name));

        private Vector4 ScaleOffset(int nameID) => _textureScaleOffset.TryGetValue(nameID, out var st) ? st : new Vector4(1f, 1f, 0f, 0f);

        public void CopyPropertiesFromMaterial(Material mat)
        {
            Properties.CopyFrom(mat.Properties);
            _textureScaleOffset.Clear();
            foreach (var p in mat._textureScaleOffset) _textureScaleOffset[p.Key] = p.Value;
            _keywords.Clear();
            _keywords.UnionWith(mat._keywords);
        }

        /// <summary>A copy with its own property values, named like the copies Unity makes.</summary>
        internal Material Copy(string copyName) => new Material(this) { name = copyName };

        Object IInstantiableAsset.InstantiateCopy() => Copy(name + "(Clone)");
    }
}
