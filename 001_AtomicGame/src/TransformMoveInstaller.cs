/*
 * Adds everything a transform needs to move. That is a speed (3.125 by default), a request, a
 * command bound to TransformMoveStep, a velocity value, and the behaviour that drains the request
 * each fixed tick.
 */
namespace Atomic.Game
{
    using System;
    using Elements;
    using UnityEngine;

    [Serializable]
    public class TransformMoveInstaller : IGameEntityInstaller
    {
        [SerializeField]
        private ReactiveVariable<float> _moveSpeed = 3.125f;
        [SerializeField] private Request<Vector3> _moveRequest = new();

        public void Install(IGameEntity entity)
        {
            entity.AddTransformMoveSpeed(_moveSpeed);
            entity.AddTransformMoveRequest(_moveRequest);
            // The action is the extension method bound to this entity, so the command only needs
            // direction and deltaTime.
            entity.AddTransformMoveCommand(new Command<Vector3, float>().AddAction(entity.TransformMoveStep));
            entity.AddTransformMoveVelocity(new ReactiveVector3());
            entity.AddBehaviour(new TransformMoveBehaviour());
        }
    }
}
