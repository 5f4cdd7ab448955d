using Atomic.Elements;
using Solbetor.Core;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Gives a scene character what the AI nodes call on their own entity: its transform, move and
    /// rotate commands that feed the transform move and rotate requests, gait and attack commands,
    /// god mode, alive while its GameObject is active, a capsule cast toward a point against the
    /// obstacle mask, and the way points with their indices.
    /// </summary>
    public sealed class AI_CharacterInstaller : GameSceneEntityInstaller
    {
        [SerializeField] private TransformInstaller _transformInstaller;
        [SerializeField] private TransformMoveInstaller _moveInstaller;
        [SerializeField] private TransformRotationInstaller _rotationInstaller;
        [SerializeField] private CapsuleCollider _capsule;
        [SerializeField] private LayerMask _obstacleMask = 1;

        public override void Install(IGameEntity entity)
        {
            _transformInstaller.Install(entity, transform);
            _moveInstaller.Install(entity);
            _rotationInstaller.Install(entity);
            entity.AddMoveCommand(new Command<Vector3>().AddAction(entity.GetTransformMoveRequest().Invoke));
            entity.AddRotateCommand(new Command<Vector3>().AddAction(entity.GetTransformRotateRequest().Invoke));
            entity.AddGaitModeCommand(new Command<GameGaitMode>());
            entity.AddAttackCommand(new Command());
            entity.AddIsGodMode(new ReactiveVariable<bool>());
            entity.AddIsAlive(new InlineFunction<bool>(() => gameObject.activeInHierarchy));
            entity.AddCapsuleCast(new InlineFunction<Vector3, bool>(CapsuleCast));
            entity.AddWayPoints(new ReactiveVariable<TaltaLorWayPoints>());
            entity.AddWayPointIndex(new ReactiveVariable<int>());
            entity.AddNavMeshWayPointIndex(new ReactiveVariable<int>());
        }

        private bool CapsuleCast(Vector3 point)
        {
            _capsule.ExtGetPointsAndRadius(out var bottom, out var top, out var radius);
            var dir = (point - (bottom + top) * 0.5f).ExtWithZeroY();
            return Physics.CapsuleCast(bottom, top, radius, dir.normalized, dir.magnitude, _obstacleMask, QueryTriggerInteraction.Ignore);
        }
    }
}
