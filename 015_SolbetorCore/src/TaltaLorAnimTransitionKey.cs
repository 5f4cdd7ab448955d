/*
 * Equality compares both fields in order, so a transition and its reverse, such as (1, 2) and (2,
 * 1), are different keys.
 */
using System;

namespace Solbetor.Core
{
    /// <summary>
    /// (from, to) pair of state hashes, used as a dictionary key.
    /// </summary>
    public readonly struct TaltaLorAnimTransitionKey : IEquatable<TaltaLorAnimTransitionKey>
    {
        public readonly int From;
        public readonly int To;

        public TaltaLorAnimTransitionKey(int from, int to)
        {
            From = from;
            To = to;
        }

        public bool Equals(TaltaLorAnimTransitionKey other) => From == other.From && To == other.To;

        /// <summary>
        /// A null or any other boxed type gives false.
        /// </summary>
        public override bool Equals(object obj) => obj is TaltaLorAnimTransitionKey other && Equals(other);

        /// <summary>
        /// Mixes both fields, so keys that are equal by Equals get the same hash.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(From, To);
    }
}
