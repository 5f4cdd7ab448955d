/*
 * Asset holding the step spawner's ground ray settings, pose offsets and per-foot local offsets,
 * shared by every spawner that references it.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.StepSpawner
{
    [CreateAssetMenu(fileName = nameof(TaltaLorAnimatorStepSpawnerConfig), menuName = "Solbetor/New TaltaLorAnimatorStepSpawnerConfig")]
    public class TaltaLorAnimatorStepSpawnerConfig : TaltaLorScriptableObject
    {
        // 지면 정보
        public LayerMask groundLayers = 1;
        /// <summary>
        /// Ray start above the foot, so ground slightly above the foot is still hit.
        /// </summary>
        public float rayHeight = 0.2f;
        public float rayDistance = 1f;

        // 지형 + 발 회전
        public float yOffset; // 지형 밖으로나가기 방지
        public Vector3 eulerOffset = new(0, -270, 0);

        // 발 앞으로 나가기
        public Vector3 leftOffset = new(-0.1f, 0, 0);
        public Vector3 rightOffset = new(-0.1f, 0, 0);
    }
}
