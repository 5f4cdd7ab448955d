// Stand-in for UnityEngine.AnimatorStateInfo: a snapshot of one state of one Animator layer.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int _fullPathHash;
        private readonly int _shortNameHash;
        private readonly int _tagHash;
        private readonly float _normalizedTime;
        private readonly float _length;
        private readonly float _speed;
        private readonly float _speedMultiplier;
        private readonly bool _loop;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, int tagHash, float normalizedTime, float length,
                                   float speed, float speedMultiplier, bool loop)
        {
            _fullPathHash = fullPathHash;
            _shortNameHash = shortNameHash;
            _tagHash = tagHash;
            _normalizedTime = normalizedTime;
            _length = length;
            _speed = speed;
            _speedMultiplier = speedMultiplier;
            _loop = loop;
        }

        /// <summary>Hash of "LayerName.StateName".</summary>
        public int fullPathHash => _fullPathHash;
        public int shortNameHash => _shortNameHash;
        /// <summary>Integer part: completed passes; fraction: progress of the current pass. Keeps growing past 1.</summary>
        public float normalizedTime => _normalizedTime;
        public float speed => _speed;

        /// <summary>True for the state's short name or its "Layer.State" path.</summary>
        public bool IsName(string name)
        {
            var hash = Animator.StringToHash(name);
            return hash == _fullPathHash || hash == _shortNameHash;
        }

        public bool IsTag(string tag) => Animator.StringToHash(tag) == _tagHash;
    }
}
