// Stand-in for UnityEngine.Playables.PlayableExtensions: the generic members every playable handle has.
namespace UnityEngine.Playables
{
    public static class PlayableExtensions
    {
        public static bool IsValid<U>(this U playable) where U : struct, IPlayable => playable.GetHandle().IsValid();

        public static void Play<U>(this U playable) where U : struct, IPlayable => Node(playable).State = PlayState.Playing;
        public static void Pause<U>(this U playable) where U : struct, IPlayable => Node(playable).State = PlayState.Paused;

        public static void SetSpeed<U>(this U playable, double value) where U : struct, IPlayable => Node(playable).Speed = value;

        public static double GetDuration<U>(this U playable) where U : struct, IPlayable => Node(playable).Duration;

        public static double GetTime<U>(this U playable) where U : struct, IPlayable => Node(playable).Time;

        public static void SetTime<U>(this U playable, double value) where U : struct, IPlayable
        {
            var node = Node(playable);
            node.Time = value;
            node.Driver?.Seek(node);
        }

        private static PlayableNode Node<U>(U playable) where U : struct, IPlayable => playable.GetHandle().Checked;
    }
}
