/*
 * Abstract MonoBehaviour base that adds two public debug flags, serialized by Unity, each with a
 * setter for toggling from code.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public abstract class TaltaLorMonoBehaviour : MonoBehaviour
    {
        public bool isDebugging;
        public bool isDebuggingTick;

        public void SetIsDebugging(bool value)
        {
            isDebugging = value;
        }

        public void SetIsDebuggingTick(bool value)
        {
            isDebuggingTick = value;
        }
    }
}
