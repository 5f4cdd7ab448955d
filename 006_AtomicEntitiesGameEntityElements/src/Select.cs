using System;
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    /// <summary>
    /// Scans a tapered area in front of the entity every updateInterval seconds, then selects the
    /// highest-scoring candidate and notifies its Selectable.
    /// </summary>
    [Serializable]
    public sealed class Select: ISelect, ICondition, IGameEntityInit, IGameEntityDispose, IGameEntityTick, IGameEntityGizmos
    {
        /// <summary>
        /// An OrExpression: selection runs if any registered condition returns true, such as
        /// _canSelect or the player's allow condition.
        /// </summary>
        public IExpression<bool> Condition { get; } = new OrExpression();
        
        [SerializeField] private bool _canSelect = true;

        [Min(0f)]
        public float radius = 5f;
        
        [Range(0f, 180f)]
        public float viewAngle = 60f;
        
        [Min(0f)]
        [SerializeField]
        private float _selectionWidth = 0.6f;
        
        [Min(0.01f)]
        public float updateInterval = 0.2f;
        
        /// <summary>
        /// ~0 sets every bit, so all layers are included by default.
        /// </summary>
        [SerializeField] LayerMask _layerMask = ~0;

        [SerializeField] QueryTriggerInteraction _triggerInteraction = QueryTriggerInteraction.Collide;
        
        /// <summary>
        /// Fixes the buffer size. Colliders beyond this count in one scan are silently ignored.
        /// </summary>
        [Min(1f)]
        [SerializeField]
        private int _maxColliders= 32;
        
        [SerializeField] private bool _isDebugging = false;
        [SerializeField] private bool _isDebuggingUpdate = false;
        [SerializeField] private bool _gizmosEnabled = false;

        
        readonly HashSet<IGameEntity> _candidates = new();
        
        IGameEntity _selected;
        public IGameEntity Selected => _selected;
        public bool HasSelected => _selected != null;
        
        private Collider[] _colliders;
        private float _updateTimer;
        private float _tanHalfViewAngle;

        private bool ConditionMet() => _canSelect;
        
        public void Init(IGameEntity entity)
        {
            // Cached once in Init, so changing viewAngle at runtime has no effect until Init runs
            // again. 60° gives tan 30° ≈ 0.577.
            _tanHalfViewAngle = Mathf.Tan(viewAngle * 0.5f * Mathf.Deg2Rad);
            _colliders = new Collider[_maxColliders];
            
            Condition.Add(ConditionMet);
            
            _updateTimer = 0f;
        }

        public void Dispose(IGameEntity entity)
        {
            ClearSelection(entity);
            
            _candidates.Clear();
            Condition.Remove(ConditionMet);
            
            _colliders = null;
        }

        public void Tick(IGameEntity entity, float deltaTime)
        {
            // When no condition allows selection, the current target is unselected every tick, not
            // just once.
            if (!Condition.Invoke())
            {
                ClearSelection(entity);
                return;
            }
            
            _updateTimer -= deltaTime;
            if (_updateTimer > 0f)
                return;

            // Resets the timer to the full interval instead of carrying over the overshoot, so
            // scans drift slightly later than the exact cadence.
            _updateTimer = updateInterval;
            
            UpdateCandidates(entity);
            UpdateSelection(entity);
        }

        private void UpdateCandidates(IGameEntity entity)
        {
            _candidates.Clear();
            
            var pivotTransform = entity.GetTransform();
            
            var origin = pivotTransform.position;
            
            var forward = GetPlanarForward(pivotTransform);
            // Cross(up, forward) gives the horizontal right vector for a left-handed Unity basis.
            var right = Vector3.Cross(Vector3.up, forward);
            
            var count = Physics.OverlapSphereNonAlloc(
                origin,
                radius,
                _colliders,
                _layerMask,
                _triggerInteraction
            );

            for (int i = 0; i < count; i++)
            {
                var otherCollider = _colliders[i];
                if (otherCollider == null)
                    continue;

                var otherEntity = otherCollider.GetComponent<IGameEntity>();
                if (otherEntity == null)
                    continue;
                
                // Excludes the selector's own colliders.
                if (otherEntity.InstanceID == entity.InstanceID)
                    continue;
                
                if (!otherEntity.HasTransform())
                    continue;

                // Uses the closest surface point, so large colliders whose centers lie outside the
                // area can still qualify.
                var closestPoint = otherCollider.ClosestPoint(origin);

                if (!IsInsideSelectionArea(origin, forward, right, closestPoint))
                    continue;

                _candidates.Add(otherEntity);
            }
            
            if (_isDebuggingUpdate)
                Debug.Log($"[{entity.Name}] Candidates: {_candidates.Count}");
        }
        
        private bool IsInsideSelectionArea(Vector3 origin, Vector3 forward, Vector3 right, Vector3 targetPosition)
        {
            var toTarget = targetPosition - origin;
            // Flattening to XZ ignores height differences.
            toTarget.y = 0f;

            var forwardDistance = Vector3.Dot(forward, toTarget);
            if (forwardDistance < 0f)
                return false;

            if (forwardDistance > radius)
                return false;

            var lateralDistance = Mathf.Abs(Vector3.Dot(right, toTarget));

            // A trapezoid, not a cone: with width 0.6 and 60°, a target 5 units ahead may sit up
            // to 0.3 + 5 × 0.577 ≈ 3.19 to the side.
            var allowedWidthAtTargetDistance =
                _selectionWidth * 0.5f +
                forwardDistance * _tanHalfViewAngle;
            
            return lateralDistance <= allowedWidthAtTargetDistance;
        }
        
        private void UpdateSelection(IGameEntity entity)
        {
            var newSelected = FindBest(entity);

            // An unchanged target sends no repeat Select or Unselect calls.
            if (_selected == newSelected)
                return;

            if (_selected != null && _selected.HasSelectable())
            {
                if (_isDebugging)
                    Debug.Log("[" + entity.Name + "] call [" + _selected.Name + "] : Unselect");
                
                // Unselect comes before reassigning _selected, so the old target is always
                // released before a new one is selected.
                _selected.GetSelectable().Unselect(entity);
            }

            _selected = newSelected;

            if (_selected != null && _selected.HasSelectable())
            {
                if (_isDebugging)
                    Debug.Log("[" + entity.Name + "] call [" + _selected.Name + "] : Select");
                
                _selected.GetSelectable().Select(entity);
            }
        }
        
        /// <summary>
        /// Scores candidates using the transform positions, not the closest points used in the area
        /// test, so a candidate that passed the area test can still be skipped here.
        /// </summary>
        private IGameEntity FindBest(IGameEntity entity)
        {
            var pivotTransform = entity.GetTransform();
            var pivotPosition = pivotTransform.position;
            var forward = GetPlanarForward(pivotTransform);
            var right = Vector3.Cross(Vector3.up, forward);

            IGameEntity best = null;
            var bestScore = float.MinValue;

            foreach (var other in _candidates)
            {
                if (other == null ||
                    other.InstanceID == entity.InstanceID ||
                    !other.HasTransform())
                    continue;
                
                var targetTransform = other.GetTransform();
                var toTarget = targetTransform.position - pivotPosition;
                toTarget.y = 0f;

               
                var distance = toTarget.magnitude;

                // Same XZ position as the pivot.
                // Direction is undefined, and the target is effectively next to the pivot.
                // Treat it as unusable for view-based selection.
                if (distance <= 0.0001f)
                    continue;

                // Signed forward distance along the pivot forward axis.
                // Positive = in front of the pivot.
                // Negative = behind the pivot.
                var forwardDistance = Vector3.Dot(forward, toTarget);

                // Only accept targets in the front hemisphere.
                // This enforces view-style "forward selection" semantics.
                if (forwardDistance < 0f)
                    continue;
                
                // How far this target is from the center axis of selection.
                var lateralDistance = Mathf.Abs(Vector3.Dot(right, toTarget));
                
                  
                // If radius is 0 this divides by zero; positive distance then gives infinity and
                // Clamp01 clamps it to 1.
                var distanceScore = Mathf.Clamp01(distance / radius);
                
                // Lateral score grows as the target moves away from the view center.
                // We divide by radius to keep both scores roughly in the same range.

                var lateralScore = Mathf.Clamp01(lateralDistance / Mathf.Max(0.001f, radius));
                
                
                // Lower distanceScore/lateralScore means closer to perfect selection,
                // so (1f - score) becomes a "higher is better" value.
                // Multiplying by a weight controls how strongly each factor contributes.
                //
                // Since both factors are normalized to ~0..1, their multipliers
                // directly express how "important" each one is relative to the other.
                // Forward distance is only a weak tie-breaker.
                var score =
                    (1f - distanceScore) * 2f +    // distance importance
                    (1f - lateralScore)   * 3f +    // lateral / centering importance
                    forwardDistance       * 0.01f;
                
                // Strict comparison keeps the first of equal scores, and HashSet iteration order
                // is unspecified.
                if (score <= bestScore)
                    continue;

                bestScore = score;
                best = other;
            }

            if (_isDebuggingUpdate)
                Debug.Log("[" + entity.Name + "] Best: " + (best == null ? "Null" : best.Name));

            return best;
        }
        
        private void ClearSelection(IGameEntity entity)
        {
            if (_selected != null && _selected.HasSelectable())
                _selected.GetSelectable().Unselect(entity);

            _selected = null;
        }
        
        // Returns a horizontal direction vector derived from the pivot.
        //
        // Why this exists:
        // The pivot transform may change freely every frame, including up/down tilt,
        // pitch, roll, bone rotations, camera motion, or animation motion.
        //
        // For XZ-plane validation logic such as "X units to the left/right",
        // we intentionally ignore vertical rotation and only use the horizontal facing direction.
        //
        // This means:
        // - Target selection behaves consistently on flat gameplay planes
        // - The pivot can rotate vertically without changing selection rules
        // - Future 2-axis orientation follow features remain possible using transform.forward directly
        static Vector3 GetPlanarForward(Transform transform)
        {
            var forward = Vector3.ProjectOnPlane(transform.forward, Vector3.up);

            // Falls back to world forward when the pivot faces straight up or down and the
            // projection collapses.
            return forward.sqrMagnitude > 0.0001f ? forward.normalized : Vector3.forward;
        }
        
        public void DrawGizmos(IGameEntity entity)
        {
            if (!_gizmosEnabled)
                return;
            
            var transform = entity.GetTransform();
            var origin = transform.position;

            // Build local XZ basis around the entity
            var forward = Vector3.ProjectOnPlane(transform.forward, Vector3.up);
            if (forward.sqrMagnitude <= 0.0001f)
                forward = Vector3.forward;
            forward.Normalize();

            var right = Vector3.Cross(Vector3.up, forward);

            float halfWidth = _selectionWidth * 0.5f;

            // At the far end, lateral reach = rectangle half-width + cone spread
            float farHalfWidth = halfWidth + radius * _tanHalfViewAngle;

            // Origin edges stay at the rectangle width
            Vector3 originLeft = origin - right * halfWidth;
            Vector3 originRight = origin + right * halfWidth;

            // Far edge center is at the end of the rectangle
            Vector3 farCenter = origin + forward * radius;

            // Far corners are wider because of the forward taper
            Vector3 farLeft = farCenter - right * farHalfWidth;
            Vector3 farRight = farCenter + right * farHalfWidth;

            Gizmos.color = Color.black;

            // Main rectangle
            Gizmos.DrawLine(originLeft, originRight);
            Gizmos.DrawLine(originLeft, farLeft);
            Gizmos.DrawLine(originRight, farRight);

            // Tapered far end
            Gizmos.DrawLine(farLeft, farRight);
        }
    }
}
