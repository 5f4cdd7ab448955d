// Stand-in for UnityEngine.SkinnedMeshRenderer: a renderer with the root bone of its skeleton.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Transform _rootBone;

        public Transform rootBone
        {
            get => _rootBone;
            set => _rootBone = value;
        }
    }
}
