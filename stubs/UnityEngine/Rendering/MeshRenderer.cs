// Stand-in for UnityEngine.MeshRenderer: a renderer of the GameObject's mesh (a plain Renderer here).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
