/*
 * Scene singleton over a prefab-keyed TaltaLorPrefabPool of Transforms, with idle instances parked
 * under _container. Rent and return calls pass straight through to the pool.
 * PrefabRentAndReturnDelay also schedules an automatic return: a coroutine on this object waits,
 * then returns the instance only if it still belongs to the same rental. The coroutine waits on
 * WaitForSeconds objects kept in a static cache, so equal delays reuse one object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public sealed class YuGfPrefabPool : TaltaLorSingleton<YuGfPrefabPool>, ITaltaLorPrefabPoolDelay
    {
        [SerializeField] private Transform _container;

        private readonly TaltaLorPrefabPool<Transform> _pool = new TaltaLorPrefabPool<Transform>();
        /// <summary>
        /// Static, so it is shared across instances and scene loads; it gains one entry per
        /// distinct key and is never cleared.
        /// </summary>
        private static readonly Dictionary<float, WaitForSeconds> _cache = new Dictionary<float, WaitForSeconds>();

        protected override void AwakeOnce()
        {
            base.AwakeOnce();
            _pool.GlobalContainer = _container;
        }

        public void PoolInit(Transform prefab, int count)
        {
            _pool.Init(prefab, count);
        }

        public Transform PoolRent(Transform prefab, Vector3 position, Quaternion rotation)
        {
            return _pool.Rent(prefab, position, rotation, null);
        }

        public Transform PoolRent(Transform prefab, Transform parent)
        {
            return _pool.Rent(prefab, parent);
        }

        public void PoolReturn(Transform prefabOrInstance)
        {
            _pool.Return(prefabOrInstance);
        }


        /// <summary>
        /// Rents without a parent, places the instance, and schedules its return. Callers should
        /// not keep using the instance after delay seconds.
        /// </summary>
        public Transform PrefabRentAndReturnDelay(Transform prefab, Vector3 position, Quaternion rotation,
            float delay = 1f)
        {
            Transform instance = _pool.Rent(prefab);

            instance.SetPositionAndRotation(position, rotation);

            ReturnAfter(instance, delay);

            return instance;
        }


        private void ReturnAfter(Transform obj, float delay)
        {
            // The coroutine runs on this component, so destroying or disabling it stops pending
            // returns.
            StartCoroutine(ReturnRoutine(obj, delay));
        }

        private IEnumerator ReturnRoutine(Transform obj, float delay)
        {
            // Taken before the wait, so the check after it can tell whether the instance was
            // rented again in the meantime.
            int rentCount = _pool.RentCount(obj);
            yield return GetCustomDelay(delay);

            // Unity's null check ends the routine if the instance was destroyed during the wait.
            if (!obj)
            {
                yield break;
            }

            // An inactive instance is taken to be returned already, which avoids returning it
            // twice; one rented again since belongs to its new renter.
            if (!obj.gameObject.activeSelf || _pool.RentCount(obj) != rentCount)
            {
                yield break;
            }

            _pool.Return(obj);
        }

        private WaitForSeconds GetCustomDelay(float delay)
        {
            // The key is the delay after ExtRoundTo(2), and the wait uses that key rather than the
            // raw delay.
            float key = delay.ExtRoundTo(2);

            if (!_cache.TryGetValue(key, out WaitForSeconds wait))
            {
                wait = new WaitForSeconds(key);
                _cache[key] = wait;
            }

            return wait;
        }
    }
}
