// Stand-in for UnityEngine.SpriteRenderer: a renderer holding a sprite and its tint colour.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Color _color = Color.white;

        public Color color
        {
            get => _color;
            set => _color = value;
        }
    }
}
