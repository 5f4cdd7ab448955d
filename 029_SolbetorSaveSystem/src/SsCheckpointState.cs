/*
 * Holds one runtime level state, created with the holder and never replaced.
 */
namespace Solbetor.SaveSystem
{
    public sealed class SsCheckpointState
    {
        public SsRuntimeLevelState Level { get; } = new SsRuntimeLevelState();
    }
}
