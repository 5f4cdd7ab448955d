/*
 * Serializable holder for an enabled flag and a target Transform.
 */
using System;
using UnityEngine;

namespace Solbetor.Common.Module
{
    [Serializable]
    public class TaltaLorLookAtTarget
    {
        public bool enabled;
        public Transform targetTransform;
    }
}
