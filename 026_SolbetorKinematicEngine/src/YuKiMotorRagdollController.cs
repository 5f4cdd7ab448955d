using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;
using Action = System.Action;

namespace Solbetor.Kinematic.Engine
{
    [RequireComponent(typeof(YuKiMotor))]
    public class YuKiMotorRagdollController : TaltaLorMonoBehaviour, ITaltaLorRagdollController
    {
        private YuKiMotor _motor;
        private ITaltaLorRagdoll _ragdoll;
        
        protected YuKiMotor Motor => _motor;
        protected ITaltaLorRagdoll Ragdoll => _ragdoll;
        
        public bool IsRagdolled { get; private set; }

        public Vector3 LastVelocity { get; private set; }
        
        
        /// <summary>
        /// Reads the motor's transient pose and writes through the motor setters rather than
        /// through the Transform.
        /// </summary>
        public Vector3 RootPosition
        {
            get => _motor.TransientPosition;
            set => _motor.SetTransformPosition(value);
        }

        public Quaternion RootRotation
        {
            get => _motor.TransientRotation;
            set => _motor.SetTransformRotation(value);
        }
        
        
        protected virtual void Awake()
        {
            _motor = GetComponent<YuKiMotor>();
            // The ragdoll is looked up on this object only, and OnExternalHit calls it without a
            // null check.
            _ragdoll = GetComponent<ITaltaLorRagdoll>();
        }

        protected virtual void OnEnable()
        {
            // Subscribed in OnEnable and removed in OnDisable, so a disabled controller never
            // reacts to hits and the handler is added only once per enable.
            _motor.OnExternalHit += OnExternalHit;
        }

        protected virtual void OnExternalHit(Vector3 hitDirection, float force)
        {
            // Combines the velocity the motor had before the hit with the impulse, e.g. base
            // (2,0,0) plus direction (0,1,0) times force 5 gives (2,5,0), so the ragdoll can start
            // with that speed.
            LastVelocity = _motor.BaseVelocity + hitDirection * force;
            // Zeroed after LastVelocity is stored so the motor keeps no momentum of its own while
            // the ragdoll takes over.
            _motor.BaseVelocity = Vector3.zero;
            _ragdoll.RagdollActivate();
        }

        protected virtual void OnDisable()
        {
            _motor.OnExternalHit -= OnExternalHit;
        }

        /// <summary> Interface Implement, to disable </summary>
        public virtual void RagdollDisable() => SetIsRagdolled(false);

        /// <summary> Interface Implement, to enable </summary>
        public virtual void RagdollStart() => SetIsRagdolled(true);
        
        /// <summary> To Disable or enable IsRagdolled with it's Controller Restrictions </summary>
        protected virtual void SetIsRagdolled(bool value)
        {
            IsRagdolled = value;
            // The capsule is off while ragdolled so it does not collide with the ragdoll bodies,
            // and comes back on when ragdolling ends.
            _motor.Capsule.enabled = !IsRagdolled;
        }


        /// <summary> Executed when the physics has finished, you can try a cast from the ragdoll to get the correct position </summary>
        public virtual void RagdollFinished()
        {
            
        }
    }
}
