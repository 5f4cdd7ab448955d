/*
 * Counts down the entity's cooldown every fixed tick and invokes its destroy command once the
 * cooldown reports completion.
 */
namespace Atomic.Game
{
    using Elements;

    public sealed class LifetimeBehaviour : IGameEntityInit, IGameEntityFixedTick
    {
        private ICooldown _cooldown;
        private IAction _command;

        /// <summary>
        /// Both values are cached here, so the cooldown and the destroy command must already exist
        /// on the entity.
        /// </summary>
        public void Init(IGameEntity entity)
        {
            _cooldown = GameEntityAPI.GetCooldown(entity);
            _command = GameEntityAPI.GetDestroyCommand(entity);
        }

        public void FixedTick(IGameEntity entity, float deltaTime)
        {
            _cooldown.Tick(deltaTime);
            if (_cooldown.IsCompleted())
            {
                _command.Invoke();
            }
        }
    }
}
