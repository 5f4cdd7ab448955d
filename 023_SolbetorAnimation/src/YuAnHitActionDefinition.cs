/*
 * Action definition adding a hit sphere, damage, timing and push force, with offsets given in the
 * animator's local space. The offset point becomes a world point through the animator transform.
 * The force offset becomes a world direction, negated for the target and kept as-is for gizmos,
 * where a red wire sphere of hitRadius is drawn.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Animation
{
    [CreateAssetMenu(menuName = "Solbetor/Animation/New YuAnHitActionDefinition", fileName = "YuAnHitActionDefinition")]
    public sealed class YuAnHitActionDefinition : YuAnActionDefinition
    {
        private const string HitGroup = "Hit";
        public float hitTime = 0.1f;
        public Vector3 hitOffsetPoint = Vector3.zero;
        public float hitRadius = 0.1f;
        public int hitDamage = 1;
        public Vector3 hitOffsetForce = Vector3.zero;

        /// <summary>
        /// TransformPoint applies position, rotation and scale: offset (0,0,1) on an unrotated,
        /// unscaled animator at (5,0,0) gives (5,0,1).
        /// </summary>
        public Vector3 GetHitWorldPoint(Animator animator)
        {
            var t = animator.transform;
            return t.TransformPoint(hitOffsetPoint);
        }

        public Vector3 GetHitWorldForceForTarget(Animator animator)
        {
            var t = animator.transform;
            // 攻击方的力方向：由攻击方世界朝向决定，然后反向给到受击方（推开受击方）
            return -t.TransformDirection(hitOffsetForce);
        }

        /// <summary>
        /// TransformDirection applies rotation only, so animator scale never changes force length.
        /// </summary>
        private Vector3 GetHitWorldForceForGizmos(Animator animator)
        {
            var t = animator.transform;
            return t.TransformDirection(hitOffsetForce);
        }

        /// <summary>
        /// Leaves Gizmos.color set to red afterward.
        /// </summary>
        public void DrawGizmos(Animator animator)
        {
            Gizmos.color = Color.red;

            var world = GetHitWorldPoint(animator);
            var worldForce = GetHitWorldForceForGizmos(animator);

            Gizmos.DrawWireSphere(world, hitRadius);
            DrawForceArrow(world, worldForce);
        }

        private void DrawForceArrow(Vector3 hitPoint, Vector3 force)
        {
        }
    }
}
