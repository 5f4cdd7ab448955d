// Stand-in for UnityEngine.Playables.PlayableExtensions: the generic members every playable handle has.
namespace UnityEngine.Playables
{
    public static class PlayableExtensions
    {
        public static bool IsNull<U>(this U playable) where U : struct, IPlayable => playable.GetHandle().Node == null;
        public static bool IsValid<U>(this U playable) where U : struct, IPlayable => playable.GetHandle().IsValid();

        public static void Destroy<U>(this U playable) where U : struct, IPlayable
        {
            var node = playable.GetHandle().Node;
            if (node != null && node.Valid) node.Graph.DestroyNode(node);
        }

        public static PlayableGraph GetGraph<U>(this U playable) where U : struct, IPlayable => new PlayableGraph(Node(playable).Graph);

        public static PlayState GetPlayState<U>(this U playable) where U : struct, IPlayable => Node(playable).State;
        public static void Play<U>(this U playable) where U : struct, IPlayable => Node(playable).State = PlayState.Playing;
        public static void Pause<U>(this U playable) where U : struct, IPlayable => Node(playable).State = PlayState.Paused;

        public static double GetSpeed<U>(this U playable) where U : struct, IPlayable => Node(playable).Speed;
        public static void SetSpeed<U>(this U playable, double value) where U : struct, IPlayable => Node(playable).Speed = value;

        public static double GetDuration<U>(this U playable) where U : struct, IPlayable => Node(playable).Duration;

        public static void SetDuration<U>(this U playable, double value) where U : struct, IPlayable
        {
            var node = Node(playable);
            node.Duration = value;
            node.Done = node.Time >= value;
        }

        public static double GetTime<U>(this U playable) where U : struct, IPlayable => Node(playable).Time;

        public static void SetTime<U>(this U playable, double value) where U : struct, IPlayable
        {
            var node = Node(playable);
            node.Time = value;
            node.Done = value >= node.Duration;
            node.Driver?.Seek(node);
        }

        public static bool IsDone<U>(this U playable) where U : struct, IPlayable => Node(playable).Done;
        public static void SetDone<U>(this U playable, bool value) where U : struct, IPlayable => Node(playable).Done = value;

        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable => Node(playable).Inputs.Count;
        public static void SetInputCount<U>(this U playable, int value) where U : struct, IPlayable => Node(playable).SetInputCount(value);

        public static Playable GetInput<U>(this U playable, int inputPort) where U : struct, IPlayable
        {
            var node = Node(playable);
            return inputPort >= 0 && inputPort < node.Inputs.Count && node.Inputs[inputPort] != null ? node.Inputs[inputPort].AsPlayable : Playable.Null;
        }

        public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable
        {
            var node = Node(playable);
            return inputIndex >= 0 && inputIndex < node.Weights.Count ? node.Weights[inputIndex] : 0f;
        }

        public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable
        {
            var node = Node(playable);
            if (inputIndex >= 0 && inputIndex < node.Weights.Count) node.Weights[inputIndex] = weight;
        }

        public static int GetOutputCount<U>(this U playable) where U : struct, IPlayable
        {
            var node = Node(playable);
            var count = 0;
            foreach (var other in node.Graph.Nodes)
                foreach (var input in other.Inputs)
                    if (input == node) count++;
            return count;
        }

        public static bool ConnectInput<U, V>(this U playable, int inputIndex, V sourcePlayable, int sourceOutputIndex, float weight = 0f)
            where U : struct, IPlayable where V : struct, IPlayable
        {
            var node = Node(playable);
            var source = Node(sourcePlayable);
            if (inputIndex < 0 || inputIndex >= node.Inputs.Count || node.Inputs[inputIndex] != null || source.Graph != node.Graph) return false;
            node.Inputs[inputIndex] = source;
            node.Weights[inputIndex] = weight;
            return true;
        }

        public static int AddInput<U, V>(this U playable, V sourcePlayable, int sourceOutputIndex, float weight = 0f)
            where U : struct, IPlayable where V : struct, IPlayable
        {
            var node = Node(playable);
            node.SetInputCount(node.Inputs.Count + 1);
            return playable.ConnectInput(node.Inputs.Count - 1, sourcePlayable, sourceOutputIndex, weight) ? node.Inputs.Count - 1 : -1;
        }

        private static PlayableNode Node<U>(U playable) where U : struct, IPlayable => playable.GetHandle().Checked;
    }
}
