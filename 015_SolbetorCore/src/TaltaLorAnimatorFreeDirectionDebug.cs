/*
 * Plays one of nine directional movement clips, or idle, directly on the required Animator through
 * a PlayableGraph. The graph and its single output are created on the first Play, which Start
 * triggers with the idle clip. Every later call swaps only the clip playable behind that output.
 * Stop does not pause anything; it switches back to idle. OnDestroy tears the graph down.
 */
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;

namespace Solbetor.Core
{
    /// <summary>
    /// Awake's GetComponent relies on the Animator that this attribute guarantees.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public sealed class TaltaLorAnimatorFreeDirectionDebug : TaltaLorMonoBehaviour
    {
        /// <summary>
        /// The nine clips form a 3x3 grid: a forward row, a middle row with idle at the center, and
        /// a back row. Space only groups them in the inspector.
        /// </summary>
        [SerializeField, Space(15)]
        private AnimationClip _moveForwardLeft;
        
        [SerializeField]
        private AnimationClip _moveForward;
        
        [SerializeField]
        private AnimationClip _moveForwardRight;
        
        [SerializeField, Space(15)]
        private AnimationClip _moveLeft;
        
        [SerializeField]
        private AnimationClip _idle;
        
        [SerializeField]
        private AnimationClip _moveRight;
        
        [SerializeField, Space(15)]
        private AnimationClip _moveBackLeft;
        
        [SerializeField]
        private AnimationClip _moveBack;
        
        [SerializeField]
        private AnimationClip _moveBackRight;

        private Animator _animator;
        /// <summary>
        /// The graph and output are created once and reused; only _clipPlayable is replaced on each
        /// Play.
        /// </summary>
        private PlayableGraph _graph;
        private AnimationClipPlayable _clipPlayable;
        private AnimationPlayableOutput _output;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        private void Start()
        {
            Play(_idle);
        }

        private void MoveForwardLeft()
        {
            Play(_moveForwardLeft);
        }

        private void MoveForward()
        {
            Play(_moveForward);
        }

        private void MoveForwardRight()
        {
            Play(_moveForwardRight);
        }

        private void MoveLeft()
        {
            Play(_moveLeft);
        }

        private void Stop()
        {
            Play(_idle);
        }

        private void MoveRight()
        {
            Play(_moveRight);
        }

        private void MoveBackLeft()
        {
            Play(_moveBackLeft);
        }

        private void MoveBack()
        {
            Play(_moveBack);
        }

        private void MoveBackRight()
        {
            Play(_moveBackRight);
        }

        private void Play(AnimationClip clip)
        {
            // A missing clip logs a warning and leaves the current animation playing.
            if (clip == null)
            {
                Debug.LogWarning("TaltaLorAnimatorFreeDirectionDebug: AnimationClip is not assigned.", this);
                return;
            }

            if (!_graph.IsValid())
            {
                CreateGraph();
            }

            // The previous playable is destroyed before a new one is made, so the graph does not
            // keep disconnected playables.
            if (_clipPlayable.IsValid())
            {
                _graph.DestroyPlayable(_clipPlayable);
            }

            _clipPlayable = AnimationClipPlayable.Create(_graph, clip);
            // Each switch starts at time 0 at normal speed, so choosing the same direction again
            // restarts its clip.
            _clipPlayable.SetTime(0);
            _clipPlayable.SetSpeed(1);

            _output.SetSourcePlayable(_clipPlayable);

            // A graph fresh from CreateGraph is already playing; this check covers a graph that is
            // valid but not playing.
            if (!_graph.IsPlaying())
            {
                _graph.Play();
            }
        }

        private void CreateGraph()
        {
            _graph = PlayableGraph.Create($"{nameof(TaltaLorAnimatorFreeDirectionDebug)}");
            _graph.SetTimeUpdateMode(DirectorUpdateMode.GameTime);

            // A single output stays bound to the Animator for the graph's lifetime; Play only
            // changes its source playable.
            _output = AnimationPlayableOutput.Create(_graph, "Animation", _animator);
            _graph.Play();
        }

        private void OnDestroy()
        {
            // Destroying the graph also destroys its playables and output.
            if (_graph.IsValid())
            {
                _graph.Destroy();
            }
        }
    }
}
