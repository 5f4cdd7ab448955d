// Stand-in for UnityEngine.CharacterController and ControllerColliderHit: plain holders; nothing moves a controller
// here, so no hit is reported.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject { get; internal set; }
    }
}
