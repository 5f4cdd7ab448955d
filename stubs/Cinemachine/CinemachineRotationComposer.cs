// Stand-in for Unity.Cinemachine.CinemachineRotationComposer: the component type only (the game adds it, sets nothing).
namespace Unity.Cinemachine
{
    public class CinemachineRotationComposer : UnityEngine.MonoBehaviour
    {
    }
}
