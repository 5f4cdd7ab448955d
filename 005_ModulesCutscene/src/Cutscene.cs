/*
 * Plays the timeline on the attached PlayableDirector and passes each lifecycle step on to
 * serialized behaviours and event subscribers. Play starts the behaviours, hooks the director's
 * stopped event and raises OnPlay. When the timeline ends on its own, OnStopped unhooks, stops the
 * behaviours, raises OnFinished and then calls the callback given to Play. Stop runs the same
 * teardown itself but does not call that callback. CutsceneMarker notifications arrive through
 * OnNotify, which reports the marker id and runs every reaction whose name matches it.
 */
#nullable enable

using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Playables;

namespace Modules.Cutscene
{
    [AddComponentMenu("Modules/Cutscenes/Cutscene")]
    [RequireComponent(typeof(PlayableDirector))]
    [DisallowMultipleComponent]
    public class Cutscene : MonoBehaviour, ICutscene
        , INotificationReceiver
    {
        [SerializeField] PlayableDirector _director = default!;
        [Header("Actions")]
        [SerializeField] Reaction[] _reactions = default!;
        [Header("Behaviours")]
        [SerializeField] BehaviourInfo[] _controllers = default!;

        /// <summary>
        /// Callback from the latest Play call. Each Play replaces it, and only OnStopped runs it.
        /// </summary>
        Action? _onFinished;

        /// <inheritdoc />
        public event Action<ICutscene>? OnPlay;

        /// <inheritdoc />
        public event Action<ICutscene>? OnPause;

        /// <inheritdoc />
        public event Action<ICutscene>? OnResume;

        /// <inheritdoc />
        public event Action<ICutscene>? OnFinished;

        /// <inheritdoc />
        public event Action<string>? OnEvent;

        /// <inheritdoc />
        public virtual string Name => name;

        /// <summary>
        /// Unity calls this when the component is added or reset in the editor. RequireComponent
        /// guarantees that a PlayableDirector exists on the same GameObject to fill the field.
        /// </summary>
        void Reset() => _director = GetComponent<PlayableDirector>();

        /// <inheritdoc />
        public void Play(Action? onFinished = null)
        {
            _onFinished = onFinished;
            StartBehaviours();
            _director.stopped += OnStopped;
            _director.Play();
            OnPlay?.Invoke(this);
        }

        /// <inheritdoc />
        public void Pause()
        {
            PauseControllers();
            _director.Pause();
            OnPause?.Invoke(this);
        }

        /// <inheritdoc />
        public void Resume()
        {
            ResumeBehaviours();
            _director.Resume();
            _director.Play();
            OnResume?.Invoke(this);
        }

        /// <inheritdoc />
        public void Stop()
        {
            StopBehaviours();
            // Unhooked before stopping the director so that OnStopped cannot run its teardown on
            // top of this one, which would stop behaviours and raise OnFinished a second time.
            _director.stopped -= OnStopped;
            _director.Stop();
            OnFinished?.Invoke(this);
        }

        void INotificationReceiver.OnNotify(
            Playable origin, INotification notification, object context
        )
        {
            // Any other notification that reaches this receiver is ignored.
            if (notification is not CutsceneMarker)
                return;

            var id = notification.id;
            OnEvent?.Invoke(id.ToString());

            // Every reaction with a matching id runs, so reactions that share a name all fire, in
            // array order.
            foreach (var reaction in _reactions)
            {
                if (reaction.Equals(id))
                    reaction.Invoke();
            }
        }

        void OnStopped(PlayableDirector _)
        {
            // Unhooked so that a later Play, which subscribes again, leaves only one subscription.
            _director.stopped -= OnStopped;
            StopBehaviours();
            OnFinished?.Invoke(this);
            _onFinished?.Invoke();
        }

        void StartBehaviours()
        {
            for (var i = 0; i < _controllers.Length; i++)
            {
                var info = _controllers[i];

                if (info.mute)
                    continue;

                if (info.value is IStartCutsceneBehaviour controller)
                    controller.OnStart(this);
            }
        }

        void PauseControllers()
        {
            for (var i = 0; i < _controllers.Length; i++)
            {
                var info = _controllers[i];

                if (info.mute)
                    continue;

                if (info.value is IPauseCutsceneBehaviour controller)
                    controller.OnPause(this);
            }
        }

        void ResumeBehaviours()
        {
            for (var i = 0; i < _controllers.Length; i++)
            {
                var info = _controllers[i];

                if (info.mute)
                    continue;

                if (info.value is IResumeCutsceneBehaviour controller)
                    controller.OnResume(this);
            }
        }

        void StopBehaviours()
        {
            for (var i = 0; i < _controllers.Length; i++)
            {
                var info = _controllers[i];

                if (info.mute)
                    continue;

                if (info.value is IStopCutsceneBehaviour controller)
                    controller.OnStop(this);
            }
        }

        /// <summary>
        /// Named group of actions that runs when a CutsceneMarker with the same id fires. Setting
        /// mute disables the whole group.
        /// </summary>
        [Serializable]
        sealed class Reaction : ISerializationCallbackReceiver
        {
            [Space]
            [SerializeField] string name = default!;
            [SerializeField] bool mute;
            [SerializeReference] ICutsceneAction[] actionList = default!;

            PropertyName id;

            internal bool Equals(PropertyName otherId) => id == otherId;

            internal void Invoke()
            {
                if (mute)
                    return;

                var length = actionList.Length;

                for (var i = 0; i < length; i++)
                {
                    var action = actionList[i];

                    // Empty SerializeReference slots are skipped.
                    if (action != null)
                        action.Invoke();
                }
            }

            /// <summary>
            /// The id is rebuilt from name after each deserialization, so renaming a reaction in
            /// the inspector changes which markers it matches.
            /// </summary>
            void ISerializationCallbackReceiver.OnAfterDeserialize() => id = new(name);

            void ISerializationCallbackReceiver.OnBeforeSerialize()
            {
            }
        }

        /// <summary>
        /// Behaviour slot. Setting mute drops it from all four passes, and a value that implements
        /// several phase interfaces is called in each of them.
        /// </summary>
        [Serializable]
        public struct BehaviourInfo
        {
            [SerializeReference] public ICutsceneBehaviour value;
            public bool mute;
        }
    }
}
