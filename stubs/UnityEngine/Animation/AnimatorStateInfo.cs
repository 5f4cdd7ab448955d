// Stand-in for UnityEngine.AnimatorStateInfo: a snapshot of one state of one Animator layer.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int _fullPathHash;
        private readonly int _shortNameHash;
        private readonly int _tagHash;
        private readonly float _normalizedTime;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, int tagHash, float normalizedTime)
        {
            _fullPathHash = fullPathHash;
            _shortNameHash = shortNameHash;
            _tagHash = tagHash;
            _normalizedTime = normalizedTime;
        }

        /// <summary>Hash of "LayerName.StateName".</summary>
        public int fullPathHash => _fullPathHash;
        public int shortNameHash => _shortNameHash;
        /// <summary>Integer part: completed passes; fraction: progress of the current pass. Keeps growing past 1.</summary>
        public float normalizedTime => _normalizedTime;

        /// <summary>True for the state's short name or its "Layer.State" path.</summary>
        public bool IsName(string name)
        {
            var hash = Animator.StringToHash(name);
            return hash == _fullPathHash || hash == _shortNameHash;
        }

        public bool IsTag(string tag) => Animator.StringToHash(tag) == _tagHash;
    }
}
