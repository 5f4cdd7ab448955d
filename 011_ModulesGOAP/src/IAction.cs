/*
 * An action as the planner sees it: cost, validity, required conditions and resulting effects.
 */
namespace Modules.GOAP
{
    public interface IAction
    {
        string Name { get; }
        bool IsValid { get; }
        float Cost { get; }
        LocalState Effects { get; }
        LocalState Conditions { get; }
    }
}
