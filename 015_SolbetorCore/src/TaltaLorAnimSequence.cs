using System;
using System.Collections.Generic;

namespace Solbetor.Core
{
    /// <summary>
    /// Clips played in order by TaltaLorAnimSequencer; OnFinished runs after the last one.
    /// </summary>
    public class TaltaLorAnimSequence
    {
        private readonly List<TaltaLorAnimClip> _clips = new List<TaltaLorAnimClip>();

        public Action OnFinished { get; }
        public IReadOnlyList<TaltaLorAnimClip> Clips => _clips;

        public TaltaLorAnimSequence(Action onFinished)
        {
            OnFinished = onFinished;
        }

        public void Add(TaltaLorAnimClip clip)
        {
            _clips.Add(clip);
        }
    }
}
