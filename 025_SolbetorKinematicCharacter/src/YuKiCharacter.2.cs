/*
 * Root character component that wires child modules into the motor character's lifecycle. Awake
 * installs every child module. Each lifecycle override runs the base step first and then forwards
 * the same stage to the child lifecycle listeners, passing this character. Ready also creates a
 * weapon-type cache and subscribes to model changes. Each Update then writes the current weapon
 * type into that cache, and the cache's OnEquals event is re-raised as OnWeaponChanged.
 */
#nullable disable
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;
using Solbetor.Common;


namespace Solbetor.Kinematic.Character
{
    //Behaviour Facade
    public class YuKiCharacter : YuKiMotorCharacter
    {

        /// <summary>
        /// Filled only by serialization, because the setter is private.
        /// </summary>
        [field: Header("Config")]
        [field: SerializeField] public YuKiCharacterConfigSo Config { get; private set; }

        /// <summary>
        /// Install and lifecycle calls find modules by searching children, not through these
        /// properties, so a referenced module must sit under this character to be driven.
        /// </summary>
        [field: Header("Module")]
        [field: SerializeField] public YuKiCharacterUpdateDriver UpdateDriver { get; private set; }

        [field: SerializeField] public YuKiCharacterModelModule ModelModule { get; private set; }
        [field: SerializeField] public YuKiCharacterRotationModule RotationModule { get; private set; }
        [field: SerializeField] public YuKiCharacterMovementModule MovementModule { get; private set; }
        [field: SerializeField] public YuKiCharacterLocomotionModule LocomotionModule { get; private set; }
        [field: SerializeField] public YuKiCharacterJumpModule JumpModule { get; private set; }
        [field: SerializeField] public YuKiCharacterStepModule StepModule { get; private set; }
        [field: SerializeField] public YuKiCharacterCrouchModule CrouchModule { get; private set; }
        [field: SerializeField] public YuKiCharacterWeaponModule WeaponModule { get; private set; }
        [field: SerializeField] public YuKiCharacterWeaponCollisionModule WeaponCollisionModule { get; private set; }


        [field: SerializeField] public YuKiCharacterCapsuleHandlerModule CapsuleHandler { get; private set; }
        [field: SerializeField] public YuKiCharacterCapsuleCollisionModule CollisionModule { get; private set; }
        [field: SerializeField] public YuKiCharacterRiggingModule RiggingModule { get; private set; }
        [field: SerializeField] public YuKiCharacterWeaponColliderModule WeaponColliderModule { get; private set; }


        //Catching
        private S_TaltaLorCashInt<YuKiWeaponType> _cashWeaponType;
        /// <summary>
        /// Raised from the cache's OnEquals handler with the weapon type written during Update.
        /// </summary>
        public event System.Action<YuKiWeaponType> OnWeaponChanged;

        protected override void Awake()
        {
            // The base Awake runs first. Inactive children are included, so disabled modules are
            // still installed.
            base.Awake();
            var modules = GetComponentsInChildren<IYuKiCharacterModule>(true);

            foreach (var module in modules)
                module.Install(this);
        }


        protected override void OnCharacterCycleConditionSetup(YuKiMotorCharacter character)
        {
            base.OnCharacterCycleConditionSetup(character);

            // Inactive children are included here; the later stages pass false and reach only
            // active listeners.
            var cycles = GetComponentsInChildren<IYuKiCharacterCycle>(true);

            foreach (var cycle in cycles)
                cycle.OnCharacterCycleConditionSetup(this);
        }

        protected override void OnCharacterCycleInitialized(YuKiMotorCharacter character)
        {
            base.OnCharacterCycleInitialized(character);

            // Listeners are searched again on every call, so a listener activated or deactivated
            // at runtime joins or drops out from the next stage.
            var cycles = GetComponentsInChildren<IYuKiCharacterCycle>(false);

            foreach (var cycle in cycles)
                cycle.OnCharacterCycleInitialized(this);
        }

        protected override void OnCharacterCycleReady(YuKiMotorCharacter character)
        {
            base.OnCharacterCycleReady(character);

            var cycles = GetComponentsInChildren<IYuKiCharacterCycle>(false);

            foreach (var cycle in cycles)
                cycle.OnCharacterCycleReady(this);

            // Update writes into this cache, so Update must not run before Ready has created it.
            _cashWeaponType = new S_TaltaLorCashInt<YuKiWeaponType>(false);
            _cashWeaponType.OnEquals += CashWeaponType_OnEquals;

            // A model swap reaches the listeners through OnModelChanged.
            ModelModule.ViewModel.OnModelChanged += OnModelChanged;
        }

        private void CashWeaponType_OnEquals(YuKiWeaponType value)
        {
            OnWeaponChanged?.Invoke(value);
        }


        private void OnModelChanged(YuKiCharacterModelModule.ModelMultiConfigSo arg)
        {
            // Inactive children are included here, unlike the enable, disable and update stages.
            var modules = GetComponentsInChildren<IYuKiCharacterCycle>(true);

            foreach (var module in modules)
                module.OnCharacterCycleModelChanged(this);
        }

        protected override void OnCharacterCycleEnable(YuKiMotorCharacter character)
        {
            base.OnCharacterCycleEnable(character);

            var cycles = GetComponentsInChildren<IYuKiCharacterCycle>(false);

            foreach (var cycle in cycles)
                cycle.OnCharacterCycleEnable(this);

        }

        protected override void OnCharacterCycleDisable(YuKiMotorCharacter character)
        {
            base.OnCharacterCycleDisable(character);

            var cycles = GetComponentsInChildren<IYuKiCharacterCycle>(false);

            foreach (var cycle in cycles)
                cycle.OnCharacterCycleDisable(this);

        }

        protected override void OnCharacterCycleUpdate(YuKiMotorCharacter character, float deltaTime)
        {
            base.OnCharacterCycleUpdate(character, deltaTime);

            var cycles = GetComponentsInChildren<IYuKiCharacterCycle>(false);

            foreach (var cycle in cycles)
                cycle.OnCharacterCycleUpdate(this, deltaTime);

            // The weapon type is sampled after every active listener has updated, so a switch a
            // module makes this frame is reported in the same frame.
            _cashWeaponType.Value = ModelModule.ViewModel.CurrentWeaponType;


        }

        protected override void OnCharacterCycleLateUpdate(YuKiMotorCharacter character, float deltaTime)
        {
            base.OnCharacterCycleLateUpdate(character, deltaTime);

            var cycles = GetComponentsInChildren<IYuKiCharacterCycle>(false);

            foreach (var cycle in cycles)
                cycle.OnCharacterCycleLateUpdate(this, deltaTime);
        }

        protected override void OnCharacterCycleFixedUpdate(YuKiMotorCharacter character, float deltaTime)
        {
            base.OnCharacterCycleFixedUpdate(character, deltaTime);

            var cycles = GetComponentsInChildren<IYuKiCharacterCycle>(false);

            foreach (var cycle in cycles)
                cycle.OnCharacterCycleFixedUpdate(this, deltaTime);
        }

        private void OnDrawGizmosSelected()
        {
            // Draws gizmos for every child that implements IGizmosSelected, inactive ones
            // included, while this object is selected.
            var modules = GetComponentsInChildren<IGizmosSelected>(true);

            foreach (var module in modules)
                module.OnDrawGizmosSelected();
        }
    }
}
