/*
 * Caches the required CharacterController and republishes Unity's OnControllerColliderHit message
 * as the OnHit event, logging the hit object's name when debugging is on. Unity sends that message
 * only for collisions during CharacterController.Move, so OnHit stays silent while the controller
 * is not moved.
 */
using System;
using UnityEngine;
using Action = System.Action;

namespace Solbetor.Common
{
    [RequireComponent(typeof(CharacterController))]
    public sealed class TaltaLorCharacterControllerDispatcher : Core.TaltaLorMonoBehaviour
    {
        private CharacterController _characterController;

        public CharacterController CharacterController => _characterController;

        public event Action<ControllerColliderHit> OnHit;

        private void Awake()
        {
            _characterController = GetComponent<CharacterController>();
        }

        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            if (isDebugging)
            {
                Debug.Log("OnControllerColliderHit " + hit.gameObject.name);
            }
            OnHit?.Invoke(hit);
        }
    }
}
