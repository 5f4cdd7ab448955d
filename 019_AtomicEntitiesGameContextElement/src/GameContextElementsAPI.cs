/*
 * Typed extension accessors for a player-context value stored on a game context. Each method
 * forwards to the entity's generic value store using the same key Id, so all six methods read or
 * write one shared slot.
 */
using System.Runtime.CompilerServices;
using Atomic.Entities;
using AtomicEntities.GameContext.Core;
using AtomicEntities.PlayerContext.Core;

namespace AtomicEntities.GameContext.Elements
{
    [EntityExtensionsAPI]
    public static class GameContextElementsAPI
    {
        /// <summary>
        /// The key is named "PlayerContext". Its generic parameters tie the slot to IGameContext
        /// owners and IPlayerContext values.
        /// </summary>
        public static readonly ValueKey<IGameContext, IPlayerContext> PlayerContext = new("PlayerContext");

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IPlayerContext GetPlayerContext(this IGameContext entity)
        {
            // Use TryGetPlayerContext when the value may be absent. How GetValue behaves on a
            // missing key is decided by the entity.
            return entity.GetValue<IPlayerContext>(PlayerContext.Id);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayerContext(this IGameContext entity, out IPlayerContext value)
        {
            return entity.TryGetValue(PlayerContext.Id, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayerContext(this IGameContext entity, IPlayerContext value)
        {
            entity.AddValue(PlayerContext.Id, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayerContext(this IGameContext entity)
        {
            return entity.HasValue(PlayerContext.Id);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayerContext(this IGameContext entity)
        {
            return entity.DelValue(PlayerContext.Id);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayerContext(this IGameContext entity, IPlayerContext value)
        {
            // Add and Set both write the same slot, so any difference between them comes from the
            // entity's AddValue and SetValue.
            entity.SetValue(PlayerContext.Id, value);
        }
    }
}
