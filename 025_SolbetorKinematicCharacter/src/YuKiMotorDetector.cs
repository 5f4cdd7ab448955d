/*
 * Base for trigger volumes that react when motors enter, stay in, or leave them. Awake makes sure
 * a trigger exists, copying the first collider when none in the hierarchy is a trigger. Each
 * trigger message resolves the collider's rigidbody to a YuKiMotor through a cache and calls the
 * matching virtual hook. Three id lists, cleared in FixedUpdate, let a motor with several
 * colliders fire each hook only once between physics steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Character;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    [RequireComponent(typeof(Collider))]
    public abstract class YuKiMotorDetector : TaltaLorMonoBehaviour
    {
        public bool colliderTriggerAutoCreate = true;
        public float colliderTriggerIncreasePercent = 5;
        private readonly Dictionary<Transform, YuKiMotor> _motors = new();

        private readonly List<EntityId> onEnterDirtyTransforms = new();
        private readonly List<EntityId> onStayDirtyTransforms = new();
        private readonly List<EntityId> onExitDirtyTransforms = new();
        private Collider _currentCollider;

        protected virtual void OnMotorEnter(YuKiMotor motor)
        {
        }

        protected virtual void OnMotorStay(YuKiMotor motor)
        {
        }

        protected virtual void OnMotorExit(YuKiMotor motor)
        {
        }

        protected virtual void Awake()
        {
            //handle trigger collider creation
            var allColliders = GetComponentsInChildren<Collider>();
            // RequireComponent guarantees a collider on this object, so this first collider exists
            // and becomes the source of any trigger copy.
            _currentCollider = allColliders.FirstOrDefault();
            var hasTriggerCollider = allColliders.FirstOrDefault(c => c.isTrigger);

            // A trigger anywhere in the hierarchy means no copy is made, even with
            // colliderTriggerAutoCreate on.
            if (hasTriggerCollider)
            {
                return;
            }

            if (colliderTriggerAutoCreate)
            {
                _currentCollider.ExtCreateTriggerCopy(colliderTriggerIncreasePercent);
            }
        }

        /// <summary>
        /// Clearing here lets every motor fire each hook again during the next step's trigger
        /// messages.
        /// </summary>
        private void FixedUpdate()
        {
            //call the action only once per physics step
            if (onEnterDirtyTransforms.Count > 0)
            {
                onEnterDirtyTransforms.Clear();
            }

            if (onStayDirtyTransforms.Count > 0)
            {
                onStayDirtyTransforms.Clear();
            }

            if (onExitDirtyTransforms.Count > 0)
            {
                onExitDirtyTransforms.Clear();
            }
        }

        private void ProcessAction(Transform processTransform, List<EntityId> motorIdList,
            Action<YuKiMotor> action)
        {
            // Unity delivers trigger messages to disabled components too, so this check stops the
            // hooks while the component is disabled.
            if (!enabled)
            {
                return;
            }

            var motor = _motors.ExtGetOrRegisterValue(processTransform, false);
            // Bodies the cache maps to no motor are ignored.
            if (motor == null)
            {
                return;
            }

            var motorId = motor.GetEntityId();

            // Example: a motor whose two colliders enter in the same step produces two
            // OnTriggerEnter calls; the second finds the id already listed, so OnMotorEnter runs
            // once.
            if (motorIdList.Contains(motorId))
            {
                return;
            }

            motorIdList.Add(motorId);
            action?.Invoke(motor);
        }

        private void OnTriggerEnter(Collider col)
        {
            var attachedRb = col.attachedRigidbody;
            // Colliders without a rigidbody have nothing to map to a motor and are skipped.
            if (attachedRb == null)
            {
                return;
            }

            ProcessAction(attachedRb.transform, onEnterDirtyTransforms, OnMotorEnter);
        }

        private void OnTriggerStay(Collider col)
        {
            var attachedRb = col.attachedRigidbody;
            if (attachedRb == null)
            {
                return;
            }

            ProcessAction(attachedRb.transform, onStayDirtyTransforms, OnMotorStay);
        }

        private void OnTriggerExit(Collider col)
        {
            var attachedRb = col.attachedRigidbody;
            if (attachedRb == null)
            {
                return;
            }

            ProcessAction(attachedRb.transform, onExitDirtyTransforms, OnMotorExit);
        }
    }
}
