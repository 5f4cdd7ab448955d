/*
 * Playable behaviour that activates its target when it starts playing and deactivates it when
 * paused, and on each processed frame places it on the straight line from StartPos to EndPos by
 * the playable's progress; a missing target is skipped.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Solbetor.Core
{
    public sealed class TaltaLorTranslatePlayableBehaviour : PlayableBehaviour
    {
        public Transform Target;
        public Vector3 StartPos;
        public Vector3 EndPos;

        public override void OnBehaviourPlay(Playable playable, FrameData info)
        {
            if (Target)
            {
                Target.gameObject.SetActive(true);
            }
        }

        public override void OnBehaviourPause(Playable playable, FrameData info)
        {
            if (Target)
            {
                Target.gameObject.SetActive(false);
            }
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            if (Target)
            {
                Target.position = Vector3.Lerp(StartPos, EndPos, playable.ExtGetProgress());
            }
        }   
    }
}
