// Stand-in for UnityEngine.Events.UnityEvent: a serializable event without arguments.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        /// <summary>
        /// Only runtime listeners run here; Unity's Invoke also calls the persistent listeners set
        /// in the Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in Snapshot())
                ((UnityAction)call)();
        }
    }
}
