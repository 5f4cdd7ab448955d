/*
 * Base for assets that build an IStrategy from an optional context.
 */
using UnityEngine;

namespace Modules.UtilityAI
{
    public abstract class UtilityStrategyAsset : ScriptableObject
    {
        public abstract IStrategy Create(object? context);
    }
}
