/*
 * Marker component that requires a Rigidbody, NetworkObject, NetworkTransform and NetworkRigidbody
 * on its object and adds no behaviour itself.
 */
using Unity.Netcode;
using UnityEngine;

namespace Solbetor.GNO.World
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(NetworkObject))]
    [RequireComponent(typeof(Unity.Netcode.Components.NetworkTransform))]
    [RequireComponent(typeof(Unity.Netcode.Components.NetworkRigidbody))]
    public sealed class YuGnoRb : NetworkBehaviour
    {
        //NetworkTransform만으로는 flakering이 심합니다.
        //NetworkTransform + NetworkRigidbody(Unity)
    }
}
