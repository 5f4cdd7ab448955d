/*
 * Runs a scene's warmup sequence in Start. It first ensures the loading screen is showing. It then
 * awaits each non-null service in four ordered groups: prefab services, config services,
 * after-prefab services and after-config services. Progress goes from 0.1 to 1 in equal steps.
 * Between the main and after groups it shows the world and gameplay containers and waits one
 * frame. When done it optionally fades out over 2 seconds and then sets the configured game flow
 * state.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public sealed class YuGfWarmupManager : TaltaLorMonoBehaviour
    {
        [Serializable]
        public class YuGfWarmupServiceItem
        {
            /// <summary>
            /// Prefab whose instance is cast to IYuGfWarmupService and awaited.
            /// </summary>
            public YuGfWarmupServiceMono servicePrefab;
            /// <summary>
            /// True puts the instance under this manager. False puts it at the scene root.
            /// </summary>
            public bool parent = true;
        }

        [SerializeField]
        private YuGfWarmupServiceItem[] _servicePrefabs;

        [SerializeField]
        private YuGfWarmupServiceConfig[] _serviceConfigs;
        [SerializeField]
        private YuGfWarmupServiceItem[] _afterServicePrefabs;

        [SerializeField]
        private YuGfWarmupServiceConfig[] _afterServiceConfigs;

        [SerializeField]
        private bool _fadeOutOnFinished = true;

        [SerializeField]
        private YuGfGameFlowState _gameFlowOnFinished = YuGfGameFlowState.Gameplay;

        /// <summary>
        /// Any exception in the sequence is caught and logged. FinishWarmup is then never reached,
        /// so the game flow state stays unchanged.
        /// </summary>
        private async void Start()
        {
            try
            {
                if (!YuGfSceneManager.Instance.ShowLoading)
                {
                    YuGfSceneManager.Instance.SetProgressMax();
                    YuGfSceneManager.Instance.ShowLoading = true;
                }

                float start = 0.1f;

                // A null array makes Count throw, which lands in the catch below.
                int total = _servicePrefabs.Count(x => x?.servicePrefab != null) +
                            _serviceConfigs.Count(x => x != null) +
                            _afterServicePrefabs.Count(x => x?.servicePrefab != null) +
                            _afterServiceConfigs.Count(x => x != null);

                // With nothing to run, progress jumps to 1 and the containers are still shown, so
                // finishing works the same as on the normal path.
                if (total == 0)
                {
                    YuGfSceneManager.Instance.SetProgress(1f);
                    FindAnyObjectByType<YuGfGameWorldContainer>(FindObjectsInactive.Include)?.Show();
                    FindAnyObjectByType<YuGfGamePlayContainer>(FindObjectsInactive.Include)?.Show();
                    FinishWarmup();
                    return;
                }

                float current = start;
                // Example: total 4 gives step (1 - 0.1) / 4 = 0.225, so progress goes 0.325, 0.55,
                // 0.775, 1.0.
                float step = (1f - start) / total;

                foreach (var item in _servicePrefabs)
                {
                    if (item?.servicePrefab == null) continue;

                    // Each service is awaited before the next starts, so the services run one
                    // after another. Instances are left in place afterwards.
                    await ((IYuGfWarmupService)Instantiate(
                        item.servicePrefab,
                        item.parent ? transform : null
                    )).Warmup();

                    current += step;
                    YuGfSceneManager.Instance.SetProgress(current);
                }

                foreach (var config in _serviceConfigs)
                {
                    if (config == null) continue;

                    await config.Warmup();

                    current += step;
                    YuGfSceneManager.Instance.SetProgress(current);
                }

                FindAnyObjectByType<YuGfGameWorldContainer>(FindObjectsInactive.Include)?.Show();
                FindAnyObjectByType<YuGfGamePlayContainer>(FindObjectsInactive.Include)?.Show();

                // One frame passes after the containers are shown, before the after groups run
                // against them.
                await UniTask.NextFrame();

                foreach (var item in _afterServicePrefabs)
                {
                    if (item?.servicePrefab == null) continue;

                    await ((IYuGfWarmupService)Instantiate(
                        item.servicePrefab,
                        item.parent ? transform : null
                    )).Warmup();

                    current += step;
                    YuGfSceneManager.Instance.SetProgress(current);
                }

                foreach (var config in _afterServiceConfigs)
                {
                    if (config == null) continue;

                    await config.Warmup();

                    current += step;
                    YuGfSceneManager.Instance.SetProgress(current);
                }

                // Forces exactly 1, whatever float rounding the summed steps left.
                YuGfSceneManager.Instance.SetProgress(1f);

                FinishWarmup();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        private void FinishWarmup()
        {
            if (_fadeOutOnFinished)
            {
                // The state change is passed as the fade callback, so it happens only after the
                // 2-second fadeout.
                YuGfSceneManager.Instance.Fadeout(2f, SetGameFlowState);
            }
            else
            {
                SetGameFlowState();
            }
        }

        private void SetGameFlowState()
        {
            YuGfGameFlow.Instance.GameFlow = _gameFlowOnFinished;
        }
    }
}
