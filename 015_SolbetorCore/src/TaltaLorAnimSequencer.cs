using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Plays the clips of a sequence one after another with CrossFade. While a clip plays its
    /// External* flags are the sequencer's flags; events fire once when the clip state's
    /// normalized time reaches them; a clip ends at normalized time 1, when ClipExit is set or when
    /// the animator leaves its state. After the last clip the flags are cleared and the sequence's
    /// finish action runs. Tick must be called every frame.
    /// </summary>
    public class TaltaLorAnimSequencer : ITaltaLorAnimSequencer
    {
        private readonly Animator _animator;
        private readonly HashSet<TaltaLorAnimEvent> _firedEvents = new HashSet<TaltaLorAnimEvent>();

        private TaltaLorAnimSequence _sequence;
        private TaltaLorAnimClip _clip;
        private int _clipIndex;
        private int _clipStartFrame;
        private bool _clipEntered;

        public TaltaLorAnimSequencer(Animator animator)
        {
            _animator = animator;
        }

        public bool IsDebugging { get; set; }

        public bool Playing => _clip != null;
        public bool InputBlocked { get; set; }
        public bool MotorBlocked { get; set; }
        public bool UseRootMotion { get; set; }
        public bool UseIK { get; set; }
        public bool ClipExit { get; set; }

        public bool IsInputBlocked() => InputBlocked;
        public bool IsInputNotBlocked() => !InputBlocked;
        public bool IsMotorBlocked() => MotorBlocked;
        public bool IsMotorNotBlocked() => !MotorBlocked;

        public bool IsNotPlaying() => !Playing;
        public bool IsNotInputBlocked() => IsInputNotBlocked();
        public bool IsNotMotorBlocked() => IsMotorNotBlocked();

        /// <summary>
        /// Replaces any sequence in progress (its finish action is not called) and cross-fades to
        /// the first clip. An empty sequence finishes at once.
        /// </summary>
        public void Play(TaltaLorAnimSequence sequence)
        {
            _sequence = sequence;
            _clipIndex = -1;
            NextClip();
        }

        public void Tick(float deltaTime)
        {
            var clip = _clip;
            // CrossFade takes effect at the animator's next update, so the frame it was issued in
            // still shows the previous state.
            if (clip == null || Time.frameCount == _clipStartFrame)
            {
                return;
            }

            if (!TryGetNormalizedTime(clip.State, out var normalizedTime))
            {
                // Before entering: the cross-fade has not begun yet. After: something else took
                // the layer over, so the clip is over.
                if (_clipEntered)
                {
                    EndClip(clip, "left state");
                }

                return;
            }

            _clipEntered = true;
            var events = clip.Events;
            for (int i = 0; events != null && i < events.Count; i++)
            {
                var animEvent = events[i];
                if (animEvent == null || normalizedTime < animEvent.NormalizedTime || !_firedEvents.Add(animEvent))
                {
                    continue;
                }

                if (IsDebugging)
                {
                    Debug.Log($"{nameof(TaltaLorAnimSequencer)} : event {clip.State.Name} at {animEvent.NormalizedTime} ({normalizedTime:F3})");
                }

                animEvent.Callback?.Invoke();
                // A callback may have started another sequence.
                if (_clip != clip)
                {
                    return;
                }
            }

            if (normalizedTime >= 1f || ClipExit)
            {
                EndClip(clip, ClipExit ? "clip exit" : "end");
            }
        }

        private void EndClip(TaltaLorAnimClip clip, string reason)
        {
            if (IsDebugging)
            {
                Debug.Log($"{nameof(TaltaLorAnimSequencer)} : clip {clip.State.Name} ended ({reason})");
            }

            NextClip();
        }

        private void NextClip()
        {
            _clipIndex++;
            var sequence = _sequence;
            if (sequence != null && _clipIndex < sequence.Clips.Count)
            {
                StartClip(sequence.Clips[_clipIndex]);
                return;
            }

            _sequence = null;
            _clip = null;
            _firedEvents.Clear();
            InputBlocked = false;
            MotorBlocked = false;
            UseRootMotion = false;
            UseIK = false;
            ClipExit = false;

            if (IsDebugging && sequence != null)
            {
                Debug.Log($"{nameof(TaltaLorAnimSequencer)} : sequence finished");
            }

            // Called last, so the finish action may start the next sequence.
            sequence?.OnFinished?.Invoke();
        }

        private void StartClip(TaltaLorAnimClip clip)
        {
            _clip = clip;
            _clipEntered = false;
            _clipStartFrame = Time.frameCount;
            _firedEvents.Clear();
            ClipExit = false;
            InputBlocked = clip.ExternalInputBlocked;
            MotorBlocked = clip.ExternalMotorBlocked;
            UseRootMotion = clip.ExternalRootMotionEnabled;
            UseIK = clip.ExternalUseIK;

            if (IsDebugging)
            {
                Debug.Log($"{nameof(TaltaLorAnimSequencer)} : play {clip.State.Name} (layer {clip.State.Layer}, transition {clip.Transition}, offset {clip.TimeOffset})");
            }

            _animator.ExtCrossFade(clip.State, clip.Transition, clip.TimeOffset);
        }

        /// <summary>
        /// The incoming state of a transition is checked first, so a state cross-faded into itself
        /// reports its new time rather than the old one.
        /// </summary>
        private bool TryGetNormalizedTime(TaltaLorAnimState state, out float normalizedTime)
        {
            if (_animator.IsInTransition(state.Layer))
            {
                var next = _animator.GetNextAnimatorStateInfo(state.Layer);
                if (next.shortNameHash == state.Hash)
                {
                    normalizedTime = next.normalizedTime;
                    return true;
                }
            }

            var current = _animator.GetCurrentAnimatorStateInfo(state.Layer);
            normalizedTime = current.normalizedTime;
            return current.shortNameHash == state.Hash;
        }
    }
}
