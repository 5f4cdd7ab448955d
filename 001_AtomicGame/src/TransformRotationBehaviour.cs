/*
 * Each fixed tick takes at most one pending rotate request and invokes the rotate command with its
 * direction and deltaTime.
 */
namespace Atomic.Game
{
    using Elements;
    using Entities;
    using UnityEngine;

    public sealed class TransformRotationBehaviour : IEntityInit<IGameEntity>, IEntityFixedTick<IGameEntity>
    {
        private IRequest<Vector3> _rotateRequest;
        private ICommand<Vector3, float> _rotateCommand;

        public void Init(IGameEntity entity)
        {
            _rotateRequest = GameEntityAPI.GetTransformRotateRequest(entity);
            _rotateCommand = GameEntityAPI.GetTransformRotateCommand(entity);
        }

        public void FixedTick(IGameEntity entity, float deltaTime)
        {
            // Without a request the rotation is left as it is for that tick.
            if (_rotateRequest.Consume(out var direction))
            {
                _rotateCommand.Invoke(direction, deltaTime);
            }
        }
    }
}
