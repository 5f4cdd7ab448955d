// Stand-in for UnityEngine.CanvasRenderer: the component that would draw a UI graphic; here it only holds a tint and alpha.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        internal CanvasRenderer() { }
    }
}
