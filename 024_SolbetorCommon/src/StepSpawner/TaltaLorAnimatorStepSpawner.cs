/*
 * Places footprint objects on the ground when the animator raises LeftFoot or RightFoot events.
 * Awake caches the shared transform pool, the animator, its event dispatcher and the two foot
 * bones, and adds canSpawn to SpawnCondition; OnEnable and OnDisable pair the dispatcher
 * subscription. Each matching event, if SpawnCondition returns true, ray-casts below the foot,
 * builds a ground-aligned pose, hands the prefab to the pool and reports the pose through
 * OnLeftFoot or OnRightFoot.
 */
using System;
using Atomic.Elements;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.StepSpawner
{
    [RequireComponent(
        typeof(Animator),
        typeof(TaltaLorAnimatorEventDispatcher))]
    public class TaltaLorAnimatorStepSpawner : TaltaLorMonoBehaviour
    {
        public bool canSpawn = true;
        public bool useTransformPool = true;
        public float returnPoolDelay = 3f;

        [TaltaLorInlineScriptableObject]
        [SerializeField] private TaltaLorAnimatorStepSpawnerConfig _config;

        [SerializeField] private Transform _leftStepPrefab;
        [SerializeField] private Transform _rightStepPrefab;

        public Action<Vector3, Quaternion> OnLeftFoot;
        public Action<Vector3, Quaternion> OnRightFoot;

        /// <summary>
        /// Public so other components can add conditions alongside canSpawn, which is added in
        /// Awake.
        /// </summary>
        public readonly AndExpression SpawnCondition = new(4);

        private Animator _animator;
        private TaltaLorAnimatorEventDispatcher _eventDispatcher;
        private Transform _leftFoot;
        private Transform _rightFoot;
        private TaltaLorTransformPool _transformPool;
        
        private const string LeftFoot  = "LeftFoot";
        private const string RightFoot = "RightFoot";

        private void Awake()
        {
            _transformPool = TaltaLorSingletonBase<TaltaLorTransformPool>.Instance;
            _animator = GetComponent<Animator>();
            _eventDispatcher = GetComponent<TaltaLorAnimatorEventDispatcher>();
            // GetBoneTransform yields null for a non-humanoid rig or an unmapped bone;
            // TrySpawnStep then returns false.
            _leftFoot = _animator.GetBoneTransform(HumanBodyBones.LeftFoot);
            _rightFoot = _animator.GetBoneTransform(HumanBodyBones.RightFoot);

            SpawnCondition.Add(() => canSpawn);
        }

        private void OnEnable()
        {
            // Unsubscribed in OnDisable so repeated enables do not stack handlers.
            _eventDispatcher.OnAnimEvent += OnAnimEvent;
        }
        
        private void OnDisable()
        {
            _eventDispatcher.OnAnimEvent -= OnAnimEvent;
        }

        private void OnAnimEvent(string key)
        {
            if (!SpawnCondition.Invoke()) return;

            if (key == LeftFoot)
            {
                if (TrySpawnStep(_leftFoot, _leftStepPrefab, _config.leftOffset, out var pos, out var rot))
                {
                    OnLeftFoot?.Invoke(pos, rot);
                }
            }
            else if (key == RightFoot)
            {
                if (TrySpawnStep(_rightFoot, _rightStepPrefab, _config.rightOffset, out var pos, out var rot))
                {
                    OnRightFoot?.Invoke(pos, rot);
                }
            }
        }

        private bool TrySpawnStep(
            Transform foot,
            Transform prefab,
            Vector3 forwardLocalOffset,
            out Vector3 spawnPosition,
            out Quaternion spawnRotation)
        {
            // Zero and identity are what callers get on any failure.
            spawnPosition = Vector3.zero;
            spawnRotation = Quaternion.identity;

            if (!foot || !prefab) return false;

            // With the default config the ray starts 0.2 above the foot and reaches 1, so it hits
            // ground from 0.2 above to 0.8 below the foot.
            var rayOrigin = foot.position + Vector3.up * _config.rayHeight;
            if (!Physics.Raycast(rayOrigin, Vector3.down, out var hit, _config.rayDistance, _config.groundLayers))
                return false;

            // ---- 진행 방향 평면 투영 (발 기준, 실패 시 몸통 fallback) ----
            var baseDir = Vector3.ProjectOnPlane(foot.forward, hit.normal);
            // A foot forward nearly parallel to the normal, such as a foot pointing straight down
            // on flat ground, projects to almost zero length, so the body's forward is used
            // instead.
            if (baseDir.sqrMagnitude < 0.001f)
                baseDir = Vector3.ProjectOnPlane(transform.forward, hit.normal);

            baseDir.Normalize();

            // ---- 회전: 방향 + 법선 일치 ----
            spawnRotation = Quaternion.LookRotation(baseDir, hit.normal) *
                            Quaternion.Euler(_config.eulerOffset);

            // ---- 위치: 지형 + 방향 로컬 오프셋 ----
            spawnPosition = hit.point + hit.normal * _config.yOffset;

            // On flat ground facing +Z, Cross gives (-1,0,0), so the default x offset of -0.1
            // moves the step 0.1 toward +X.
            var right = Vector3.Cross(baseDir, hit.normal).normalized;

            // X: right / Y: normal / Z: direction
            spawnPosition +=
                baseDir * forwardLocalOffset.z +
                right   * forwardLocalOffset.x +
                hit.normal * forwardLocalOffset.y;

            _transformPool.RentAndReturn(
                prefab,
                spawnPosition,
                spawnRotation,
                returnPoolDelay);
            return true;
        }
    }
}
