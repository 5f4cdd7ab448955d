using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Installs the world rotate speed (12 by default), the rotate request, the rotate command that
    /// turns the world rotation by speed and tick, and the behaviour that turns requests into
    /// commands. The rotate-to-move flag is only held.
    /// </summary>
    [Serializable]
    public sealed class WorldRotateInstaller : IGameEntityInstaller
    {
        // Members
        [SerializeField] private Const<float> _rotationSpeed = new(12f);
        [SerializeField] private Const<bool> _rotateToMove = new(true);

        // Methods
        public void Install(IGameEntity entity)
        {
            entity.AddWorldRotateSpeed(_rotationSpeed);
            entity.AddWorldRotateRequest(new Request<Vector3>());
            entity.AddWorldRotateCommand(new Command<Vector3, float>().AddAction(entity.WorldRotateStep));
            entity.AddBehaviour(new WorldRotateBehaviour());
        }
    }
}
