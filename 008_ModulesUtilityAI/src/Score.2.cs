/*
 * Pairs a Value with a Weight that constructors start at 1; the two-argument form caps both at 1,
 * with no lower bound.
 */
using Unity.Mathematics;

namespace Modules.UtilityAI
{
    public record struct Score
    {
        public double Value { get; set; }
        public double Weight { get; set; } = 1.0f;

        public Score(in double value, in double weight)
            => (Value, Weight) = (math.min(value, 1), math.min(weight, 1));

        public Score(in double value) => Value = value;
    }

    public delegate Score ReduceFunction(Score a, Score b);

    public enum ReduceFunctionType
    {
        Mul, Sum,
    }
}
