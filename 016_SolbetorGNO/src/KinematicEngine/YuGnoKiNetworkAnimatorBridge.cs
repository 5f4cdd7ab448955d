/*
 * Gives the Animator held by YuKiHumanAnimator to the NetworkAnimator in Awake, so network
 * animation sync drives the same Animator the character already uses.
 */
using Unity.Netcode.Components;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.GNO.KinematicEngine
{
    public sealed class YuGnoKiNetworkAnimatorBridge : TaltaLorMonoBehaviour
    {
        [SerializeField]
        private NetworkAnimator _networkAnimator;
        [SerializeField]
        private YuKiHumanAnimator _humanAnimator;

        private void Awake()
        {
            _networkAnimator.Animator = _humanAnimator.Animator;
        }
    }
}
