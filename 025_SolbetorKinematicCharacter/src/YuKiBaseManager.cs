/*
 * Tracks which motors a manager currently steers and puts their gravity back when it lets them go.
 * ControlGravity saves a motor's gravity before adding it to Motors, and UnControlGravity writes
 * that saved value back and drops the motor. Subclasses implement UpdateMovement to produce the
 * goal pose and may overwrite the gravity of motors in Motors meanwhile.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    public abstract class YuKiBaseManager : TaltaLorMonoBehaviour, IYuKiMoverContract
    {
        protected readonly List<IYuKiMotorGetter> Motors = new();
        /// <summary>
        /// TryAdd keeps the first value saved for a motor, so controlling it twice still restores
        /// the gravity it had before any manager changed it.
        /// </summary>
        private readonly Dictionary<IYuKiMotorGetter, Vector3> _savedGravity = new();

        public abstract void UpdateMovement(out UnityEngine.Vector3 goalPosition, out UnityEngine.Quaternion goalRotation, float deltaTime);

        protected void ControlGravity(IYuKiMotorGetter motor)
        {
            if (motor is IYuKiGravityGetterSetter gravitySetter)
            {
                _savedGravity.TryAdd(motor, gravitySetter.Gravity);
            }

            Motors.Add(motor);
        }

        protected void UnControlGravity(IYuKiMotorGetter motor)
        {
            if (motor is IYuKiGravityGetterSetter gravitySetter)
            {
                if (_savedGravity.TryGetValue(motor, out var gravity))
                {
                    gravitySetter.Gravity = gravity;
                    // Once the entry is gone, a second UnControlGravity for the same motor leaves
                    // its gravity as it is.
                    _savedGravity.Remove(motor);
                }
            }

            Motors.Remove(motor);
        }
    }
}
