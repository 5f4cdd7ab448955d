/*
 * Decides whether the character may collide with a given collider: the shared boolean condition
 * must hold, and the collider must not be in the ignore list.
 */
using Atomic.Elements;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Kinematic.Motor
{
    [Serializable]
    public sealed class YuKimCollisionComponent : YuKimBaseComponent
    {
        public readonly IExpression<bool> CanCollideWithCondition = new AndExpression(4);
        public List<Collider> ignoredColliders = new List<Collider>();

        public bool CanCollideWithAsValue => CanCollideWithCondition.Invoke();
        public override bool CanCollideWith(Collider coll)
        {
            if (!CanCollideWithCondition.Invoke()) return false;
            // The Count check skips the linear Contains search when nothing is ignored.
            if ((ignoredColliders.Count > 0) && (ignoredColliders.Contains(coll))) return false;
            return true;
        }

    }
}
