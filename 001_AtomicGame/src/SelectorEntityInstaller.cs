/*
 * Builds a selector entity. It makes the rigidbody kinematic without gravity and the collider a
 * trigger, so trigger events fire without physics moving the body. It installs the transform and
 * trigger events, then routes selector commands to SelectorUseCase. SelectorBehaviour is added
 * last because its Init reads the commands registered above.
 */
namespace Atomic.Game
{
    using Elements;
    using UnityEngine;

    public class SelectorEntityInstaller : GameSceneEntityInstaller
    {
        [SerializeField] private Collider _triggerCollider;
        [SerializeField] private Rigidbody _kinematicRigidBody;
        [SerializeField] private TransformInstaller _transformInstaller;
        [SerializeField] private TriggerEventsInstaller _triggerEventsInstaller;
        /// <summary>
        /// By default the selector searches every 0.2 s within a 90° cone.
        /// </summary>
        [SerializeField] private Cooldown _interval = new(0.2f);
        [SerializeField] private ReactiveVariable<float> _viewAngle = 90;

        public override void Install(IGameEntity entity)
        {
            _kinematicRigidBody.useGravity = false;
            _kinematicRigidBody.isKinematic = true;
            _triggerCollider.isTrigger = true;
            
            _transformInstaller.Install(entity, transform);
            _triggerEventsInstaller.Install(entity);

            // Holds the currently selected entity, which SelectorUseCase sets on select and clears
            // on deselect.
            GameEntityAPI.AddSelectorActive(entity, new ReactiveVariable<IGameEntity>());
            // Each command passes the found collider, with this entity as the selector, to
            // SelectorUseCase.
            GameEntityAPI.AddSelectorSelectedCommand(entity,
                new Command<Collider>().AddAction((col) => { SelectorUseCase.SelectedFromGameEntity(col, entity); })
            );
            GameEntityAPI.AddSelectorDeselectedCommand(entity,
                new Command<Collider>().AddAction((col) => { SelectorUseCase.DeselectedFromGameEntity(col, entity); })
            );
            entity.AddBehaviour(new SelectorBehaviour(_interval, _viewAngle));
        }
    }
}
