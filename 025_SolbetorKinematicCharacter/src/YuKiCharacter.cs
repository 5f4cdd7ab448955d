/*
 * Assembles a kinematic character from a fixed set of serialized modules and relays two kinds of
 * calls to them. Unity lifecycle messages become character-cycle callbacks on every listener
 * registered through CharacterCycleRegister. The base class's motor callbacks go to every listener
 * registered through CharacterModuleRegister. Awake installs the modules and then runs the
 * condition-setup cycle, Start runs the initialized and ready cycles, and OnDestroy disposes the
 * modules. The configuration asset is cloned on first use, so runtime edits stay on the copy.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    [RequireComponent(typeof(YuKiMotor))]
    public sealed class YuKiCharacter : YuKiCharacterBase, IYuKiGravityGetterSetter
    {
        [SerializeField,TaltaLorInlineScriptableObject]
        private YuKiCharacterConfigSo _configSo;
        /// <summary>
        /// Runtime clone of _configSo; every read through Config goes to this copy, not to the
        /// serialized asset.
        /// </summary>
        private YuKiCharacterConfigSo _configSoInstance;
        [SerializeField]
        private Transform _features;
        [SerializeField]
        private YuKiGravityModule _gravityModule;
        [SerializeField]
        private YuKiMovementModule _movementModule;
        [SerializeField]
        private YuKiRotationModule _rotationModule;
        [SerializeField]
        private YuKiCrouchModule _crouchModule;
        [SerializeField]
        private YuKiJumpModule _jumpModule;
        [SerializeField]
        private YuKiExternalForcesModule _externalForcesModule;
        [SerializeField]
        private YuKiCollisionModule _collisionModule;
        [SerializeField]
        private YuKiModelModule _modelModule;
        [SerializeField]
        private YuKiWeaponModule _weaponModule;
        [SerializeField]
        private YuKiAnimatorModule _animatorModule;

        /// <summary>
        /// Receivers of lifecycle callbacks, called in the order they registered; duplicates are
        /// not filtered, so registering twice means two calls per cycle.
        /// </summary>
        private readonly List<IYuKiCharacterCycle> _characterCyclesListener = new List<IYuKiCharacterCycle>();
        /// <summary>
        /// Receivers of the motor callbacks below, in registration order; that order decides which
        /// module sees the velocity or rotation first.
        /// </summary>
        private readonly List<IYuKiCharacterModule> _characterModuleListener = new List<IYuKiCharacterModule>();
        /// <summary>
        /// Built in Awake and reused by OnDestroy to dispose the same modules.
        /// </summary>
        private YuKiCharacterModule[] _modules;

        [TaltaLorInlineScriptableObject]
        public YuKiCharacterConfigSo Config
        {
            // Lazily clones _configSo on the first read. With no asset assigned it returns null,
            // and because ??= stores that null, the check repeats on every read until a config is
            // set.
            get => _configSoInstance ??= _configSo ? Instantiate(_configSo) : null;
            // A null value is ignored and the current copy is kept; otherwise the previous copy is
            // destroyed and the new value cloned, so the caller's asset is not edited through this
            // property.
            set
            {
                if (value)
                {
                    if (_configSoInstance)
                    {
                        Destroy(_configSoInstance);
                    }

                    _configSoInstance = Instantiate(value);
                }
            }
        }

        public Transform Features => _features;
        public Transform VirtualFollowPoint { get; private set; }
        public Transform VirtualTargetBody { get; private set; }

        public YuKiGravityModule GravityModule => _gravityModule;
        public Vector3 Gravity { get => _gravityModule.Gravity; set => _gravityModule.Gravity = value; }
        public YuKiMovementModule MovementModule => _movementModule;
        public YuKiRotationModule RotationModule => _rotationModule;
        public YuKiCrouchModule CrouchModule => _crouchModule;
        public YuKiJumpModule JumpModule => _jumpModule;
        public YuKiCollisionModule CollisionModule => _collisionModule;
        public YuKiExternalForcesModule ExternalForcesModule => _externalForcesModule;
        public YuKiModelModule ModelModule => _modelModule;
        public YuKiWeaponModule WeaponModule => _weaponModule;
        public YuKiAnimatorModule AnimatorModule => _animatorModule;

        public event System.Action<YuKiWeaponType> OnWeaponChanged;
        public event System.Action OnCurrentModelChanged;

        /// <summary>
        /// Order matters: features are created before modules install, and every module is
        /// installed before the condition-setup cycle, so setup code can rely on conditions other
        /// modules added during Install, such as the weapon module's movement condition.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // Reads Config, so this is also where the config asset is first cloned.
            CreateFeatures();
            VirtualFollowPoint = TaltaLorGoHelper.CreateGo<Transform>(transform, nameof(VirtualFollowPoint), false);
            VirtualTargetBody = TaltaLorGoHelper.CreateGo<Transform>(transform, nameof(VirtualTargetBody), false);

            // Install order, which differs from the field order: collision comes before external
            // forces.
            _modules = new YuKiCharacterModule[] {
                _gravityModule,
                _movementModule,
                _rotationModule,
                _crouchModule,
                _jumpModule,
                _collisionModule,
                _externalForcesModule,
                _modelModule,
                _weaponModule,
                _animatorModule
            };

            foreach (var module in _modules)
            {
                module.Install(this);
            }

            // Runs in Awake, which Unity calls before OnEnable, so the enable cycle fires before
            // the initialized and ready cycles that Start sends.
            OnCharacterCycleConditionSetup();
        }

        /// <summary>
        /// Initialized always precedes ready, and Start runs once, after Awake and the first
        /// OnEnable.
        /// </summary>
        void Start()
        {
            OnCharacterCycleInitialized();
            OnCharacterCycleReady();
        }

        void OnEnable()
        {
            OnCharacterCycleEnable();
        }

        void OnDisable()
        {
            OnCharacterCycleDisable();
        }

        void Update()
        {
            OnCharacterCycleUpdate();
        }

        void FixedUpdate()
        {
            OnCharacterCycleFixedUpdate();
        }

        void LateUpdate()
        {
            OnCharacterCycleLateUpdate();
        }

        /// <summary>
        /// Disposes in install order, letting modules undo subscriptions made in Install.
        /// </summary>
        void OnDestroy()
        {
            foreach (var module in _modules)
            {
                module.Dispose();
            }
        }

        /// <summary>
        /// No null or duplicate check; add listeners outside a dispatch, since List enumeration
        /// throws if the list changes mid-loop.
        /// </summary>
        public void CharacterCycleRegister(IYuKiCharacterCycle characterCycle)
        {
            _characterCyclesListener.Add(characterCycle);
        }

        public void CharacterModuleRegister(IYuKiCharacterModule characterModule)
        {
            _characterModuleListener.Add(characterModule);
        }

        private void OnCharacterCycleInitialized()
        {
            // ModelSetupAsCurrent runs before any listener receives the initialized cycle.
            _modelModule.ModelSetupAsCurrent();
            InvokeCycles(c => c.OnCharacterCycleInitialized(this));
        }

        private void OnCharacterCycleReady()
        {
            InvokeCycles(c => c.OnCharacterCycleReady(this));
        }

        private void OnCharacterCycleEnable()
        {
            InvokeCycles(c => c.OnCharacterCycleEnable(this));
        }

        private void OnCharacterCycleConditionSetup()
        {
            InvokeCycles(c => c.OnCharacterCycleConditionSetup(this));
        }

        private void OnCharacterCycleDisable()
        {
            InvokeCycles(c => c.OnCharacterCycleDisable(this));
        }

        private void OnCharacterCycleUpdate()
        {
            // Frame cycles pass Time.deltaTime; the fixed-step cycle below passes
            // Time.fixedDeltaTime.
            InvokeCycles(c => c.OnCharacterCycleUpdate(this, Time.deltaTime));
        }

        private void OnCharacterCycleLateUpdate()
        {
            InvokeCycles(c => c.OnCharacterCycleLateUpdate(this, Time.deltaTime));
        }

        private void OnCharacterCycleFixedUpdate()
        {
            InvokeCycles(c => c.OnCharacterCycleFixedUpdate(this, Time.fixedDeltaTime));
        }

        public void OnCharacterCycleModelChanged()
        {
            // The plain event fires before the cycle listeners. The body target then sits at half
            // the new model's capsule height: a height of 2 gives y = 1.
            OnCurrentModelChanged?.Invoke();
            VirtualTargetBody.localPosition = new Vector3(0, Motor.Capsule.height / 2, 0);
            InvokeCycles(c => c.OnCharacterCycleModelChanged(this));
        }

        /// <summary>
        /// Same order as model changes: event subscribers first, then cycle listeners, both
        /// receiving the new type.
        /// </summary>
        public void OnCharacterCycleWeaponChanged(YuKiWeaponType weaponType)
        {
            OnWeaponChanged?.Invoke(weaponType);
            InvokeCycles(c => c.OnCharacterCycleWeaponChanged(this, weaponType));
        }

        /// <summary>
        /// Each module receives the same ref velocity in turn, so later modules see and can
        /// overwrite earlier changes; with no modules the velocity passes through unchanged.
        /// UpdateRotation below works the same way.
        /// </summary>
        public override void UpdateVelocity(ref Vector3 currentVelocity, float deltaTime)
        {
            foreach (var module in _characterModuleListener)
            {
                module.UpdateVelocity(ref currentVelocity, deltaTime);
            }
        }

        public override void UpdateRotation(ref Quaternion currentRotation, float deltaTime)
        {
            foreach (var module in _characterModuleListener)
            {
                module.UpdateRotation(ref currentRotation, deltaTime);
            }
        }

        public override void AfterCharacterUpdate(float deltaTime)
        {
            foreach (var module in _characterModuleListener)
            {
                module.AfterCharacterUpdate(deltaTime);
            }
        }

        /// <summary>
        /// Any single module can veto a collision; the loop stops at the first refusal, so later
        /// modules are not asked.
        /// </summary>
        public override bool CanCollideWith(Collider coll)
        {
            foreach (var module in _characterModuleListener)
            {
                if (!module.CanCollideWith(coll))
                {
                    return false;
                }
            }
            // With no registered modules, collisions are allowed.
            return true;
        }

        public override void PostGroundingUpdate(float deltaTime)
        {
            foreach (var module in _characterModuleListener)
            {
                module.PostGroundingUpdate(deltaTime);
            }
        }

        /// <summary>
        /// The hit callbacks share one HitStabilityReport by ref, so an adjustment by one module is
        /// what the next module receives.
        /// </summary>
        public override void MovementHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
        {
            foreach (var module in _characterModuleListener)
            {
                module.MovementHit(hitCollider, hitNormal, hitPoint, ref hitStabilityReport);
            }
        }

        public override void GroundHit(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, ref HitStabilityReport hitStabilityReport)
        {
            foreach (var module in _characterModuleListener)
            {
                module.GroundHit(hitCollider, hitNormal, hitPoint, ref hitStabilityReport);
            }
        }

        public override void ProcessHitStabilityReport(Collider hitCollider, Vector3 hitNormal, Vector3 hitPoint, Vector3 atCharacterPosition, Quaternion atCharacterRotation, ref HitStabilityReport hitStabilityReport)
        {
            foreach (var module in _characterModuleListener)
            {
                module.ProcessHitStabilityReport(hitCollider, hitNormal, hitPoint, atCharacterPosition, atCharacterRotation, ref hitStabilityReport);
            }
        }

        public override void DiscreteCollisionDetected(Collider hitCollider)
        {
            foreach (var module in _characterModuleListener)
            {
                module.DiscreteCollisionDetected(hitCollider);
            }
        }

        /// <summary>
        /// Passes each prefab, in config order, to ExtFindOrCreate under _features; needs a config
        /// with a non-null featuresPrefabs array.
        /// </summary>
        private void CreateFeatures()
        {
            foreach (var feature in Config.featuresPrefabs)
            {
                _features.ExtFindOrCreate(feature);
            }
        }

        /// <summary>
        /// Shared dispatcher for every cycle method; the lambda binds the per-cycle arguments such
        /// as this and the delta time.
        /// </summary>
        private void InvokeCycles(System.Action<IYuKiCharacterCycle> action)
        {
            foreach (var cycle in _characterCyclesListener)
            {
                action.Invoke(cycle);
            }
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method unless UNITY_EDITOR is defined.
        /// Output also needs isDebugging set, and extra is appended with no separator, so ("Jump",
        /// " ok") prints "YuKiCharacter : Jump ok".
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        private void Log(string method, string extra = null)
        {
            if (isDebugging)
            {
                Debug.Log($"{GetType().Name} : {method}{(!string.IsNullOrEmpty(extra) ? extra : "")}");
            }
        }
    }
}
