/*
 * Tracks the player object owned by this client in a static field and raises a static event when
 * it spawns, so a spawner can bind to it in either order. Initialize moves the camera target
 * between spawners, and despawn or destroy clears the static reference. Every step is skipped on
 * instances this client does not own.
 */
using System;
using Unity.Netcode;
using UnityEngine;

namespace Solbetor.GNO.Basic
{
    public sealed class YuGnoPlayerSpawnerTarget : NetworkBehaviour
    {
        /// <summary>
        /// Shared by all instances and only set by the owned one, so it holds at most one local
        /// player.
        /// </summary>
        static YuGnoPlayerSpawnerTarget localPlayer;
        YuGnoPlayerSpawner _spawner;

        public static event Action<YuGnoPlayerSpawnerTarget> OnLocalPlayerSpawned;

        public static bool TryGetLocalPlayer(out YuGnoPlayerSpawnerTarget player)
        {
            player = localPlayer;
            return player != null;
        }

        public override void OnNetworkSpawn()
        {
            if (IsOwner == false)
            {
                return;
            }

            localPlayer = this;
            OnLocalPlayerSpawned?.Invoke(this);
        }

        public void Initialize(YuGnoPlayerSpawner spawner)
        {
            if (IsOwner == false)
            {
                return;
            }

            // Returning early on the same spawner avoids clearing and re-setting the camera for no
            // change.
            if (_spawner == spawner)
            {
                return;
            }

            // The previous spawner's camera is released before switching, so it never keeps
            // tracking this transform.
            if (_spawner != null)
            {
                _spawner.SetCameraTarget(null);
            }

            _spawner = spawner;
            if (_spawner == null)
            {
                return;
            }

            _spawner.RegisterLocalPlayer(this);
            _spawner.SetCameraTarget(transform);
        }

        public override void OnNetworkDespawn()
        {
            if (IsOwner == false)
            {
                return;
            }

            Initialize(null);

            if (localPlayer == this)
            {
                localPlayer = null;
            }
        }

        /// <summary>
        /// Clears the static here too, in case the object is destroyed without a despawn having
        /// reset it.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            if (localPlayer == this)
            {
                localPlayer = null;
            }
        }
    }
}
