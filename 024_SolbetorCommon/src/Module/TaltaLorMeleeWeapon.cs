/*
 * Drives a melee weapon with a primary and a secondary attack, each built from a config asset.
 * Awake mounts optional hand models on bones found by name, spawns each attack's particle effect,
 * and sizes each attack's overlap capsule and its two countdowns. An attack call restarts both of
 * that attack's countdowns and plays effect, sound and animation. The attack countdown gates the
 * next attack, movement and weapon changes. The overlap countdown, ticked in Update, fires its
 * OnCompleted handler after the cast delay, which runs the capsule hit test and raises the overlap
 * event. OnEnable and OnDisable add and remove those completion handlers.
 */
using System;
using Atomic.Elements;
using AudioEngine;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    public class TaltaLorMeleeWeapon : TaltaLorWeaponBase
    {
        /// <summary>
        /// Config asset holding bone names, hand prefabs and both attack definitions; Awake reads
        /// it without a null check, so it must be assigned.
        /// </summary>
        [SerializeField] [TaltaLorInlineScriptableObject] private TaltaLorMeleeConfigSo configSo;
        /// <summary>
        /// Hit volumes for the two attacks; Awake moves their end points and sets their radius from
        /// the config, replacing whatever was set in the scene.
        /// </summary>
        public TaltaLorOverlapCapsule overlapCapsulePrimary;
        public TaltaLorOverlapCapsule overlapCapsuleSecondary;
        private Transform _handR;
        private Transform _handL;
        
        /// <summary>
        /// Instances spawned on the hand bones, or null when the skinned mesh, bone or prefab is
        /// missing; they start hidden and follow ShowItem and HideItem.
        /// </summary>
        public Transform LeftMeleeModel { get; private set; }
        public Transform RightMeleeModel { get; private set; }
        private ParticleSystem _vfxPrimary;
        private ParticleSystem _vfxSecondary;
        private AudioSystem _audioSystem;

        /// <summary>
        /// These instance initializers read static strings declared below; static fields are set
        /// before any instance exists, so the declaration order does not matter here.
        /// </summary>
        private int MeleeAttackPrimaryTriggerHash = Animator.StringToHash(MeleeAttackPrimary);
        private int MeleeAttackPrimaryUpperBodyHash = Animator.StringToHash(MeleeAttackPrimaryUpperBody);
        private int MeleeAttackSecondaryTriggerHash = Animator.StringToHash(MeleeAttackSecondary);
        private int MeleeAttackSecondaryUpperBodyHash = Animator.StringToHash(MeleeAttackSecondaryUpperBody);
        
        /// <summary>
        /// Each name is used twice: as the clip key in the override controller and, through its
        /// hash, as a trigger parameter or an upper-body state. The controller must therefore use
        /// the same name for both.
        /// </summary>
        private static string MeleeAttackPrimary = "MeleeAttackPrimary";
        private static string MeleeAttackPrimaryUpperBody = "MeleeAttackPrimaryUpperBody";
        private static string MeleeAttackSecondary = "MeleeAttackSecondary";
        private static string MeleeAttackSecondaryUpperBody = "MeleeAttackSecondaryUpperBody";
        protected override void Awake()
        {
            base.Awake();
            _audioSystem = AudioSystem.Instance;
            // The renderer's rootBone is where the recursive bone search by name starts; with no
            // skinned mesh under the animator, no hand models are created and both stay null.
            var skinnedMeshRenderer = AnimatorDispatcher.transform.GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinnedMeshRenderer)
            {
                _handL = skinnedMeshRenderer.rootBone.ExtFindBoneRecursive(configSo.leftHandBoneName);
                LeftMeleeModel = SetupHandOnAwake(_handL, configSo.leftMeleePrefab, configSo.leftHandPos, configSo.leftHandRot, configSo.leftHandScale);

                _handR = skinnedMeshRenderer.rootBone.ExtFindBoneRecursive(configSo.rightHandBoneName);
                RightMeleeModel = SetupHandOnAwake(_handR, configSo.rightMeleePrefab, configSo.rightHandPos, configSo.rightHandRot, configSo.rightHandScale);
            }

            // The countdown fields are created by their initializers before Awake runs, so they
            // can be passed here. vfx goes by ref so that the method fills the field itself.
            SetupMeleeAttackItemOnAwake(configSo.attackPrimary, ref _vfxPrimary, _attackPrimaryCountDown, overlapCapsulePrimary, _attackPrimaryOverlapCountDown);
            SetupMeleeAttackItemOnAwake(configSo.attackSecondary, ref _vfxSecondary, _attackSecondaryCountDown, overlapCapsuleSecondary, _attackSecondaryOverlapCountDown);
        }
        /// <summary>
        /// Applies one attack's config: an optional effect parented to this weapon, the capsule
        /// geometry, and the two countdown durations.
        /// </summary>
        private void SetupMeleeAttackItemOnAwake(TaltaLorMeleeConfigSo.MeleeAttackItem attack, ref ParticleSystem vfx, TaltaLorCountDown countDown, TaltaLorOverlapCapsule overlapCapsule, TaltaLorCountDown overlapCapsuleCountDown)
        {
            // Setup vfx
            if (attack.vfxPrefab)
            {
                vfx = Instantiate(attack.vfxPrefab, transform);
                vfx.gameObject.name = "VFX " + attack.vfxPrefab.name;
                vfx.transform.localPosition = attack.vfxPos;
                vfx.transform.localRotation = Quaternion.Euler(attack.vfxRot);
                vfx.transform.localScale = attack.vfxScale;
            
                // Local simulation makes the particles move with the weapon instead of staying
                // where they were emitted.
                vfx.ExtChangeSimulationSpaceRecursive(ParticleSystemSimulationSpace.Local);
                vfx.ExtChangeStartDelayRecursive(attack.vfxStartDelay);
            }

            // Setup collider
            overlapCapsule.capsuleStart.localPosition = attack.overlapCapsuleStartPos;
            overlapCapsule.capsuleEnd.localPosition = attack.overlapCapsuleEndPos;
            overlapCapsule.radius = attack.overlapCapsuleRadius;

            // Setup countdown
            countDown.Duration = attack.overrideClipLength > 0 ? attack.overrideClipLength : attack.animClip.length;
            // Time from the attack until the capsule hit test runs.
            overlapCapsuleCountDown.Duration = attack.overlapCapsuleCastDelay;
        }
        
        private Transform SetupHandOnAwake(Transform hand, Transform prefab, Vector3 pos, Vector3 rot, Vector3 scale)
        {
            // A missing bone or prefab skips that hand and yields null, which ShowItem and
            // HideItem tolerate.
            if (!hand || !prefab)
                return null;
                
            var model = Instantiate(prefab, hand);
            model.localPosition = pos;
            model.localRotation = Quaternion.Euler(rot);
            model.localScale = scale;
            // Spawned hidden; ShowItem reveals it when the weapon is selected.
            model.gameObject.SetActive(false);
            return model;
        }

        /// <summary>
        /// Shared by both attacks. isTrigger comes from the attack's isStopMoving flag: a stopping
        /// attack fires a trigger, while a moving one cross-fades over 0.1 s on the upper-body
        /// layer, so only that layer changes state.
        /// </summary>
        private void AttackActionInvoke(ref ParticleSystem vfx, AudioEventKey sfxKey, float sfxMaxFrequency, float sfxStartDelay, string clipNameTrigger, int triggerHash, string clipNameUpperBody, int upperHash, AnimationClip animClip, bool isTrigger)
        {
            if (vfx)
            {
                // Stop before Play restarts the effect from its beginning, even when the previous
                // swing's effect is still running.
                vfx.Stop();
                vfx.Play();
            }

            if (_audioSystem)
            {
                _audioSystem.PlayEvent(sfxKey, transform, sfxMaxFrequency);
            }

            // Control animation override
            if (AnimatorDispatcher.GetAnimator().runtimeAnimatorController is AnimatorOverrideController animator)
            {
                if (isTrigger)
                {
                    animator[clipNameTrigger] = animClip;    
                }
                else
                {
                    animator[clipNameUpperBody] = animClip;    
                }
            }

            if (isTrigger)
            {
                AnimatorDispatcher.GetAnimator().SetTrigger(triggerHash);    
            }
            else
            {
                // The layer is looked up by name on every call, so the controller needs a layer
                // called CrossFadeUpperBodyLayer.
                AnimatorDispatcher.GetAnimator().CrossFade(upperHash, .1f, AnimatorDispatcher.GetAnimator().GetLayerIndex("CrossFadeUpperBodyLayer"));    
            }
        }

        private void AttackPrimaryAction()
        {
            AttackActionInvoke(
                ref _vfxPrimary, 
                configSo.sfxPrimaryKey, 
                configSo.sfxPrimaryMaxFrequency, 
                configSo.sfxPrimaryStartDelay, 
                MeleeAttackPrimary, 
                MeleeAttackPrimaryTriggerHash,
                MeleeAttackPrimaryUpperBody, 
                MeleeAttackPrimaryUpperBodyHash,
                configSo.attackPrimary.animClip,
                configSo.attackPrimary.isStopMoving);
        }
        
        private void AttackSecondaryAction()
        {
            AttackActionInvoke(
                ref _vfxSecondary, 
                configSo.sfxSecondaryKey, 
                configSo.sfxSecondaryMaxFrequency, 
                configSo.sfxSecondaryStartDelay, 
                MeleeAttackSecondary, 
                MeleeAttackSecondaryTriggerHash,
                MeleeAttackSecondaryUpperBody, 
                MeleeAttackSecondaryUpperBodyHash,
                configSo.attackSecondary.animClip,
                configSo.attackSecondary.isStopMoving);
        }

        private readonly TaltaLorCountDown _attackPrimaryCountDown = new (0);
        private readonly TaltaLorCountDown _attackPrimaryOverlapCountDown = new (0);
        private readonly TaltaLorCountDown _attackSecondaryCountDown = new (0);
        private readonly TaltaLorCountDown _attackSecondaryOverlapCountDown = new (0);
        /// <summary>
        /// The call is ignored while the previous attack's countdown runs. Otherwise both
        /// countdowns restart together, so the hit test fires one cast delay after this call.
        /// onExecuted receives weaponKey only when the attack actually started.
        /// </summary>
        public override void AttackPrimary(Action<string> onExecuted = null)
        {
            if (!_attackPrimaryCountDown.IsCompleted())
            {
                return;
            }
            
            _attackPrimaryCountDown.Reset();
            _attackPrimaryOverlapCountDown.Reset();
            
            AttackPrimaryAction();
            onExecuted?.Invoke(weaponKey);
        }

        /// <summary>
        /// Same flow as AttackPrimary, using the secondary countdowns, effect and clip.
        /// </summary>
        public override void AttackSecondary(Action<string> onExecuted = null)
        {
            if (!_attackSecondaryCountDown.IsCompleted())
            {
                return;
            }
            
            _attackSecondaryCountDown.Reset();
            _attackSecondaryOverlapCountDown.Reset();
            
            AttackSecondaryAction();
            onExecuted?.Invoke(weaponKey);
        }

        public override bool CanAttackPrimary()
        {
            return _attackPrimaryCountDown.IsCompleted();
        }

        public override bool CanAttackSecondary()
        {
            return _attackSecondaryCountDown.IsCompleted();
        }

        /// <summary>
        /// A weapon switch is allowed only when neither attack is still inside its clip time.
        /// </summary>
        public override bool CanChangeWeapon()
        {
            return CanAttackPrimary() && CanAttackSecondary();
        }

        /// <summary>
        /// Movement is blocked only while a stop-moving attack is still counting down. isStopMoving
        /// true with the countdown running gives false; isStopMoving false always gives true.
        /// </summary>
        public override bool CanMovingWithAttackPrimary()
        {
            return !configSo.attackPrimary.isStopMoving || (configSo.attackPrimary.isStopMoving && CanAttackPrimary());
        }

        public override bool CanMovingWithAttackSecondary()
        {
            return !configSo.attackSecondary.isStopMoving || (configSo.attackSecondary.isStopMoving && CanAttackSecondary());
        }

        /// <summary>
        /// Each countdown advances only while unfinished; the overlap ones raise OnCompleted, which
        /// runs the hit tests below.
        /// </summary>
        private void Update()
        {
            if (!_attackPrimaryCountDown.IsCompleted())
            {
                _attackPrimaryCountDown.Tick(Time.deltaTime);    
            }

            if (!_attackPrimaryOverlapCountDown.IsCompleted())
            {
                _attackPrimaryOverlapCountDown.Tick(Time.deltaTime);    
            }
            
            if (!_attackSecondaryCountDown.IsCompleted())
            {
                _attackSecondaryCountDown.Tick(Time.deltaTime);    
            }
            
            if (!_attackSecondaryOverlapCountDown.IsCompleted())
            {
                _attackSecondaryOverlapCountDown.Tick(Time.deltaTime);    
            }
        }

        /// <summary>
        /// Handlers are added here and removed in OnDisable, so a disabled weapon runs no hit
        /// tests.
        /// </summary>
        private void OnEnable()
        {
            _attackPrimaryOverlapCountDown.OnCompleted += OnAttackPrimaryOverlapComplete;
            _attackSecondaryOverlapCountDown.OnCompleted += OnAttackSecondaryOverlapComplete;
        }

        /// <summary>
        /// Runs the primary capsule query once the cast delay has passed. The event is raised even
        /// when no collider was hit. When TryGetHitPointCapsule fails, the hit point falls back to
        /// the capsule's HitPoint.
        /// </summary>
        private void OnAttackPrimaryOverlapComplete()
        {
            var hitColliders = overlapCapsulePrimary.PerformHit();

            if (!overlapCapsulePrimary.TryGetHitPointCapsule(out var hitPoint))
            {
                hitPoint = overlapCapsulePrimary.HitPoint;
            }
            
             var args = new TaltaLorWeaponEventArgs
            {
                HitPoint = hitPoint,
                PhysicsType = TaltaLorPhysicsType.Physics3D,
                AnimatorDispatcher = AnimatorDispatcher,
                WeaponUse = TaltaLorWeaponUse.Primary,
                HitColliders = hitColliders,
            };
            // WeaponConfigArgs is filled through CopyFrom rather than replaced by the asset's own
            // instance.
            args.WeaponConfigArgs.CopyFrom(configSo.attackPrimary.weaponConfigArgs);
            OnAttackOverlapHandlerInvoke(args);
        }
        
        /// <summary>
        /// Mirror of the primary handler, using the secondary capsule and config and tagging the
        /// args as Secondary.
        /// </summary>
        private void OnAttackSecondaryOverlapComplete()
        {
            var hitColliders = overlapCapsuleSecondary.PerformHit();

            if (!overlapCapsuleSecondary.TryGetHitPointCapsule(out var hitPoint))
            {
                hitPoint = overlapCapsuleSecondary.HitPoint;
            }
            
             var args = new TaltaLorWeaponEventArgs
            {
                HitPoint = hitPoint,
                PhysicsType = TaltaLorPhysicsType.Physics3D,
                AnimatorDispatcher = AnimatorDispatcher,
                WeaponUse = TaltaLorWeaponUse.Secondary,
                HitColliders = hitColliders,
            };
            args.WeaponConfigArgs.CopyFrom(configSo.attackSecondary.weaponConfigArgs);
            OnAttackOverlapHandlerInvoke(args);
        }

        private void OnDisable()
        {
            _attackPrimaryOverlapCountDown.OnCompleted -= OnAttackPrimaryOverlapComplete;
            _attackSecondaryOverlapCountDown.OnCompleted -= OnAttackSecondaryOverlapComplete;
            _attackPrimaryCountDown.ResetCurrentToZero();
            _attackSecondaryCountDown.ResetCurrentToZero();
            _attackPrimaryOverlapCountDown.ResetCurrentToZero();
            _attackSecondaryOverlapCountDown.ResetCurrentToZero();
        }

        /// <summary>
        /// The hand models toggle together with the weapon; either may be null when its bone or
        /// prefab was missing in Awake.
        /// </summary>
        public override void ShowItem()
        {
            base.ShowItem();
            
            LeftMeleeModel?.gameObject.SetActive(true);
            RightMeleeModel?.gameObject.SetActive(true);
        }

        public override void HideItem()
        {
            base.HideItem();
            
            LeftMeleeModel?.gameObject.SetActive(false);
            RightMeleeModel?.gameObject.SetActive(false);
        }
    }
}
