/*
 * Wraps one TaltaLorPrefabPool of transforms in a scene-level singleton. Start points the pool at
 * the scene container and pre-warms prefabs from an optional config asset and then from an
 * inspector list. RentAndReturn rents an instance and schedules its return on a coroutine, which
 * checks the rent count so that a later rent is not cut short. Wait objects are cached per rounded
 * delay in a static map shared by every instance of this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public class TaltaLorTransformPool : TaltaLorSingleton<TaltaLorTransformPool>
    {
        #region Inspector & Fields
        // ReSharper disable InconsistentNaming
        
        private readonly TaltaLorPrefabPool<Transform> _pool = new();
        /// <summary>
        /// Static, so the cache outlives any single pool component; its keys are the rounded
        /// delays.
        /// </summary>
        private static readonly Dictionary<float, WaitForSeconds> _cache = new();

        [SerializeField] private Transform _container;
        [SerializeField] private TaltaLorTransformPoolSo _config;
        [SerializeField] private TaltaLorTransformPoolItem[] _initPrefabs;
        
        #endregion

        #region Props
        
        public TaltaLorPrefabPool<Transform> Pool => _pool;

        #endregion

        #region Init

        protected override void Start()
        {
            base.Start();
            
            // Set before any Init call so that each pool container is created under _container.
            _pool.GlobalContainer = _container;

            if (_config != null)
            {
                // Config entries run first. Because Init only tops up, a prefab listed in both
                // places ends with the larger count: 10 followed by 5 leaves 10.
                foreach (var pfb in _config.prefabs)
                {
                    _pool.Init(pfb.prefab, pfb.count);
                }
            }

            foreach (var pfb in _initPrefabs)
            {
                _pool.Init(pfb.prefab, pfb.count);
            }
        }
        
        #endregion

        #region Rents

        private Transform RentInternal(Transform prefab) => _pool.Rent(prefab);

        /// <summary>
        /// Rents at the origin with identity rotation and no parent, then returns the instance
        /// after delay seconds unless it was returned or rented again in the meantime.
        /// </summary>
        public Transform RentAndReturn(Transform prefab, float delay = 1f)
        {
            var poolable = RentInternal(prefab);
            ReturnAfter(poolable, delay);
            return poolable;
        }

        public Transform RentAndReturn(Transform prefab, Vector3 position, Quaternion rotation, float delay = 1f)
        {
            var poolable = RentInternal(prefab);
            // The pose is applied after renting, when the instance is already active.
            poolable.SetPositionAndRotation(position, rotation);
            ReturnAfter(poolable, delay);
            return poolable;
        }

        #endregion

        #region Returns

        private void ReturnAfter(Transform obj, float delay)
        {
            StartCoroutine(ReturnRoutine(obj, delay));
        }

        private IEnumerator ReturnRoutine(Transform obj, float delay)
        {
            // Read before the wait, so any Rent of the same instance during the delay raises the
            // count and blocks this return.
            var rentCount = _pool.RentCount(obj);
            yield return GetCustomDelay(delay);
            // Skipped if the object was destroyed or deactivated, i.e. already returned, or rented
            // again since, so it is not returned a second time or taken from its new renter.
            if (obj && obj.gameObject.activeSelf && _pool.RentCount(obj) == rentCount)
            {
                _pool.Return(obj);
            }
        }

        private WaitForSeconds GetCustomDelay(float delay)
        {
            // Delays that differ only beyond the rounding share one cached WaitForSeconds, which
            // waits the rounded time rather than the exact delay.
            var roundTo = delay.ExtRoundTo(2);
            if (!_cache.TryGetValue(roundTo, out var w))
            {
                w = new WaitForSeconds(roundTo);
                _cache[roundTo] = w;
            }
            return w;
        }
        
        #endregion

        // ReSharper restore InconsistentNaming
    }

    #region Configs

    [Serializable]
    public class TaltaLorTransformPoolItem
    {
        public Transform prefab;
        /// <summary>
        /// The number of idle instances handed to Init, which tops up to it rather than adding it.
        /// </summary>
        public int count = 100;
    }

    [CreateAssetMenu(fileName = "TaltaLorTransformPoolSo", menuName = "Solbetor/New TaltaLorTransformPoolSo")]
    public class TaltaLorTransformPoolSo : TaltaLorScriptableObject
    {
        public TaltaLorTransformPoolItem[] prefabs;
    }
    #endregion
}
