// Stand-in for UnityEngine.WeightedMode: which tangent weights of a Keyframe are used.
namespace UnityEngine
{
    public enum WeightedMode
    {
        None = 0,
        In = 1,
        Out = 2,
        Both = 3
    }
}
