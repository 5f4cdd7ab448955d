using System;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// A Vector3 held in a class, so the inspector can show it where an object is expected.
    /// </summary>
    [Serializable]
    public class TaltaLorVector3AsObject
    {
        [SerializeField] private Vector3 _vector;

        public TaltaLorVector3AsObject(Vector3 vector)
        {
            _vector = vector;
        }
    }
}
