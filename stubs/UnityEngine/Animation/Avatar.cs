// Stand-in for UnityEngine.Avatar: marks a rig as humanoid and maps human bones to transform names, which
// Animator.GetBoneTransform finds under the Animator. CreateHuman/CreateGeneric/SetHumanBone are the stand-in's
// own authoring API (not Unity's; Unity builds avatars in the importer or with AvatarBuilder).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Avatar : Object
    {
        private readonly Dictionary<HumanBodyBones, string> _bones = new();

        private Avatar() { }

        public bool isHuman { get; private set; }

        internal string BoneName(HumanBodyBones bone) => _bones.TryGetValue(bone, out var n) ? n : null;
    }
}
