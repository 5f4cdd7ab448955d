using UnityEngine;

namespace Modules.GOAP
{
    /// <summary>
    /// Editor asset that builds one sensor for a given context.
    /// </summary>
    public abstract class SensorAsset<TContext> : ScriptableObject
    {
        public abstract ISensor Create(TContext context);
    }
}
