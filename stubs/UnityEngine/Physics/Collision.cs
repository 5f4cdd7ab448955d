// Stand-in for UnityEngine.Collision and ContactPoint: what OnCollisionEnter/Stay/Exit receive.
namespace UnityEngine
{
    public class Collision
    {
        private readonly ContactPoint[] _contacts;

        internal Collision(Collider other, Vector3 impulse, ContactPoint[] contacts)
        {
            collider = other;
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

        /// <summary>The stand-in has no solver, so no impulse is ever applied: this stays zero.</summary>
        public Vector3 impulse { get; }

        public ContactPoint[] contacts => (ContactPoint[])_contacts.Clone();
    }

    public struct ContactPoint
    {
        internal ContactPoint(Collider otherCollider)
        {
            this.otherCollider = otherCollider;
        }

        public Collider otherCollider { get; }
    }
}
