/*
 * An empty component that marks the GameObject the camera manager uses to parent all tracking
 * sub-targets.
 */
using Solbetor.Core;

namespace Solbetor.ExtCamera
{
    public sealed class YuCaTrackingTargetRoot : TaltaLorMonoBehaviour
    {
        
    }
}
