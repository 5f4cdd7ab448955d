// Stand-in for UnityEngine.SkinnedMeshRenderer: a renderer with the root bone of its skeleton.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] private Transform _rootBone;
        [SerializeField] private Transform[] _bones;

        public Transform rootBone
        {
            get => _rootBone;
            set => _rootBone = value;
        }

        public Transform[] bones
        {
            get => (Transform[])_bones.Clone();
            set => _bones = value == null ? new Transform[0] : (Transform[])value.Clone();
        }
    }
}
