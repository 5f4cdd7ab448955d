/*
 * Previews one clip at a time on every listed Animator through a private PlayableGraph. Each Play
 * tears down the previous graph and builds a new one with one clip playable and one output per
 * non-null animator. Update then reapplies the inspector speed every frame and, when looping is
 * on, wraps each playable's time by hand. Previous and Next step through the clip list with
 * wrap-around. Stop pauses the playables, and Restart rewinds them without rebuilding the graph.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;

namespace Solbetor.Core
{
    public sealed class TaltaLorAnimationPreview : TaltaLorMonoBehaviour
    {
        [SerializeField]
        private List<Animator> _animators = new();
        
        [SerializeField]
        private List<AnimationClip> _animations = new();

        [SerializeField]
        [Range(0f, 2f)] 
        private float _speed = 1f;
        
        [SerializeField] 
        private bool _loop = true;
        
        /// <summary>
        /// Holds one playable per non-null animator, all driven by the same clip. The list is
        /// rebuilt with _graph on each Play and emptied by DestroyGraph.
        /// </summary>
        private readonly List<AnimationClipPlayable> _clipPlayables = new();
        private PlayableGraph _graph;
        
        /// <summary>
        /// -1 means nothing has played yet; only Play assigns a real index, and only after the
        /// graph is built.
        /// </summary>
        private int _currentIndex = -1;
        private int CurrentIndex => _currentIndex;
        private string CurrentAnimation => IsValidIndex(_currentIndex) ? _animations[_currentIndex].name : "-";
        private int AnimationCount => _animations.Count;

        private void Update()
        {
            if (!_graph.IsValid())
                return;

            // Speed is reapplied every frame so inspector changes take effect during playback.
            for (var i = 0; i < _clipPlayables.Count; i++)
            {
                var playable = _clipPlayables[i];

                if (!playable.IsValid())
                    continue;

                playable.SetSpeed(_speed);

                if (_loop)
                {
                    UpdateLoop(playable);
                }
            }
        }

        private void OnDestroy()
        {
            DestroyGraph();
        }

        private void Previous()
        {
            if (_animations.Count == 0)
                return;

            // From -1 (nothing played) this gives -2, and from 0 it gives -1; both wrap to the
            // last clip.
            var newIndex = _currentIndex - 1;

            if (newIndex < 0)
                newIndex = _animations.Count - 1;

            Play(newIndex);
        }

        private void Next()
        {
            if (_animations.Count == 0)
                return;

            // From -1 the first call plays clip 0; past the end it wraps, so index 2 of 3 clips
            // goes to 0.
            var newIndex = _currentIndex + 1;

            if (newIndex >= _animations.Count)
                newIndex = 0;

            Play(newIndex);
        }

        private void PlayCurrent()
        {
            if (IsValidIndex(_currentIndex))
                Play(_currentIndex);
        }

        /// <summary>
        /// Pauses the playables but keeps the graph, so Restart can rewind the same playables.
        /// </summary>
        private void Stop()
        {
            for (var i = 0; i < _clipPlayables.Count; i++)
            {
                if (_clipPlayables[i].IsValid())
                    _clipPlayables[i].Pause();
            }
        }

        private void Restart()
        {
            // Without a graph there is nothing to rewind, so the current clip is started afresh;
            // if no clip has played yet, nothing happens.
            if (!_graph.IsValid())
            {
                PlayCurrent();
                return;
            }

            for (var i = 0; i < _clipPlayables.Count; i++)
            {
                var playable = _clipPlayables[i];

                if (!playable.IsValid())
                    continue;

                playable.SetTime(0);
                playable.Play();
            }
        }

        private void Play(int index)
        {
            // An out-of-range index or a null clip slot returns before the graph is touched, so
            // current playback continues.
            if (!IsValidIndex(index))
                return;

            if (_animators.Count == 0)
            {
                Debug.LogError("TaltaLorAnimationPreview requires at least one Animator.", this);
                return;
            }

            var clip = _animations[index];

            // The old graph is destroyed first so its outputs stop driving the animators before
            // new outputs bind to them.
            DestroyGraph();

            _graph = PlayableGraph.Create($"{nameof(TaltaLorAnimationPreview)}_Preview");
            _graph.SetTimeUpdateMode(DirectorUpdateMode.GameTime);

            _clipPlayables.Clear();

            for (var i = 0; i < _animators.Count; i++)
            {
                var animator = _animators[i];

                if (animator == null)
                    continue;

                var clipPlayable = AnimationClipPlayable.Create(_graph, clip);

                clipPlayable.SetApplyFootIK(false);
                clipPlayable.SetApplyPlayableIK(false);
                clipPlayable.SetSpeed(_speed);
                clipPlayable.SetTime(0);
                clipPlayable.Play();

                // Each animator gets its own output named by its list index; skipped null
                // animators leave gaps in these names.
                var output = AnimationPlayableOutput.Create(_graph, $"Animation_{i}", animator);
                output.SetSourcePlayable(clipPlayable);

                _clipPlayables.Add(clipPlayable);
            }

            // The index is stored only after the graph is built, so a failed Play leaves it
            // unchanged.
            _currentIndex = index;

            _graph.Play();
        }

        /// <summary>
        /// Wraps time back into the clip once it passes the end, keeping the overshoot: a 2 s clip
        /// at 2.3 s goes to 0.3 s. A duration of zero or less is left alone, so no modulo by zero
        /// occurs.
        /// </summary>
        private void UpdateLoop(AnimationClipPlayable playable)
        {
            var duration = playable.GetDuration();

            if (duration <= 0)
                return;

            var time = playable.GetTime();

            if (time < duration)
                return;

            playable.SetTime(time % duration);
        }

        private void DestroyGraph()
        {
            if (_graph.IsValid())
                _graph.Destroy();

            // Reset to default so IsValid reports false afterwards and Update skips its work.
            _graph = default;
            _clipPlayables.Clear();
        }

        /// <summary>
        /// Also rejects null entries, so Play never creates playables for empty list slots.
        /// </summary>
        private bool IsValidIndex(int index)
        {
            return index >= 0
                   && index < _animations.Count
                   && _animations[index] != null;
        }
    }
}
