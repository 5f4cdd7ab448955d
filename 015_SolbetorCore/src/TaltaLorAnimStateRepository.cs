/*
 * Static class exposing a read-only int named BaseLayer.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorAnimStateRepository
    {
        public static readonly int BaseLayer;
    }
}
