/*
 * Holds an animator tag name as a constant, so every comparison uses the same text.
 */
namespace Solbetor.Core
{
    public static class TaltaLorAnimatorTags
    {
        public const string RootMotionEnabled = "RootMotionEnabled";
    }
}
