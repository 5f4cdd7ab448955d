// Stand-in for UnityEngine.BoxCollider: center and size in local space; its world shape is an oriented box.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public Vector3 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        internal override PhysicsShape WorldShape(Vector3 position, Quaternion rotation)
        {
            var scale = transform.lossyScale;
            return PhysicsShape.Box(position + rotation * Vector3.Scale(scale, m_Center), rotation, Vector3.Scale(scale, m_Size) * 0.5f);
        }
    }
}
