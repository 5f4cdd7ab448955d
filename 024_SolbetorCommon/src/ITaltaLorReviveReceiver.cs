/*
 * Revive data carries the instigator GameObject, and receivers get it as a read-only in parameter.
 */
using UnityEngine;

namespace Solbetor.Common
{
    public struct TaltaLorReviveData
    {
        public GameObject Instigator;
    }

    public interface ITaltaLorReviveReceiver
    {
        public void Revive(in TaltaLorReviveData reviveData);
    }
}
