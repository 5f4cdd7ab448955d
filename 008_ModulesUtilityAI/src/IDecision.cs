/*
 * Weighted decision yielding a Score, or false when it is rejected.
 */
namespace Modules.UtilityAI
{
    public interface IDecision
    {
        double Weight { get; set; }
        bool Evaluate(out Score resultScore);
    }
}
