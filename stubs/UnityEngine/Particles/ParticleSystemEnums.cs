// Stand-in for the ParticleSystem enums: simulation space, stop behaviour, curve and gradient modes.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        TwoConstants = 3
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0
    }
}
