// Stand-in for UnityEngine.SpriteRenderer: a renderer holding a sprite and its tint colour.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private bool _flipX;
        [SerializeField] private bool _flipY;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }

        public Color color
        {
            get => _color;
            set => _color = value;
        }

        public bool flipX
        {
            get => _flipX;
            set => _flipX = value;
        }

        public bool flipY
        {
            get => _flipY;
            set => _flipY = value;
        }
    }
}
