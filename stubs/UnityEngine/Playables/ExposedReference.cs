// Stand-in for UnityEngine.ExposedReference<T> and IExposedPropertyTable: a reference to a scene object kept by name
// in a resolver (the PlayableDirector), with a default value when the resolver has none.
using System;

namespace UnityEngine
{
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }

    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        [SerializeField] public PropertyName exposedName;
        [SerializeField] public Object defaultValue;

        /// <summary>The resolver's value for exposedName when it has one, else defaultValue; null if either is not a T.</summary>
        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
            {
                var value = resolver.GetReferenceValue(exposedName, out var valid);
                if (valid) return value as T;
            }

            return defaultValue as T;
        }
    }
}
