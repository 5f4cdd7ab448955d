using System.Collections.Generic;

namespace Solbetor.Core
{
    /// <summary>
    /// One step of a TaltaLorAnimSequence. The External* flags are applied to the sequencer while
    /// the clip plays.
    /// </summary>
    public class TaltaLorAnimClip
    {
        public TaltaLorAnimState State { get; }
        public float Transition { get; set; }
        public float TimeOffset { get; set; }

        public bool ExternalInputBlocked { get; set; }
        public bool ExternalMotorBlocked { get; set; }
        public bool ExternalRootMotionEnabled { get; set; }
        public bool ExternalUseIK { get; set; }

        public List<TaltaLorAnimEvent> Events { get; set; } = new List<TaltaLorAnimEvent>();

        public TaltaLorAnimClip(TaltaLorAnimState state)
        {
            State = state;
        }
    }
}
