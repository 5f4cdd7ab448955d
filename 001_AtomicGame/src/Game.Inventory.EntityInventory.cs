/*
 * Scene entity type that inventory installers and GameInventoryAPI extensions target.
 */
using System.Runtime.CompilerServices;
using Atomic.Elements;
using Atomic.Entities;

namespace Atomic.Game {
    public class GameInventorySceneEntity : SceneEntity, IGameInventory {}
}
