/*
 * Changes the speed of the first Animator found in this object or its children. Each preset method
 * stores a speed and raises _changed, and the next Update copies that speed to the Animator once.
 * Editing _animatorSpeed in the inspector does not raise _changed, so the value is applied only
 * with the next preset call. Without an Animator, every method returns at once.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorAnimatorDebug : TaltaLorMonoBehaviour
    {
        [Range(0f, 1f)]
        [SerializeField]
        private float _animatorSpeed = 1f;

        private Animator _animator;
        private bool _changed;

        private void Awake()
        {
            _animator = GetComponentInChildren<Animator>();
        }

        private void Update()
        {
            if (!_animator) return;

            if (_changed)
            {
                _animator.speed = _animatorSpeed;
                _changed = false;
            }
        }

        private void FullSpeed()
        {
            if (!_animator) return;

            _animatorSpeed = 1f;
            _changed = true;
        }

        private void Speed050()
        {
            if (!_animator) return;

            _animatorSpeed = 0.5f;
            _changed = true;
        }

        private void Speed010()
        {
            if (!_animator) return;

            _animatorSpeed = 0.1f;
            _changed = true;
        }

        private void ZeroSpeed()
        {
            if (!_animator) return;

            _animatorSpeed = 0f;
            _changed = true;
        }
    }
}
