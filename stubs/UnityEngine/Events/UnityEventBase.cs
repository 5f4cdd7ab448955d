// Stand-in for UnityEngine.Events.UnityEventBase: the listener list of a UnityEvent (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized, so Instantiate does not copy them (as in Unity).
        [NonSerialized] private List<Delegate> _listeners = new();

        private List<Delegate> Listeners => _listeners ??= new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            Listeners.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            if (call == null) return;
            Listeners.RemoveAll(d => d.Equals(call));
        }

        /// <summary>The listeners at the time of the call: listeners added or removed while invoking apply from the next Invoke.</summary>
        protected Delegate[] Snapshot() => Listeners.Count == 0 ? Array.Empty<Delegate>() : Listeners.ToArray();

        public void RemoveAllListeners() => Listeners.Clear();

        public override string ToString() => $"{base.ToString()} {GetType().FullName} ({Listeners.Count} listeners)";
    }
}
