/*
 * Contract that tracks targets by position and picks one that lies within a radius of a point and
 * passes a predicate.
 */
using System;
using UnityEngine;

namespace Solbetor.Core
{
    public interface IEntityTargetSystem<T>
    {
        void Register(T target, Vector3 position);
        void Unregister(T target);
        void UpdatePosition(T target, Vector3 position);
        bool TryGetTarget(Vector3 position, float radius, Predicate<T> predicate, out T target);
    }
}
