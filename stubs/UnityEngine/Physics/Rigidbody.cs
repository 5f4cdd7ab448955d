// Stand-in for UnityEngine.Rigidbody: velocities, forces by ForceMode, gravity and damping integrated at each fixed
// step by the stand-in's physics step (no solver, no depenetration); pose reads and writes go to the transform.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        // Unity's default maxAngularVelocity, applied at each step.
        private const float MaxAngularSpeed = 7f;

        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_LinearDamping;
        [SerializeField] private float m_AngularDamping = 0.05f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyInterpolation m_Interpolate;
        [SerializeField] private CollisionDetectionMode m_CollisionDetection;
        [SerializeField] private RigidbodyConstraints m_Constraints;
        [SerializeField] private bool m_AutomaticCenterOfMass = true;
        [SerializeField] private Vector3 m_CenterOfMass;

        private Vector3 _velocity;
        private Vector3 _angularVelocity;
        private Vector3 _force;
        private Vector3 _torque;
        private Vector3? _movePosition;
        private Quaternion? _moveRotation;
        private bool _sleeping;

        public Vector3 linearVelocity
        {
            get => _velocity;
            set
            {
                _velocity = value;
                if (value != Vector3.zero) _sleeping = false;
            }
        }

        public Vector3 angularVelocity
        {
            get => _angularVelocity;
            set
            {
                _angularVelocity = value;
                if (value != Vector3.zero) _sleeping = false;
            }
        }

        public float mass
        {
            get => m_Mass;
            set => m_Mass = Mathf.Max(1e-7f, value);
        }

        public float linearDamping
        {
            get => m_LinearDamping;
            set => m_LinearDamping = Mathf.Max(0f, value);
        }

        public float angularDamping
        {
            get => m_AngularDamping;
            set => m_AngularDamping = Mathf.Max(0f, value);
        }

        public bool useGravity
        {
            get => m_UseGravity;
            set => m_UseGravity = value;
        }

        /// <summary>A kinematic body keeps no velocity of its own and ignores forces.</summary>
        public bool isKinematic
        {
            get => m_IsKinematic;
            set
            {
                m_IsKinematic = value;
                if (!value) return;
                _velocity = _angularVelocity = _force = _torque = Vector3.zero;
            }
        }

        /// <summary>
        /// This value is only held. Integrate moves the transform once per fixed step with nothing
        /// in between, whereas Unity, with interpolation set, smooths the transform between physics
        /// steps each frame.
        /// </summary>
        public RigidbodyInterpolation interpolation
        {
            get => m_Interpolate;
            set => m_Interpolate = value;
        }

        public CollisionDetectionMode collisionDetectionMode
        {
            get => m_CollisionDetection;
            set => m_CollisionDetection = value;
        }

        public RigidbodyConstraints constraints
        {
            get => m_Constraints;
            set => m_Constraints = value;
        }

        public bool detectCollisions { get; set; } = true;

        public bool automaticCenterOfMass
        {
            get => m_AutomaticCenterOfMass;
            set => m_AutomaticCenterOfMass = value;
        }

        /// <summary>Local center of mass: the centre of the attached colliders' bounds while automatic, else the value set.</summary>
        public Vector3 centerOfMass
        {
            // While automatic, this is the centre of the combined bounds, so a lopsided compound
            // body gets no weighting by shape. Unity derives it from the colliders' shapes.
            get => m_AutomaticCenterOfMass ? AutomaticCenter() : m_CenterOfMass;
            set
            {
                m_CenterOfMass = value;
                m_AutomaticCenterOfMass = false;
            }
        }

        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

        /// <summary>
        /// Reads and writes go straight to the transform, so a set shows at once and drops any
        /// pending MovePosition. In Unity, Rigidbody.position reads the body's own pose, and a set
        /// reaches the transform only after the next physics step.
        /// </summary>
        public Vector3 position
        {
            get => transform.position;
            set
            {
                _movePosition = null;
                transform.position = value;
            }
        }

        /// <summary>
        /// Like position, this writes the transform at once and drops any pending MoveRotation.
        /// </summary>
        public Quaternion rotation
        {
            get => transform.rotation;
            set
            {
                _moveRotation = null;
                transform.rotation = value;
            }
        }

        /// <summary>Moves the body to position at the next physics step.</summary>
        public void MovePosition(Vector3 position) => _movePosition = position;

        /// <summary>Turns the body to rotation at the next physics step.</summary>
        public void MoveRotation(Quaternion rotation) => _moveRotation = rotation;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            switch (mode)
            {
                case ForceMode.Force:
                    _force += force;
                    break;
                case ForceMode.Acceleration:
                    _force += force * m_Mass;
                    break;
                case ForceMode.Impulse:
                    _velocity += force / m_Mass;
                    break;
                case ForceMode.VelocityChange:
                    _velocity += force;
                    break;
            }

            if (force != Vector3.zero) _sleeping = false;
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            // This is one scalar for all axes, unlike Unity's per-axis inertiaTensor, so the same
            // torque turns the body equally fast about any axis.
            var inertia = Inertia();
            switch (mode)
            {
                case ForceMode.Force:
                    _torque += torque;
                    break;
                case ForceMode.Acceleration:
                    _torque += torque * inertia;
                    break;
                case ForceMode.Impulse:
                    angularVelocity = _angularVelocity + torque / inertia;
                    break;
                case ForceMode.VelocityChange:
                    angularVelocity = _angularVelocity + torque;
                    break;
            }

            if (torque != Vector3.zero) _sleeping = false;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        /// <summary>
        /// Pushes away from explosionPosition, falling off linearly to zero at explosionRadius (0: no limit), measured to the
        /// nearest point of the body's colliders; the direction is taken from upwardsModifier below the explosion.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            var com = worldCenterOfMass;
            var nearest = com;
            var best = float.PositiveInfinity;
            foreach (var c in GetComponentsInChildren<Collider>())
            {
                if (!c.IsLive || c.attachedRigidbody != this) continue;
                var p = c.ClosestPoint(explosionPosition);
                var d = (p - explosionPosition).sqrMagnitude;
                if (d < best)
                {
                    best = d;
                    nearest = p;
                }
            }

            var distance = (nearest - explosionPosition).magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            var falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            var from = explosionPosition - Vector3.up * upwardsModifier;
            var dir = nearest - from;
            if (dir.sqrMagnitude < 1e-12f) dir = com - from;
            if (dir.sqrMagnitude < 1e-12f) return;
            AddForceAtPosition(dir.normalized * (explosionForce * falloff), nearest, mode);
        }

        public void Sleep()
        {
            _sleeping = true;
            _velocity = _angularVelocity = _force = _torque = Vector3.zero;
        }

        public void WakeUp() => _sleeping = false;

        /// <summary>One fixed step: pending moves, then (non-kinematic, awake) forces, gravity, damping and the pose.</summary>
        internal void Integrate(float dt)
        {
            var t = transform;
            if (_movePosition.HasValue)
            {
                t.position = _movePosition.Value;
                _movePosition = null;
            }

            if (_moveRotation.HasValue)
            {
                t.rotation = _moveRotation.Value;
                _moveRotation = null;
            }

            // Only Sleep() puts a body to sleep here, so an awake body stays awake however slowly
            // it moves. Unity puts a body to sleep on its own once its energy stays below
            // sleepThreshold.
            if (m_IsKinematic || _sleeping)
            {
                _force = _torque = Vector3.zero;
                return;
            }

            var accel = _force / m_Mass;
            if (m_UseGravity) accel += Physics.gravity;
            _velocity += accel * dt;
            _velocity *= 1f / (1f + m_LinearDamping * dt);
            _angularVelocity += _torque / Inertia() * dt;
            _angularVelocity *= 1f / (1f + m_AngularDamping * dt);
            _angularVelocity = Vector3.ClampMagnitude(_angularVelocity, MaxAngularSpeed);
            _force = _torque = Vector3.zero;
            ApplyConstraints();

            if (_velocity != Vector3.zero) t.position += _velocity * dt;
            var speed = _angularVelocity.magnitude;
            if (speed > 1e-9f)
                t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, _angularVelocity / speed) * t.rotation;
        }

        private void ApplyConstraints()
        {
            var c = m_Constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) _velocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) _velocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) _velocity.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) _angularVelocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) _angularVelocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) _angularVelocity.z = 0f;
        }

        private Bounds? ColliderBounds()
        {
            Bounds? all = null;
            foreach (var c in GetComponentsInChildren<Collider>())
            {
                if (!c.IsLive || c.attachedRigidbody != this) continue;
                var b = c.bounds;
                if (all.HasValue)
                {
                    var a = all.Value;
                    a.Encapsulate(b);
                    all = a;
                }
                else
                {
                    all = b;
                }
            }

            return all;
        }

        private Vector3 AutomaticCenter()
        {
            var b = ColliderBounds();
            return b.HasValue ? transform.InverseTransformPoint(b.Value.center) : Vector3.zero;
        }

        /// <summary>A scalar moment of inertia: a solid box of the attached colliders' bounds (a unit cube when there are none).</summary>
        private float Inertia()
        {
            var b = ColliderBounds();
            var e = b.HasValue ? b.Value.extents : new Vector3(0.5f, 0.5f, 0.5f);
            return Mathf.Max(1e-6f, m_Mass * (e.x * e.x + e.y * e.y + e.z * e.z) * 2f / 9f);
        }
    }
}
