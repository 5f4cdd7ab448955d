/*
 * Scene installer that forwards Install to each listed scene installer in array order.
 */
using Atomic.Entities;
using UnityEngine;

namespace AtomicEntities.GameEntity.Core
{
    public sealed class SceneGameEntityCompositeInstaller : MonoEntityInstaller<IGameEntity>
    {
        [SerializeField]
        private SceneGameEntityInstaller[] _installers;

        /// <summary>
        /// Each child installer receives the same entity instance.
        /// </summary>
        public override void Install(IGameEntity entity)
        {
            foreach (var installer in _installers)
                installer.Install(entity);
        }
    }
}
