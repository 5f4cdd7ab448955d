// Stand-in for UnityEngine.SphereCollider: center and radius; the radius scales by the largest absolute lossyScale axis.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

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

        internal override PhysicsShape WorldShape(Vector3 position, Quaternion rotation)
        {
            var scale = transform.lossyScale;
            var r = m_Radius * MaxAbs(MaxAbs(scale.x, scale.y), scale.z);
            return PhysicsShape.Sphere(position + rotation * Vector3.Scale(scale, m_Center), r);
        }
    }
}
