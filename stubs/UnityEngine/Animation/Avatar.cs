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

        public bool isValid => true;
        public bool isHuman { get; private set; }

        /// <summary>Stand-in only: a humanoid avatar mapping each bone to the name of a transform under the Animator.</summary>
        public static Avatar CreateHuman(params (HumanBodyBones bone, string transformName)[] bones)
        {
            var avatar = new Avatar { isHuman = true };
            foreach (var (bone, transformName) in bones)
                avatar.SetHumanBone(bone, transformName);
            return avatar;
        }

        /// <summary>Stand-in only: a generic (non-human) avatar.</summary>
        public static Avatar CreateGeneric() => new Avatar();

        /// <summary>Stand-in only: maps a human bone to a transform name.</summary>
        public void SetHumanBone(HumanBodyBones bone, string transformName) => _bones[bone] = transformName;

        internal string BoneName(HumanBodyBones bone) => _bones.TryGetValue(bone, out var n) ? n : null;
    }
}
