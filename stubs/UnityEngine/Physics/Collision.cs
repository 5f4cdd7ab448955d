// Stand-in for UnityEngine.Collision and ContactPoint: what OnCollisionEnter/Stay/Exit receive.
namespace UnityEngine
{
    public class Collision
    {
        private readonly ContactPoint[] _contacts;

        internal Collision(Collider other, Vector3 relativeVelocity, Vector3 impulse, ContactPoint[] contacts)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
            this.impulse = impulse;
            _contacts = contacts ?? new ContactPoint[0];
        }

        /// <summary>The Collider that was hit.</summary>
        public Collider collider { get; }

        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;

        public GameObject gameObject => collider != null ? collider.gameObject : null;

        public Transform transform
        {
            get
            {
                var body = rigidbody;
                if (body != null) return body.transform;
                return collider != null ? collider.transform : null;
            }
        }

        /// <summary>The other body's velocity relative to this one.</summary>
        public Vector3 relativeVelocity { get; }

        /// <summary>The stand-in has no solver, so no impulse is ever applied: this stays zero.</summary>
        public Vector3 impulse { get; }

        public ContactPoint[] contacts => (ContactPoint[])_contacts.Clone();
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
            this.separation = separation;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }
        public float separation { get; }
    }
}
