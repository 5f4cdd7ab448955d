using System;

namespace Solbetor.Core
{
    /// <summary>
    /// Callback fired once when the clip's normalized time reaches NormalizedTime.
    /// </summary>
    public class TaltaLorAnimEvent
    {
        public float NormalizedTime { get; set; }
        public Action Callback { get; set; }
    }
}
