/*
 * Ragdoll modes: animated, ragdolled, or blending back to animation.
 */
namespace Solbetor.Common
{
    public enum TaltaLorRagdollState
    {
        Animated,
        Ragdolled,
        BlendToAnim
    }
}
