// Replacement for Atomic.Elements: reactive vectors and rotations, set in the inspector.
using System;
using UnityEngine;

namespace Atomic.Elements
{
    [Serializable]
    public class ReactiveVector3 : ReactiveVariable<Vector3>
    {
        public ReactiveVector3()
        {
        }

        public ReactiveVector3(Vector3 value) : base(value)
        {
        }
    }

    [Serializable]
    public class ReactiveQuaternion : ReactiveVariable<Quaternion>
    {
    }
}
