/*
 * ScriptableObject factories for considerations. The generic form casts the untyped context to
 * TContext, so passing a context of another type makes the cast throw.
 */
using UnityEngine;

namespace Modules.UtilityAI
{
    public abstract class ConsiderationAsset : ScriptableObject
    {
        public abstract IConsideration Create(object context);
    }

    public abstract class ConsiderationAsset<TContext> : ConsiderationAsset
    {
        public abstract IConsideration Create(TContext context);
        public override IConsideration Create(object context) => Create((TContext)context);
    }
}
