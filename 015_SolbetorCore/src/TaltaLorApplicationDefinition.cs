/*
 * Stores services by type, one instance per type argument, and is the base for concrete
 * application definitions. Subclasses add services with Register, typically while overriding
 * InitializeAsync. Any caller can then look them up with Get or TryGet. A null service or a second
 * registration for the same type throws.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace Solbetor.Core
{
    public abstract class TaltaLorApplicationDefinition : ITaltaLorApplication
    {
        /// <summary>
        /// Keyed by the exact type argument used at registration, so a service registered as an
        /// interface is found only through that interface, not its concrete type.
        /// </summary>
        private readonly Dictionary<Type, object> _services = new();

        public T Get<T>() where T : class
        {
            // Returns null when the type was never registered, rather than throwing.
            return TryGet<T>(out var service)
                ? service
                : default;
        }
        
        public bool TryGet<T>(out T service) where T : class
        {
            if (_services.TryGetValue(typeof(T), out var value))
            {
                // The cast matches because Register stores each value under its own type argument.
                service = (T)value;
                return true;
            }

            service = default;
            return false;
        }

        protected void Register<T>(T service) where T : class
        {
            if (service is null)
                throw new ArgumentNullException(nameof(service));

            var type = typeof(T);

            if (!_services.TryAdd(type, service))
                throw new InvalidOperationException($"Service [{type.Name}] is already registered in {nameof(ITaltaLorApplication)}.");
        }
        
        /// <summary>
        /// The default completes immediately without registering anything.
        /// </summary>
        public virtual UniTask InitializeAsync() => UniTask.CompletedTask;
    }
}
