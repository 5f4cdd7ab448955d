// Stand-in for UnityEngine.AvatarBuilder, HumanDescription and HumanBone: builds a humanoid Avatar from a map of human
// bone names (HumanBodyBones names, e.g. "LeftUpperArm") to transform names under the Animator.
namespace UnityEngine
{
    public struct HumanBone
    {
        public string humanName;
        public string boneName;
    }

    public struct HumanDescription
    {
        public HumanBone[] human;
    }

    public static class AvatarBuilder
    {
        public static Avatar BuildHumanAvatar(GameObject go, HumanDescription humanDescription)
        {
            var avatar = Avatar.Human();
            avatar.name = go.name;
            foreach (var bone in humanDescription.human ?? System.Array.Empty<HumanBone>())
            {
                if (System.Enum.TryParse<HumanBodyBones>(bone.humanName, out var id))
                    avatar.SetBone(id, bone.boneName);
            }

            return avatar;
        }
    }
}
