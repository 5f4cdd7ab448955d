/*
 * Keeps a process-wide table of animation transition settings, keyed by the hashes of the source
 * and target states. Entries arrive through the Register overloads, and also as a side effect of
 * constructing a TaltaLorAnimTransitionState. A lookup returns the stored data, or a fresh value
 * built from the caller's defaults when no pair matches. A single state is stored under a key
 * whose source and target hashes are equal.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorAnimTransitionRegister
    {
        /// <summary>
        /// Shared by every caller and never cleared here; a later registration for the same key
        /// replaces the earlier one.
        /// </summary>
        private static readonly Dictionary<TaltaLorAnimTransitionKey, TaltaLorAnimTransitionData> _transitions = new();

        public static void Register(TaltaLorAnimTransitionState transitionState)
        {
            // Uses indexer assignment rather than Add, so registering a pair again overwrites it
            // instead of throwing.
            _transitions[transitionState.Key] = transitionState.Data;
        }
        
        public static void Register(TaltaLorAnimState from, TaltaLorAnimState to, float transition, float timeOffset)
        {
            // Constructing the state already registers it, so this call writes the same entry a
            // second time with identical data.
            Register(new TaltaLorAnimTransitionState(new TaltaLorAnimTransitionKey(from.Hash, to.Hash), new TaltaLorAnimTransitionData(transition, timeOffset)));
        }
        
        public static void Register(TaltaLorAnimState single, float transition, float timeOffset)
        {
            Register(new TaltaLorAnimTransitionState(new TaltaLorAnimTransitionKey(single.Hash, single.Hash), new TaltaLorAnimTransitionData(transition, timeOffset)));
        }
        
        /// <summary>
        /// Unlike the hash overloads, this one defaults the fallback transition to 0.2 and logs
        /// both state names on every lookup.
        /// </summary>
        public static TaltaLorAnimTransitionData GetTransitionData(TaltaLorAnimState from, TaltaLorAnimState to, float defTransition = 0.2f, float timeOffset = 0f)
        {
            Debug.Log($"{from.Name} -> {to.Name}");
            return GetTransitionData(from.Hash, to.Hash, defTransition, timeOffset);
        }
        
        public static TaltaLorAnimTransitionData GetTransitionData(int from, int to, float defTransition = 0f, float timeOffset = 0f)
        {
            var key = new TaltaLorAnimTransitionKey(from, to);

            if (_transitions.TryGetValue(key, out var data))
            {
                return data;
            }

            return new TaltaLorAnimTransitionData(defTransition, timeOffset);
        }

        public static TaltaLorAnimTransitionData GetTransitionData(int single, float defTransition = 0f, float timeOffset = 0f)
        {
            var key = new TaltaLorAnimTransitionKey(single, single);

            if (_transitions.TryGetValue(key, out var data))
            {
                return data;
            }

            return new TaltaLorAnimTransitionData(defTransition, timeOffset);
        }
    }

    /// <summary>
    /// Pairs a key with its data. The constructor registers the pair in
    /// TaltaLorAnimTransitionRegister, so creating one changes global state.
    /// </summary>
    public struct TaltaLorAnimTransitionState
    {
        public TaltaLorAnimTransitionKey Key;
        public TaltaLorAnimTransitionData Data;

        public TaltaLorAnimTransitionState(TaltaLorAnimTransitionKey key, TaltaLorAnimTransitionData data)
        {
            Key = key;
            Data = data;
            
            TaltaLorAnimTransitionRegister.Register(this);
        }
    }
}
