/*
 * One scoring axis; returning false from a required one rejects its Decision.
 */
namespace Modules.UtilityAI
{
    public interface IConsideration
    {
        bool Evaluate(out Score score);
    }
}
