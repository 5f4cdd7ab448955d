/*
 * Picks which registered candidate handles a player intent. Candidates are kept sorted by
 * descending priority, and normally the first one that can handle the intent wins. While one
 * candidate holds the lock, only that candidate may handle intents. If another candidate could
 * have handled an intent, the intent is remembered as pending, and it is resolved and executed
 * again once the lock holder unlocks.
 */
using System.Collections.Generic;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using UnityEngine;
using UnityEngine.Events;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class PlayerIntentResolver : IPlayerIntentResolver
    {
        readonly List<IPlayerIntentCandidate> _candidates = new();
        
        IPlayerIntentCandidate _locked;
        PlayerIntent? _pendingIntent;

        public void Add(IPlayerIntentCandidate candidate)
        {
            _candidates.Add(candidate);

            // Sorting on each Add keeps the order that TryResolve scans for its first match; for
            // example, priorities 1 then 5 end up as 5, 1. Equal priorities may swap places,
            // because List.Sort is unstable.
            _candidates.Sort((a, b) => b.ActionPriority.CompareTo(a.ActionPriority));
        }

        public void Lock(IPlayerIntentCandidate candidate)
        {
            // A new Lock replaces any current holder without a check.
            _locked = candidate;
        }

        public void Unlock(IPlayerIntentCandidate candidate)
        {
            // An Unlock from a candidate that does not hold the lock is ignored.
            if (_locked != candidate)
                return;

            _locked = null;

            TryExecutePending();
        }

        public bool TryResolve(in PlayerIntent intent, out IPlayerIntentCandidate candidate)
        {
            if (_locked != null)
            {
                for (var i = 0; i < _candidates.Count; i++)
                {
                    var otherCandidate = _candidates[i];
                    if (otherCandidate == _locked)
                        continue;

                    if (otherCandidate.CanActionHandle(in intent))
                    {
                        // Only the latest such intent is kept, and it is saved even when the
                        // locked candidate also handles it.
                        _pendingIntent = intent;
                        break;
                    }
                }

                if (_locked.CanActionHandle(in intent))
                {
                    candidate = _locked;
                    return true;
                }

                candidate = null;
                return false;
            }

            for (var i = 0; i < _candidates.Count; i++)
            {
                candidate = _candidates[i];
                if (candidate.CanActionHandle(in intent))
                    return true;
            }

            candidate = null;
            return false;
        }

        private bool TryGetPendingIntent(out PlayerIntent intent)
        {
            if (_pendingIntent == null)
            {
                intent = default;
                return false;
            }

            intent = _pendingIntent.Value;
            // Clearing on read means a pending intent is replayed at most once.
            _pendingIntent = null;
            return true;
        }
        
        private void TryExecutePending()
        {
            if (TryGetPendingIntent(out var intent) && TryResolve(in intent, out var candidate))
                candidate.ActionExecute(in intent);
        }
    }
}
