/*
 * Gives typed, named access to the values a play session context holds: the session state, the set
 * of players, start, cancel and complete commands, a completion condition, rule configuration, and
 * view callbacks for results, score, timer and title. Each value has a static ValueKey built from
 * a string name. Six extension methods per key forward to the entity's generic GetValue,
 * TryGetValue, AddValue, HasValue, DelValue and SetValue, passing only the key's Id. Storage,
 * lookup and the handling of missing or repeated keys belong to the entity, not to this class.
 * Code that may run before a value is added should use TryGet or Has rather than Get.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using UnityEngine;

namespace Game.LetsPlay
{
    /// <summary>
    /// Each stored value gets one section: a key field followed by Get, TryGet, Add, Has, Del and
    /// Set, always in that order. Adding a new value means copying that six-method pattern with a
    /// new key name and value type.
    /// </summary>
    [EntityExtensionsAPI]
    public static class PlaySessionContextAPI
    {
        /// <summary>
        /// Key for the reactive variable that carries the session's current PlaySessionState. The
        /// static field is initialised once, when the class is first used, and every accessor reads
        /// only its Id, so all contexts share this one key.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, IReactiveVariable<PlaySessionState>> PlaySessionState =
            new ValueKey<IPlaySessionContext, IReactiveVariable<PlaySessionState>>("PlaySessionState");

        /// <summary>
        /// Returns the stored variable object itself, not its current value, so callers read or
        /// observe the state through it. The explicit type argument repeats the key's value type;
        /// if one is changed without the other, the lookup asks for a type the key was not declared
        /// with.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<PlaySessionState> GetPlaySessionState(this IPlaySessionContext entity) =>
            entity.GetValue<IReactiveVariable<PlaySessionState>>(PlaySessionState.Id);

        /// <summary>
        /// The bool result, not a null check on value, tells whether the entity found the state,
        /// which suits code that may run before the state is added.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionState(this IPlaySessionContext entity,
            out IReactiveVariable<PlaySessionState> value) =>
            entity.TryGetValue<IReactiveVariable<PlaySessionState>>(PlaySessionState.Id, out value);

        /// <summary>
        /// Add and Set forward to different entity methods. Whether either one accepts an existing
        /// key or a missing one is decided by the entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionState(this IPlaySessionContext entity,
            IReactiveVariable<PlaySessionState> value) =>
            entity.AddValue(PlaySessionState.Id, value);

        /// <summary>
        /// Only checks that the key is present; it says nothing about which PlaySessionState the
        /// stored variable currently holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionState(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionState.Id);

        /// <summary>
        /// Passes back the entity's DelValue result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionState(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionState.Id);

        /// <summary>
        /// Replaces the stored variable object under this key. Code that already holds the previous
        /// instance from Get keeps reading that old object, not the new one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionState(this IPlaySessionContext entity,
            IReactiveVariable<PlaySessionState> value) =>
            entity.SetValue(PlaySessionState.Id, value);

        /// <summary>
        /// Key for the set of game entities taking part in the session. HashSet ignores an Add of
        /// an element it already contains, so a player cannot appear twice. It compares elements
        /// with the default equality comparer for IGameEntity unless the set was built with
        /// another.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, HashSet<IGameEntity>> PlayersInSession =
            new ValueKey<IPlaySessionContext, HashSet<IGameEntity>>("PlayersInSession");

        /// <summary>
        /// The result is a mutable HashSet, so callers can add or remove players through it; this
        /// accessor adds no guard of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HashSet<IGameEntity> GetPlayersInSession(this IPlaySessionContext entity) =>
            entity.GetValue<HashSet<IGameEntity>>(PlayersInSession.Id);

        /// <summary>
        /// Check the bool before touching value, so a context without a players set is told apart
        /// from one that has it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayersInSession(this IPlaySessionContext entity,
            out HashSet<IGameEntity> value) =>
            entity.TryGetValue<HashSet<IGameEntity>>(PlayersInSession.Id, out value);

        /// <summary>
        /// Stores the set the caller supplies; none of these accessors ever create a set on their
        /// own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayersInSession(this IPlaySessionContext entity,
            HashSet<IGameEntity> value) =>
            entity.AddValue(PlayersInSession.Id, value);

        /// <summary>
        /// Presence check only; it is unrelated to how many players the set holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayersInSession(this IPlaySessionContext entity) =>
            entity.HasValue(PlayersInSession.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayersInSession(this IPlaySessionContext entity) =>
            entity.DelValue(PlayersInSession.Id);

        /// <summary>
        /// Stores a whole set object under the key; references obtained earlier through Get still
        /// point to the set they were given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayersInSession(this IPlaySessionContext entity,
            HashSet<IGameEntity> value) =>
            entity.SetValue(PlayersInSession.Id, value);

        /// <summary>
        /// Key for the parameterless command that starts the session. It shares the ICommand value
        /// type with the cancel key, so only the key tells them apart, and using the wrong key's Id
        /// would still compile.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, ICommand> PlaySessionStartCommand =
            new ValueKey<IPlaySessionContext, ICommand>("PlaySessionStartCommand");

        /// <summary>
        /// Returns the command object without running it; the caller invokes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand GetPlaySessionStartCommand(this IPlaySessionContext entity) =>
            entity.GetValue<ICommand>(PlaySessionStartCommand.Id);

        /// <summary>
        /// Lets a caller start the session only where a start command has been wired, without
        /// failing on a context that lacks one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionStartCommand(this IPlaySessionContext entity,
            out ICommand value) =>
            entity.TryGetValue<ICommand>(PlaySessionStartCommand.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionStartCommand(this IPlaySessionContext entity,
            ICommand value) =>
            entity.AddValue(PlaySessionStartCommand.Id, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionStartCommand(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionStartCommand.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionStartCommand(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionStartCommand.Id);

        /// <summary>
        /// Swaps the stored command; a caller that fetched the old command through Get still holds
        /// that one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionStartCommand(this IPlaySessionContext entity,
            ICommand value) =>
            entity.SetValue(PlaySessionStartCommand.Id, value);

        /// <summary>
        /// Key for the parameterless cancel command. It has the same value type as the start
        /// command, so check which Get is called when wiring either.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, ICommand> PlaySessionCancelCommand =
            new ValueKey<IPlaySessionContext, ICommand>("PlaySessionCancelCommand");

        /// <summary>
        /// Returns the cancel command without running it; the caller invokes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand GetPlaySessionCancelCommand(this IPlaySessionContext entity) =>
            entity.GetValue<ICommand>(PlaySessionCancelCommand.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionCancelCommand(this IPlaySessionContext entity,
            out ICommand value) =>
            entity.TryGetValue<ICommand>(PlaySessionCancelCommand.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionCancelCommand(this IPlaySessionContext entity,
            ICommand value) =>
            entity.AddValue(PlaySessionCancelCommand.Id, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionCancelCommand(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionCancelCommand.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionCancelCommand(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionCancelCommand.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionCancelCommand(this IPlaySessionContext entity,
            ICommand value) =>
            entity.SetValue(PlaySessionCancelCommand.Id, value);

        /// <summary>
        /// Key for the completion command. Unlike start and cancel it takes an IGameEntity
        /// argument, so its entry is stored and read as ICommand&lt;IGameEntity&gt;, a different
        /// type from plain ICommand.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, ICommand<IGameEntity>> PlaySessionCompleteCommand =
            new ValueKey<IPlaySessionContext, ICommand<IGameEntity>>("PlaySessionCompleteCommand");

        /// <summary>
        /// The explicit generic argument must stay ICommand&lt;IGameEntity&gt;; reading this key as
        /// plain ICommand would request a type the key does not declare.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<IGameEntity> GetPlaySessionCompleteCommand(this IPlaySessionContext entity) =>
            entity.GetValue<ICommand<IGameEntity>>(PlaySessionCompleteCommand.Id);

        /// <summary>
        /// The bool result shows whether a completion command exists before one is invoked with an
        /// entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionCompleteCommand(this IPlaySessionContext entity,
            out ICommand<IGameEntity> value) =>
            entity.TryGetValue<ICommand<IGameEntity>>(PlaySessionCompleteCommand.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionCompleteCommand(this IPlaySessionContext entity,
            ICommand<IGameEntity> value) =>
            entity.AddValue(PlaySessionCompleteCommand.Id, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionCompleteCommand(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionCompleteCommand.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionCompleteCommand(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionCompleteCommand.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionCompleteCommand(this IPlaySessionContext entity,
            ICommand<IGameEntity> value) =>
            entity.SetValue(PlaySessionCompleteCommand.Id, value);

        /// <summary>
        /// Key for a boolean expression that decides whether the session is complete. Because an
        /// IExpression&lt;bool&gt; is stored rather than a bool, the answer is obtained by invoking
        /// the expression when the check is made, not fixed when it is added.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, IExpression<bool>> PlaySessionCompleteCondition =
            new ValueKey<IPlaySessionContext, IExpression<bool>>("PlaySessionCompleteCondition");

        /// <summary>
        /// Returns the expression, not its result; evaluate it at the moment of the check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IExpression<bool> GetPlaySessionCompleteCondition(this IPlaySessionContext entity) =>
            entity.GetValue<IExpression<bool>>(PlaySessionCompleteCondition.Id);

        /// <summary>
        /// A false result means no completion condition is stored; it does not mean the condition
        /// evaluated to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionCompleteCondition(this IPlaySessionContext entity,
            out IExpression<bool> value) =>
            entity.TryGetValue<IExpression<bool>>(PlaySessionCompleteCondition.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionCompleteCondition(this IPlaySessionContext entity,
            IExpression<bool> value) =>
            entity.AddValue(PlaySessionCompleteCondition.Id, value);

        /// <summary>
        /// Checks presence only; the condition may still evaluate to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionCompleteCondition(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionCompleteCondition.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionCompleteCondition(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionCompleteCondition.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionCompleteCondition(this IPlaySessionContext entity,
            IExpression<bool> value) =>
            entity.SetValue(PlaySessionCompleteCondition.Id, value);

        /// <summary>
        /// Key for the rule configuration, held in a reactive variable like the session state, so
        /// callers observe changes through the single stored variable object.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, IReactiveVariable<PlaySessionRuleConfig>>
            PlaySessionRuleConfig =
                new ValueKey<IPlaySessionContext, IReactiveVariable<PlaySessionRuleConfig>>("PlaySessionRuleConfig");

        /// <summary>
        /// Returns the variable wrapping the config; read its value to get the current
        /// PlaySessionRuleConfig.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<PlaySessionRuleConfig> GetPlaySessionRuleConfig(this IPlaySessionContext
            entity) =>
            entity.GetValue<IReactiveVariable<PlaySessionRuleConfig>>(PlaySessionRuleConfig.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionRuleConfig(this IPlaySessionContext entity,
            out IReactiveVariable<PlaySessionRuleConfig> value) =>
            entity.TryGetValue<IReactiveVariable<PlaySessionRuleConfig>>(
                PlaySessionRuleConfig.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionRuleConfig(this IPlaySessionContext entity,
            IReactiveVariable<PlaySessionRuleConfig> value) =>
            entity.AddValue(PlaySessionRuleConfig.Id, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionRuleConfig(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionRuleConfig.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionRuleConfig(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionRuleConfig.Id);

        /// <summary>
        /// Replaces the variable object, as SetPlaySessionState does. To change the config while
        /// keeping the same variable object, assign its value through the variable obtained from
        /// Get instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionRuleConfig(this IPlaySessionContext entity,
            IReactiveVariable<PlaySessionRuleConfig> value) =>
            entity.SetValue(PlaySessionRuleConfig.Id, value);

        /// <summary>
        /// Key for the view callback used on cancellation, taking a FloorIsLavaResult. It shares
        /// IAction&lt;FloorIsLavaResult&gt; with the completion view key, so only the key separates
        /// the cancel display from the complete display.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, IAction<FloorIsLavaResult>>
            PlaySessionCancelViewAction =
                new ValueKey<IPlaySessionContext, IAction<FloorIsLavaResult>>("PlaySessionCancelViewAction");

        /// <summary>
        /// Returns the action without invoking it; the caller passes the result when it does.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAction<FloorIsLavaResult> GetPlaySessionCancelViewAction(this IPlaySessionContext
            entity) =>
            entity.GetValue<IAction<FloorIsLavaResult>>(PlaySessionCancelViewAction.Id);

        /// <summary>
        /// The bool result shows whether a cancel view is wired, which matters for a context with
        /// no view attached.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionCancelViewAction(this IPlaySessionContext entity,
            out IAction<FloorIsLavaResult> value) =>
            entity.TryGetValue<IAction<FloorIsLavaResult>>(
                PlaySessionCancelViewAction.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionCancelViewAction(this IPlaySessionContext entity,
            IAction<FloorIsLavaResult> value) =>
            entity.AddValue(PlaySessionCancelViewAction.Id, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionCancelViewAction(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionCancelViewAction.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionCancelViewAction(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionCancelViewAction.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionCancelViewAction(this IPlaySessionContext entity,
            IAction<FloorIsLavaResult> value) =>
            entity.SetValue(PlaySessionCancelViewAction.Id, value);

        /// <summary>
        /// Key for the view callback used on completion. It has the same value type as the cancel
        /// view key, and mixing up the two Ids still compiles.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, IAction<FloorIsLavaResult>>
            PlaySessionCompleteViewAction =
                new ValueKey<IPlaySessionContext, IAction<FloorIsLavaResult>>("PlaySessionCompleteViewAction");

        /// <summary>
        /// Returns the completion view action without invoking it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAction<FloorIsLavaResult> GetPlaySessionCompleteViewAction(this IPlaySessionContext
            entity) =>
            entity.GetValue<IAction<FloorIsLavaResult>>(PlaySessionCompleteViewAction.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionCompleteViewAction(this IPlaySessionContext entity,
            out IAction<FloorIsLavaResult> value) =>
            entity.TryGetValue<IAction<FloorIsLavaResult>>(
                PlaySessionCompleteViewAction.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionCompleteViewAction(this IPlaySessionContext entity,
            IAction<FloorIsLavaResult> value) =>
            entity.AddValue(PlaySessionCompleteViewAction.Id, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionCompleteViewAction(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionCompleteViewAction.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionCompleteViewAction(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionCompleteViewAction.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionCompleteViewAction(this IPlaySessionContext entity,
            IAction<FloorIsLavaResult> value) =>
            entity.SetValue(PlaySessionCompleteViewAction.Id, value);

        /// <summary>
        /// Key for a view callback with two int parameters. Their meaning and order are fixed by
        /// the code that adds the action and the code that invokes it, not by this key.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, IAction<int, int>> PlaySessionUpdateScoreViewAction =
            new ValueKey<IPlaySessionContext, IAction<int, int>>("PlaySessionUpdateScoreViewAction");

        /// <summary>
        /// Returns the score action without invoking it; the caller supplies both ints in the
        /// agreed order.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAction<int, int> GetPlaySessionUpdateScoreViewAction(this IPlaySessionContext entity) =>
            entity.GetValue<IAction<int, int>>(PlaySessionUpdateScoreViewAction.Id);

        /// <summary>
        /// Lets score updates be skipped on a context that has no score view wired.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionUpdateScoreViewAction(this IPlaySessionContext entity,
            out IAction<int, int> value) =>
            entity.TryGetValue<IAction<int, int>>(PlaySessionUpdateScoreViewAction.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionUpdateScoreViewAction(this IPlaySessionContext entity,
            IAction<int, int> value) =>
            entity.AddValue(PlaySessionUpdateScoreViewAction.Id, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionUpdateScoreViewAction(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionUpdateScoreViewAction.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionUpdateScoreViewAction(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionUpdateScoreViewAction.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionUpdateScoreViewAction(this IPlaySessionContext entity,
            IAction<int, int> value) =>
            entity.SetValue(PlaySessionUpdateScoreViewAction.Id, value);

        /// <summary>
        /// Key for a timer view callback that takes a string, so the caller turns the time into
        /// text before invoking it and the view shows what it receives.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, IAction<string>> PlaySessionUpdateTimerViewAction =
            new ValueKey<IPlaySessionContext, IAction<string>>("PlaySessionUpdateTimerViewAction");

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAction<string> GetPlaySessionUpdateTimerViewAction(this IPlaySessionContext entity) =>
            entity.GetValue<IAction<string>>(PlaySessionUpdateTimerViewAction.Id);

        /// <summary>
        /// Lets timer updates be skipped where no timer view is wired.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionUpdateTimerViewAction(this IPlaySessionContext entity,
            out IAction<string> value) =>
            entity.TryGetValue<IAction<string>>(PlaySessionUpdateTimerViewAction.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionUpdateTimerViewAction(this IPlaySessionContext entity,
            IAction<string> value) =>
            entity.AddValue(PlaySessionUpdateTimerViewAction.Id, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionUpdateTimerViewAction(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionUpdateTimerViewAction.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionUpdateTimerViewAction(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionUpdateTimerViewAction.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionUpdateTimerViewAction(this IPlaySessionContext entity,
            IAction<string> value) =>
            entity.SetValue(PlaySessionUpdateTimerViewAction.Id, value);

        /// <summary>
        /// Key for a view callback taking two strings. As with the score action, the parameter
        /// order is agreed between the code that adds it and the code that calls it.
        /// </summary>
        public static readonly ValueKey<IPlaySessionContext, IAction<string, string>>
            PlaySessionUpdateTitleTaskViewAction =
                new ValueKey<IPlaySessionContext, IAction<string, string>>("PlaySessionUpdateTitleTaskViewAction");

        /// <summary>
        /// Returns the title action without invoking it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAction<string, string> GetPlaySessionUpdateTitleTaskViewAction(this IPlaySessionContext
            entity) =>
            entity.GetValue<IAction<string, string>>(PlaySessionUpdateTitleTaskViewAction.Id);

        /// <summary>
        /// The bool result shows whether a title view exists before both strings are passed to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlaySessionUpdateTitleTaskViewAction(this IPlaySessionContext entity,
            out IAction<string, string> value) =>
            entity.TryGetValue<IAction<string, string>>(
                PlaySessionUpdateTitleTaskViewAction.Id, out value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlaySessionUpdateTitleTaskViewAction(this IPlaySessionContext entity,
            IAction<string, string> value) =>
            entity.AddValue(PlaySessionUpdateTitleTaskViewAction.Id, value);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlaySessionUpdateTitleTaskViewAction(this IPlaySessionContext entity) =>
            entity.HasValue(PlaySessionUpdateTitleTaskViewAction.Id);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlaySessionUpdateTitleTaskViewAction(this IPlaySessionContext entity) =>
            entity.DelValue(PlaySessionUpdateTitleTaskViewAction.Id);

        /// <summary>
        /// Swaps the stored action; callers holding the previous one from Get keep invoking the old
        /// action.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlaySessionUpdateTitleTaskViewAction(this IPlaySessionContext entity,
            IAction<string, string> value) =>
            entity.SetValue(PlaySessionUpdateTitleTaskViewAction.Id, value);
    }
}
