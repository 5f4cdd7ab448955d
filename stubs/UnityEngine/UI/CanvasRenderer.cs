// Stand-in for UnityEngine.CanvasRenderer: the component that would draw a UI graphic; here it only holds a tint and alpha.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private Color _color = Color.white;

        internal CanvasRenderer() { }

        public bool cull { get; set; }

        public Color GetColor() => _color;

        public void SetColor(Color color) => _color = color;

        public float GetAlpha() => _color.a;

        public void SetAlpha(float alpha) => _color.a = alpha;
    }
}
