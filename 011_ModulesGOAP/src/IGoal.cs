/*
 * Target state with a validity check and a priority used when choosing goals.
 */
namespace Modules.GOAP
{
    public interface IGoal
    {
        string Name { get; }
        bool IsValid { get; }
        int Priority { get; }
        LocalState Effect { get; }
    }
}
