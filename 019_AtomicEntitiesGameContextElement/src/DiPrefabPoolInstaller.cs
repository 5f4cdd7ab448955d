/*
 * Registers the prefab pool assigned in the inspector with the default service locator during
 * install. The pool itself is not configured here.
 */
using AtomicEntities.GameContext.Core;
using UnityEngine;
using Solbetor.Core;
using Solbetor.GameFlow;

namespace AtomicEntities.GameContext.Elements
{
    public sealed class DiPrefabPoolInstaller : SceneGameContextInstaller
    {
        [SerializeField]
        private YuGfPrefabPool _prefabPool;

        public override void Install(IGameContext context)
        {
            TaltaLorServiceLocator.Default.Register(_prefabPool);
        }
    }
}
