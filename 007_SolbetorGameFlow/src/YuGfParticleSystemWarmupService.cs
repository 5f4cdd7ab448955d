/*
 * Gathers particle systems from up to three sources into a set, which drops duplicates: the scene,
 * warmup providers, and temporary instances of configured prefabs. Each system is stopped, cleared
 * and played. Two Update ticks then pass, and each system is stopped and cleared again. A finally
 * block destroys the prefab instances even on early return or exception. After that comes an
 * optional scaled-time delay.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    [CreateAssetMenu(fileName = "YuGfParticleSystemWarmupService", menuName = "Solbetor/GameFlow/Warmup/New YuGfParticleSystemWarmupService")]
    public class YuGfParticleSystemWarmupService : YuGfWarmupServiceConfig
    {
        /// <summary>
        /// When true, every ParticleSystem in loaded scenes is collected, inactive ones included.
        /// </summary>
        [SerializeField]
        private bool _allParticleSystemInScene = true;
        /// <summary>
        /// When true, every MonoBehaviour implementing IYuGfWarmupProvider adds its objects to one
        /// shared list.
        /// </summary>
        [SerializeField]
        private bool _allProviderInScene = true;
        /// <summary>
        /// Each non-null prefab is instantiated, forced active and scanned for particle systems. It
        /// is destroyed afterwards.
        /// </summary>
        [SerializeField]
        private GameObject[] _prefabs;
        /// <summary>
        /// Seconds waited after cleanup. Zero or negative skips the wait.
        /// </summary>
        [SerializeField]
        private float _delay = 1f;


        public override async UniTask Warmup()
        {
            var systems = new HashSet<ParticleSystem>();
            var tempComponents = new List<Component>();
            var prefabInstances = new List<GameObject>();

            try
            {
                if (_allParticleSystemInScene)
                {
                    foreach (var system in FindObjectsByType<ParticleSystem>(FindObjectsInactive.Include, FindObjectsSortMode.None))
                    {
                        if (system != null) systems.Add(system);
                    }
                }

                if (_allProviderInScene)
                {
                    // Scans all MonoBehaviours, including inactive ones, and keeps only those
                    // implementing the provider interface. Each provider appends to
                    // tempComponents, and none of them replaces it.
                    foreach (var behaviour in FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Include, FindObjectsSortMode.None))
                    {
                        if (behaviour is IYuGfWarmupProvider provider)
                        {
                            provider.CollectWarmupObjects(tempComponents);
                        }
                    }
                }

                foreach (var component in tempComponents)
                {
                    // Unity's overloaded null check also skips components that are already
                    // destroyed.
                    if (component == null) continue;
                    if (component is ParticleSystem pSystem)
                    {
                        systems.Add(pSystem);
                        continue;
                    }
                    // A component that is not itself a particle system contributes every system in
                    // its hierarchy, inactive children included.
                    foreach (var system in component.GetComponentsInChildren<ParticleSystem>(true))
                    {
                        if (system != null) systems.Add(system);
                    }
                }

                if (_prefabs != null)
                {
                    foreach (var prefab in _prefabs)
                    {
                        if (prefab == null) continue;
                        var instance = Instantiate(prefab);
                        // Forced active so that the instance's systems can play even if the prefab
                        // was saved inactive.
                        instance.SetActive(true);
                        prefabInstances.Add(instance);

                        foreach (var system in instance.GetComponentsInChildren<ParticleSystem>(true))
                        {
                            if (system != null) systems.Add(system);
                        }
                    }
                }

                if (systems.Count == 0)
                {
                    // Returning here still runs the finally cleanup but skips the trailing _delay
                    // wait.
                    return;
                }

                // A list snapshot gives both loops the same order, and its Count is the number
                // logged.
                var systemsToWarmup = new List<ParticleSystem>(systems);
                foreach (var system in systemsToWarmup)
                {
                    if (system == null) continue;
                    // withChildren is false, so only this system restarts. Child systems restart
                    // through their own entries in the set.
                    system.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
                    system.Play(false);
                }

                // Two Update yields let the restarted systems run for a couple of frames before
                // they are cleared.
                await UniTask.Yield(PlayerLoopTiming.Update);
                await UniTask.Yield(PlayerLoopTiming.Update);

                foreach (var system in systemsToWarmup)
                {
                    if (system == null) continue;
                    system.Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
                }

                Debug.Log($"[ParticleWarmup] Complete. ParticleSystems: {systemsToWarmup.Count}");
            }
            finally
            {
                // Runs on success, on early return and on exception, so prefab instances never
                // outlive the warmup.
                foreach (var instance in prefabInstances)
                {
                    if (instance != null) Destroy(instance);
                }
            }

            if (_delay > 0f)
            {
                // DeltaTime delay follows Time.timeScale. With a timeScale of 0 it does not
                // advance.
                await UniTask.Delay(TimeSpan.FromSeconds(_delay), DelayType.DeltaTime, PlayerLoopTiming.Update);
            }
        }

        /// <summary>
        /// Logs each system's hierarchy path, built by ExtParentNames with " / " separators. The
        /// system is passed as the log context object.
        /// </summary>
        private static void LogWarmupParticleSystems(IEnumerable<ParticleSystem> systems)
        {
            foreach (var system in systems)
            {
                if (system == null) continue;
                Debug.Log(
                    $"[ParticleWarmup] {system.transform.ExtParentNames(" / ", true)}",
                    system
                );
            }
        }
    }
}
