/*
 * Runs on each AnimatorIK pass and reads the mantle params and config from the owner's mantle
 * part. The hand weights persist between calls, so they ease toward new values instead of jumping.
 */
using System;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;

namespace Solbetor.Locomotion.System.V1
{
    /// <summary>
    /// Puts the hands on the ledge top while mantling, weighted by the clip's hand curves and
    /// smoothed over the config's weight time.
    /// </summary>
    [Serializable]
    public class YuLsMantleIk : YuLsBaseAnimatorComponent
    {
        private float _weightLh;
        private float _weightRh;

        public override void AnimatorIK(int layer)
        {
            var mantle = Owner.mantle;
            var p = mantle.MantleParams;
            var config = mantle.mantleConfig;
            var m = Motor;
            // Step is the share of a full weight change per frame. With a 0.2 s weight time and
            // 0.02 s frames it is 0.1, so going from 0 to 1 takes ten frames; the floor avoids
            // dividing by zero.
            var step = Time.deltaTime / Mathf.Max(config.ikSmoothWeightTime, 1e-4f);
            _weightLh = Mathf.MoveTowards(_weightLh, Animator.GetFloat(YuLsAnimatorParameters.CurveIkLh), step);
            _weightRh = Mathf.MoveTowards(_weightRh, Animator.GetFloat(YuLsAnimatorParameters.CurveIkRh), step);

            var ledge = m.TransientPosition + p.RequestForward * (m.settings.capsuleRadius + config.ikHandForwardOffset);
            ledge.y = p.MantleWorldPositionY;
            // Each hand sits one capsule radius left or right of the ledge point.
            var side = m.CharacterRight * m.settings.capsuleRadius;
            Animator.SetIKPosition(AvatarIKGoal.LeftHand, ledge - side);
            Animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, _weightLh);
            Animator.SetIKPosition(AvatarIKGoal.RightHand, ledge + side);
            Animator.SetIKPositionWeight(AvatarIKGoal.RightHand, _weightRh);
        }
    }
}
