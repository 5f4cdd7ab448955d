/*
 * Serializable base whose ApplyFrom and ApplyTo copy public writable fields between two instances
 * of exactly the same runtime type, rejecting null arguments before the helper is called.
 */
using System;

namespace Solbetor.Core
{
    [Serializable]
    public abstract class TaltaLorCopyable : ITaltaLorCopyable
    {
        public void ApplyFrom(TaltaLorCopyable from)
        {
            if (from == null)
                throw new ArgumentNullException(nameof(from));

            TaltaLorCopyableHelper.CopySameType(from, this);
        }

        public void ApplyTo(TaltaLorCopyable to)
        {
            if (to == null)
                throw new ArgumentNullException(nameof(to));

            TaltaLorCopyableHelper.CopySameType(this, to);
        }

    }
}
