using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Installs the world move speed (3 by default), the move request, the move command that steps
    /// the world position by speed and tick, and the behaviour that turns requests into commands.
    /// </summary>
    [Serializable]
    public sealed class WorldMoveInstaller : IGameEntityInstaller
    {
        // Members
        [SerializeField] private Const<float> _moveSpeed = new(3f);

        // Methods
        public void Install(IGameEntity entity)
        {
            entity.AddWorldMoveSpeed(_moveSpeed);
            entity.AddWorldMoveRequest(new Request<Vector3>());
            entity.AddWorldMoveCommand(new Command<Vector3, float>().AddAction(entity.WorldMoveStep));
            entity.AddBehaviour(new WorldMoveBehaviour());
        }
    }
}
