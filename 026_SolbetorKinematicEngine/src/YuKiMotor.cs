/*
 * Moves a kinematic capsule, pivot at its bottom, by its own sweeps rather than physics forces.
 * FixedUpdate runs Step only once a character is registered. Step copies the transform into a
 * transient pose and pushes the capsule out of overlaps. It then probes the ground, possibly
 * snapping down, lets the character rewrite rotation and velocity, sweeps the move with sliding,
 * and writes the pose back. Callbacks inside the step read the transient pose through
 * TransientPosition and TransientRotation; AfterCharacterUpdate runs once the pose is back on the
 * transform.
 */
using System;
using UnityEngine;

namespace Solbetor.Kinematic.Engine
{
    /// <summary>
    /// Kinematic capsule mover. The pivot is the capsule bottom. While enabled and given a
    /// CharacterMotor, each physics step it depenetrates, probes the ground, asks the character for
    /// rotation and velocity, and moves by sweeping the capsule, sliding along what it hits.
    /// Outside a step the pose is the transform's, so the setters take effect at once.
    /// </summary>
    [RequireComponent(typeof(CapsuleCollider))]
    [RequireComponent(typeof(Rigidbody))]
    public class YuKiMotor : MonoBehaviour
    {
        /// <summary>
        /// Gap kept between the capsule and what it touches: moves stop this far short of a hit,
        /// and snaps leave this much clearance.
        /// </summary>
        private const float SkinWidth = 0.01f;
        /// <summary>
        /// Extra ground probe reach, used only when the previous step was stable, so a character
        /// stable last step can be pulled down onto ground up to this far below.
        /// </summary>
        private const float GroundSnapDistance = 0.3f;
        /// <summary>
        /// Caps on sweep-and-slide passes per move and on push-out passes per step; motion left
        /// after the last slide pass is dropped.
        /// </summary>
        private const int MaxSlideIterations = 4;
        private const int MaxDepenetrationIterations = 3;

        public YuKiMotorSettings settings = new YuKiMotorSettings();
        [SerializeField] private LayerMask _colliderLayers = -1;

        private CapsuleCollider _capsule;
        private YuKiMotorHelper _helper;
        private bool _inStep;
        private Vector3 _transientPosition;
        private Quaternion _transientRotation;
        /// <summary>
        /// Seconds left during which ground probing is skipped; each probe counts it down.
        /// </summary>
        private float _unGroundTime;
        private bool _groundingEnabled = true;
        private bool _capsuleCollisionEnabled = true;
        private bool _movementCollisionEnabled = true;
        /// <summary>
        /// Query buffers reused by every sweep and overlap; the NonAlloc calls return no more than
        /// 16 results.
        /// </summary>
        private readonly RaycastHit[] _hits = new RaycastHit[16];
        private readonly Collider[] _overlaps = new Collider[16];

        public event Action<Vector3, float> OnExternalHit;

        public IYuKiMotorCharacter CharacterMotor { get; set; }
        public CapsuleCollider Capsule => _capsule ? _capsule : _capsule = GetComponent<CapsuleCollider>();
        public LayerMask ColliderLayers => _colliderLayers;
        public float CollisionOffsetCorrect => SkinWidth;
        public YuKiMotorHelper Helper => _helper ??= new YuKiMotorHelper(this);

        /// <summary>
        /// Inside a step these report the simulated pose and outside it the transform, so callers
        /// see a consistent pose either way.
        /// </summary>
        public Vector3 TransientPosition => _inStep ? _transientPosition : transform.position;
        public Quaternion TransientRotation => _inStep ? _transientRotation : transform.rotation;
        public Vector3 CharacterUp => TransientRotation * Vector3.up;
        public Vector3 CharacterForward => TransientRotation * Vector3.forward;
        public Vector3 CharacterRight => TransientRotation * Vector3.right;

        public Vector3 BaseVelocity { get; set; }
        public Vector3 AttachedRigidBodyVelocity { get; private set; }
        public Vector3 Velocity => BaseVelocity + AttachedRigidBodyVelocity;
        public Rigidbody AttachedRigidbody { get; private set; }

        public YuKiGroundingReport GroundingStatus { get; private set; }
        public YuKiGroundingReport LastGroundingStatus { get; private set; }

        private void Awake()
        {
            // The body is forced kinematic so physics never moves it; all motion comes from Step.
            GetComponent<Rigidbody>().isKinematic = true;
            SetCapsuleDimensions(settings.capsuleRadius, settings.capsuleHeight);
        }

        private void FixedUpdate()
        {
            if (CharacterMotor == null)
            {
                return;
            }

            Step(Time.fixedDeltaTime);
        }

        public void NotifyExternalHit(Vector3 direction, float force) => OnExternalHit?.Invoke(direction, force);

        public void SetCapsuleDimensions(float radius, float height)
        {
            settings.capsuleRadius = radius;
            settings.capsuleHeight = height;
            Capsule.radius = radius;
            Capsule.height = height;
            // Centring at half height keeps the pivot at the capsule bottom: height 2 gives a
            // center 1 above the pivot.
            Capsule.center = new Vector3(0f, height * 0.5f, 0f);
        }

        /// <summary>
        /// Places the character at once. internalCall marks the engine's own snaps and teleports;
        /// both forms place the pose immediately.
        /// </summary>
        public void SetTransformPosition(Vector3 position, bool internalCall = false)
        {
            _transientPosition = position;
            transform.position = position;
        }

        public void SetTransformRotation(Quaternion rotation, bool internalCall = false)
        {
            _transientRotation = rotation;
            transform.rotation = rotation;
        }

        public void SetTransformPositionAndRotation(Vector3 position, Quaternion rotation, bool internalCall = false)
        {
            SetTransformPosition(position, internalCall);
            SetTransformRotation(rotation, internalCall);
        }

        /// <summary>Moves the simulated pose; the rest of the step starts from it.</summary>
        public void SetDirtyTransientPosition(Vector3 position)
        {
            // Inside a step only the transient pose changes, and Step writes it out at the end;
            // outside a step the transform is moved directly.
            if (_inStep)
            {
                _transientPosition = position;
            }
            else
            {
                transform.position = position;
            }
        }

        /// <summary>Skips ground probing and snapping for the given time, so the character can leave the ground.</summary>
        public void ForceUnGround(float time = 0.1f) => _unGroundTime = time;

        public void SetMotorGroundingEnabled(bool value) => _groundingEnabled = value;
        public void SetMotorCapsuleCollisionEnabled(bool value) => _capsuleCollisionEnabled = value;
        public void SetMotorMovementCollisionEnabled(bool value) => _movementCollisionEnabled = value;

        /// <summary>A unit direction along the surface that keeps the heading of direction.</summary>
        public Vector3 GetDirectionTangentToSurface(Vector3 direction, Vector3 surfaceNormal) =>
            Vector3.Cross(surfaceNormal, Vector3.Cross(direction, CharacterUp)).normalized;

        /// <summary>
        /// Colliders that the capsule, with its current size, would overlap at the given pose; its
        /// own capsule and the colliders the character refuses are left out. The valid ones are
        /// packed at the front of the array.
        /// </summary>
        public int CharacterOverlap(Vector3 position, Quaternion rotation, Collider[] overlappedColliders, LayerMask layers,
            QueryTriggerInteraction queryTriggerInteraction, float inflate = 0f)
        {
            CapsulePoints(position, rotation, out var bottom, out var top);
            var count = Physics.OverlapCapsuleNonAlloc(bottom, top, Capsule.radius + inflate, overlappedColliders, layers,
                queryTriggerInteraction);
            // Valid colliders are compacted to the front in their original order and leftover
            // slots are nulled, so callers can loop to the returned count.
            var valid = 0;
            for (var i = 0; i < count; i++)
            {
                if (IsValid(overlappedColliders[i]))
                {
                    overlappedColliders[valid++] = overlappedColliders[i];
                }
            }

            for (var i = valid; i < count; i++)
            {
                overlappedColliders[i] = null;
            }

            return valid;
        }

        private void Step(float deltaTime)
        {
            _transientPosition = transform.position;
            _transientRotation = transform.rotation;
            _inStep = true;
            // The finally block clears _inStep even if a callback throws, so the getters fall back
            // to the transform.
            try
            {
                CharacterMotor.BeforeCharacterUpdate(deltaTime);
                // Uses the platform found by the previous step's probe; ProbeGround clears it and
                // recomputes it when it snaps.
                AttachedRigidBodyVelocity = PlatformVelocity();

                if (_capsuleCollisionEnabled)
                {
                    Depenetrate();
                }

                ProbeGround(deltaTime);
                CharacterMotor.PostGroundingUpdate(deltaTime);

                var rotation = _transientRotation;
                CharacterMotor.UpdateRotation(ref rotation, deltaTime);
                _transientRotation = rotation;

                var velocity = BaseVelocity;
                CharacterMotor.UpdateVelocity(ref velocity, deltaTime);
                BaseVelocity = velocity;

                Move(Velocity * deltaTime);

                transform.SetPositionAndRotation(_transientPosition, _transientRotation);
            }
            finally
            {
                _inStep = false;
            }

            CharacterMotor.AfterCharacterUpdate(deltaTime);
        }

        private Vector3 PlatformVelocity()
        {
            var body = AttachedRigidbody;
            // Only rigidbodies carrying a YuKiMover count as platforms; any other body adds
            // nothing.
            if (!body || !body.GetComponent<YuKiMover>())
            {
                return Vector3.zero;
            }

            // Point velocity of the platform at the character: with angular velocity (0, 1, 0) and
            // the character 2 units along +x from the body, the spin adds (0, 0, -2).
            return body.linearVelocity + Vector3.Cross(body.angularVelocity, _transientPosition - body.position);
        }

        private void Depenetrate()
        {
            for (var iteration = 0; iteration < MaxDepenetrationIterations; iteration++)
            {
                var count = CharacterOverlap(_transientPosition, _transientRotation, _overlaps, _colliderLayers,
                    QueryTriggerInteraction.Ignore);
                var moved = false;
                for (var i = 0; i < count; i++)
                {
                    var other = _overlaps[i];
                    if (Physics.ComputePenetration(Capsule, _transientPosition, _transientRotation, other,
                            other.transform.position, other.transform.rotation, out var direction, out var distance))
                    {
                        // Each overlap pushes the capsule out along the separation direction plus
                        // SkinWidth; later overlaps in the same pass are tested against the moved
                        // pose.
                        _transientPosition += direction * (distance + SkinWidth);
                        moved = true;
                    }
                }

                if (!moved)
                {
                    return;
                }
            }
        }

        private void ProbeGround(float deltaTime)
        {
            LastGroundingStatus = GroundingStatus;
            var up = CharacterUp;
            var status = new YuKiGroundingReport { GroundNormal = up, InnerGroundNormal = up, OuterGroundNormal = up };
            // The attached body is cleared on every probe and set again only by a stable snap.
            AttachedRigidbody = null;
            // While the unground timer runs, the step reports no ground with SnappingPrevented
            // set; at 0.1 s and 0.02 s steps, about five probes are skipped.
            if (_unGroundTime > 0f)
            {
                _unGroundTime -= deltaTime;
                status.SnappingPrevented = true;
                GroundingStatus = status;
                return;
            }

            // Reach is 0.03 from the air and 0.33 when the last step was stable; the sweep starts
            // SkinWidth above the pivot, so ground slightly below the pivot is caught.
            var reach = 3f * SkinWidth + (LastGroundingStatus.IsStableOnGround ? GroundSnapDistance : 0f);
            if (!_groundingEnabled || !Sweep(_transientPosition + up * SkinWidth, -up, reach, out var hit))
            {
                GroundingStatus = status;
                return;
            }

            var report = StabilityReport(hit);
            status.FoundAnyGround = true;
            status.IsStableOnGround = report.IsStable;
            status.GroundNormal = status.InnerGroundNormal = status.OuterGroundNormal = hit.normal;
            status.GroundPoint = hit.point;
            status.GroundCollider = hit.collider;
            // GroundingStatus is stored before GroundHit runs, so a callback change to report
            // affects only snapping and platform attachment, not IsStableOnGround.
            GroundingStatus = status;
            CharacterMotor.GroundHit(hit.collider, hit.normal, hit.point, ref report);
            if (report.IsStable)
            {
                // The sweep started SkinWidth up, so dropping by distance minus two SkinWidth
                // leaves SkinWidth of clearance: a hit at 0.2 lowers the pose by 0.18.
                _transientPosition -= up * (hit.distance - 2f * SkinWidth);
                AttachedRigidbody = hit.collider.attachedRigidbody;
                AttachedRigidBodyVelocity = PlatformVelocity();
            }
        }

        private void Move(Vector3 move)
        {
            if (!_movementCollisionEnabled)
            {
                _transientPosition += move;
                return;
            }

            var up = CharacterUp;
            for (var iteration = 0; iteration < MaxSlideIterations && move.sqrMagnitude > 1e-10f; iteration++)
            {
                var length = move.magnitude;
                var direction = move / length;
                // The sweep reaches SkinWidth past the move, so a surface just beyond the end is
                // still caught.
                if (!Sweep(_transientPosition, direction, length + SkinWidth, out var hit))
                {
                    _transientPosition += move;
                    return;
                }

                // Stops SkinWidth short of the hit, never backwards: moving 1 with a hit at 0.4
                // advances 0.39 and leaves 0.61 to slide.
                var advance = Mathf.Max(0f, hit.distance - SkinWidth);
                _transientPosition += direction * advance;

                var report = StabilityReport(hit);
                CharacterMotor.MovementHit(hit.collider, hit.normal, hit.point, ref report);

                // Grounded, an unstable hit is a wall: slide along it without climbing it.
                var slideNormal = hit.normal;
                if (!report.IsStable && GroundingStatus.IsStableOnGround)
                {
                    var planar = Vector3.ProjectOnPlane(hit.normal, up);
                    if (planar.sqrMagnitude > 1e-6f)
                    {
                        slideNormal = planar.normalized;
                    }
                }

                // The unused length is projected onto the slide plane for the next pass.
                // BaseVelocity loses its part into the surface only when heading into it, so later
                // steps do not keep pushing.
                move = Vector3.ProjectOnPlane(direction * (length - advance), slideNormal);
                if (Vector3.Dot(BaseVelocity, slideNormal) < 0f)
                {
                    BaseVelocity = Vector3.ProjectOnPlane(BaseVelocity, slideNormal);
                }
            }
        }

        /// <summary>The nearest hit of the capsule swept from position, skipping its own and refused colliders.</summary>
        private bool Sweep(Vector3 position, Vector3 direction, float distance, out RaycastHit closest)
        {
            CapsulePoints(position, _transientRotation, out var bottom, out var top);
            var count = Physics.CapsuleCastNonAlloc(bottom, top, Capsule.radius, direction, _hits, distance, _colliderLayers,
                QueryTriggerInteraction.Ignore);
            closest = default;
            var found = false;
            for (var i = 0; i < count; i++)
            {
                var hit = _hits[i];
                // Skips the motor's own capsule and refused colliders and keeps the smallest
                // distance; on ties, the first hit found stays.
                if (!IsValid(hit.collider) || (found && hit.distance >= closest.distance))
                {
                    continue;
                }

                closest = hit;
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Destroyed or null colliders fail Unity's bool check; with no character registered, every
        /// other collider counts.
        /// </summary>
        private bool IsValid(Collider other) =>
            other && other != Capsule && (CharacterMotor == null || CharacterMotor.CanCollideWith(other));

        /// <summary>The hit's stability by slope, as the character then judges it at the current pose.</summary>
        private HitStabilityReport StabilityReport(RaycastHit hit)
        {
            // The angle between the hit normal and CharacterUp is compared strictly: a normal
            // tilted exactly at maxStableSlopeAngle is unstable.
            var report = new HitStabilityReport { IsStable = Vector3.Angle(CharacterUp, hit.normal) < settings.maxStableSlopeAngle };
            CharacterMotor.ProcessHitStabilityReport(hit.collider, hit.normal, hit.point, _transientPosition,
                _transientRotation, ref report);
            return report;
        }

        private void CapsulePoints(Vector3 position, Quaternion rotation, out Vector3 bottom, out Vector3 top)
        {
            // Bottom and top are the centres of the end spheres: radius 0.5 and height 2 put them
            // 0.5 and 1.5 above the pivot; Max keeps them together when height is below twice the
            // radius.
            var up = rotation * Vector3.up;
            var radius = Capsule.radius;
            bottom = position + up * radius;
            top = position + up * Mathf.Max(radius, Capsule.height - radius);
        }
    }
}
