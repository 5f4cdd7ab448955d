/*
 * Each fixed tick takes at most one pending move request and passes its direction, with deltaTime,
 * to the move command. A tick without a request moves nothing.
 */
namespace Atomic.Game
{
    using Elements;
    using Entities;
    using UnityEngine;

    public class TransformMoveBehaviour : IGameEntityInit, IGameEntityFixedTick
    {
        private IRequest<Vector3> _moveRequest;
        private ICommand<Vector3, float> _moveCommand;

        /// <summary>
        /// Both values must already exist, which TransformMoveInstaller ensures by adding them
        /// before this behaviour.
        /// </summary>
        public void Init(IGameEntity entity)
        {
            _moveRequest = GameEntityAPI.GetTransformMoveRequest(entity);
            _moveCommand = GameEntityAPI.GetTransformMoveCommand(entity);
        }

        public void FixedTick(IGameEntity entity, float deltaTime)
        {
            if (_moveRequest.Consume(out var move))
            {
                _moveCommand.Invoke(move, deltaTime);
            }
        }
    }
}
