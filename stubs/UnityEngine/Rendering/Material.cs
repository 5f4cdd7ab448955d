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

        public Material(Shader shader) => this.shader = shader;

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

        public int passCount => shader != null ? shader.passCount : 0;

        /// <summary>True when the material holds a value for the property (no shader declares properties here).</summary>
        public bool HasProperty(int nameID) => Properties.Has(nameID) || _textureScaleOffset.ContainsKey(nameID);

        public Color GetColor(int nameID) => Properties.GetColor(nameID, default);

        public void SetTextureScale(int nameID, Vector2 value)
        {
            var st = ScaleOffset(nameID);
            _textureScaleOffset[nameID] = new Vector4(value.x, value.y, st.z, st.w);
        }

        public Vector2 GetTextureScale(int nameID) => ScaleOffset(nameID);

        public void SetTextureOffset(int nameID, Vector2 value)
        {
            var st = ScaleOffset(nameID);
            _textureScaleOffset[nameID] = new Vector4(st.x, st.y, value.x, value.y);
        }

        public Vector2 GetTextureOffset(int nameID)
        {
            var st = ScaleOffset(nameID);
            return new Vector2(st.z, st.w);
        }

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
