/*
 * Receives Animator animation events that call AnimEvent with a string. It logs the key when
 * debugging is on and then re-raises it through OnAnimEvent.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.Editors;


namespace Solbetor.Common;

[RequireComponent(typeof(Animator))]
public class TaltaLorAnimatorEventDispatcher : TaltaLorMonoBehaviour
{
    [YuEdReadOnly] public string functionName = "AnimEvent";

    public event AtCoAnimatorEventAsStringDelegate OnAnimEvent;

    private void AnimEvent(string key)
    {
        if (isDebugging)
            Debug.Log("AnimEvent as string " + key);

        OnAnimEvent?.Invoke(key);
    }
}
