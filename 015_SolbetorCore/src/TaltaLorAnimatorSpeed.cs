/*
 * Stores a requested playback speed and pushes it to the current Animator of a child proxy on the
 * next Update. The preset methods only record the value and raise a dirty flag, so several changes
 * within one frame collapse into one write.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class TaltaLorAnimatorSpeed : TaltaLorMonoBehaviour
    {
        [SerializeField, Solbetor.Editors.YuEdReadOnly] float _animatorSpeed = 1f;
        [SerializeField] TaltaLorAnimatorMultiple _animator;



        bool _changed = false;
        void Reset()
        {
            if (_animator == null)
                _animator = GetComponentInChildren<TaltaLorAnimatorMultiple>();
        }

        void Awake()
        {
            // Calling Reset here also finds the proxy at runtime when none was assigned in the
            // inspector.
            Reset();
        }

        void Update()
        {
            if (_changed)
            {
                _animator.speed = _animatorSpeed;
                _changed = false;
            }
        }

        void Normal() { _animatorSpeed = 1f; _changed = true;}

        void Speed_50() { _animatorSpeed = 0.5f; _changed = true;}
        void Speed_10() { _animatorSpeed = 0.1f; _changed = true;}
        
        void Zero() { _animatorSpeed = 0f; _changed = true;}
    }
}
