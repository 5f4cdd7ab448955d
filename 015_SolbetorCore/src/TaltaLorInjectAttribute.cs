using System;

namespace Solbetor.Core
{
    /// <summary>
    /// Marks a method to call with services resolved by parameter type, before the component's
    /// Awake when spawned through TaltaLorDi, and in the scene installer's Awake otherwise.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TaltaLorInjectAttribute : Attribute
    {
    }
}
