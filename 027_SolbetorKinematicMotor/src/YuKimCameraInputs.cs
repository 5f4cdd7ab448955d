using UnityEngine;

namespace Solbetor.Kinematic.Motor
{
    public struct YuKimCameraInputs
    {
        // 카메라 이동
        public Vector2 Look;
        // 카메라 줌 - 위로 휠 = +1 / 아래로 휠 = -1
        public float Zoom;
        // 에임
        public bool IsAiming;
    }
}
