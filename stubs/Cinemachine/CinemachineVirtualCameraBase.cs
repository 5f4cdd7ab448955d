// Stand-in for Unity.Cinemachine.CinemachineVirtualCameraBase: a virtual camera with a plain priority; the live one
// among those no manager holds is the highest (CinemachinePlacement).
namespace Unity.Cinemachine
{
    public abstract class CinemachineVirtualCameraBase : UnityEngine.MonoBehaviour
    {
        public int Priority;
    }
}
