/*
 * Source of facts that writes its findings into the agent's world state on each sync.
 */
namespace Modules.GOAP
{
    public interface ISensor
    {
        void WriteState(WorldState worldState);
    }
}
