using System.Linq;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Scene installer: in its Awake it fills a container and calls the [TaltaLorInject] methods
    /// of every component of its scene, inactive ones included, so they are injected before any
    /// Start.
    /// </summary>
    public abstract class TaltaLorMonoServiceInstaller : TaltaLorMonoBehaviour
    {
        public abstract void ServiceInstall(TaltaLorServiceContainer container);

        private void Awake()
        {
            var container = new TaltaLorServiceContainer();
            ServiceInstall(container);

            var scene = gameObject.scene;
            var components = FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Include, FindObjectsSortMode.None)
                .Where(component => component.gameObject.scene == scene);

            container.Inject(components);
        }
    }
}
