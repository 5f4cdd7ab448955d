// Stand-in for UnityEngine.Animator: plays a RuntimeAnimatorController's states per layer (current state, a CrossFade
// transition to the next one, normalized time advancing by deltaTime * speed * state speed / length), holds the
// parameters, IK goals and look-at values, calls the StateMachineBehaviours, sends animation events, OnAnimatorMove
// and OnAnimatorIK(layer). No pose is computed. Play/CrossFade take effect at the next update, like Unity's. Without a
// controller the parameter calls do nothing; a parameter the controller does not declare is created by its first Set.
// EngineLoop drives every live Animator through UpdateAll/FixedUpdateAll.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.Animations;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly List<Animator> Live = new();
        private static readonly uint[] CrcTable = BuildCrcTable();

        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private Avatar m_Avatar;
        [SerializeField] private bool m_ApplyRootMotion;
        [SerializeField] private AnimatorUpdateMode m_UpdateMode;
        [SerializeField] private AnimatorCullingMode m_CullingMode;
        [SerializeField] private bool m_KeepAnimatorStateOnDisable;

        private float _speed = 1f;
        private RuntimeAnimatorController _bound;
        private LayerRun[] _layers = Array.Empty<LayerRun>();
        private readonly Dictionary<int, Parameter> _parameters = new();
        private readonly List<StateMachineBehaviour> _behaviours = new();
        private readonly Dictionary<AnimatorStateDefinition, List<StateMachineBehaviour>> _stateBehaviours = new();
        private readonly Dictionary<AvatarIKGoal, IkGoal> _ikGoals = new();
        private readonly Dictionary<AvatarIKHint, (Vector3 Position, float Weight)> _ikHints = new();
        private bool _wasActive;
        private Vector3 _deltaPosition;
        private Quaternion _deltaRotation = Quaternion.identity;

        public Animator()
        {
            Live.Add(this);
        }

        // ---- engine hooks (not Unity API) ----

        /// <summary>Advances every active Animator whose updateMode is Normal (by deltaTime) or UnscaledTime. Called by EngineLoop after Update.</summary>
        internal static void UpdateAll(float deltaTime)
        {
            foreach (var animator in Snapshot())
            {
                if (!animator.Tick()) continue;
                if (animator.m_UpdateMode == AnimatorUpdateMode.AnimatePhysics) continue;
                animator.Update(animator.m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : deltaTime);
            }
        }

        /// <summary>Advances every active Animator whose updateMode is AnimatePhysics. Called by EngineLoop at each fixed step.</summary>
        internal static void FixedUpdateAll(float fixedDeltaTime)
        {
            foreach (var animator in Snapshot())
            {
                if (!animator.Tick()) continue;
                if (animator.m_UpdateMode == AnimatorUpdateMode.AnimatePhysics) animator.Update(fixedDeltaTime);
            }
        }

        /// <summary>Forgets every Animator (EngineLoop.Reset).</summary>
        internal static void ResetAll() => Live.Clear();

        private static Animator[] Snapshot()
        {
            for (var i = Live.Count - 1; i >= 0; i--)
            {
                if (Live[i].IsDestroyed)
                {
                    Live[i].DestroyBehaviours();
                    Live.RemoveAt(i);
                }
            }

            return Live.ToArray();
        }

        /// <summary>Tracks enable state; on disable Unity drops the state and parameters unless keepAnimatorStateOnDisable.</summary>
        private bool Tick()
        {
            if (IsDestroyed || gameObject == null) return false;
            var active = isActiveAndEnabled;
            if (_wasActive && !active && !m_KeepAnimatorStateOnDisable) ResetRuntime();
            _wasActive = active;
            return active;
        }

        // ---- Unity API ----

        public static int StringToHash(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            var crc = 0xFFFFFFFFu;
            foreach (var b in Encoding.UTF8.GetBytes(name))
                crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return unchecked((int)(crc ^ 0xFFFFFFFFu));
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set
            {
                if (ReferenceEquals(m_Controller, value)) return;
                m_Controller = value;
                Unbind();
            }
        }

        public Avatar avatar
        {
            get => m_Avatar;
            set => m_Avatar = value;
        }

        public bool isHuman => m_Avatar != null && m_Avatar.isHuman;

        public float speed
        {
            get => _speed;
            set => _speed = value;
        }

        public bool applyRootMotion
        {
            get => m_ApplyRootMotion;
            set => m_ApplyRootMotion = value;
        }

        public AnimatorUpdateMode updateMode
        {
            get => m_UpdateMode;
            set => m_UpdateMode = value;
        }

        /// <summary>Obsolete in Unity: an alias of updateMode == AnimatePhysics.</summary>
        public bool animatePhysics
        {
            get => m_UpdateMode == AnimatorUpdateMode.AnimatePhysics;
            set => m_UpdateMode = value ? AnimatorUpdateMode.AnimatePhysics : AnimatorUpdateMode.Normal;
        }

        /// <summary>Held only: the stand-in has no renderers to cull by.</summary>
        public AnimatorCullingMode cullingMode
        {
            get => m_CullingMode;
            set => m_CullingMode = value;
        }

        /// <summary>Root motion of the last update (from the states' root motion velocity), in world space.</summary>
        public Vector3 deltaPosition => _deltaPosition;
        public Quaternion deltaRotation => _deltaRotation;

        // Parameters

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => SetValue(id, AnimatorControllerParameterType.Float, value, true);

        /// <summary>Moves the parameter toward the value, reaching it in about dampTime (a critically damped smoothing).</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            var p = GetParameter(id, AnimatorControllerParameterType.Float);
            if (p == null) return;
            if (dampTime <= 0f)
            {
                p.Value = value;
                p.Velocity = 0f;
                return;
            }

            if (deltaTime <= 0f) return;
            p.Value = Mathf.SmoothDamp(p.Value, value, ref p.Velocity, dampTime, Mathf.Infinity, deltaTime);
        }

        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => GetValue(id);

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => SetValue(id, AnimatorControllerParameterType.Int, value, true);
        public int GetInteger(string name) => GetInteger(StringToHash(name));
        public int GetInteger(int id) => Mathf.RoundToInt(GetValue(id));

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => SetValue(id, AnimatorControllerParameterType.Bool, value ? 1f : 0f, true);
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => GetValue(id) != 0f;

        public void SetTrigger(int id) => SetValue(id, AnimatorControllerParameterType.Trigger, 1f, true);
        public void ResetTrigger(int id) => SetValue(id, AnimatorControllerParameterType.Trigger, 0f, true);

        // Layers

        public int GetLayerIndex(string layerName) =>
            m_Controller != null ? m_Controller.LayerDefinitions.FindIndex(l => l.Name == layerName) : -1;

        // States

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Play(StringToHash(stateName), layer, normalizedTime);

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            GoTo(stateNameHash, layer, new Request { Time = normalizedTime });

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1,
                              float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f) =>
            CrossFade(StringToHash(stateName), normalizedTransitionDuration, layer, normalizedTimeOffset, normalizedTransitionTime);

        /// <summary>Starts a transition of normalizedTransitionDuration × the current state's length; a zero duration switches at once.</summary>
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1,
                              float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0f) =>
            GoTo(stateHashName, layer, new Request
            {
                Time = float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset,
                CrossFade = true,
                Transition = normalizedTransitionDuration
            });

        /// <summary>The layer's current state; while a CrossFade runs, the state being left. Zeros before the first update.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            Bind() && ValidLayer(layerIndex) && _layers[layerIndex].Current != null ? Info(_layers[layerIndex].Current) : default;

        /// <summary>The state a running CrossFade goes to; zeros when the layer is not in a transition.</summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) =>
            Bind() && ValidLayer(layerIndex) && _layers[layerIndex].Next != null ? Info(_layers[layerIndex].Next) : default;

        public bool IsInTransition(int layerIndex) => Bind() && ValidLayer(layerIndex) && _layers[layerIndex].Next != null;

        /// <summary>This Animator's own copies of the controller's behaviours of type T.</summary>
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => Bind() ? _behaviours.OfType<T>().ToArray() : Array.Empty<T>();

        /// <summary>Back to the default states and parameter values; the default states are entered at the next update.</summary>
        public void Rebind()
        {
            if (!Bind()) return;
            ResetRuntime();
        }

        /// <summary>Advances the Animator by deltaTime (scaled by speed), running state changes, callbacks, events, root motion and IK.</summary>
        public void Update(float deltaTime)
        {
            if (!Bind() || gameObject == null) return;
            var step = deltaTime * _speed;
            for (var i = 0; i < _layers.Length; i++)
                UpdateLayer(i, step);

            ApplyRootMotion(step, deltaTime);
            for (var i = 0; i < _layers.Length; i++)
                ForEachState(i, (run, b, info) =>
                {
                    b.OnStateMove(this, info, i);
                    b.OnStateMove(this, info, i, AnimatorControllerPlayable.Null);
                });

            for (var i = 0; i < _layers.Length; i++)
            {
                if (!_layers[i].Definition.IkPass) continue;
                SendToScripts("OnAnimatorIK", i);
                ForEachState(i, (run, b, info) =>
                {
                    b.OnStateIK(this, info, i);
                    b.OnStateIK(this, info, i, AnimatorControllerPlayable.Null);
                });
            }
        }

        // IK and look-at: values are held for the scripts that read them back; no pose is solved.

        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            if (!isHuman) return null;
            var boneName = m_Avatar.BoneName(humanBoneId);
            return boneName == null ? null : FindDescendant(transform, boneName);
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => Goal(goal).Position = goalPosition;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => Goal(goal).Rotation = goalRotation;
        /// <summary>
        /// Both weight setters ignore their value in this stub, while Unity keeps the weight and
        /// uses it during the IK pass to blend the limb between its animated pose and the goal.
        /// </summary>
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }

        /// <summary>The position last set, else the goal's bone position, else the Animator's position.</summary>
        public Vector3 GetIKPosition(AvatarIKGoal goal)
        {
            if (_ikGoals.TryGetValue(goal, out var g) && g.Position.HasValue) return g.Position.Value;
            var bone = GetBoneTransform(GoalBone(goal));
            return bone != null ? bone.position : transform.position;
        }

        public Quaternion GetIKRotation(AvatarIKGoal goal)
        {
            if (_ikGoals.TryGetValue(goal, out var g) && g.Rotation.HasValue) return g.Rotation.Value;
            var bone = GetBoneTransform(GoalBone(goal));
            return bone != null ? bone.rotation : transform.rotation;
        }

        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) =>
            _ikHints[hint] = (hintPosition, _ikHints.TryGetValue(hint, out var h) ? h.Weight : 0f);

        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) =>
            _ikHints[hint] = (_ikHints.TryGetValue(hint, out var h) ? h.Position : transform.position, Mathf.Clamp01(value));

        /// <summary>
        /// This stub drops the position and nothing reads it back, while Unity keeps it as the
        /// point the character turns to look at during the IK pass.
        /// </summary>
        public void SetLookAtPosition(Vector3 lookAtPosition) { }

        /// <summary>
        /// Every weight is dropped here as well, while Unity uses them to set how far the body,
        /// head and eyes turn toward the look-at position and how much that turn is clamped.
        /// </summary>
        public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f) { }

        // ---- internals ----

        private sealed class Parameter
        {
            public AnimatorControllerParameterType Type;
            public float Value;
            public float Velocity;
        }

        private sealed class IkGoal
        {
            public Vector3? Position;
            public Quaternion? Rotation;
        }

        private sealed class StateRun
        {
            public AnimatorStateDefinition Definition;
            public List<StateMachineBehaviour> Behaviours;
            public float NormalizedTime;
        }

        private sealed class LayerRun
        {
            public AnimatorLayerDefinition Definition;
            public float Weight;
            public StateRun Current;
            public StateRun Next;
            public float TransitionDuration;
            public float TransitionElapsed;
            public Request Pending;
        }

        private sealed class Request
        {
            public AnimatorStateDefinition State;
            public float Time;
            public bool FixedTime;
            public bool CrossFade;
            public float Transition;
            public bool FixedTransition;
        }

        private static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                var c = i;
                for (var k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }

            return table;
        }

        private bool ValidLayer(int layerIndex) => layerIndex >= 0 && layerIndex < _layers.Length;

        /// <summary>Binds the controller on first use: layers, parameter defaults and this Animator's copies of the behaviours.</summary>
        private bool Bind()
        {
            if (IsDestroyed) return false;
            if (m_Controller == null)
            {
                if (_bound != null) Unbind();
                return false;
            }

            if (ReferenceEquals(_bound, m_Controller)) return true;
            Unbind();
            _bound = m_Controller;
            foreach (var layer in m_Controller.LayerDefinitions)
            {
                var layerBehaviours = layer.Behaviours.Select(Copy).ToList();
                _behaviours.AddRange(layerBehaviours);
                foreach (var state in layer.States)
                {
                    var own = state.Behaviours.Select(Copy).ToList();
                    _behaviours.AddRange(own);
                    _stateBehaviours[state] = layerBehaviours.Concat(own).ToList();
                }
            }

            ResetRuntime();
            return true;
        }

        private static StateMachineBehaviour Copy(StateMachineBehaviour template) => Instantiate(template);

        private void Unbind()
        {
            DestroyBehaviours();
            _bound = null;
            _layers = Array.Empty<LayerRun>();
            _parameters.Clear();
        }

        private void DestroyBehaviours()
        {
            foreach (var b in _behaviours)
                if (b) DestroyImmediate(b);
            _behaviours.Clear();
            _stateBehaviours.Clear();
        }

        private void ResetRuntime()
        {
            if (_bound == null) return;
            _layers = _bound.LayerDefinitions.Select(l => new LayerRun { Definition = l, Weight = l.DefaultWeight }).ToArray();
            _parameters.Clear();
            foreach (var p in _bound.ParameterDefinitions)
                _parameters[p.Hash] = new Parameter { Type = p.Type, Value = p.DefaultValue };
            _deltaPosition = Vector3.zero;
            _deltaRotation = Quaternion.identity;
        }

        private Parameter GetParameter(int id, AnimatorControllerParameterType type)
        {
            if (!Bind()) return null;
            if (!_parameters.TryGetValue(id, out var p))
            {
                p = new Parameter { Type = type };
                _parameters[id] = p;
            }

            var compatible = p.Type == type ||
                             (p.Type is AnimatorControllerParameterType.Bool or AnimatorControllerParameterType.Trigger &&
                              type is AnimatorControllerParameterType.Bool or AnimatorControllerParameterType.Trigger);
            if (!compatible)
            {
                Debug.LogWarning($"Parameter type mismatch: parameter {id} is {p.Type}, not {type}.", this);
                return null;
            }

            return p;
        }

        private void SetValue(int id, AnimatorControllerParameterType type, float value, bool resetVelocity)
        {
            var p = GetParameter(id, type);
            if (p == null) return;
            p.Value = value;
            if (resetVelocity) p.Velocity = 0f;
        }

        private float GetValue(int id) => Bind() && _parameters.TryGetValue(id, out var p) ? p.Value : 0f;

        private void GoTo(int stateHash, int layer, Request request)
        {
            if (!Bind()) return;
            if (layer < 0)
            {
                for (var i = 0; i < _layers.Length && request.State == null; i++)
                {
                    request.State = _layers[i].Definition.Find(stateHash);
                    if (request.State != null) layer = i;
                }
            }
            else if (ValidLayer(layer))
            {
                request.State = _layers[layer].Definition.Find(stateHash);
            }

            if (request.State == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found", this);
                return;
            }

            _layers[layer].Pending = request;
        }

        private float Length(AnimatorStateDefinition def)
        {
            var clip = def.Clip != null ? _bound.ResolveClip(def.Clip) : null;
            if (clip != null && clip.length > 0f) return clip.length;
            return def.Length > 0f ? def.Length : 1f;
        }

        private bool Loops(AnimatorStateDefinition def)
        {
            if (def.Loop.HasValue) return def.Loop.Value;
            var clip = def.Clip != null ? _bound.ResolveClip(def.Clip) : null;
            return clip != null && clip.isLooping;
        }

        private AnimatorStateInfo Info(StateRun run)
        {
            var def = run.Definition;
            return new AnimatorStateInfo(def.FullPathHash, def.ShortNameHash, def.TagHash, run.NormalizedTime);
        }

        private void UpdateLayer(int index, float step)
        {
            var layer = _layers[index];
            if (layer.Current == null && layer.Pending == null && layer.Definition.States.Count > 0)
                layer.Pending = new Request { State = layer.Definition.States[Mathf.Clamp(layer.Definition.DefaultState, 0, layer.Definition.States.Count - 1)] };

            var entered = new List<StateRun>();
            if (layer.Pending != null)
            {
                var request = layer.Pending;
                layer.Pending = null;
                Apply(index, layer, request, entered);
            }
            else
            {
                if (layer.Current != null) Advance(index, layer.Current, step);
                if (layer.Next != null)
                {
                    Advance(index, layer.Next, step);
                    layer.TransitionElapsed += Mathf.Abs(step);
                    if (layer.TransitionElapsed >= layer.TransitionDuration)
                    {
                        var left = layer.Current;
                        layer.Current = layer.Next;
                        layer.Next = null;
                        Exit(index, left);
                    }
                }
            }

            foreach (var run in new[] { layer.Current, layer.Next })
            {
                if (run == null || entered.Contains(run) || !IsRunning(layer, run)) continue;
                var info = Info(run);
                foreach (var b in run.Behaviours.ToArray())
                    Call(() =>
                    {
                        b.OnStateUpdate(this, info, index);
                        b.OnStateUpdate(this, info, index, AnimatorControllerPlayable.Null);
                    });
            }
        }

        private static bool IsRunning(LayerRun layer, StateRun run) => layer.Current == run || layer.Next == run;

        private void Apply(int index, LayerRun layer, Request request, List<StateRun> entered)
        {
            var length = Length(request.State);
            var start = float.IsNegativeInfinity(request.Time) ? float.NaN : request.FixedTime ? request.Time / length : request.Time;
            var transition = request.CrossFade
                ? request.FixedTransition ? request.Transition : request.Transition * (layer.Current != null ? Length(layer.Current.Definition) : 0f)
                : 0f;

            if (transition > 0f && layer.Current != null)
            {
                if (layer.Next != null)
                {
                    var interrupted = layer.Current;
                    layer.Current = layer.Next;
                    layer.Next = null;
                    Exit(index, interrupted);
                }

                layer.Next = NewRun(request.State, float.IsNaN(start) ? 0f : start);
                layer.TransitionDuration = transition;
                layer.TransitionElapsed = 0f;
                entered.Add(layer.Next);
                Enter(index, layer.Next);
                return;
            }

            if (layer.Current != null && layer.Next == null && layer.Current.Definition == request.State && float.IsNaN(start))
                return; // Play of the state already playing, with no time given: it keeps playing.

            var leaving = new[] { layer.Current, layer.Next };
            layer.Current = NewRun(request.State, float.IsNaN(start) ? 0f : start);
            layer.Next = null;
            foreach (var run in leaving)
                if (run != null) Exit(index, run);
            entered.Add(layer.Current);
            Enter(index, layer.Current);
        }

        private StateRun NewRun(AnimatorStateDefinition def, float normalizedTime) => new StateRun
        {
            Definition = def,
            Behaviours = _stateBehaviours.TryGetValue(def, out var list) ? list : new List<StateMachineBehaviour>(),
            NormalizedTime = normalizedTime
        };

        private void Enter(int index, StateRun run)
        {
            var info = Info(run);
            foreach (var b in run.Behaviours.ToArray())
                Call(() =>
                {
                    b.OnStateEnter(this, info, index);
                    b.OnStateEnter(this, info, index, AnimatorControllerPlayable.Null);
                });
        }

        private void Exit(int index, StateRun run)
        {
            var info = Info(run);
            foreach (var b in run.Behaviours.ToArray())
                Call(() =>
                {
                    b.OnStateExit(this, info, index);
                    b.OnStateExit(this, info, index, AnimatorControllerPlayable.Null);
                });
        }

        private void Advance(int index, StateRun run, float step)
        {
            var def = run.Definition;
            var length = Length(def);
            var before = run.NormalizedTime;
            run.NormalizedTime += step * def.Speed / length;
            if (run.NormalizedTime > before && (index == 0 || _layers[index].Weight > 0f))
                FireEvents(run, before * length, run.NormalizedTime * length, length);
        }

        private void FireEvents(StateRun run, float from, float to, float length)
        {
            var clip = run.Definition.Clip != null ? _bound.ResolveClip(run.Definition.Clip) : null;
            if (clip == null || clip.EventList.Count == 0) return;
            var loops = Loops(run.Definition);
            var firstCycle = loops ? Mathf.FloorToInt(from / length) : 0;
            var lastCycle = loops ? Mathf.FloorToInt(to / length) : 0;
            for (var cycle = firstCycle; cycle <= lastCycle; cycle++)
            {
                foreach (var e in clip.EventList.ToArray())
                {
                    var at = cycle * length + e.time;
                    if (at >= from && at < to) SendEvent(e.CopyFor());
                }
            }
        }

        private void SendEvent(AnimationEvent e)
        {
            var received = false;
            foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
            {
                if (!mb || !mb.isActiveAndEnabled) continue;
                var method = FindEventMethod(mb.GetType(), e.functionName);
                if (method == null) continue;
                received = true;
                var parameters = method.GetParameters();
                object[] args = null;
                if (parameters.Length == 1)
                {
                    var t = parameters[0].ParameterType;
                    args = new[]
                    {
                        t == typeof(string) ? e.stringParameter
                        : t == typeof(float) ? e.floatParameter
                        : t == typeof(int) ? e.intParameter
                        : t == typeof(AnimationEvent) ? e
                        : t.IsEnum ? Enum.ToObject(t, e.intParameter)
                        : (object)e.objectReferenceParameter
                    };
                }

                Call(() => method.Invoke(mb, args));
            }

            if (!received)
                Debug.LogError($"AnimationEvent '{e.functionName}' has no receiver! Are you missing a component?", this);
        }

        private static MethodInfo FindEventMethod(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                             .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                             .OrderByDescending(m => m.GetParameters().Length)
                             .FirstOrDefault();
                if (found != null) return found;
            }

            return null;
        }

        private void ApplyRootMotion(float step, float deltaTime)
        {
            var local = Vector3.zero;
            if (_layers.Length > 0)
            {
                var layer = _layers[0];
                if (layer.Current != null) local = layer.Current.Definition.RootMotionVelocity * layer.Current.Definition.Speed;
                if (layer.Next != null && layer.TransitionDuration > 0f)
                {
                    var w = Mathf.Clamp01(layer.TransitionElapsed / layer.TransitionDuration);
                    local = Vector3.Lerp(local, layer.Next.Definition.RootMotionVelocity * layer.Next.Definition.Speed, w);
                }
            }

            _deltaPosition = transform.rotation * (local * step);
            // This stub always leaves the rotation at identity, so a script reading deltaRotation
            // in OnAnimatorMove never sees a turn, while Unity reports the root rotation the
            // animation produced in the last update.
            _deltaRotation = Quaternion.identity;

            if (SendToScripts("OnAnimatorMove", null)) return;
            if (m_ApplyRootMotion) transform.position += _deltaPosition;
        }

        /// <summary>Sends an animator message to the enabled MonoBehaviours of this GameObject; true when one has it.</summary>
        private bool SendToScripts(string message, int? layer)
        {
            var any = false;
            foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
            {
                if (!mb || !mb.isActiveAndEnabled) continue;
                if (Lifecycle.Find(mb.GetType(), message, layer.HasValue ? 1 : 0) == null) continue;
                any = true;
                if (layer.HasValue) Lifecycle.Send(mb, message, layer.Value);
                else Lifecycle.Send(mb, message);
            }

            return any;
        }

        private void ForEachState(int index, Action<StateRun, StateMachineBehaviour, AnimatorStateInfo> action)
        {
            var layer = _layers[index];
            foreach (var run in new[] { layer.Current, layer.Next })
            {
                if (run == null) continue;
                var info = Info(run);
                foreach (var b in run.Behaviours.ToArray())
                    Call(() => action(run, b, info));
            }
        }

        private void Call(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, this);
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
            }
        }

        private IkGoal Goal(AvatarIKGoal goal)
        {
            if (!_ikGoals.TryGetValue(goal, out var g)) _ikGoals[goal] = g = new IkGoal();
            return g;
        }

        private static HumanBodyBones GoalBone(AvatarIKGoal goal) => goal switch
        {
            AvatarIKGoal.LeftFoot => HumanBodyBones.LeftFoot,
            AvatarIKGoal.RightFoot => HumanBodyBones.RightFoot,
            AvatarIKGoal.LeftHand => HumanBodyBones.LeftHand,
            _ => HumanBodyBones.RightHand
        };

        private static Transform FindDescendant(Transform root, string name)
        {
            foreach (var child in root.Children)
            {
                if (child.name == name) return child;
                var found = FindDescendant(child, name);
                if (found != null) return found;
            }

            return null;
        }
    }
}
