// Stand-in for UnityEngine.RuntimeAnimatorController: the layers, states and parameters an Animator plays.
// Unity authors these in the editor-only AnimatorController; here the controller has a small authoring API of the
// stand-in's own (NOT a Unity API): AddLayer, AddParameter, AddState, SetDefaultState, AddStateMachineBehaviour.
// There is no transition graph: states change only through Animator.Play/CrossFade; triggers are plain values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        private readonly List<AnimatorLayerDefinition> _layers = new();
        private readonly List<AnimatorParameterDefinition> _parameters = new();

        /// <summary>Stand-in only: an empty controller; layer 0 ("Base Layer") appears with the first AddState.</summary>
        public RuntimeAnimatorController() { }

        internal virtual List<AnimatorLayerDefinition> LayerDefinitions => _layers;
        internal virtual List<AnimatorParameterDefinition> ParameterDefinitions => _parameters;

        /// <summary>The clip a state plays: the original, or its override in an AnimatorOverrideController.</summary>
        internal virtual AnimationClip ResolveClip(AnimationClip original) => original;

        internal IEnumerable<AnimationClip> OriginalClips =>
            LayerDefinitions.SelectMany(l => l.States).Select(s => s.Clip).Where(c => c != null).Distinct();

        /// <summary>Stand-in only: adds a layer and returns its index. The first layer is the base layer (weight 1).</summary>
        public int AddLayer(string name, float defaultWeight = 1f, bool ikPass = false)
        {
            var layers = LayerDefinitions;
            if (layers.Any(l => l.Name == name)) throw new ArgumentException($"Layer '{name}' already exists.");
            layers.Add(new AnimatorLayerDefinition(name, layers.Count == 0 ? 1f : defaultWeight, ikPass));
            return layers.Count - 1;
        }

        /// <summary>Stand-in only: declares a parameter with its type and default value.</summary>
        public RuntimeAnimatorController AddParameter(string name, AnimatorControllerParameterType type, float defaultFloat = 0f,
                                                      int defaultInt = 0, bool defaultBool = false)
        {
            var parameters = ParameterDefinitions;
            parameters.RemoveAll(p => p.Name == name);
            var value = type switch
            {
                AnimatorControllerParameterType.Float => defaultFloat,
                AnimatorControllerParameterType.Int => defaultInt,
                _ => defaultBool ? 1f : 0f
            };
            parameters.Add(new AnimatorParameterDefinition(name, type, value));
            return this;
        }

        /// <summary>
        /// Stand-in only: adds a state to a layer. <paramref name="name"/> may be a path inside the layer ("Sub.Idle");
        /// its last part is the short name. The length (seconds) comes from the clip (after overrides) when there is one,
        /// else from <paramref name="length"/>, else 1. <paramref name="loop"/> defaults to the clip's isLooping.
        /// <paramref name="rootMotionVelocity"/> (local units per second) gives Animator.deltaPosition while the state
        /// plays. The first state of a layer is its default state. Adding to layer 0 of an empty controller creates "Base Layer".
        /// </summary>
        public RuntimeAnimatorController AddState(int layer, string name, string tag = null, float length = 0f, bool? loop = null,
                                                  float speed = 1f, AnimationClip clip = null, Vector3 rootMotionVelocity = default,
                                                  params StateMachineBehaviour[] behaviours)
        {
            var layers = LayerDefinitions;
            if (layer == 0 && layers.Count == 0) AddLayer("Base Layer");
            if (layer < 0 || layer >= layers.Count) throw new ArgumentOutOfRangeException(nameof(layer));
            var def = layers[layer];
            if (def.States.Any(s => s.Name == name)) throw new ArgumentException($"State '{name}' already exists in layer '{def.Name}'.");
            def.States.Add(new AnimatorStateDefinition(def.Name, name, tag ?? "", length, loop, speed, clip, rootMotionVelocity,
                                                       behaviours?.Where(b => b != null).ToList() ?? new List<StateMachineBehaviour>()));
            return this;
        }
    }

    internal sealed class AnimatorLayerDefinition
    {
        public readonly string Name;
        public readonly float DefaultWeight;
        public readonly bool IkPass;
        public readonly List<AnimatorStateDefinition> States = new();
        public readonly List<StateMachineBehaviour> Behaviours = new();
        public int DefaultState;

        public AnimatorLayerDefinition(string name, float defaultWeight, bool ikPass)
        {
            Name = name;
            DefaultWeight = defaultWeight;
            IkPass = ikPass;
        }

        public AnimatorStateDefinition Find(int hash) =>
            States.FirstOrDefault(s => s.ShortNameHash == hash || s.FullPathHash == hash);
    }

    internal sealed class AnimatorStateDefinition
    {
        public readonly string Name;
        public readonly int ShortNameHash;
        public readonly int FullPathHash;
        public readonly int TagHash;
        public readonly float Length;
        public readonly bool? Loop;
        public readonly float Speed;
        public readonly AnimationClip Clip;
        public readonly Vector3 RootMotionVelocity;
        public readonly List<StateMachineBehaviour> Behaviours;

        public AnimatorStateDefinition(string layerName, string name, string tag, float length, bool? loop, float speed,
                                       AnimationClip clip, Vector3 rootMotionVelocity, List<StateMachineBehaviour> behaviours)
        {
            Name = name;
            var dot = name.LastIndexOf('.');
            ShortNameHash = Animator.StringToHash(dot < 0 ? name : name.Substring(dot + 1));
            FullPathHash = Animator.StringToHash(layerName + "." + name);
            TagHash = Animator.StringToHash(tag);
            Length = length;
            Loop = loop;
            Speed = speed;
            Clip = clip;
            RootMotionVelocity = rootMotionVelocity;
            Behaviours = behaviours;
        }
    }

    internal sealed class AnimatorParameterDefinition
    {
        public readonly string Name;
        public readonly int Hash;
        public readonly AnimatorControllerParameterType Type;
        public readonly float DefaultValue;

        public AnimatorParameterDefinition(string name, AnimatorControllerParameterType type, float defaultValue)
        {
            Name = name;
            Hash = Animator.StringToHash(name);
            Type = type;
            DefaultValue = defaultValue;
        }
    }
}
