using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    public abstract class YuKiBaseManager : TaltaLorMonoBehaviour, IYuKiMoverContract
    {
        protected readonly List<IYuKiMotorGetter> Motors = new();
        private readonly Dictionary<IYuKiMotorGetter, Vector3> _savedGravity = new();

        public abstract void UpdateMovement(out UnityEngine.Vector3 goalPosition, out UnityEngine.Quaternion goalRotation, float deltaTime);

        protected void ControlGravity(IYuKiMotorGetter cc)
        {
            if (cc is IYuKiGravityGetterSetter gravitySetter)
            {
                // TryAdd keeps the first saved value, so re-entry restores the gravity from before
                // any control.
                _savedGravity.TryAdd(cc, gravitySetter.Gravity);
            }

            Motors.Add(cc);
        }

        protected void UnControlGravity(IYuKiMotorGetter cc)
        {
            if (cc is IYuKiGravityGetterSetter gravitySetter)
            {
                // Only gravity saved by ControlGravity is restored, and any other motor keeps its
                // current gravity.
                if (_savedGravity.TryGetValue(cc, out var gravity))
                {
                    gravitySetter.Gravity = gravity;
                    _savedGravity.Remove(cc);
                }
            }

            Motors.Remove(cc);
        }
    }
}
