/*
 * A Timeline clip asset that builds a black-screen playable when its graph is created. It hands
 * the playable the black-screen UI, looked up from the scene through the graph's exposed-reference
 * resolver.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Solbetor.Core {
    public sealed class TaltaLorBlackScreenPlayableAsset : PlayableAsset {
        [SerializeField] private ExposedReference<TaltaLorBlackScreenUi> blackScreenRef;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) {
            var playable = ScriptPlayable<TaltaLorBlackScreenPlayableBehaviour>.Create(graph);
            playable.GetBehaviour().BlackScreen = blackScreenRef.Resolve(graph.GetResolver());
            return playable;
        }
    }
}
