/*
 * Optional Vector3: Has tells whether a value was set, and Value returns negative infinity on
 * every axis when it was not.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public class TaltaLorVector3
    {
        public Vector3 Value => _vector3 ?? Vector3.negativeInfinity;

        public bool Has => _vector3.HasValue;

        private Vector3? _vector3;

        public void Set(Vector3 vector3)
        {
            _vector3 = vector3;
        }

        public void Clear()
        {
            _vector3 = null;
        }
    }
}
