/*
 * Typed extension accessors for the entity's player-controllable flag, a reactive bool stored
 * under one value key. Each method forwards to the entity's generic value store by that key's Id,
 * so get, try-get, add, has, delete and set all address the same slot. The player installer adds
 * the slot, and the player behaviour reads and writes it.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;

namespace AtomicEntities.GameEntity.Elements
{
    [EntityExtensionsAPI]
    public static class PlayerAPI
    {
        public static readonly ValueKey<IGameEntity, IReactiveVariable<bool>> PlayerControllable = new("PlayerControllable");

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<bool> GetPlayerControllable(this IGameEntity entity) => entity.GetValue<IReactiveVariable<bool>>(PlayerControllable.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayerControllable(this IGameEntity entity, out IReactiveVariable<bool> value) => entity.TryGetValue(PlayerControllable.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayerControllable(this IGameEntity entity, IReactiveVariable<bool> value) => entity.AddValue(PlayerControllable.Id, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayerControllable(this IGameEntity entity) => entity.HasValue(PlayerControllable.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayerControllable(this IGameEntity entity) => entity.DelValue(PlayerControllable.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayerControllable(this IGameEntity entity, IReactiveVariable<bool> value) => entity.SetValue(PlayerControllable.Id, value);
    }
}
