// Stand-in for Unity Netcode's components (NetworkAnimator, NetworkTransform, NetworkRigidbody): holders; nothing is synced.
using UnityEngine;

namespace Unity.Netcode.Components
{
    public class NetworkAnimator : MonoBehaviour
    {
        public Animator Animator { get; set; }
    }

    public class NetworkTransform : MonoBehaviour { }

    public class NetworkRigidbody : MonoBehaviour { }
}
