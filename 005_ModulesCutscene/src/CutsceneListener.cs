/*
 * Lets a separate object react to one Cutscene's play, pause, resume and finish events without
 * changing the Cutscene. Each handler runs that phase's action array, then its UnityEvent, then
 * the behaviours that implement the matching phase interface. Handlers are subscribed only while
 * this component is enabled.
 */
#nullable enable

using UnityEngine;
using UnityEngine.Events;

namespace Modules.Cutscene
{
    [AddComponentMenu("Modules/Cutscenes/Cutscene Listener")]
    public sealed class CutsceneListener : MonoBehaviour
    {
        [SerializeField] Cutscene cutscene = default!;
        [Header("Behaviours")]
        [SerializeReference] ICutsceneBehaviour[] behaviours = default!;
        [SerializeReference] ICutsceneAction[] startActions = default!;
        [SerializeReference] ICutsceneAction[] pauseActions = default!;
        [SerializeReference] ICutsceneAction[] resumeActions = default!;
        [SerializeReference] ICutsceneAction[] finishActions = default!;
        [SerializeField] UnityEvent startEvent = default!;
        [SerializeField] UnityEvent pauseEvent = default!;
        [SerializeField] UnityEvent resumeEvent = default!;
        [SerializeField] UnityEvent finishEvent = default!;

        /// <summary>
        /// Requires cutscene to be assigned. Subscribing here and unsubscribing in OnDisable keeps
        /// the handlers from running while the component is disabled.
        /// </summary>
        void OnEnable()
        {
            cutscene.OnPlay += OnPlay;
            cutscene.OnPause += OnPause;
            cutscene.OnResume += OnResume;
            cutscene.OnFinished += OnFinished;
        }

        void OnDisable()
        {
            cutscene.OnPlay -= OnPlay;
            cutscene.OnPause -= OnPause;
            cutscene.OnResume -= OnResume;
            cutscene.OnFinished -= OnFinished;
        }

        void OnPlay(ICutscene obj)
        {
            // The extension Invoke tolerates a null array and null entries.
            startActions.Invoke();
            startEvent.Invoke();

            // A null behaviours array ends the handler after the actions and the event have run.
            if (behaviours == null)
                return;

            for (var i = 0; i < behaviours.Length; i++)
            {
                // Behaviours that do not implement IStartCutsceneBehaviour are passed over, and
                // each later phase filters by its own interface in the same way.
                if (behaviours[i] is IStartCutsceneBehaviour controller)
                    controller.OnStart(obj);
            }
        }

        void OnPause(ICutscene obj)
        {
            pauseActions.Invoke();
            pauseEvent.Invoke();

            if (behaviours == null)
                return;

            for (var i = 0; i < behaviours.Length; i++)
            {
                if (behaviours[i] is IPauseCutsceneBehaviour controller)
                    controller.OnPause(obj);
            }
        }

        void OnResume(ICutscene obj)
        {
            resumeActions.Invoke();
            resumeEvent.Invoke();

            if (behaviours == null)
                return;

            for (var i = 0; i < behaviours.Length; i++)
            {
                if (behaviours[i] is IResumeCutsceneBehaviour controller)
                    controller.OnResume(obj);
            }
        }

        /// <summary>
        /// Cutscene raises OnFinished both on Stop and when the timeline ends, so these finish
        /// actions run in either case.
        /// </summary>
        void OnFinished(ICutscene obj)
        {
            finishActions.Invoke();
            finishEvent.Invoke();

            if (behaviours == null)
                return;

            for (var i = 0; i < behaviours.Length; i++)
            {
                if (behaviours[i] is IStopCutsceneBehaviour controller)
                    controller.OnStop(obj);
            }
        }
    }
}
