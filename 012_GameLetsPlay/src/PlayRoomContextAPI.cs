/*
 * Defines typed keys for values stored on a play room context and wraps the entity's generic value
 * store in extension methods, one set per key. Each key binds IPlayRoomContext to one value type.
 * Every Get, TryGet, Add, Has, Del and Set helper passes that key's Id and, when reading, the
 * matching type argument, so callers never write the Id or type by hand. The keys fall into four
 * groups: room state and completion request, timer requests and completion event, player enter and
 * exit events with the current occupant list, and the starting state's begin and end events. The
 * helpers only forward to the entity, which owns storage and lookup.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;

namespace Game.LetsPlay
{
    [EntityExtensionsAPI]
    public static class PlayRoomContextAPI
    {
        /// <summary>
        /// Holds the reactive variable itself rather than a plain state value, so readers fetch one
        /// shared object and watch it; the value type here must match the type argument the helpers
        /// below pass to the entity.
        /// </summary>
        public static readonly ValueKey<IPlayRoomContext, IReactiveVariable<PlayRoomState>> PlayRoomState = new("PlayRoomState");
        /// <summary>
        /// Four keys share the IRequest type and three share IEvent, so a helper that used the
        /// wrong key's Id would still compile; each helper must keep to its own key.
        /// </summary>
        public static readonly ValueKey<IPlayRoomContext, IRequest> PlayRoomCompleteRequest = new("PlayRoomCompleteRequest");
        public static readonly ValueKey<IPlayRoomContext, IRequest> TimerStartRequest = new("TimerStartRequest");
        public static readonly ValueKey<IPlayRoomContext, IRequest> TimerStopRequest = new("TimerStopRequest");
        public static readonly ValueKey<IPlayRoomContext, IRequest> TimerResetRequest = new("TimerResetRequest");
        public static readonly ValueKey<IPlayRoomContext, IEvent> TimerCompleteEvent = new("TimerCompleteEvent");
        /// <summary>
        /// Entered and exited events carry the IGameEntity that crossed the zone; the helpers here
        /// store these events and the PlayersInZone list separately and do not link them.
        /// </summary>
        public static readonly ValueKey<IPlayRoomContext, IEvent<IGameEntity>> PlayerEnteredEvent = new("PlayerEnteredEvent");
        public static readonly ValueKey<IPlayRoomContext, IEvent<IGameEntity>> PlayerExitedEvent = new("PlayerExitedEvent");
        /// <summary>
        /// Declared as IReadOnlyList, so code reading through GetPlayersInZone cannot add or remove
        /// players, though the object given to AddPlayersInZone may still be changed by whoever
        /// holds it as a mutable list.
        /// </summary>
        public static readonly ValueKey<IPlayRoomContext, IReadOnlyList<IGameEntity>> PlayersInZone = new("PlayersInZone");
        /// <summary>
        /// The begin and end events of the starting state are kept as two separate values, so
        /// listeners can subscribe to one without the other.
        /// </summary>
        public static readonly ValueKey<IPlayRoomContext, IEvent> StateStartingBeginEvent = new("StateStartingBeginEvent");
        public static readonly ValueKey<IPlayRoomContext, IEvent> StateStartingEndEvent = new("StateStartingEndEvent");
        
        #region Rooms

        #region PlayRoomState
        /// <summary>
        /// Reads by PlayRoomState.Id with the type argument fixed to the key's declared type; use
        /// TryGetPlayRoomState when the value may not have been added yet.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<PlayRoomState> GetPlayRoomState(this IPlayRoomContext entity)
            => entity.GetValue<IReactiveVariable<PlayRoomState>>(PlayRoomState.Id);

        /// <summary>
        /// Reports presence and hands the value back through value in a single call, so callers do
        /// not need a separate HasPlayRoomState check first.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayRoomState(
            this IPlayRoomContext entity,
            out IReactiveVariable<PlayRoomState> value)
            => entity.TryGetValue<IReactiveVariable<PlayRoomState>>(PlayRoomState.Id, out value);

        /// <summary>
        /// Stores the variable under PlayRoomState.Id; SetPlayRoomState writes to the same Id, so
        /// both methods target one slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayRoomState(this IPlayRoomContext entity, IReactiveVariable<PlayRoomState> value)
            => entity.AddValue(PlayRoomState.Id, value);

        /// <summary>
        /// Only tests whether something is stored under the Id, without reading it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayRoomState(this IPlayRoomContext entity)
            => entity.HasValue(PlayRoomState.Id);

        /// <summary>
        /// Removes the entry under the Id and passes back the entity's bool result; Get and Has for
        /// this key then find nothing until a value is added again.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayRoomState(this IPlayRoomContext entity)
            => entity.DelValue(PlayRoomState.Id);

        /// <summary>
        /// Replaces the stored reference; code that already fetched the earlier variable keeps that
        /// old instance and any subscriptions made on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayRoomState(this IPlayRoomContext entity, IReactiveVariable<PlayRoomState> value)
            => entity.SetValue(PlayRoomState.Id, value);
        #endregion

        #region PlayRoomCompleteRequest
        /// <summary>
        /// Returns the IRequest stored under PlayRoomCompleteRequest.Id, typed to match the key's
        /// declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRequest GetPlayRoomCompleteRequest(this IPlayRoomContext entity)
            => entity.GetValue<IRequest>(PlayRoomCompleteRequest.Id);

        /// <summary>
        /// Lets a caller that may run before the request is added check for it and read it
        /// together.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayRoomCompleteRequest(
            this IPlayRoomContext entity,
            out IRequest value)
            => entity.TryGetValue<IRequest>(PlayRoomCompleteRequest.Id, out value);

        /// <summary>
        /// The key's generic type means only an IRequest can be passed here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayRoomCompleteRequest(this IPlayRoomContext entity, IRequest value)
            => entity.AddValue(PlayRoomCompleteRequest.Id, value);

        /// <summary>
        /// Presence check only; it does not read the value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayRoomCompleteRequest(this IPlayRoomContext entity)
            => entity.HasValue(PlayRoomCompleteRequest.Id);

        /// <summary>
        /// After removal, TryGetPlayRoomCompleteRequest returns false until a new request is added.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayRoomCompleteRequest(this IPlayRoomContext entity)
            => entity.DelValue(PlayRoomCompleteRequest.Id);

        /// <summary>
        /// Overwrites the slot; earlier readers keep the previous request object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayRoomCompleteRequest(this IPlayRoomContext entity, IRequest value)
            => entity.SetValue(PlayRoomCompleteRequest.Id, value);
        #endregion
        
        #endregion
        
        
        #region Timer

        #region TimerStartRequest
        /// <summary>
        /// Timer keys follow the same pattern: each request has its own Id, so start, stop and
        /// reset stay distinct even though all three are IRequest.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRequest GetTimerStartRequest(this IPlayRoomContext entity)
            => entity.GetValue<IRequest>(TimerStartRequest.Id);

        /// <summary>
        /// Returns false with no value when no start request has been added.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTimerStartRequest(
            this IPlayRoomContext entity,
            out IRequest value)
            => entity.TryGetValue<IRequest>(TimerStartRequest.Id, out value);

        /// <summary>
        /// Adds the start request under TimerStartRequest.Id, separate from the stop and reset
        /// slots.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTimerStartRequest(this IPlayRoomContext entity, IRequest value)
            => entity.AddValue(TimerStartRequest.Id, value);

        /// <summary>
        /// Presence check for the start request only.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTimerStartRequest(this IPlayRoomContext entity)
            => entity.HasValue(TimerStartRequest.Id);

        /// <summary>
        /// Removes only the start request; stop and reset entries stay in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTimerStartRequest(this IPlayRoomContext entity)
            => entity.DelValue(TimerStartRequest.Id);

        /// <summary>
        /// Replacing the request leaves anyone holding the earlier one on the old object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTimerStartRequest(this IPlayRoomContext entity, IRequest value)
            => entity.SetValue(TimerStartRequest.Id, value);
        #endregion

        #region TimerStopRequest
        /// <summary>
        /// Reads from TimerStopRequest.Id, a different slot from the start request even though both
        /// are IRequest.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRequest GetTimerStopRequest(this IPlayRoomContext entity)
            => entity.GetValue<IRequest>(TimerStopRequest.Id);

        /// <summary>
        /// Combines the presence check and the read for the stop request.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTimerStopRequest(
            this IPlayRoomContext entity,
            out IRequest value)
            => entity.TryGetValue<IRequest>(TimerStopRequest.Id, out value);

        /// <summary>
        /// Stores the stop request in its own slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTimerStopRequest(this IPlayRoomContext entity, IRequest value)
            => entity.AddValue(TimerStopRequest.Id, value);

        /// <summary>
        /// Presence check only.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTimerStopRequest(this IPlayRoomContext entity)
            => entity.HasValue(TimerStopRequest.Id);

        /// <summary>
        /// Deletes the stop request and returns the entity's result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTimerStopRequest(this IPlayRoomContext entity)
            => entity.DelValue(TimerStopRequest.Id);

        /// <summary>
        /// Overwrites the stop request in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTimerStopRequest(this IPlayRoomContext entity, IRequest value)
            => entity.SetValue(TimerStopRequest.Id, value);
        #endregion
        
        #region TimerResetRequest
        /// <summary>
        /// Reads from TimerResetRequest.Id; passing the stop or start Id here would still compile,
        /// so the Id must match the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRequest GetTimerResetRequest(this IPlayRoomContext entity)
            => entity.GetValue<IRequest>(TimerResetRequest.Id);

        /// <summary>
        /// Returns false when no reset request is stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTimerResetRequest(
            this IPlayRoomContext entity,
            out IRequest value)
            => entity.TryGetValue<IRequest>(TimerResetRequest.Id, out value);

        /// <summary>
        /// Adds the reset request under its own Id.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTimerResetRequest(this IPlayRoomContext entity, IRequest value)
            => entity.AddValue(TimerResetRequest.Id, value);

        /// <summary>
        /// Tests for the reset request without reading it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTimerResetRequest(this IPlayRoomContext entity)
            => entity.HasValue(TimerResetRequest.Id);

        /// <summary>
        /// Removes only the reset request.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTimerResetRequest(this IPlayRoomContext entity)
            => entity.DelValue(TimerResetRequest.Id);

        /// <summary>
        /// Overwrites the reset request; earlier holders keep the old one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTimerResetRequest(this IPlayRoomContext entity, IRequest value)
            => entity.SetValue(TimerResetRequest.Id, value);
        #endregion
        
        #region TimerCompleteEvent
        /// <summary>
        /// The completion event is a plain IEvent with no payload, unlike the player events, which
        /// carry an IGameEntity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEvent GetTimerCompleteEvent(this IPlayRoomContext entity)
            => entity.GetValue<IEvent>(TimerCompleteEvent.Id);

        /// <summary>
        /// Lets a subscriber skip hooking up when no completion event has been added.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTimerCompleteEvent(
            this IPlayRoomContext entity,
            out IEvent value)
            => entity.TryGetValue<IEvent>(TimerCompleteEvent.Id, out value);

        /// <summary>
        /// Stores the event under TimerCompleteEvent.Id.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTimerCompleteEvent(this IPlayRoomContext entity, IEvent value)
            => entity.AddValue(TimerCompleteEvent.Id, value);

        /// <summary>
        /// Presence check only.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTimerCompleteEvent(this IPlayRoomContext entity)
            => entity.HasValue(TimerCompleteEvent.Id);

        /// <summary>
        /// Removing the event does not touch subscriptions already made on the object that was
        /// stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTimerCompleteEvent(this IPlayRoomContext entity)
            => entity.DelValue(TimerCompleteEvent.Id);

        /// <summary>
        /// A replaced event is a new object, so listeners attached to the old one are not carried
        /// over.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTimerCompleteEvent(this IPlayRoomContext entity, IEvent value)
            => entity.SetValue(TimerCompleteEvent.Id, value);
        #endregion
        
        #endregion
        
        
        #region PlayerZone

        #region PlayerEnteredEvent
        /// <summary>
        /// Returns the event that carries the entering IGameEntity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEvent<IGameEntity> GetPlayerEnteredEvent(this IPlayRoomContext entity)
            => entity.GetValue<IEvent<IGameEntity>>(PlayerEnteredEvent.Id);

        /// <summary>
        /// Checks for and reads the entered event in one call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayerEnteredEvent(
            this IPlayRoomContext entity,
            out IEvent<IGameEntity> value)
            => entity.TryGetValue<IEvent<IGameEntity>>(PlayerEnteredEvent.Id, out value);

        /// <summary>
        /// Only an IEvent&lt;IGameEntity&gt; fits this key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayerEnteredEvent(this IPlayRoomContext entity, IEvent<IGameEntity> value)
            => entity.AddValue(PlayerEnteredEvent.Id, value);

        /// <summary>
        /// Presence check only.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayerEnteredEvent(this IPlayRoomContext entity)
            => entity.HasValue(PlayerEnteredEvent.Id);

        /// <summary>
        /// Removes the entered event; the exited event and PlayersInZone are untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayerEnteredEvent(this IPlayRoomContext entity)
            => entity.DelValue(PlayerEnteredEvent.Id);

        /// <summary>
        /// Subscribers of the previous event object stay attached to that old object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayerEnteredEvent(this IPlayRoomContext entity, IEvent<IGameEntity> value)
            => entity.SetValue(PlayerEnteredEvent.Id, value);
        #endregion
        
        #region PlayerExitedEvent
        /// <summary>
        /// Mirrors the entered event, with its own Id.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEvent<IGameEntity> GetPlayerExitedEvent(this IPlayRoomContext entity)
            => entity.GetValue<IEvent<IGameEntity>>(PlayerExitedEvent.Id);

        /// <summary>
        /// Returns false when no exited event is stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayerExitedEvent(
            this IPlayRoomContext entity,
            out IEvent<IGameEntity> value)
            => entity.TryGetValue<IEvent<IGameEntity>>(PlayerExitedEvent.Id, out value);

        /// <summary>
        /// Stores the exited event separately from the entered one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayerExitedEvent(this IPlayRoomContext entity, IEvent<IGameEntity> value)
            => entity.AddValue(PlayerExitedEvent.Id, value);

        /// <summary>
        /// Presence check only.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayerExitedEvent(this IPlayRoomContext entity)
            => entity.HasValue(PlayerExitedEvent.Id);

        /// <summary>
        /// Removes only the exited event.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayerExitedEvent(this IPlayRoomContext entity)
            => entity.DelValue(PlayerExitedEvent.Id);

        /// <summary>
        /// Overwrites the exited event reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayerExitedEvent(this IPlayRoomContext entity, IEvent<IGameEntity> value)
            => entity.SetValue(PlayerExitedEvent.Id, value);
        #endregion
        
        #region PlayersInZone
        /// <summary>
        /// Returns the read-only view; its contents reflect whatever list object was stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyList<IGameEntity> GetPlayersInZone(this IPlayRoomContext entity)
            => entity.GetValue<IReadOnlyList<IGameEntity>>(PlayersInZone.Id);

        /// <summary>
        /// Reads the occupant list, or returns false when none has been added.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayersInZone(
            this IPlayRoomContext entity,
            out IReadOnlyList<IGameEntity> value)
            => entity.TryGetValue<IReadOnlyList<IGameEntity>>(PlayersInZone.Id, out value);

        /// <summary>
        /// Accepts any IReadOnlyList, including a mutable list, so the caller decides who may
        /// change it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayersInZone(this IPlayRoomContext entity, IReadOnlyList<IGameEntity> value)
            => entity.AddValue(PlayersInZone.Id, value);

        /// <summary>
        /// Tells whether a list is stored, not whether it holds any players.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayersInZone(this IPlayRoomContext entity)
            => entity.HasValue(PlayersInZone.Id);

        /// <summary>
        /// Removing the key differs from an empty list: Has then returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayersInZone(this IPlayRoomContext entity)
            => entity.DelValue(PlayersInZone.Id);

        /// <summary>
        /// Swapping in a new list leaves earlier readers holding the old one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayersInZone(this IPlayRoomContext entity, IReadOnlyList<IGameEntity> value)
            => entity.SetValue(PlayersInZone.Id, value);
        #endregion
        
        #endregion
        
        
        #region StateStarting

        #region StateStartingBeginEvent
        /// <summary>
        /// Returns the event for the start of the starting state.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEvent GetStateStartingBeginEvent(this IPlayRoomContext entity)
            => entity.GetValue<IEvent>(StateStartingBeginEvent.Id);

        /// <summary>
        /// Checks for and reads the begin event together.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetStateStartingBeginEvent(
            this IPlayRoomContext entity,
            out IEvent value)
            => entity.TryGetValue<IEvent>(StateStartingBeginEvent.Id, out value);

        /// <summary>
        /// Stores the begin event under its own Id.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddStateStartingBeginEvent(this IPlayRoomContext entity, IEvent value)
            => entity.AddValue(StateStartingBeginEvent.Id, value);

        /// <summary>
        /// Presence check only.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasStateStartingBeginEvent(this IPlayRoomContext entity)
            => entity.HasValue(StateStartingBeginEvent.Id);

        /// <summary>
        /// Removes the begin event; the end event remains.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelStateStartingBeginEvent(this IPlayRoomContext entity)
            => entity.DelValue(StateStartingBeginEvent.Id);

        /// <summary>
        /// Replaces the begin event reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetStateStartingBeginEvent(this IPlayRoomContext entity, IEvent value)
            => entity.SetValue(StateStartingBeginEvent.Id, value);
        #endregion

        #region StateStartingEndEvent
        /// <summary>
        /// Returns the event for the end of the starting state, stored apart from the begin event.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IEvent GetStateStartingEndEvent(this IPlayRoomContext entity)
            => entity.GetValue<IEvent>(StateStartingEndEvent.Id);

        /// <summary>
        /// Returns false when no end event has been added.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetStateStartingEndEvent(
            this IPlayRoomContext entity,
            out IEvent value)
            => entity.TryGetValue<IEvent>(StateStartingEndEvent.Id, out value);

        /// <summary>
        /// Adds the end event under StateStartingEndEvent.Id.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddStateStartingEndEvent(this IPlayRoomContext entity, IEvent value)
            => entity.AddValue(StateStartingEndEvent.Id, value);

        /// <summary>
        /// Presence check only.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasStateStartingEndEvent(this IPlayRoomContext entity)
            => entity.HasValue(StateStartingEndEvent.Id);

        /// <summary>
        /// Removes only the end event.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelStateStartingEndEvent(this IPlayRoomContext entity)
            => entity.DelValue(StateStartingEndEvent.Id);

        /// <summary>
        /// Overwrites the end event; earlier listeners stay on the old object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetStateStartingEndEvent(this IPlayRoomContext entity, IEvent value)
            => entity.SetValue(StateStartingEndEvent.Id, value);
        #endregion

        #endregion
    }
}
