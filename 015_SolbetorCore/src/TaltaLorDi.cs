using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Instantiate that also injects the services of <see cref="TaltaLorServiceLocator.Default"/>
    /// into the [TaltaLorInject] methods of the new hierarchy. The copy is made under an inactive
    /// staging object, so injection happens before any of its Awake, OnEnable or Start.
    /// </summary>
    public static class TaltaLorDi
    {
        public static T Instantiate<T>(T prefab, Transform parent) where T : Object
        {
            return Spawn(prefab, parent, null, Quaternion.identity);
        }

        /// <summary>
        /// Placed like Object.Instantiate(prefab, parent): the prefab's local pose under parent.
        /// Every mode spawns a copy and injects it.
        /// </summary>
        public static T Instantiate<T>(T prefab, Transform parent, TaltaLorInstantiateMode mode) where T : Object
        {
            return Spawn(prefab, parent, null, Quaternion.identity);
        }

        /// <summary>
        /// Placed like Object.Instantiate(prefab, position, rotation, parent): world pose given,
        /// local scale of the prefab. Every mode spawns a copy and injects it.
        /// </summary>
        public static T Instantiate<T>(T prefab, Vector3 position, Quaternion rotation, Transform parent, TaltaLorInstantiateMode mode)
            where T : Object
        {
            return Spawn(prefab, parent, position, rotation);
        }

        private static T Spawn<T>(T prefab, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            if (!(prefab is GameObject) && !(prefab is Component))
            {
                // Assets such as ScriptableObjects have no hierarchy to inject.
                return Object.Instantiate(prefab);
            }

            // Created in the active scene, so a copy without parent stays in that scene.
            var staging = new GameObject(nameof(TaltaLorDi));
            staging.SetActive(false);

            try
            {
                T instance = Object.Instantiate(prefab, staging.transform, false);
                GameObject instanceObject = instance is Component component ? component.gameObject : instance as GameObject;

                TaltaLorServiceLocator.Default.Container.Inject(instanceObject.GetComponentsInChildren<MonoBehaviour>(true));

                // Leaving the inactive staging object wakes the copy up (if parent is active).
                Transform instanceTransform = instanceObject.transform;
                instanceTransform.SetParent(parent, false);

                if (position.HasValue)
                {
                    instanceTransform.SetPositionAndRotation(position.Value, rotation);
                }

                return instance;
            }
            finally
            {
                Object.DestroyImmediate(staging);
            }
        }
    }
}
