using Atomic.Elements;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Each fixed tick, consumes a pending rotate direction and invokes the rotate command with it
    /// and the tick's deltaTime. Init must run first to cache the request and the command.
    /// </summary>
    public sealed class WorldRotateBehaviour : IGameEntityInit, IGameEntityFixedTick
    {
        // Members
        private IRequest<Vector3> _rotateRequest;
        private ICommand<Vector3, float> _rotateCommand;

        // Methods
        public void Init(IGameEntity entity)
        {
            _rotateRequest = entity.GetWorldRotateRequest();
            _rotateCommand = entity.GetWorldRotateCommand();
        }

        public void FixedTick(IGameEntity entity, float deltaTime)
        {
            // With no pending request, the rotation is left unchanged for this tick.
            if (_rotateRequest.Consume(out var direction))
                _rotateCommand.Invoke(direction, deltaTime);
        }
    }
}
