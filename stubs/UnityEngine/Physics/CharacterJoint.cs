// Stand-in for UnityEngine.Joint, CharacterJoint and SoftJointLimit: plain holders of the joint settings; no solver
// holds the bodies together.
namespace UnityEngine
{
    /// <summary>
    /// Unity's SoftJointLimit also carries bounciness and contactDistance; this stub keeps only
    /// limit.
    /// </summary>
    public struct SoftJointLimit
    {
        public float limit { get; set; }
    }

    [RequireComponent(typeof(Rigidbody))]
    public class Joint : Component
    {
        [SerializeField] private Rigidbody m_ConnectedBody;
        [SerializeField] private Vector3 m_Anchor;
        [SerializeField] private bool m_EnablePreprocessing = true;

        public Rigidbody connectedBody
        {
            get => m_ConnectedBody;
            set => m_ConnectedBody = value;
        }

        public Vector3 anchor
        {
            get => m_Anchor;
            set => m_Anchor = value;
        }

        public bool enablePreprocessing
        {
            get => m_EnablePreprocessing;
            set => m_EnablePreprocessing = value;
        }
    }

    public class CharacterJoint : Joint
    {
        [SerializeField] private SoftJointLimit m_LowTwistLimit;
        [SerializeField] private SoftJointLimit m_HighTwistLimit;
        [SerializeField] private SoftJointLimit m_Swing1Limit;
        [SerializeField] private SoftJointLimit m_Swing2Limit;

        public SoftJointLimit lowTwistLimit
        {
            get => m_LowTwistLimit;
            set => m_LowTwistLimit = value;
        }

        public SoftJointLimit highTwistLimit
        {
            get => m_HighTwistLimit;
            set => m_HighTwistLimit = value;
        }

        public SoftJointLimit swing1Limit
        {
            get => m_Swing1Limit;
            set => m_Swing1Limit = value;
        }

        public SoftJointLimit swing2Limit
        {
            get => m_Swing2Limit;
            set => m_Swing2Limit = value;
        }
    }
}
