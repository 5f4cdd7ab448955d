/*
 * Holds the Cinemachine pieces for one camera view and wires them to a per-view tracking-target
 * object created under a shared root. The abstract base exposes the live camera and tracking
 * target, and declares rotation sync and manager-config application. The concrete runtime forwards
 * both to its YuCaCameraRuntimeView. Initialize needs CameraView, ThirdPersonFollow and
 * CameraRuntimeView assigned beforehand, because it names the new object after the view and hands
 * those references to it.
 */
using Unity.Cinemachine;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    #region 타입 __ YuCaCameraRuntime

    public class YuCaCameraRuntime : YuCaCameraRuntimeBase
    {
        public YuCaCameraView                    CameraView;
        public CinemachineThirdPersonFollow      ThirdPersonFollow;
        public YuCaCameraRuntimeView             CameraRuntimeView;
        public YuCaTrackingTargetRoot            TrackingTargetRoot;
        
        public void Initialize(YuCaTrackingTargetRoot trackingTargetRoot,
            YuCaCameraConfig config)
        {
            TrackingTargetRoot = trackingTargetRoot;
            // Creates the sub as a child of the root, named after the view, e.g.
            // "TrackingTargetSub_Aim".
            TrackingTargetSub = TaltaLorGoHelper.CreateGo<YuCaTrackingTargetSub>(
                trackingTargetRoot.transform,
                $"TrackingTargetSub_{CameraView}",
                false);
            
            TrackingTargetSub.TrackingTargetRoot = TrackingTargetRoot;
            TrackingTargetSub.ThirdPersonFollow = ThirdPersonFollow;
            TrackingTargetSub.CameraRuntimeView = CameraRuntimeView;
            
            // The camera tracks the sub's transform, so the rotation the sub computes drives this
            // camera.
            CameraLive.Target.TrackingTarget = TrackingTargetSub.transform;
            // This runs last because it ends in TrackingTargetSub.ReInitAfterConfigChanged, which
            // reads the references set above.
            ApplyCameraConfig(config);
        }
        
        public override void SyncRotation(float yaw, float pitch)
        {
            CameraRuntimeView.SyncRotation(yaw, pitch);
        }
        
        public override void ApplyManagerConfig(YuCaCameraManagerConfigBase config)
        {
            // Configs of another type are ignored. Otherwise the config for this runtime's own
            // view is applied.
            if (config is not YuCaCameraManagerConfig conf)
            {
                return;
            }

            ApplyCameraConfig(conf.GetCameraConfig(CameraView));
        }

        void ApplyCameraConfig(YuCaCameraConfig config)
        {
            CameraRuntimeView.ApplyCameraConfig(config);
        }
    }

    #endregion

    #region 타입 __ YuCaCameraRuntimeBase

    public abstract class YuCaCameraRuntimeBase
    {
        public CinemachineCamera     CameraLive;
        public YuCaTrackingTargetSub TrackingTargetSub;

        public abstract void SyncRotation(float yaw, float pitch);
        public abstract void ApplyManagerConfig(YuCaCameraManagerConfigBase config);
    }

    #endregion
}
