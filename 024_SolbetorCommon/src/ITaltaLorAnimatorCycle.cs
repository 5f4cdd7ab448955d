using UnityEngine;

namespace Solbetor.Common
{
    /// <summary>
    /// root motion을 위한 animatormove, animatorik
    /// </summary>
    public interface ITaltaLorAnimatorCycle
    {
        /// <summary>
        /// Receives root motion deltas and the per-layer IK pass.
        /// </summary>
        public void AnimatorMove(Vector3 deltaPos, Quaternion deltaRot);
        public void AnimatorIK(int layer);
    }
}
