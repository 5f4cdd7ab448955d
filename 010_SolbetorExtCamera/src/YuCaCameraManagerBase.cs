/*
 * A Cinemachine manager camera that owns one runtime, each with its own CinemachineCamera, for
 * every value of the enum TView. Awake creates a shared TrackingTargetRoot, builds every runtime,
 * and can attach the root to the default tracking target. Each frame, ChooseCurrentCamera hands
 * the active view's camera to Cinemachine. SetCameraView changes the active view and renames
 * GameObjects so the live view is marked. Rebinding to a new target is asynchronous. It syncs
 * rotation and distance into a temporary view, waits for that blend, moves the previous view's
 * sub-target, blends back, and reparents every sub-target under the root.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Unity.Cinemachine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    public abstract class YuCaCameraManagerBase<TView, TConfig, TRuntime> : CinemachineCameraManagerBase, IYuCaCameraManager
        where TView : Enum
        where TConfig : YuCaCameraManagerConfigBase
        where TRuntime : YuCaCameraRuntimeBase
    {
        [SerializeField] protected TConfig Config;
        /// <summary>
        /// The initially active view. The runtime for this value must exist after Awake, or
        /// RenameCamera and ActiveRuntime throw.
        /// </summary>
        [SerializeField] private TView _cameraView;

        /// <summary>
        /// Filled once in Awake. Before that, indexer-based members such as ActiveRuntime and
        /// GetRuntime throw KeyNotFoundException.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<TView, TRuntime> _cameraViews = new();
        /// <summary>
        /// Holds the last camera passed to SetLiveChild, so a change is detected only when the
        /// active view's camera differs.
        /// </summary>
        private CinemachineVirtualCameraBase _liveChild;
        
        public event Action<TView> OnCameraViewChanged; 
        public event Action<Transform> OnCameraRebindBegin;
        public event Action<Transform> OnCameraRebindEnd;
        public event Action OnApplyManagerConfig;
        
        public TConfig CameraConfig => Config;
        public TView CameraView => _cameraView;
        public CinemachineVirtualCameraBase ActiveCamera => _liveChild;
        public TRuntime ActiveRuntime => _cameraViews[_cameraView];
        protected YuCaTrackingTargetRoot TrackingTargetRoot { get; private set; }
        public YuCaTrackingTargetSub ActiveTrackingTargetSub => ActiveRuntime.TrackingTargetSub;

        public Vector3 ActiveForward => ActiveRuntime.TrackingTargetSub.transform.forward;
        public Vector3 ActiveRight => ActiveRuntime.TrackingTargetSub.transform.right;

        #region Protected
        protected abstract TRuntime CreateRuntime(TView view);
        /// <summary>
        /// Gives the intermediate view that rebinding blends to while the previous view's
        /// sub-target moves.
        /// </summary>
        protected abstract TView GetTemporaryView();
        #endregion
        
        public TRuntime GetRuntime(TView view)
        {
            return _cameraViews[view];
        }
        
        #region Unity Exec
        /// <summary>
        /// The root must exist, and every runtime must be built, before SetTrackingTargetParent.
        /// That method moves each runtime's sub-target under the root.
        /// </summary>
        protected virtual void Awake()
        {
            CreateTrackingTargetIfNotExists();
            CreateCameraViews();
            
            if (DefaultTarget.Enabled && DefaultTarget.Target.TrackingTarget != null)
            {
                SetTrackingTargetParent(DefaultTarget.Target.TrackingTarget);
            }
        }
        #endregion

        #region Setup
        /// <summary>
        /// The null check makes repeated calls leave the existing root in place.
        /// </summary>
        private void CreateTrackingTargetIfNotExists()
        {
            if (TrackingTargetRoot != null)
            {
                return;
            }

            TrackingTargetRoot = transform.CreateGo<YuCaTrackingTargetRoot>("TrackingTargetRoot");
        }
        
        /// <summary>
        /// Calls CreateRuntime once for each value in TaltaLorEnumCycle&lt;TView&gt;.Values, then
        /// marks the serialized start view with the arrow name.
        /// </summary>
        private void CreateCameraViews()
        {
            foreach (var view in TaltaLorEnumCycle<TView>.Values)
            {
                var runtime = CreateRuntime(view);
                _cameraViews.Add(view, runtime);
            }

            RenameCamera(_cameraView, true);
        }

        /// <summary>
        /// Runtimes are compared by reference. The one passed as exceptRuntime keeps its current
        /// settings, while the rest get the new config. OnApplyManagerConfig fires after all others
        /// are updated.
        /// </summary>
        protected virtual void ApplyManagerConfig(TConfig config, TRuntime exceptRuntime = null)
        {
            Config = config;
            
            foreach (var runtime in _cameraViews.Values)
            {
                if (runtime == exceptRuntime)
                {
                    continue;
                }
                
                runtime.ApplyManagerConfig(config);
            }
            
            OnApplyManagerConfig?.Invoke();
        }
        #endregion

        #region Control
        /// <summary>
        /// Returns false and changes nothing for an unknown view or the current view. The callback
        /// runs before OnCameraViewChanged, so a sync done in it is in place when listeners run.
        /// Cinemachine picks up the switch at the next ChooseCurrentCamera.
        /// </summary>
        public bool SetCameraView(TView view, Action<TView> callback = null)
        {
            if (!_cameraViews.ContainsKey(view))
            {
                return false;
            }
            if (EqualityComparer<TView>.Default.Equals(_cameraView, view))
            {
                return false;
            }
            
            RenameCamera(_cameraView, false);
            _cameraView = view;
            RenameCamera(_cameraView, true);
            callback?.Invoke(_cameraView);
            OnCameraViewChanged?.Invoke(_cameraView);
            return true;
        }

        /// <summary>
        /// The lambda passes the new current runtime as the source and the sync view's runtime as
        /// the target. So the newly active view's yaw and pitch are copied into the runtime of
        /// sync.
        /// </summary>
        public bool SetCameraView(TView view, TView sync)
        {
            return SetCameraView(view, current => { CameraYawPitchSync(GetRuntime(current), GetRuntime(sync)); });
        }

        /// <summary>
        /// For example, an active view named Far becomes "▶ Far", and it reverts to "Far" when
        /// deactivated.
        /// </summary>
        private void RenameCamera(TView view, bool active)
        {
            _cameraViews[view].CameraLive.gameObject.name = active ? 
                $"{YuCaCameraHelper.CameraSelectedArrow} {view}" : view.ToString();
        }

        /// <summary>
        /// SetLiveChild is called only when the active view's camera changes, not on every frame.
        /// </summary>
        protected override CinemachineVirtualCameraBase ChooseCurrentCamera(Vector3 worldUp, float deltaTime)
        {
            var camera = ActiveRuntime.CameraLive;
            if (_liveChild != camera)
            {
                _liveChild = camera;
                SetLiveChild(camera, worldUp, deltaTime);
            }
            return _liveChild;
        }

        /// <summary>
        /// With worldPositionStays false, the root is placed at trackingRootOffset in the target's
        /// local space, with no rotation. For example, an offset of (0, 1, 0) puts it one unit
        /// above the target's pivot. Every sub-target is then snapped to the root's origin.
        /// </summary>
        public void SetTrackingTargetParent(Transform target)
        {
            TrackingTargetRoot.transform.SetParent(target, false);
            TrackingTargetRoot.transform.localPosition = Config.trackingRootOffset;
            TrackingTargetRoot.transform.localRotation = Quaternion.identity;
            
            foreach (var runtime in _cameraViews.Values)
            {
                runtime.TrackingTargetSub.transform.SetParent(TrackingTargetRoot.transform, false);
                runtime.TrackingTargetSub.transform.localPosition = Vector3.zero;
                runtime.TrackingTargetSub.transform.localRotation = Quaternion.identity;
            }
        }
        
        public bool IsRebinding { get; private set; } 

        /// <summary>
        /// A request made while a rebind is in progress is dropped, not queued. The task is started
        /// without being awaited.
        /// </summary>
        public void RebindTrackingTargetParent(Transform target, TConfig newConfig = null)
        {
            if (IsRebinding)
            {
                return;
            }

            RebindTrackingParentAsync(target, newConfig).Forget();
        }
        
        private async UniTask RebindTrackingParentAsync(Transform target, TConfig targetConfig)
        {
            IsRebinding = true;
            try
            {
                OnCameraRebindBegin?.Invoke(target);
                
                // Yaw, pitch and distance are copied into the temporary view before switching, so
                // the blend there starts from the same framing.
                var previousView = CameraView;
                var temporaryView = GetTemporaryView();

                var previousRuntime = GetRuntime(previousView);
                var temporaryRuntime = GetRuntime(temporaryView);
                
                CameraAllSync(previousRuntime, temporaryRuntime);
                SetCameraView(temporaryView);
                // Continues only once the temporary view is current and no blend is running, which
                // means its camera is fully live.
                await UniTask.WaitUntil(() => EqualityComparer<TView>.Default.Equals(CameraView, temporaryView) && !IsBlending);

                // 타겟 카메라 시점 재배치
                if (targetConfig != null)
                {
                    // The temporary runtime is skipped here because its camera is the one on
                    // screen. It gets the new config after the blend back.
                    ApplyManagerConfig(targetConfig, temporaryRuntime);
                }
                
                // worldPositionStays is left true for the parent change, then the position is
                // set to the root offset so the sub-target sits where the root will place it.
                previousRuntime.TrackingTargetSub.transform.SetParent(target);
                // This local position is relative to the new target. The sub-target therefore
                // waits at the offset the root will use.
                previousRuntime.TrackingTargetSub.transform.localPosition = Config.trackingRootOffset;

                SetCameraView(previousView);
                // Waits until the blend back to the previous view has finished before the final
                // reparenting.
                await UniTask.WaitUntil(() => EqualityComparer<TView>.Default.Equals(CameraView, previousView) && !IsBlending);

                if (targetConfig != null)
                {
                    temporaryRuntime.ApplyManagerConfig(targetConfig);
                }
                
                // Moves the root under the new target and snaps every sub-target back under it.
                // This includes the one moved by hand above.
                SetTrackingTargetParent(target);
            }
            finally
            {
                // The flag is reset and OnCameraRebindEnd fires even when a step above throws.
                IsRebinding = false;
                OnCameraRebindEnd?.Invoke(target);
            }
        }

        protected void CameraYawPitchSync(TRuntime from, TRuntime to)
        {
            to.SyncRotation(from.TrackingTargetSub.CameraYaw, from.TrackingTargetSub.CameraPitch);
        }

        void CameraDistanceSync(TRuntime from, TRuntime to)
        {
            // Both the current and the target distance are copied, so the receiving view does not
            // ease toward an old target.
            to.TrackingTargetSub.CameraDistanceCurrent = from.TrackingTargetSub.CameraDistanceCurrent;
            to.TrackingTargetSub.CameraDistanceTarget = from.TrackingTargetSub.CameraDistanceTarget;
        }

        void CameraAllSync(TRuntime from, TRuntime to)
        {
            CameraYawPitchSync(from, to);
            CameraDistanceSync(from, to);
        }
        #endregion
    }
}
