namespace Solbetor.Core
{
    /// <summary>
    /// Process-wide service registry; TaltaLorDi injects its services into spawned objects.
    /// </summary>
    public sealed class TaltaLorServiceLocator
    {
        public static TaltaLorServiceLocator Default { get; } = new TaltaLorServiceLocator();

        private readonly TaltaLorServiceContainer _container = new TaltaLorServiceContainer();

        /// <summary>
        /// Keyed by the static type T; registering the same T again replaces the service.
        /// </summary>
        public void Register<T>(T service)
        {
            _container.Register(service);
        }

        internal TaltaLorServiceContainer Container => _container;
    }
}
