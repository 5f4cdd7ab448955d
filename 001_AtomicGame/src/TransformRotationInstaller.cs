/*
 * Adds a rotate speed, a rotate request, a command bound to TransformRotateStep, and the behaviour
 * that drains the request each fixed tick.
 */
namespace Atomic.Game
{
    using System;

    using Elements;
    using UnityEngine;

    [Serializable]
    public sealed class TransformRotationInstaller : IGameEntityInstaller
    {
        /// <summary>
        /// At the default 720°/s, a 0.02 s step turns at most 14.4°.
        /// </summary>
        [SerializeField] private Const<float> _rotationSpeed = 720f;
        [SerializeField] private Const<bool> _rotateToMove = true;
        [SerializeField] private Request<Vector3> _rotateRequest = new();

        /// <summary>
        /// The rotate-to-move flag is only held.
        /// </summary>
        public void Install(IGameEntity entity)
        {
            entity.AddTransformRotateSpeed(_rotationSpeed);
            entity.AddTransformRotateRequest(_rotateRequest);
            // The command forwards direction and deltaTime to the extension method bound to this
            // entity.
            entity.AddTransformRotateCommand(new Command<Vector3, float>().AddAction(entity.TransformRotateStep));
            entity.AddBehaviour(new TransformRotationBehaviour());
        }
    }
}
