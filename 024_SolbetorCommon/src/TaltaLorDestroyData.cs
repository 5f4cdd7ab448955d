/*
 * Data passed on destruction, holding only the instigating GameObject.
 */
using UnityEngine;

namespace Solbetor.Common
{
    public struct TaltaLorDestroyData
    {
        public GameObject Instigator;
    }
}
