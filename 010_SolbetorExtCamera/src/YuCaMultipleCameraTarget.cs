/*
 * Keeps a list of player transforms and moves its own transform to their average position on every
 * LateUpdate. For example, players at (0,0,0) and (4,0,2) place it at (2,0,1). With no players, it
 * stays where it is.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    public sealed class YuCaMultipleCameraTarget : TaltaLorMonoBehaviour
    {
        private readonly List<Transform> _players = new List<Transform>();

        public void AddPlayer(Transform player)
        {
            // Null transforms and duplicates are rejected, so each player counts once in the
            // average.
            if (player == null || _players.Contains(player))
            {
                return;
            }

            _players.Add(player);
        }

        /// <summary>
        /// Removing a transform that is not in the list does nothing.
        /// </summary>
        public void RemovePlayer(Transform player)
        {
            if (player == null)
            {
                return;
            }

            _players.Remove(player);
        }

        void LateUpdate()
        {
            UpdateCenter();
        }

        void UpdateCenter()
        {
            if (_players.Count == 0)
            {
                return;
            }

            var center = Vector3.zero;
            var count = 0;
            foreach (var player in _players)
            {
                center += player.position;
                count++;
            }

            if (count == 0)
            {
                return;
            }

            transform.position = center / count;
        }
    }
}
