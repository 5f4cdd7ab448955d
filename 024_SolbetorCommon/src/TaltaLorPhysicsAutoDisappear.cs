using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{
    /// <summary>
    /// Once activated, waits until this body has stopped or lifeTime has passed, then tells the
    /// binders on this object that the disappearing begins, and lifeTime later that it has ended.
    /// </summary>
    public class TaltaLorPhysicsAutoDisappear : TaltaLorMonoBehaviour
    {
        public float lifeTime = 5f;
        [SerializeField] private float _stoppedSpeed = 0.1f;

        private bool _activated;
        private bool _began;
        private float _elapsed;

        public void DisappearActivate()
        {
            _activated = true;
            _began = false;
            _elapsed = 0f;
        }

        private void FixedUpdate()
        {
            if (!_activated)
            {
                return;
            }

            // The first step only lets the physics take the force the activation came with.
            if (!_began && _elapsed > 0f && (IsStopped() || _elapsed >= lifeTime))
            {
                _began = true;
                _elapsed = 0f;
                foreach (var binder in GetComponents<TaltaLorPhysicsAuthDisappearBinder>())
                {
                    binder.OnDisappearBegin();
                }
            }
            else if (_began && _elapsed >= lifeTime)
            {
                _activated = false;
                foreach (var binder in GetComponents<TaltaLorPhysicsAuthDisappearBinder>())
                {
                    binder.OnDisappearEnd();
                }
            }

            _elapsed += Time.fixedDeltaTime;
        }

        private bool IsStopped()
        {
            var body = GetComponent<Rigidbody>();
            return !body || body.linearVelocity.magnitude <= _stoppedSpeed;
        }
    }
}
