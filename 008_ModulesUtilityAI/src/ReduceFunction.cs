/*
 * A delegate that reduces two Score values to one, plus two named reduction kinds.
 */
namespace Modules.UtilityAI
{
    public delegate Score ReduceFunction(Score a, Score b);

    public enum ReduceFunctionType
    {
        Mul, Sum,
    }
}
