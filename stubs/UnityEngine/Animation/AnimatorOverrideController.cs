// Stand-in for UnityEngine.AnimatorOverrideController: plays another controller's states with some clips replaced.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private static readonly List<AnimatorLayerDefinition> NoLayers = new();
        private static readonly List<AnimatorParameterDefinition> NoParameters = new();
        private readonly Dictionary<AnimationClip, AnimationClip> _overrides = new();
        private RuntimeAnimatorController _controller;

        public AnimatorOverrideController() { }

        public AnimatorOverrideController(RuntimeAnimatorController controller) => runtimeAnimatorController = controller;

        /// <summary>The controller whose states are played.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => _controller;
            set
            {
                if (ReferenceEquals(_controller, value)) return;
                _controller = value;
                _overrides.Clear();
            }
        }

        internal override List<AnimatorLayerDefinition> LayerDefinitions => _controller != null ? _controller.LayerDefinitions : NoLayers;
        internal override List<AnimatorParameterDefinition> ParameterDefinitions => _controller != null ? _controller.ParameterDefinitions : NoParameters;

        internal override AnimationClip ResolveClip(AnimationClip original)
        {
            if (original != null && _overrides.TryGetValue(original, out var clip) && clip != null) return clip;
            return _controller != null ? _controller.ResolveClip(original) : original;
        }

        /// <summary>The override of the original clip with this name, or the original when it has none; null when no clip has it.</summary>
        public AnimationClip this[string name]
        {
            get
            {
                var original = FindOriginal(name);
                return original == null ? null : ResolveClip(original);
            }
            set
            {
                var original = FindOriginal(name);
                if (original != null) this[original] = value;
            }
        }

        /// <summary>The override of this original clip, or the clip itself when it has none. Setting null removes the override.</summary>
        public AnimationClip this[AnimationClip clip]
        {
            get => clip == null ? null : ResolveClip(clip);
            set
            {
                if (clip == null) return;
                if (value == null) _overrides.Remove(clip);
                else _overrides[clip] = value;
            }
        }

        /// <summary>Fills the list with (original, override or null) for each original clip.</summary>
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            foreach (var original in OriginalClips)
                overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(
                    original, _overrides.TryGetValue(original, out var clip) ? clip : null));
        }

        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            foreach (var pair in overrides)
                this[pair.Key] = pair.Value;
        }

        private AnimationClip FindOriginal(string name) => OriginalClips.FirstOrDefault(c => c.name == name);
    }
}
