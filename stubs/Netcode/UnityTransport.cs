// Stand-in for Unity Netcode's UnityTransport: holds the connection address and port; no socket is opened.
using System;
using UnityEngine;

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : MonoBehaviour
    {
        public ConnectionAddressData ConnectionData;

        [Serializable]
        public struct ConnectionAddressData
        {
            public string Address;
            public ushort Port;
        }
    }
}
