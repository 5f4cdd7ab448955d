/*
 * Scene game entity whose explicit lifetime Install forwards to SceneEntity's own Install.
 */
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;
using Solbetor.Core;

namespace Atomic.Game
{
    public class GameSceneEntity : SceneEntity, IGameEntity,
        ITaltaLorLifetimeInstallCycle
    {
        void ITaltaLorLifetimeInstallCycle.Install() { base.Install(); }
    }
}
