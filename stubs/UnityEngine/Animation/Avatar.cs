// Stand-in for UnityEngine.Avatar: marks a rig as humanoid and maps human bones to transform names, which
// Animator.GetBoneTransform finds under the Animator. AvatarBuilder builds one.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Avatar : Object
    {
        private readonly Dictionary<HumanBodyBones, string> _bones = new();

        private Avatar() { }

        public bool isHuman { get; private set; }

        internal static Avatar Human() => new Avatar { isHuman = true };

        internal void SetBone(HumanBodyBones bone, string transformName) => _bones[bone] = transformName;

        internal string BoneName(HumanBodyBones bone) => _bones.TryGetValue(bone, out var n) ? n : null;
    }
}
