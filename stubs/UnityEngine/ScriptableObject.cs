// Stand-in for UnityEngine.ScriptableObject: CreateInstance with serializer defaults, Awake and OnEnable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> All = new();

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            SerializedDefaults.Fill(so);
            return Wake(so);
        }

        /// <summary>Registers a new instance and sends it Awake and OnEnable, as Unity does on creation.</summary>
        internal static ScriptableObject Wake(ScriptableObject so)
        {
            All.Add(so);
            Lifecycle.Send(so, "Awake");
            Lifecycle.Send(so, "OnEnable");
            return so;
        }
    }
}
