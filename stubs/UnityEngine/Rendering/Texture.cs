// Stand-in for UnityEngine.Texture: the size and sampling settings every texture has.
namespace UnityEngine
{
    public class Texture : Object
    {
        private protected int Width;
        private protected int Height;

        protected Texture() { }

        public virtual int width
        {
            get => Width;
            set => Width = value;
        }

        public virtual int height
        {
            get => Height;
            set => Height = value;
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    /// <summary>
    /// Unity also has Point and Trilinear.
    /// </summary>
    public enum FilterMode
    {
        Bilinear
    }

    public enum TextureWrapMode
    {
        Repeat
    }
}
