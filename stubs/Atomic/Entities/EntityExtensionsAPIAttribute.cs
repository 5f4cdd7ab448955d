// Replacement for Atomic.Entities: marks a static class of generated value accessors; no run-time effect.
using System;

namespace Atomic.Entities
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class EntityExtensionsAPIAttribute : Attribute
    {
    }
}
