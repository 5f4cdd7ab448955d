/*
 * Keeps reusable instances of prefabs, grouped by a name key built from the prefab or instance
 * name. Each group has a stack of idle instances and a container transform placed under
 * GlobalContainer. Rent pops an idle instance or creates a new one, places it, activates it and
 * raises a per-instance rent counter. Return deactivates the instance and pushes it back under its
 * container. Init, or the first Rent of an unknown key, creates the group and pre-warms it.
 * Dispose destroys the idle instances and the containers, and subclasses change naming and
 * lifecycle through the virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Solbetor.Core
{
    public class TaltaLorPrefabPool<E> : ITaltaLorPrefabPool<E>, IDisposable
        where E : Transform    
    {
        /// <summary>
        /// Keyed by GetPrefabName, so a prefab and its instances share one group as long as their
        /// names reduce to the same string.
        /// </summary>
        private readonly Dictionary<string, Pool> _pools = new();

        /// <summary>
        /// How often each instance was rented, so a delayed return can tell that it was rented again.
        /// </summary>
        private readonly Dictionary<E, int> _rentCounts = new();
        
        /// <summary>
        /// Parent of every pool container made by CreatePool, so it must be set before the first
        /// pool is created; changing it later does not move existing containers.
        /// </summary>
        [field: SerializeField] public Transform GlobalContainer { get; set; }
        /// <summary>
        /// Number of instances pre-created when Rent meets a key that has no pool yet; Init uses
        /// its own count instead.
        /// </summary>
        [field: SerializeField] public int DefaultPreWarmCount { get; set; } = 2;        
        
        /// <summary>
        /// Matches a trailing number in parentheses with optional spaces before it, so "Coin (3)"
        /// becomes "Coin".
        /// </summary>
        private const string NumberPattern = "\\s*\\(\\d+\\)$";

        #region Init

        /// <summary>
        /// Pushes straight onto the idle stack, so pre-warmed instances stay inactive (see
        /// OnCreate) under the pool container. They get the key as their name, so GetPrefabName on
        /// them finds this pool.
        /// </summary>
        private void PreWarm(E prefab, Pool pool, int count)
        {
            var prefabName = GetPrefabName(prefab);

            for (var i = 0; i < count; i++)
            {
                var created = CreatePrefab(prefab, pool.PoolContainer);
                created.name = prefabName;
                pool.PoolStack.Push(created);
            }
        }

        /// <summary>
        /// Tops the idle stack up to count rather than adding count: with 5 idle and count 3
        /// nothing is made, and with 2 idle and count 5 three are created. Rented instances are not
        /// counted.
        /// </summary>
        public void Init(E prefab, int count)
        {
            var poolName = GetPrefabName(prefab);

            if (!_pools.TryGetValue(poolName, out var pool))
            {
                pool = CreatePool(poolName);
                _pools.Add(poolName, pool);
            }

            var needToCreateCount = count - pool.PoolStack.Count;
            if (needToCreateCount > 0)
            {
                PreWarm(prefab, pool, needToCreateCount);
            }
        }

        #endregion

        #region Rent

        /// <summary>
        /// Returns 0 for an instance that was never rented; callers take this value first and
        /// compare it later to notice a new rent of the same instance.
        /// </summary>
        public int RentCount(E instance) => _rentCounts.TryGetValue(instance, out var count) ? count : 0;

        public E Rent(E prefab) => Rent(prefab, Vector3.zero, Quaternion.identity);
        /// <summary>
        /// The instance ends up at the parent's world position and rotation and becomes the
        /// parent's child.
        /// </summary>
        public E Rent(E prefab, Transform parent) => Rent(prefab, parent.position, parent. rotation, parent);

        public E Rent(E prefab, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var poolName = GetPrefabName(prefab);

            // 1. 키가 없으면 (Try + Create를 한번에 시도)
            // POOL: 없으면 새로 생성 (pool 및 container도 생성됨)
            if (!_pools.TryGetValue(poolName, out var pool))
            {
                pool = CreatePool(poolName);
                _pools.Add(poolName, pool);
                PreWarm(prefab, pool, DefaultPreWarmCount);
            }

            // When a parent is given, a reused instance moves out of the pool container into it.
            // Otherwise the instance stays under the pool container while rented.
            var container = parent != null ? parent : pool.PoolGameObject;
            
            // 2. 재사용 시도 (Fast Path)
            if (pool.PoolStack.TryPop(out var instance))
            {
                var instanceTransform = instance.transform;
                // The instance is parented without keeping its world pose, and the pose is then
                // set in world space, so it ends at the given position and rotation whatever the
                // container's transform is.
                instanceTransform.SetParent(container, false);
                instanceTransform.SetPositionAndRotation(position, rotation);
            }
            else
            {
                // 3. 없으면 생성
                instance = CreatePrefab(prefab, container);
                // Renamed to the key so that a later Return of this instance resolves to the same
                // pool.
                instance.name = poolName;
                instance.transform.SetPositionAndRotation(position, rotation);
            }

            _rentCounts[instance] = RentCount(instance) + 1;
            OnRent(instance);
            return instance;
        }

        #endregion

        #region Returns

        public void Return(E prefabOrInstance)
        {
            // The key comes from the object's current name, so an instance renamed after renting
            // lands in another pool or creates one.
            var poolName = GetPrefabName(prefabOrInstance);

            if (!_pools.TryGetValue(poolName, out var pool))
            {
                pool = CreatePool(poolName);
                _pools.Add(poolName, pool);
            }

            // Stops a double return, so an instance that is already idle is not pushed twice;
            // Contains scans the whole stack.
            if (pool.PoolStack.Contains(prefabOrInstance))
            {
                return;
            }

            OnReturn(prefabOrInstance);

            var instanceTransform = prefabOrInstance.transform;
            instanceTransform.SetParent(pool.PoolContainer, false);
            pool.PoolStack.Push(prefabOrInstance);
        }

        #endregion

        #region Disposes

        // Called from outside (Owner)
        public void Dispose(E prefab)
        {
            // Only the idle instances on the stack are destroyed; instances still rented stay
            // alive and belong to no pool afterwards.
            var poolName = GetPrefabName(prefab);

            if (!_pools.Remove(poolName, out var pool))
            {
                return;
            }

            foreach (var item in pool.PoolStack)
            {
                OnDispose(item);
                UnityEngine.Object.Destroy(item.gameObject);
            }

            UnityEngine.Object.Destroy(pool.PoolGameObject.gameObject);
        }

        /// <summary>
        /// Does what Dispose(prefab) does for every pool, then empties the map so that later Rent
        /// calls build pools from scratch.
        /// </summary>
        public void Dispose()
        {
            foreach (var (_, pool) in _pools)
            {
                foreach (var item in pool.PoolStack)
                {
                    OnDispose(item);
                    UnityEngine.Object.Destroy(item.gameObject);
                }

                UnityEngine.Object.Destroy(pool.PoolGameObject.gameObject);
            }

            _pools.Clear();
        }

        #endregion

        #region Virtual
        
        /// <summary>
        /// Strips the trailing "(n)" and then whitespace from the name, so "Coin (12)" and "Coin"
        /// give the same key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected virtual string GetPrefabName(E prefab) => Regex.Replace(prefab.name, NumberPattern, string.Empty).Trim();
        
        /// <summary>
        /// Runs once for each created instance before it is pushed or rented; by default new
        /// instances stay inactive until OnRent.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected virtual void OnCreate(E prefabInstance) => prefabInstance.gameObject.SetActive(false);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected virtual void OnRent(E prefabInstance) => prefabInstance.gameObject.SetActive(true);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected virtual void OnReturn(E prefabInstance) => prefabInstance.gameObject.SetActive(false);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected virtual void OnDispose(E prefabInstance) {}

        #endregion

        #region Struct

        /// <summary>
        /// CreatePool sets PoolContainer and PoolGameObject to the same transform.
        /// </summary>
        private sealed class Pool
        {
            public Stack<E> PoolStack;
            public Transform PoolContainer;
            public Transform PoolGameObject;
        }

        #endregion

        #region Helpers

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private Pool CreatePool(string poolName)
        {
            // For the key "Coin" the container is named "<Coin_Pool>".
            var poolContainer = new GameObject("<" + poolName + "_Pool>");
            var containerTransform = poolContainer.transform;
            containerTransform.SetParent(GlobalContainer, false);

            return new Pool
            {
                PoolStack = new Stack<E>(),
                PoolContainer = containerTransform,
                PoolGameObject = poolContainer.transform,
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private E CreatePrefab(E prefab, Transform container)
        {
            // TaltaLorDi.Instantiate creates the copy under container, and OnCreate then runs on
            // it.
            var instance = TaltaLorDi.Instantiate(prefab, container);
            OnCreate(instance);
            return instance;
        }

        #endregion
    }
}
