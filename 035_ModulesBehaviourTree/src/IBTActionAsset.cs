using System;

namespace Modules.BehaviourTree
{
    /// <summary>
    /// An action asset builds the action that a behaviour tree runs for the given context.
    /// </summary>
    public interface IBTActionAsset
    {
        Action Create(object context);
    }
}
