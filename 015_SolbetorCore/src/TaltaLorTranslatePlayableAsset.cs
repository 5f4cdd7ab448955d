/*
 * A Timeline clip asset that resolves a target transform and two marker transforms when its
 * playable is created. It passes the target, along with the markers' world positions, to the
 * behaviour.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Solbetor.Core {
    public sealed class TaltaLorTranslatePlayableAsset : PlayableAsset {
        [SerializeField] private ExposedReference<Transform> targetRef;
        [SerializeField] private ExposedReference<Transform> startPosRef;
        [SerializeField] private ExposedReference<Transform> endPosRef;

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) {
            var playable = ScriptPlayable<TaltaLorTranslatePlayableBehaviour>.Create(graph);

            var behaviour = playable.GetBehaviour();
            var exposedPropertyResolver = graph.GetResolver();
            behaviour.Target = targetRef.Resolve(exposedPropertyResolver);
            // Positions are read once here as copies, so moving the markers after the graph is
            // built leaves the stored start and end values unchanged.
            behaviour.StartPos = startPosRef.Resolve(exposedPropertyResolver).position;
            behaviour.EndPos = endPosRef.Resolve(exposedPropertyResolver).position;

            return playable;
        }
    }
}
