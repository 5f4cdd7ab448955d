/*
 * Drives a black-screen UI from a Timeline clip. The UI is shown while the clip plays and hidden
 * when it pauses, and on each frame its alpha follows the clip's blend weight.
 */
using UnityEngine.Playables;

namespace Solbetor.Core {
    public sealed class TaltaLorBlackScreenPlayableBehaviour : PlayableBehaviour {
        public TaltaLorBlackScreenUi BlackScreen;

        public override void OnBehaviourPlay(Playable playable, FrameData info) {
            // Unity's bool conversion on objects is false both when no UI was resolved and when it
            // has been destroyed, so these checks skip the work in either case.
            if (BlackScreen) {
                BlackScreen.gameObject.SetActive(true);
            }
        }

        public override void OnBehaviourPause(Playable playable, FrameData info) {
            if (BlackScreen) {
                BlackScreen.gameObject.SetActive(false);
            }
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData) {
            // The weight rises and falls with the clip's ease-in and ease-out, so a weight of 0.25
            // paints black at 25% opacity.
            var progress = info.weight;
            if (BlackScreen) {
                BlackScreen.SetTransparency(progress);
            }
        }
    }
}
