/*
 * Typed accessors for the three values the player context carries: the controlled game entity, the
 * camera manager and the player input. Each key pairs a name with an Id, and every accessor passes
 * that Id to the context's keyed value storage. The six methods for each value differ only in
 * which storage call they make. InputBehaviour.Init reads all three with Get, so installers must
 * add them before it runs.
 */
using System.Runtime.CompilerServices;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.PlayerContext.Core;
using Atomic.Entities;
using Solbetor.ExtCamera;
using Solbetor.ExtInput;

namespace AtomicEntities.PlayerContext.Elements
{
    [EntityExtensionsAPI]
    public static class PlayerContextElementsAPI
    {
        /// <summary>
        /// Filled by SpawnGameEntityInstaller with the spawned player entity.
        /// </summary>
        public static readonly ValueKey<IPlayerContext, IGameEntity> GameEntity =
            new("GameEntity");
        /// <summary>
        /// Filled by SpawnGameEntityInstaller with the camera manager instance it spawns.
        /// </summary>
        public static readonly ValueKey<IPlayerContext, YuCaCameraManager> CameraManager =
            new("CameraManager");
        /// <summary>
        /// Filled by InputInstaller with the default player input.
        /// </summary>
        public static readonly ValueKey<IPlayerContext, YuInPlayerInput> PlayerInput =
            new("PlayerInput");

        /// <summary>
        /// Reads the entity by the GameEntity key's Id. Where the entity may be absent,
        /// TryGetGameEntity or HasGameEntity lets the caller check first.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGameEntity GetGameEntity(this IPlayerContext entity) =>
            entity.GetValue<IGameEntity>(GameEntity.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetGameEntity(this IPlayerContext entity,
            out IGameEntity value) => entity.TryGetValue(GameEntity.Id, out value);
        /// <summary>
        /// Add and Set go to separate storage calls, and the installers here use Add once for each
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddGameEntity(this IPlayerContext entity, IGameEntity value) =>
            entity.AddValue(GameEntity.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasGameEntity(this IPlayerContext entity) =>
            entity.HasValue(GameEntity.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelGameEntity(this IPlayerContext entity) =>
            entity.DelValue(GameEntity.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetGameEntity(this IPlayerContext entity, IGameEntity value) =>
            entity.SetValue(GameEntity.Id, value);

        /// <summary>
        /// The camera manager group has the same shape as the game entity group, keyed by
        /// CameraManager.Id.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static YuCaCameraManager GetCameraManager(this IPlayerContext entity) =>
            entity.GetValue<YuCaCameraManager>(CameraManager.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetCameraManager(this IPlayerContext entity,
            out YuCaCameraManager value) => entity.TryGetValue(CameraManager.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddCameraManager(this IPlayerContext entity, YuCaCameraManager value) =>
            entity.AddValue(CameraManager.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasCameraManager(this IPlayerContext entity) =>
            entity.HasValue(CameraManager.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelCameraManager(this IPlayerContext entity) =>
            entity.DelValue(CameraManager.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetCameraManager(this IPlayerContext entity, YuCaCameraManager value) =>
            entity.SetValue(CameraManager.Id, value);

        /// <summary>
        /// The input group has the same shape, keyed by PlayerInput.Id, and GetPlayerInput is the
        /// call InputBehaviour.Init makes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static YuInPlayerInput GetPlayerInput(this IPlayerContext entity) =>
            entity.GetValue<YuInPlayerInput>(PlayerInput.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayerInput(this IPlayerContext entity,
            out YuInPlayerInput value) => entity.TryGetValue(PlayerInput.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayerInput(this IPlayerContext entity, YuInPlayerInput value) =>
            entity.AddValue(PlayerInput.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayerInput(this IPlayerContext entity) =>
            entity.HasValue(PlayerInput.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayerInput(this IPlayerContext entity) =>
            entity.DelValue(PlayerInput.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayerInput(this IPlayerContext entity, YuInPlayerInput value) =>
            entity.SetValue(PlayerInput.Id, value);
    }
}
