// Stand-in for Unity.Cinemachine.CinemachineThirdPersonAim: the component type only (the game adds it, sets nothing).
namespace Unity.Cinemachine
{
    public class CinemachineThirdPersonAim : UnityEngine.MonoBehaviour
    {
    }
}
