/*
 * Per-entity input hook: InputBehaviour calls Init once with the spawned entity, then CanAim and
 * Tick every frame with the built intent.
 */
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using Solbetor.Core;

namespace AtomicEntities.PlayerContext.Elements
{
    public abstract class InputGameEntityBehaviour : TaltaLorMonoBehaviour
    {
        public abstract void Init(IGameEntity gameEntity);
        public abstract bool CanAim();
        public abstract void Tick(float deltaTime, IGameEntity gameEntity, PlayerIntent playerIntent);
    }
}
