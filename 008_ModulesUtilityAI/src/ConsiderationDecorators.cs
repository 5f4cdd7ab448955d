/*
 * Wrappers that post-process another consideration's score. When the inner evaluation fails, its
 * score and false pass through unchanged.
 */
namespace Modules.UtilityAI
{
    /// <summary>
    /// Fluent helpers, so consideration.Invert().Multiply(0.5f) applies the inversion first and
    /// then the scaling.
    /// </summary>
    public static class Extensions
    {
        public static InvertConsiderationDecorator Invert(this IConsideration consideration)
            => new(consideration);

        public static MultiplyConsiderationDecorator Multiply(this IConsideration consideration, float coef)
            => new(consideration, coef);
    }

    public sealed class InvertConsiderationDecorator : IConsideration
    {
        private readonly IConsideration _origin;

        public InvertConsiderationDecorator(IConsideration origin) => _origin = origin;

        public bool Evaluate(out Score score)
        {
            if (!_origin.Evaluate(out score))
            {
                return false;
            }

            // Maps 0.3 to 0.7. A score above 1, such as 1.5, gives -0.5, which the conversion back
            // to Score clamps to 0.
            score = 1.0d - score;
            return true;
        }
    }

    public sealed class MultiplyConsiderationDecorator : IConsideration
    {
        private readonly IConsideration _origin;
        private readonly float _coef;

        public MultiplyConsiderationDecorator(IConsideration origin, float coef)
        {
            _origin = origin;
            _coef = coef;
        }

        public bool Evaluate(out Score score)
        {
            if (!_origin.Evaluate(out score))
            {
                return false;
            }

            // For example, 0.8 with a coef of 0.5 gives 0.4. A negative coef takes the product
            // below zero, and Score stores that as 0.
            score *= _coef;
            return true;
        }
    }
}
