/*
 * Positions an aim point that the shooting IK looks at. Each LateUpdate, it either copies a target
 * transform's position or, with no target, sits one unit in front of the character at
 * right-shoulder height. When the animator has no right shoulder bone, the point is left where it
 * is.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    public class TaltaLorShootAimTarget : TaltaLorAnimatorDispatcherResolveInParents
    {
        [SerializeField] private Transform _targetTransform;
        public bool isHideMeshOnWakeUp = true;
        
        private Transform _rightShoulder;
        private Transform _charTransform;
        protected override void Awake()
        {
            base.Awake();
            _charTransform = AnimatorDispatcher.GetAnimator().transform;
            _rightShoulder = AnimatorDispatcher.GetAnimator().GetBoneTransform(HumanBodyBones.RightShoulder);
            CorrectYAxisByShoulder();
            if (isHideMeshOnWakeUp)
            {
                // The marker mesh is visible only while debugging; this step needs a MeshRenderer
                // on the same object.
                GetComponent<MeshRenderer>().enabled = isDebugging;    
            }
        }

        public void SetTargetTransform(Transform targetTransform)
        {
            _targetTransform = targetTransform;
        }

        private void LateUpdate()
        {
            if (!_rightShoulder)
            {
                return;
            }

            // Move aim target to transform target
            if (_targetTransform)
            {
                transform.position = _targetTransform.position;
            }
            // Move aim target to direction
            else
            {
                // Example: a character at (2, 0, 3) facing +Z, with the shoulder at height 1.4,
                // puts the point at (2, 1.4, 4).
                var shoulderY = _rightShoulder.position.y;
                var charPos = _charTransform.position;
                var headForward = _charTransform.forward;
                transform.position = new Vector3(charPos.x, shoulderY, charPos.z) + headForward * 1f;    
            }
        }

        /// <summary>
        /// Moves only the height onto the shoulder and keeps X and Z. The bone is fetched again
        /// rather than read from the cached field.
        /// </summary>
        public void CorrectYAxisByShoulder()
        {
            var rightShoulder = AnimatorDispatcher.GetAnimator().GetBoneTransform(HumanBodyBones.RightShoulder);
            if (!rightShoulder)
            {
                return;
            }
            transform.position = new Vector3(transform.position.x, rightShoulder.position.y, transform.position.z);
        }
    }
}
