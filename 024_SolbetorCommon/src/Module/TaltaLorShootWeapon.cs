/*
 * Drives a ranged weapon that floats on an arc around the right shoulder and is held by both hands
 * through IK. Awake spawns the model and muzzle effect, caches the shoulder bone and the parent
 * TaltaLorShootBody, and copies hand, elbow and nozzle poses from the config onto target
 * transforms. A shot, limited by a cooldown, restarts recoil, plays effect and sound, and raises
 * the raycast event only on a hit. Update eases the recoil, LateUpdate places and turns the weapon
 * toward the aim target, and each IK pass pulls the hands and elbows to their targets.
 */
using System;
using Atomic.Elements;
using AudioEngine;
using UnityEngine;
using UnityEngine.Serialization;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    public class TaltaLorShootWeapon : TaltaLorWeaponBase
    {
        [Header("Views")]
        [SerializeField] private Transform modelView;
        [SerializeField] private Transform nozzleView;
        public TaltaLorRayCaster rayCaster;
        
        [Header("Hands")]
        [SerializeField] private Transform leftHandTarget;
        [SerializeField] private Transform rightHandTarget;

        [Header("Elbows")]
        [SerializeField] private Transform leftElbowTarget;
        [SerializeField] private Transform rightElbowTarget;

        [Header("Config")] 
        [SerializeField] [TaltaLorInlineScriptableObject] private TaltaLorShootConfigSo configSo;
        
        [Header("IK")]
        [Range(0, 1)] public float handWeight = 1f;
        [Range(0, 1)] public float elbowWeight = 1f;
        
        /// <summary>
        /// Found in a parent in Awake. LateUpdate reads its aim target unguarded, so this weapon
        /// must sit under a TaltaLorShootBody.
        /// </summary>
        private TaltaLorShootBody _lookAimIK;
        private Transform _upperChestPivot;
        private Transform _rightShoulderPivot;
        private bool _isLoopingAttack;
        private float _recoilTimer = 0f;
        private bool _isRecoil;
        private Vector3 _recoilPositionOffset = Vector3.zero;
        private float _loopAttackTimer = 0;
        /// <summary>
        /// Set far in the past so the first shot passes the cooldown check.
        /// </summary>
        private float _lastShootTime = -999f;
        private ParticleSystem _vfx;
        private AudioSystem _audioSystem;
        
        /// <summary>
        /// Redirects the shared aim target; passing null makes it aim straight ahead of the
        /// character again.
        /// </summary>
        public override void SetTargetTransform(Transform targetTransform)
        {
            if (!_lookAimIK)
            {
                return;
            }
            _lookAimIK.aimTarget.SetTargetTransform(targetTransform);
        }

        protected override void Awake()
        {
            base.Awake();
            _audioSystem = AudioSystem.Instance;
            if (!_audioSystem)
            {
                Debug.LogError("AudioSystem not found on scene!");
            }
            _lookAimIK = gameObject.ExtFindComponentInParent<TaltaLorShootBody>();
            _rightShoulderPivot = AnimatorDispatcher.GetAnimator().GetBoneTransform(HumanBodyBones.RightShoulder);
            // Subscribed here and removed in OnDestroy, so while the object is only disabled the
            // handler stays attached and relies on its activeSelf check.
            AnimatorDispatcher.OnAnimatorIKPass += AnimatorDispatcherOnOnAnimatorIKPass;
            
            // Setup shoot weapon model
            Instantiate(configSo.shootPrefab, modelView.position, modelView.rotation, modelView);
            
            // Setup vfx
            if (configSo.vfxPrefab)
            {
                _vfx = Instantiate(configSo.vfxPrefab, nozzleView);
                _vfx.transform.localPosition = configSo.vfxPos;
                _vfx.transform.localRotation = Quaternion.Euler(configSo.vfxRot);
                _vfx.transform.localScale = configSo.vfxScale;
            
                _vfx.ExtChangeSimulationSpaceRecursive(ParticleSystemSimulationSpace.Local);
                _vfx.ExtChangeStartDelayRecursive(configSo.vfxStartDelay);
            }
            
            // LoadFromSo overwrites the local poses of the hand, elbow and nozzle targets, so
            // scene edits to them are replaced by the config at start.
            rayCaster.rayOffset = configSo.rayOffset;
            LoadFromSo();
        }

        /// <summary>
        /// Recoil restarts even if the previous recoil is unfinished. Only a ray hit raises the
        /// event; a miss still plays the effect and sound.
        /// </summary>
        private void ShootAction()
        {
            _recoilTimer = 0f;
            _isRecoil = true;

            if (_vfx)
            {
                _vfx.Stop();
                _vfx.Play();
            }

            if (_audioSystem)
            {
                _audioSystem.PlayEvent(configSo.sfxKey, nozzleView, configSo.maxFrequency);
            }

            if (rayCaster.RayCast(out var hitInfo))
            {
                var args = new TaltaLorWeaponEventArgs
                {
                    HitPoint = hitInfo.point,
                    HitColliders = new []{hitInfo.collider},
                    PhysicsType = TaltaLorPhysicsType.Physics2D,
                    AnimatorDispatcher = AnimatorDispatcher,
                    WeaponUse = TaltaLorWeaponUse.Primary,
                    HitInfo = hitInfo,
                };
                args.WeaponConfigArgs.CopyFrom(configSo.weaponConfigArgs);
                OnAttackRayCastHandlerInvoke(args);
            }
        }

        /// <summary>
        /// True once at least shootCooldown seconds have passed. With cooldown 0.2 and the last
        /// shot at 5.0, a call at 5.1 fails and one at 5.2 succeeds.
        /// </summary>
        public override bool CanAttackPrimary()
        {
            return !(Time.time - _lastShootTime < configSo.shootCooldown);
        }

        /// <summary>
        /// onExecuted gets weaponKey only when a shot was fired.
        /// </summary>
        public override void AttackPrimary(Action<string> onExecuted = null)
        {
            if (!CanAttackPrimary())
            {
                return;
            }

            _lastShootTime = Time.time;
            ShootAction();
            onExecuted?.Invoke(weaponKey);
        }
        
        /// <summary>
        /// The offset is recoilOffset times (1 minus the curve). With the default ease curve and z
        /// of -0.05, it is -0.025 halfway and zero at the end, which also stops the recoil. A
        /// recoilDuration of 0 gives t of 1 on the first frame, ending the recoil at once.
        /// </summary>
        private void Update()
        {
            if (_isRecoil)
            {
                _recoilTimer += Time.deltaTime;
                float t = Mathf.Clamp01(_recoilTimer / configSo.recoilDuration);
                float curveValue = configSo.recoilCurve.Evaluate(t);
                _recoilPositionOffset = configSo.recoilOffset * (1f - curveValue);
                if (t >= 1f)
                {
                    _isRecoil = false;
                    _recoilPositionOffset = Vector3.zero;
                }
            }
        }

        private void LateUpdate()
        {
            // This runs in LateUpdate, after animation, so the shoulder position is current. It
            // requires a TaltaLorShootBody in a parent.
            Vector3 directionToTarget = _lookAimIK.aimTarget.transform.position - _rightShoulderPivot.position;
            // The weapon sits arcDistance along the shoulder-to-target line, plus weaponOffset
            // turned by the weapon's current rotation. Example: shoulder (0, 1.4, 0), target (0,
            // 1.4, 10), arcDistance 0.5 and no offsets give (0, 1.4, 0.5).
            Vector3 arcPosition = _rightShoulderPivot.position + directionToTarget.normalized * configSo.arcDistance + transform.TransformDirection(configSo.weaponOffset);
            
            // Add recoil offset
            arcPosition += transform.TransformDirection(_recoilPositionOffset);
            
            // Recoil is added in the weapon's local frame, so the default negative Z pulls it back
            // toward the shoulder.
            transform.position = arcPosition;
            // The forward axis follows the shoulder-to-target direction, not the direction from
            // the weapon's own position.
            transform.rotation = Quaternion.LookRotation(directionToTarget, Vector3.up);
            
            if (isDebugging)
            {
                Debug.DrawLine(_rightShoulderPivot.position, _lookAimIK.aimTarget.transform.position, Color.red);
                DrawVerticalArc(_rightShoulderPivot.position, _lookAimIK.aimTarget.transform.position, configSo.arcDistance, 20);
            }
        }
        
        /// <summary>
        /// Debug-only drawing of the half circle of radius arcDistance through pivot and target. It
        /// sweeps 180 degrees about a horizontal side axis in segments lines, from -90 to +90
        /// degrees around the target direction.
        /// </summary>
        private void DrawVerticalArc(Vector3 pivot, Vector3 target, float radius, int segments)
        {
            Vector3 forwardDir = (target - pivot).normalized;
            Vector3 axisUp = forwardDir;
            Vector3 axisSide = Vector3.Cross(Vector3.up, axisUp).normalized;

            Vector3 startDir = Quaternion.AngleAxis(-90f, axisSide) * forwardDir;
            Vector3 startPos = pivot + startDir * radius;

            for (int i = 1; i <= segments; i++)
            {
                float angle = -90f + (180f * i / segments); // mulai -90 → 90
                Vector3 dir = Quaternion.AngleAxis(angle, axisSide) * forwardDir;
                Vector3 nextPos = pivot + dir * radius;
                Debug.DrawLine(startPos, nextPos, Color.cyan);
                startPos = nextPos;
            }
        }
        
        /// <summary>
        /// Moves the nozzle onto the shoulder in world space; a later SaveToSo would store that as
        /// the nozzle's local pose.
        /// </summary>
        public void NozzleAssignShoulderPivot()
        {
            nozzleView.position = _rightShoulderPivot.position;
        }
        
        /// <summary>
        /// Config poses are local to each target's parent; SaveToSo is the inverse and writes the
        /// same eight values back.
        /// </summary>
        private void LoadFromSo()
        {
            leftHandTarget.localPosition = configSo.leftHandPos;
            leftHandTarget.localRotation = configSo.leftHandRot;
            
            rightHandTarget.localPosition = configSo.rightHandPos;
            rightHandTarget.localRotation = configSo.rightHandRot;
            
            nozzleView.localPosition = configSo.nozzlePos;
            nozzleView.localRotation = configSo.nozzleRot;
            
            leftElbowTarget.localPosition = configSo.leftElbowPos;
            rightElbowTarget.localPosition = configSo.rightElbowPos;
        }

        /// <summary>
        /// Writes into the config asset itself, so every weapon sharing this asset gets these poses
        /// the next time it loads them.
        /// </summary>
        public void SaveToSo()
        {
            configSo.leftHandPos = leftHandTarget.localPosition;
            configSo.leftHandRot = leftHandTarget.localRotation;
            configSo.rightHandPos = rightHandTarget.localPosition;
            configSo.rightHandRot = rightHandTarget.localRotation;
            configSo.nozzlePos = nozzleView.localPosition;
            configSo.nozzleRot = nozzleView.localRotation;
            configSo.leftElbowPos = leftElbowTarget.localPosition;
            configSo.rightElbowPos = rightElbowTarget.localPosition;
        }
        
        /// <summary>
        /// Speed 0 freezes the whole animator; StartAnimator restores normal speed 1.
        /// </summary>
        private void StopAnimator()
        {
            AnimatorDispatcher.GetAnimator().speed = 0;    
        }
        
        private void StartAnimator()
        {
            AnimatorDispatcher.GetAnimator().speed = 1;    
        }

        /// <summary>
        /// Runs on each IK pass the dispatcher raises, skipped when this object's own active flag
        /// is off. handWeight drives both the position and rotation of the hands, and elbowWeight
        /// drives the hints that bend the arms toward the elbow targets.
        /// </summary>
        private void AnimatorDispatcherOnOnAnimatorIKPass(int layerIndex)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            AnimatorDispatcher.GetAnimator().SetIKPositionWeight(AvatarIKGoal.LeftHand, handWeight);
            AnimatorDispatcher.GetAnimator().SetIKRotationWeight(AvatarIKGoal.LeftHand, handWeight);

            AnimatorDispatcher.GetAnimator().SetIKPositionWeight(AvatarIKGoal.RightHand, handWeight);
            AnimatorDispatcher.GetAnimator().SetIKRotationWeight(AvatarIKGoal.RightHand, handWeight);

            AnimatorDispatcher.GetAnimator().SetIKPosition(AvatarIKGoal.LeftHand, leftHandTarget.position);
            AnimatorDispatcher.GetAnimator().SetIKRotation(AvatarIKGoal.LeftHand, leftHandTarget.rotation);

            AnimatorDispatcher.GetAnimator().SetIKPosition(AvatarIKGoal.RightHand, rightHandTarget.position);
            AnimatorDispatcher.GetAnimator().SetIKRotation(AvatarIKGoal.RightHand, rightHandTarget.rotation);


            AnimatorDispatcher.GetAnimator().SetIKHintPositionWeight(AvatarIKHint.LeftElbow, elbowWeight);
            AnimatorDispatcher.GetAnimator().SetIKHintPositionWeight(AvatarIKHint.RightElbow, elbowWeight);

            AnimatorDispatcher.GetAnimator().SetIKHintPosition(AvatarIKHint.LeftElbow, leftElbowTarget.position);
            AnimatorDispatcher.GetAnimator().SetIKHintPosition(AvatarIKHint.RightElbow, rightElbowTarget.position);
        }

        /// <summary>
        /// Removes the IK handler added in Awake.
        /// </summary>
        private void OnDestroy()
        {
            AnimatorDispatcher.OnAnimatorIKPass -= AnimatorDispatcherOnOnAnimatorIKPass;
        }
    }
}
