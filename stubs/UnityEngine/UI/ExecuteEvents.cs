// Stand-in for UnityEngine.EventSystems.ExecuteEvents: sends an event to the handler components of a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, e) => h.OnSelect(e);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, e) => h.OnDeselect(e);

        /// <summary>
        /// Calls <paramref name="functor"/> on each component of <paramref name="target"/> that implements T and is active
        /// and enabled (components that are not Behaviours always count). Nothing happens on a missing or inactive GameObject.
        /// Returns whether any handler was called; a handler's exception is logged and the others still run.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var handler in handlers)
            {
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e, handler as Object);
                }
            }

            return handlers.Count > 0;
        }

        private static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.GetComponents<Component>())
                if (c is T handler && (c is not Behaviour b || b.isActiveAndEnabled))
                    list.Add(handler);
            return list;
        }
    }
}
