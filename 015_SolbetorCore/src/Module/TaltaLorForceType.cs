/*
 * Force kinds, linear or explosion; Default and Explosion are aliases that share those two values.
 */
namespace Solbetor.Core.Module
{
    public enum TaltaLorForceType
    {
        LinearForce,
        
        ExplosionForce,

        Default = LinearForce,
        Explosion = ExplosionForce
    }
}
