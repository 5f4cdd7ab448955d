// Stand-in for UnityEngine.Playables.IPlayableAsset/PlayableAsset: an asset that builds a playable in a graph.
using System;

namespace UnityEngine.Playables
{
    public interface IPlayableAsset
    {
        Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        double duration { get; }
    }

    [Serializable]
    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);

        /// <summary>Infinite unless overridden (Unity's PlayableBinding.DefaultDuration).</summary>
        public virtual double duration => double.PositiveInfinity;
    }
}
