/*
 * Composes serialized child action assets into one action: each child is created once with the
 * shared context, and the returned delegate runs them in array order.
 */
using System;
using Modules.BehaviourTree;
using UnityEngine;

namespace Modules
{
    [Serializable]
    public sealed class BTActionAsset_Composite : IBTActionAsset
    {
        [SerializeReference]
        IBTActionAsset[] actions;
        public Action Create(object context)
        {
            Int32 l_count = actions.Length;
            Action[] l_actions = new Action[l_count];
            for (Int32 l_i = 0; l_i < l_count; l_i++)
            {
                l_actions[l_i] = actions[l_i].Create(context);
            }
            // The delegate closes over the prebuilt array, so children are not recreated per
            // invocation.
            return () =>
            {
                for (Int32 l_j = 0; l_j < l_count; l_j++)
                {
                    l_actions[l_j].Invoke();
                }
            };
        }
    }
}
