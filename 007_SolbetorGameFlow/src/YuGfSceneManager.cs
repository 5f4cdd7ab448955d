/*
 * Persistent singleton that covers scene changes with a loading canvas and loads scenes
 * asynchronously by name. LoadScene ignores calls while a load is running. Otherwise it turns
 * ShowLoading on, which also blocks all input and puts the game flow into loading. It then runs
 * the async load, which holds scene activation until Unity reports 0.9 progress, resets timeScale
 * to 1, activates the scene and waits for it to finish. The canvas stays up until Fadeout fades
 * its CanvasGroup and turns ShowLoading off. Scene loading fills only up to
 * SceneLoadingMaxProgress of the bar; the public SetProgress lets other code fill the rest.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Solbetor.Common;
using Solbetor.Core;
using Solbetor.ExtInput;

namespace Solbetor.GameFlow
{
    public sealed class YuGfSceneManager : TaltaLorSingletonDontDestroyOnLoad<YuGfSceneManager>
    {
        /// <summary>
        /// Share of the progress bar that scene loading covers: 0.1 means the load itself fills the
        /// first 10%.
        /// </summary>
        public const float SceneLoadingMaxProgress = 0.1f;
        
        [SerializeField] private Canvas _canvas;
        [SerializeField] private Image _loadingBackImage;
        [SerializeField] private Image _loadingSplashImage;
        [SerializeField] private Image _loadingProgressImage;
        [SerializeField] private YuGfSceneLoadingEffect _sceneLoadingEffect;

        private CanvasGroup _bootstrapCanvasGroup;

        private AsyncOperation _asyncOperation;

        private float _loadingProgress;

        private YuGfBootstrap _gameFlowBootstrap;

        /// <summary>
        /// Setting true shows the canvas and effect, resets the group alpha so an earlier fade
        /// cannot leave it invisible, blocks input and sets the flow to loading. Setting false only
        /// hides the canvas and effect and unblocks input.
        /// </summary>
        public bool ShowLoading
        {
            get => _canvas.gameObject.activeSelf;
            set
            {
                _canvas.gameObject.SetActive(value);
                _sceneLoadingEffect.gameObject.SetActive(value);

                if (value)
                {
                    _bootstrapCanvasGroup.alpha = 1f;
                }

                if (value)
                {
                    YuInInput.BlockAll();
                }
                else
                {
                    YuInInput.UnblockAll();
                }
                
                if (value)
                {
                    TaltaLorSingletonBase<YuGfGameFlow>.Instance.SetLoading();
                }
            }
        }

        /// <summary>
        /// Returns early before AwakeOnce has found the CanvasGroup. DOKill stops an earlier fade
        /// so that two fades do not fight, and unscaled time lets the fade run while time is
        /// frozen.
        /// </summary>
        public void Fadeout(float duration = 2f, System.Action onComplete = null)
        {
            if (_bootstrapCanvasGroup == null)
            {
                return;
            }
            
            _sceneLoadingEffect.gameObject.SetActive(false);

            _bootstrapCanvasGroup.DOKill();

            _bootstrapCanvasGroup.DOFade(0f, duration)
                .SetEase(_gameFlowBootstrap.Config.screenFadeEase)
                .SetUpdate(true)
                .OnComplete(() =>
                {
                    ShowLoading = false;
                    onComplete?.Invoke();
                });
        }

        protected override void AwakeOnce()
        {
            base.AwakeOnce();
            
            _gameFlowBootstrap = TaltaLorSingletonBase<YuGfBootstrap>.Instance;
            
            // Reuses a CanvasGroup already on the canvas, or adds one so Fadeout has something to
            // fade.
            _bootstrapCanvasGroup = _canvas.GetComponent<CanvasGroup>();

            if (_bootstrapCanvasGroup == null)
            {
                _bootstrapCanvasGroup = _canvas.gameObject.AddComponent<CanvasGroup>();
            }
            
            // Starts hidden; this also calls UnblockAll.
            ShowLoading = false;

            _loadingSplashImage.sprite = _gameFlowBootstrap.Config.menuCanvasSettings.loadingSprite;
            // The background takes the fail colour and the fill takes the success colour.
            _loadingBackImage.color = _gameFlowBootstrap.Config.menuCanvasSettings.loadingFailColor;
            _loadingProgressImage.color = _gameFlowBootstrap.Config.menuCanvasSettings.loadingSuccessColor;
        }

        public void RestartScene()
        {
            LoadScene(SceneManager.GetActiveScene().name);
        }

        public void NextScene()
        {
            if (IsNextScene(out var nextSceneName))
            {
                LoadScene(nextSceneName);
            }
        }

        /// <summary>
        /// Finds the active scene in levelSceneNames and returns the entry after it. With
        /// ["L1","L2"], active L1 gives "L2" and true. Active L2, the last entry, gives false, and
        /// so does a scene not in the list. The first match wins, and the name is empty whenever
        /// the result is false.
        /// </summary>
        public bool IsNextScene(out string nextSceneName)
        {
            nextSceneName = string.Empty;

            string currentSceneName = SceneManager.GetActiveScene().name;
            string[] scenes = TaltaLorSingletonBase<YuGfBootstrap>.Instance.Config.levelSceneNames;

            if (scenes == null || scenes.Length == 0)
            {
                return false;
            }

            for (int i = 0; i < scenes.Length; i++)
            {
                if (scenes[i] != currentSceneName)
                {
                    continue;
                }

                int nextIndex = i + 1;
                if (nextIndex >= scenes.Length)
                {
                    return false;
                }

                nextSceneName = scenes[nextIndex];
                return true;
            }

            return false;
        }

        public void LoadScene(string sceneName)
        {
            // A load is already running; the finally block in the loader clears this field when it
            // ends.
            if (_asyncOperation != null)
            {
                return;
            }

            ShowLoading = true;

            // Fire-and-forget: the caller does not await the load or see its exceptions.
            LoadSceneAsyncUniTask(sceneName).Forget();
        }

        private async UniTask LoadSceneAsyncUniTask(string sceneName)
        {
            try
            {
                _bootstrapCanvasGroup.alpha = 1;
                
                UpdateSceneLoadingProgress(0f);

                _asyncOperation = SceneManager.LoadSceneAsync(sceneName);
                
                if (_asyncOperation == null)
                {
                    // The finally block still clears _asyncOperation, so a later LoadScene is not
                    // blocked.
                    return;
                }

                // With activation held, Unity stops progress at 0.9, which is why the tracking
                // loop ends there.
                _asyncOperation.allowSceneActivation = false;

                await TrackProgressUniTask();

                // 0.9 normalizes to 1, putting the bar at exactly SceneLoadingMaxProgress.
                UpdateSceneLoadingProgress(0.9f);

                _asyncOperation.allowSceneActivation = true;

                // Time.timeScale may be 0 from YuGfTimeScale's freeze, so it is reset before the
                // new scene activates.
                Time.timeScale = 1;

                if (isDebugging)
                {
                    Debug.Log($"[{GetType().Name}] : Waiting Scene Awaking ...");
                }
                
                while (_asyncOperation.isDone == false)
                {
                    await UniTask.Yield();
                }
                
                if (isDebugging)
                {
                    Debug.Log($"[{GetType().Name}] : Scene Awake Done");
                }
            }
            finally
            {
                _asyncOperation = null;
            }
        }

        private async UniTask TrackProgressUniTask()
        {
            // The isDone check also ends the loop if the operation finishes outright.
            while (_asyncOperation.isDone == false && _asyncOperation.progress < 0.9f)
            {
                UpdateSceneLoadingProgress(_asyncOperation.progress);
                
                await UniTask.Yield();
            }
        }

        private void UpdateSceneLoadingProgress(float sceneProgress)
        {
            // Example: progress 0.45 becomes 0.5, and times 0.1 that gives a fill of 0.05.
            sceneProgress = Mathf.Clamp01(sceneProgress / 0.9f); // normalize up to 0.9

            float total = sceneProgress * SceneLoadingMaxProgress;
            
            SetProgress(total);
        }

        /// <summary>
        /// Clamps to 0..1 before writing the fill, so out-of-range callers cannot overfill the bar.
        /// </summary>
        public void SetProgress(float progress)
        {
            _loadingProgress = Mathf.Clamp01(progress);
            _loadingProgressImage.fillAmount = _loadingProgress;

            if (isDebugging)
            {
                Debug.Log($"[{GetType().Name}] : Progress [{_loadingProgress:P0}]");
            }
        }

        public void SetProgressMax()
        {
            SetProgress(SceneLoadingMaxProgress);
        }
    }
}
