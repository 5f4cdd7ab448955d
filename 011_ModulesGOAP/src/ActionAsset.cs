/*
 * Unity asset base that creates an action for a given context object.
 */
using UnityEngine;

namespace Modules.GOAP
{
    public abstract class ActionAsset<TContext> : ScriptableObject
    {
        public abstract IAction Create(TContext context);
    }
}
