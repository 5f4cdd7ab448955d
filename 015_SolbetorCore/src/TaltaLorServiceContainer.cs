using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Typed service registry that also calls the [TaltaLorInject] methods of components.
    /// </summary>
    public sealed class TaltaLorServiceContainer
    {
        private const BindingFlags InjectFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, MethodInfo[]> InjectMethodsCache = new Dictionary<Type, MethodInfo[]>();

        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        private readonly List<Type> _registrationOrder = new List<Type>();

        /// <summary>
        /// Keyed by the static type T; registering the same T again replaces the service. A null
        /// service is kept and resolves as null.
        /// </summary>
        public void Register<T>(T service)
        {
            if (!_services.ContainsKey(typeof(T)))
            {
                _registrationOrder.Add(typeof(T));
            }

            _services[typeof(T)] = service;
        }

        /// <summary>
        /// The service registered under exactly this type, else the first registered one (in
        /// registration order) that is assignable to it.
        /// </summary>
        internal bool TryResolve(Type type, out object service)
        {
            if (_services.TryGetValue(type, out service))
            {
                return true;
            }

            foreach (Type key in _registrationOrder)
            {
                object candidate = _services[key];

                if (candidate != null && type.IsInstanceOfType(candidate))
                {
                    service = candidate;
                    return true;
                }
            }

            service = null;
            return false;
        }

        /// <summary>
        /// Calls the [TaltaLorInject] methods of every component, base class methods first.
        /// </summary>
        internal void Inject(IEnumerable<MonoBehaviour> components)
        {
            foreach (MonoBehaviour component in components)
            {
                if (!component)
                {
                    continue;
                }

                foreach (MethodInfo method in GetInjectMethods(component.GetType()))
                {
                    Invoke(component, method);
                }
            }
        }

        private void Invoke(MonoBehaviour component, MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[parameters.Length];

            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo parameter = parameters[i];

                if (TryResolve(parameter.ParameterType, out object service))
                {
                    arguments[i] = service;
                }
                else if (parameter.HasDefaultValue)
                {
                    arguments[i] = parameter.DefaultValue;
                }
                else
                {
                    Debug.LogError(
                        $"No service registered for {parameter.ParameterType.Name} " +
                        $"({component.GetType().Name}.{method.Name}, parameter '{parameter.Name}').",
                        component);
                }
            }

            try
            {
                method.Invoke(component, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception, component);
            }
        }

        private static MethodInfo[] GetInjectMethods(Type type)
        {
            if (InjectMethodsCache.TryGetValue(type, out MethodInfo[] cached))
            {
                return cached;
            }

            // Walks from the most derived class up; an override hides the declarations it
            // overrides, so a virtual inject method is called once.
            var methods = new List<MethodInfo>();
            var seen = new HashSet<(System.Reflection.Module, int)>();

            for (Type current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
            {
                var declared = new List<MethodInfo>();

                foreach (MethodInfo method in current.GetMethods(InjectFlags))
                {
                    MethodInfo baseDefinition = method.GetBaseDefinition();

                    if (!seen.Add((baseDefinition.Module, baseDefinition.MetadataToken)))
                    {
                        continue;
                    }

                    if (!method.IsGenericMethodDefinition && method.IsDefined(typeof(TaltaLorInjectAttribute), true))
                    {
                        declared.Add(method);
                    }
                }

                methods.InsertRange(0, declared);
            }

            cached = methods.ToArray();
            InjectMethodsCache[type] = cached;
            return cached;
        }
    }
}
