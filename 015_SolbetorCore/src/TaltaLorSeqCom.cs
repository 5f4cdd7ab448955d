/*
 * Shortcuts for creating a sequence builder, either with a given token or, as an extension on a
 * MonoBehaviour, with that object's destroy token so its delay steps are cancelled when the object
 * is destroyed.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorSeqCom
    {
        public static TaltaLorSequenceCommandBuilder New(System.Threading.CancellationToken token = default)
        {
            return new TaltaLorSequenceCommandBuilder(token);
        }

        public static TaltaLorSequenceCommandBuilder ExtSeqCom(this MonoBehaviour mono)
        {
            return new TaltaLorSequenceCommandBuilder(mono.destroyCancellationToken);
        }
    }
}
