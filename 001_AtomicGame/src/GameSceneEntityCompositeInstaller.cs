/*
 * Installer that applies each serialized GameSceneEntityInstaller to the entity in array order, so
 * several installers act as one.
 */
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    public sealed class GameSceneEntityCompositeInstaller :
        SceneEntityInstaller<IGameEntity>
    {
        [SerializeField] private GameSceneEntityInstaller[] _installers;

        public override void Install(IGameEntity entity)
        {
            foreach (var installer in _installers)
                installer
                   .Install(entity);
        }
    }
}
