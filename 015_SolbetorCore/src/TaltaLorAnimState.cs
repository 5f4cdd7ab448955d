using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// An animator state addressed by name and layer. Hash is the short name hash that CrossFade
    /// and AnimatorStateInfo.shortNameHash use; the name is recorded for debug logs.
    /// </summary>
    public class TaltaLorAnimState
    {
        public string Name { get; }
        public int Hash { get; }
        public int Layer { get; }

        public TaltaLorAnimState(string name, int layer)
        {
            Name = name;
            Hash = Animator.StringToHash(name);
            Layer = layer;
            TaltaLorAnimStateRegistry.Register(Hash, name);
        }
    }
}
