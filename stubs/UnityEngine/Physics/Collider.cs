// Stand-in for UnityEngine.Collider: enabled/trigger state, the attached Rigidbody, world bounds and closest points
// computed from the collider's world shape (a collider type without its own shape is its transform's unit cube).
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        /// <summary>The nearest Rigidbody on this GameObject or a parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = (Rigidbody)t.gameObject.GetComponent(typeof(Rigidbody));
                    if (body) return body;
                }

                return null;
            }
        }

        /// <summary>World-space AABB; empty when the collider is disabled or its GameObject inactive (as in Unity).</summary>
        public Bounds bounds => IsLive ? WorldShape().Bounds : new Bounds(Vector3.zero, Vector3.zero);

        public Vector3 ClosestPoint(Vector3 position) => PhysicsGeometry.ClosestPoint(WorldShape(), position);

        internal bool IsLive => this && m_Enabled && gameObject && gameObject.activeInHierarchy;

        internal PhysicsShape WorldShape() => WorldShape(transform.position, transform.rotation);

        /// <summary>The collider's shape placed at a world pose, scaled by its transform's lossyScale.</summary>
        internal virtual PhysicsShape WorldShape(Vector3 position, Quaternion rotation) =>
            PhysicsShape.Box(position, rotation, transform.lossyScale * 0.5f);

        internal static float MaxAbs(float a, float b) => Mathf.Max(Mathf.Abs(a), Mathf.Abs(b));
    }
}
