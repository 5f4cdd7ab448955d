/*
 * Holds the current level's runtime state, created with the holder and never replaced.
 */
namespace Solbetor.SaveSystem
{
    public sealed class SsRuntimeState
    {
        public SsRuntimeLevelState Level { get; } = new SsRuntimeLevelState();
    }
}
