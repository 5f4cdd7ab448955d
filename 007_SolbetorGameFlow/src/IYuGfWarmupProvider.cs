/*
 * Lets a component add objects it wants warmed into a shared list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.GameFlow
{
    public interface IYuGfWarmupProvider
    {
        void CollectWarmupObjects(List<Component> objects);
    }
}
