// Stand-in for the ParticleSystem enums: simulation space and stop behaviour.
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
}
