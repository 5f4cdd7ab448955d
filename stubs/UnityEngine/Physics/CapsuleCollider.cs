// Stand-in for UnityEngine.CapsuleCollider: center, radius, height and axis direction (0 = X, 1 = Y, 2 = Z);
// the radius scales by the larger of the two cross axes, the height by the axis scale.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_Direction = 1;

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        public float height
        {
            get => m_Height;
            set => m_Height = value;
        }

        public int direction
        {
            get => m_Direction;
            set => m_Direction = value;
        }

        internal override PhysicsShape WorldShape(Vector3 position, Quaternion rotation)
        {
            var scale = transform.lossyScale;
            var axis = Mathf.Clamp(m_Direction, 0, 2);
            var along = Mathf.Abs(scale[axis]);
            var across = MaxAbs(scale[(axis + 1) % 3], scale[(axis + 2) % 3]);
            var r = m_Radius * across;
            var half = Mathf.Max(0f, m_Height * along * 0.5f - r);
            var local = Vector3.zero;
            local[axis] = 1f;
            var worldAxis = rotation * local;
            var c = position + rotation * Vector3.Scale(scale, m_Center);
            return PhysicsShape.Capsule(c - worldAxis * half, c + worldAxis * half, r);
        }
    }
}
