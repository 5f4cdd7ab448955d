/*
 * Requires a NetworkManager and a UnityTransport on the same GameObject; the class adds no
 * behaviour of its own.
 */
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;

namespace Solbetor.GNO.Basic
{
    [RequireComponent(typeof(NetworkManager), typeof(UnityTransport))]
    public sealed class YuGnoBasicNetworkManager : MonoBehaviour
    {
    }
}
