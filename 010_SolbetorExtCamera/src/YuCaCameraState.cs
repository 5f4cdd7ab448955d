using System;
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    /// <summary>
    /// A serializable record of one camera's yaw, pitch and distance values.
    /// </summary>
    [Serializable]
    public sealed class YuCaCameraState
    {
        public float yaw;
        public float pitch;
        public float distance;
    }
}
