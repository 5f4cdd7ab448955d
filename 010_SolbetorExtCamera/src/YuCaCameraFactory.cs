using UnityEngine;

namespace Solbetor.ExtCamera
{
    public static class YuCaCameraFactory
    {
        /// <summary>
        /// 3인칭 카메라 오브젝트 생성
        /// </summary>
        /// <param name="cameraView"> 생성할 카메라 타입.</param>
        /// <param name="parent"> 카메라 부모</param>
        /// <param name="trackingTargetRoot"> 가상카메라가 추적할 타겟 루트</param>
        /// <param name="config"> 기본 카메라 설정</param>
        public static YuCaCameraRuntime Create(YuCaCameraView cameraView, Transform parent, YuCaTrackingTargetRoot trackingTargetRoot, YuCaCameraConfig config)
        {
            // The camera object is named after the view value's string form.
            var cameraRuntime = YuCaCameraHelper.CreateCameraViewRuntime(cameraView, parent, cameraView.ToString());
            // Initialize runs only after the runtime exists under the parent, so it receives the
            // tracking target root and config before the caller gets it.
            cameraRuntime.Initialize(trackingTargetRoot, config);
            return cameraRuntime;
        }
    }
}
