/*
 * Actions that can handle a PlayerIntent, each reporting a priority, and a resolver that collects
 * them, picks one for a given intent and can lock or unlock individual actions.
 */
namespace AtomicEntities.GameEntity.Elements
{
    public interface IPlayerIntentCandidate
    {
        int ActionPriority { get; }
        bool CanActionHandle(in PlayerIntent intent);
        void ActionExecute(in PlayerIntent intent);
    }

    public interface IPlayerIntentResolver
    {
        void Add(IPlayerIntentCandidate candidate);
        bool TryResolve(in PlayerIntent intent, out IPlayerIntentCandidate candidate);
        void Lock(IPlayerIntentCandidate action);
        void Unlock(IPlayerIntentCandidate action);
    }
}
