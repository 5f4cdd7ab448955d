/*
 * Prefab-keyed pooling contracts. Instances are rented per prefab, with an optional parent or
 * pose, returned by prefab or by instance, and disposed per prefab or all at once. A second
 * contract rents a Transform at a pose and takes a delay that defaults to 1.
 */
using System;
using UnityEngine;

namespace Solbetor.Core
{
    public interface ITaltaLorPrefabPool<E> : IDisposable
    {
        void Init(E prefab, int count);
        E   Rent(E prefab);
        E   Rent(E prefab, Transform parent);
        E   Rent(E prefab, Vector3 position, Quaternion rotation, Transform parent = null);
        void Return(E prefabOrInstance);
        void Dispose(E prefab);
    }
    
    public interface ITaltaLorPrefabPoolDelay
    {
        Transform PrefabRentAndReturnDelay(Transform prefab, Vector3 position, Quaternion rotation, float delay = 1f);
    }
}
