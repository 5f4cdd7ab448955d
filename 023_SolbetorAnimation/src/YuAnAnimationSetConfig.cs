/*
 * Asset holding a serialized map from string keys to clips, exposed read-only.
 * YuAnAnimationOverride writes each pair into its override controller. Private helpers refill the
 * map through YuAnLocomotionClips or empty it.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Animation
{
    [CreateAssetMenu(fileName = "YuAnAnimationSetConfig", menuName = "Solbetor/Animation/New YuAnAnimationSetConfig")]
    public class YuAnAnimationSetConfig : TaltaLorScriptableObject
    {
        [SerializeField] private TaltaLorSerializableDictionary<string, AnimationClip> _clips;
        public IReadOnlyDictionary<string, AnimationClip> Clips => _clips;

        private void ResetHumanClips() => YuAnLocomotionClips.ResetHuman(_clips);
        private void ResetSimpleClips() => YuAnLocomotionClips.ResetSimple(_clips);
        private void ClearClips() => _clips.Clear();
    }
}
