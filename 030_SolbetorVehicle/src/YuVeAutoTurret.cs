/*
 * Auto-targeting turret: while detection is on, it searches for the closest collider within a
 * min/max radius band and locks onto it. It locks by parenting a hidden helper object under the
 * target at the target's bounds centre, and that object's position becomes the base turret's aim
 * point. Player aim, when set, overrides the lock. Each frame the lock is refreshed first, then
 * the base turret updates, then IsTargetAimed is recomputed from the cannon's facing. While a lock
 * holds, a timer periodically repeats the search and switches if a different collider comes back.
 */
using Solbetor.Core;
using UnityEngine;

namespace Solbetor.Vehicle
{
    [System.Serializable]
    public class YuVeAutoTurret : YuVeTurret
    {
        [Header("Detecting Scanner")]
        [SerializeField] private bool _isDetecting;
        [SerializeField] private float _detectingRadiusMax = 20.0f;
        [SerializeField] private float _detectingRadiusMin = 0.0f;
        [SerializeField] private LayerMask _detectingLayerMask;
        [SerializeField] private QueryTriggerInteraction _detectingTrigger = QueryTriggerInteraction.Ignore;
        /// <summary>
        /// Read only in Awake and clamped to at least 1 there, so changing it at runtime does not
        /// resize the buffer.
        /// </summary>
        [SerializeField] private int _detectingBufferCount = 16;
        /// <summary>
        /// Seconds between re-searches while a target is locked; with no target, the search runs
        /// every frame instead.
        /// </summary>
        [SerializeField] private float _detectingRescanInterval = 1.0f;
        [SerializeField] private Transform _detectingIgnoreRoot;

        [Header("Fire")]
        [SerializeField] private float _fireAimAngle = 1.0f;

        private Collider[] _detectingBuffers;
        /// <summary>
        /// Helper object owned by this turret; with no lock it is parked inactive at the turret's
        /// origin.
        /// </summary>
        private GameObject _aimTarget;
        private float _detectingRescanTimer;

        public bool IsDetecting
        {
            get => _isDetecting;
            set
            {
                // Assigning the current value does nothing, so re-disabling does not reset again.
                if (_isDetecting == value) return;
                _isDetecting = value;

                if (!_isDetecting)
                {
                    TargetReset();
                }
            }
        }

        public bool IsPlayerAiming { get; set; }
        public Vector3 PlayerAimPosition { get; set; }

        public bool IsAutoAiming { get; private set; }
        public Collider Target { get; private set; }
        public bool IsTargetAimed { get; private set; }

        protected override bool HasAimTarget => IsPlayerAiming || IsAutoAiming;

        protected override Vector3 AimPosition
        {
            get
            {
                // Player aim wins over the auto lock; the base aim point is used only when neither
                // is active.
                if (IsPlayerAiming)
                {
                    return PlayerAimPosition;
                }

                if (IsAutoAiming)
                {
                    // Reads the helper child rather than the collider, so the aim point moves with
                    // the target's transform.
                    return _aimTarget.transform.position;
                }

                return base.AimPosition;
            }
        }

        protected override void Update()
        {
            // Runs before base.Update so the base turret aims at this frame's lock, and
            // UpdateTargetAim runs after it to measure the rotated cannon.
            UpdateAimTarget(Time.deltaTime);
            base.Update();
            UpdateTargetAim();
        }

        private void Awake()
        {
            InitDetecting();
            InitAimTarget();
        }

        private void InitAimTarget()
        {
            _aimTarget = new GameObject("AimTarget");
            var aimTargetTransform = _aimTarget.transform;
            aimTargetTransform.SetParent(transform, false);
            aimTargetTransform.localPosition = Vector3.zero;
            aimTargetTransform.localRotation = Quaternion.identity;
            _aimTarget.SetActive(false);
        }

        private void TargetReset()
        {
            // The helper lives under the target, so destroying the target also destroys the
            // helper; it is rebuilt here.
            if (!_aimTarget)
            {
                InitAimTarget();
            }

            var aimTargetTransform = _aimTarget.transform;
            // Reparenting back under the turret stops the helper from riding along with a target
            // that was just dropped.
            aimTargetTransform.SetParent(transform, false);
            aimTargetTransform.localPosition = Vector3.zero;
            aimTargetTransform.localRotation = Quaternion.identity;

            _aimTarget.SetActive(false);
            Target = null;
            IsAutoAiming = false;
            IsTargetAimed = false;
        }

        private void TargetLock(Collider target)
        {
            if (!target)
            {
                TargetReset();
                return;
            }

            TargetReset();
            Target = target;
            var aimTargetTransform = _aimTarget.transform;
            aimTargetTransform.SetParent(Target.transform, false);
            // Stores the collider's bounds centre in the target's local space, so the helper sits
            // at that centre at lock time and then follows the target's transform.
            aimTargetTransform.localPosition = Target.transform.InverseTransformPoint(Target.bounds.center);
            aimTargetTransform.localRotation = Quaternion.identity;
            _aimTarget.SetActive(true);
            // A new lock restarts the full rescan interval.
            _detectingRescanTimer = _detectingRescanInterval;
            IsAutoAiming = true;
        }
        
        private void UpdateAimTarget(float deltaTime)
        {
            if (!_isDetecting)
            {
                TargetReset();
                return;
            }
            
            // Covers a destroyed target: the search then repeats every frame until something is
            // found.
            if (!Target)
            {
                TargetReset();
                TryFindAndLockTarget();
                return;
            }

            // Checks only the object's own active flag, not whether a parent is inactive.
            if (!Target.gameObject.activeSelf)
            {
                TargetReset();
                TryFindAndLockTarget();
                return;
            }

            // Example: with an interval of 1 and frames of 0.016 s, about 63 frames pass before
            // the next search.
            _detectingRescanTimer -= deltaTime;
            if (_detectingRescanTimer > 0)
            {
                return;
            }

            _detectingRescanTimer = _detectingRescanInterval;

            // When the search finds nothing, the current lock is kept even if the target has left
            // the radius band.
            if (!TryFindTarget(out var newTarget))
            {
                return;
            }

            // Relocking happens only for a different collider, so the same target is not
            // reparented again.
            if (Target != newTarget)
            {
                TargetLock(newTarget);
            }
        }
        
        private bool TryFindTarget(out Collider target)
        {
            return TaltaLorPhysicsExtensions.ExtTryFindClosestTarget(
                origin: Base,
                minDistance: _detectingRadiusMin,
                maxDistance: _detectingRadiusMax,
                layerMask: _detectingLayerMask,
                buffers: _detectingBuffers,
                target: out target,
                triggerInteraction: _detectingTrigger,
                getSelectionPosition: collider => collider.bounds.center,
                ignoreRoot: _detectingIgnoreRoot);
        }

        private void TryFindAndLockTarget()
        {
            if (TryFindTarget(out var target))
            {
                TargetLock(target);
            }
        }

        private void InitDetecting()
        {
            // A count of 0 or below still yields a one-slot buffer.
            var bufferSize = Mathf.Max(1, _detectingBufferCount);
            _detectingBuffers = new Collider[bufferSize];
        }

        private void UpdateTargetAim()
        {
            // Starts false each frame and becomes true only if every check passes; it measures the
            // locked target even while player aim steers the cannon.
            IsTargetAimed = false;

            if (!Target || !Cannon)
            {
                return;
            }

            if (!Target.gameObject.activeSelf)
            {
                return;
            }

            var to = Target.bounds.center - Cannon.position;
            // A cannon at the target's centre counts as aimed, which also avoids normalizing a
            // zero vector.
            if (to.sqrMagnitude <= Mathf.Epsilon)
            {
                IsTargetAimed = true;
                return;
            }

            to.Normalize();

            // Both vectors are unit length, so the dot is the cosine of the angle between them.
            // Example: at a 1° limit the threshold is about 0.99985, and a target 2° off gives
            // about 0.99939, which is not aimed.
            var dot = Vector3.Dot(Cannon.forward, to);
            var thresholdCos = Mathf.Cos(_fireAimAngle * Mathf.Deg2Rad);
            IsTargetAimed = dot >= thresholdCos;

            if (isDebugging && !IsTargetAimed)
            {
                Debug.DrawLine(Cannon.position, Target.bounds.center, Color.yellow);
            }
        }

        private void DetectingDrawGizmo()
        {
        }
        
        protected override void OnDrawGizmos()
        {
            base.OnDrawGizmos();
            // Detection gizmos are drawn after the base turret's gizmos, and only while debugging.
            if (!isDebugging) return;
            DetectingDrawGizmo();
        }
    }
}
