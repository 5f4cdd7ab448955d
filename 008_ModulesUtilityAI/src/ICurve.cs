/*
 * Contract for a curve mapping one double input to one double.
 */
using Unity.Mathematics;

namespace Modules.UtilityAI
{
    public interface ICurve
    {
        double Evaluate(double value);
    }
}
