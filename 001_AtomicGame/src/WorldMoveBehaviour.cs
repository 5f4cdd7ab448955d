using Atomic.Elements;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Each fixed tick, consumes a pending move direction and invokes the move command with that
    /// direction and the tick's deltaTime. Init must run first to cache both values.
    /// </summary>
    public sealed class WorldMoveBehaviour : IGameEntityInit, IGameEntityFixedTick
    {
        // Members
        private IRequest<Vector3> _moveRequest;
        private ICommand<Vector3, float> _moveCommand;

        // Methods
        public void Init(IGameEntity entity)
        {
            _moveRequest = entity.GetWorldMoveRequest();
            _moveCommand = entity.GetWorldMoveCommand();
        }

        public void FixedTick(IGameEntity entity, float deltaTime)
        {
            // With no pending request, nothing moves this tick; each consumed request drives one
            // step.
            if (_moveRequest.Consume(out var direction))
                _moveCommand.Invoke(direction, deltaTime);
        }
    }
}
