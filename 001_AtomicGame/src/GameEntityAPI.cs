/*
 * Gives each piece of per-entity game data a fixed integer key and wraps the entity's generic tag
 * and value calls in typed extension methods on IGameEntity. The static readonly fields turn a
 * name string into an id through EntityNames.NameToId once, when the class is first initialized,
 * and every accessor below reuses one of those ids instead of resolving a name on each call. Four
 * keys serve as tags and get Has, Add and Del wrappers over HasTag, AddTag and DelTag. Every other
 * key gets Get, TryGet, Add, Has, Del and Set wrappers over the matching value calls, and each of
 * those six names the same stored type for its key. The class holds no state beyond the ids: all
 * data lives in the entity passed as the receiver, so any required call order is set by that
 * entity's own value store.
 */
using System.Runtime.CompilerServices;
using Atomic.Entities;
using Solbetor.Ai;
using Atomic.Elements;
using UnityEngine;
using Unity.Mathematics;
using Atomic.Ext;

namespace Atomic.Game
{
    public static class GameEntityAPI
    {
        /// <summary>
        /// Key for the Moveable tag, passed only to HasTag, AddTag and DelTag below and never to a
        /// value call. Like every field here it is static readonly, so it cannot change after the
        /// type initializer has run, and C# runs these initializers in the order they are written,
        /// before any accessor can read a field.
        /// </summary>
        public static readonly int Moveable = EntityNames.NameToId("Moveable");
        /// <summary>
        /// Key for the Rotatable tag. Its three wrappers mirror the Moveable ones, and the tag is
        /// independent of the rotation data keys further down, so adding or removing it leaves
        /// WorldRotateSpeed, TransformRotateCommand and the like untouched.
        /// </summary>
        public static readonly int Rotatable = EntityNames.NameToId("Rotatable");
        /// <summary>
        /// Key for the Selectable tag. Nothing in this class links it to the selection keys such as
        /// SelectedCommand or SelectorActive, so an entity may carry the tag without those values,
        /// or the values without the tag.
        /// </summary>
        public static readonly int Selectable = EntityNames.NameToId("Selectable");
        /// <summary>
        /// Key for the Ai tag. The file also imports the Solbetor.Ai namespace, but the simple name
        /// Ai used as an argument inside this class binds to this field, because C# searches the
        /// members of the enclosing class before namespaces brought in by using directives.
        /// </summary>
        public static readonly int Ai = EntityNames.NameToId("Ai");
        
        /// <summary>
        /// Key for the world entity type, stored as IReactiveVariable&lt;string&gt;. The string
        /// given to NameToId is the only link between this field and its id. Renaming the field
        /// changes nothing that is stored, while editing the literal changes what NameToId is asked
        /// for, and with it what all six wrappers of this key read and write.
        /// </summary>
        public static readonly int WorldEntityType =
            EntityNames.NameToId("WorldEntityType");
        
        /// <summary>
        /// Key for the update priority, stored as IReactiveVariable&lt;EntityUpdatePriority&gt;.
        /// The declaration is split over two lines only for width, and it is initialized the same
        /// way as every other field.
        /// </summary>
        public static readonly int WorldEntityUpdatePriority =
            EntityNames.NameToId("WorldEntityUpdatePriority");
        
        /// <summary>
        /// Key for the world forward direction, stored as IReactiveVariable&lt;Vector3&gt;. Vector3
        /// and Quaternion in this file are the UnityEngine types. Unity.Mathematics is imported
        /// too, but its vector and rotation types have other names, such as float3 and the
        /// lowercase quaternion, and C# names are case-sensitive, so the names do not clash.
        /// </summary>
        public static readonly int WorldForward = EntityNames.NameToId("WorldForward");
        
        /// <summary>
        /// Key for the world position, IReactiveVariable&lt;Vector3&gt;, the same declared type as
        /// WorldForward and WorldScale. Because the three share one type, swapping their keys in a
        /// call would still compile, so the key name is the only thing that keeps them apart.
        /// </summary>
        public static readonly int WorldPosition = EntityNames.NameToId("WorldPosition");
        
        /// <summary>
        /// Key for the world rotation, stored as IReactiveVariable&lt;Quaternion&gt;. It is the
        /// only World-prefixed key whose value is a Quaternion; the others hold a string, a
        /// priority, a Vector3, a float, a request or a command.
        /// </summary>
        public static readonly int WorldRotation = EntityNames.NameToId("WorldRotation");
        
        /// <summary>
        /// Key for the world scale, IReactiveVariable&lt;Vector3&gt;. TransformScale below also
        /// holds a Vector3 but as an IVariable, and the TransformScaling keys hold single floats,
        /// so a scale such as (2, 2, 2) stored here has no one-number counterpart under those keys.
        /// </summary>
        public static readonly int WorldScale = EntityNames.NameToId("WorldScale");
        
        /// <summary>
        /// Key for the world move speed, declared as IValue&lt;float&gt;. TransformMoveSpeed uses
        /// IReactiveVariable&lt;float&gt; instead, so the two speeds are fetched with different
        /// type arguments. Keep that in mind before sharing one container object between the two
        /// keys.
        /// </summary>
        public static readonly int WorldMoveSpeed = EntityNames.NameToId("WorldMoveSpeed");
        
        /// <summary>
        /// Key for a move request, stored as IRequest&lt;Vector3&gt;. WorldRotateRequest,
        /// TransformMoveRequest and TransformRotateRequest use exactly the same declared type, so
        /// only the key tells these four requests apart, and passing the wrong id would still
        /// compile.
        /// </summary>
        public static readonly int WorldMoveRequest =
            EntityNames.NameToId("WorldMoveRequest");
        
        /// <summary>
        /// Key for a move command with two type arguments, ICommand&lt;Vector3, float&gt;.
        /// MoveCommand further down is ICommand&lt;Vector3&gt; with one, so an object registered
        /// here is typed differently from what GetMoveCommand asks for.
        /// </summary>
        public static readonly int WorldMoveCommand =
            EntityNames.NameToId("WorldMoveCommand");
        
        /// <summary>
        /// Key for the world rotate speed, IValue&lt;float&gt;. It has the same declared type as
        /// WorldMoveSpeed and TransformRotateSpeed, but not the same type as TransformMoveSpeed.
        /// </summary>
        public static readonly int WorldRotateSpeed =
            EntityNames.NameToId("WorldRotateSpeed");
        
        /// <summary>
        /// Key for the world rotate request. Its payload is a Vector3, not a Quaternion, so
        /// whatever reads the request gets a vector even though the key concerns rotation.
        /// </summary>
        public static readonly int WorldRotateRequest =
            EntityNames.NameToId("WorldRotateRequest");
        
        /// <summary>
        /// Key for the world rotate command, ICommand&lt;Vector3, float&gt;. WorldMoveCommand,
        /// TransformMoveCommand and TransformRotateCommand have the same shape, so the compiler
        /// cannot catch a mix-up between these ids.
        /// </summary>
        public static readonly int WorldRotateCommand =
            EntityNames.NameToId("WorldRotateCommand");
        
        /// <summary>
        /// Key named GameObject, the same identifier as the UnityEngine.GameObject type. C#
        /// resolves each use by position: in a type position, such as GetValue&lt;GameObject&gt; or
        /// a return type, the type is chosen, and in an expression position, such as the argument
        /// to GetValue, this int field is chosen.
        /// </summary>
        public static readonly int GameObject = EntityNames.NameToId("GameObject");
        
        /// <summary>
        /// Key for the entity's MonoBehaviour, with the same overlap between field name and type
        /// name as GameObject. Its accessors hand the UnityEngine.MonoBehaviour reference to the
        /// entity directly, with no variable wrapper around it.
        /// </summary>
        public static readonly int MonoBehaviour = EntityNames.NameToId("MonoBehaviour");
        
        /// <summary>
        /// Key for the UnityEngine.Transform reference. The Transform-prefixed keys that follow are
        /// separate entries. Nothing in this class reads this Transform to fill them, so they hold
        /// only what callers put there.
        /// </summary>
        public static readonly int Transform = EntityNames.NameToId("Transform");
        
        /// <summary>
        /// Key for a forward vector stored as IVariable&lt;Vector3&gt;, unlike the
        /// IReactiveVariable&lt;Vector3&gt; of WorldForward. The two keys name different
        /// interfaces, so a container built for one is not declared as the other's type.
        /// </summary>
        public static readonly int TransformForward =
            EntityNames.NameToId("TransformForward");
        
        /// <summary>
        /// Key for a position held as IVariable&lt;Vector3&gt;, the same declared type as
        /// TransformForward and TransformScale. It is distinct from WorldPosition, and no accessor
        /// here copies one into the other.
        /// </summary>
        public static readonly int TransformPosition =
            EntityNames.NameToId("TransformPosition");
        
        /// <summary>
        /// Key for a rotation held as IVariable&lt;Quaternion&gt;, the IVariable counterpart to
        /// WorldRotation's reactive container.
        /// </summary>
        public static readonly int TransformRotation =
            EntityNames.NameToId("TransformRotation");
        
        /// <summary>
        /// Key for a Vector3 scale in an IVariable. It is separate from the three float
        /// TransformScaling keys that follow, which describe a scalar and are stored under their
        /// own ids.
        /// </summary>
        public static readonly int TransformScale = EntityNames.NameToId("TransformScale");
        
        /// <summary>
        /// Key for the start value of scaling, a single float in an IVariable. Start, duration and
        /// end live under three independent keys, so any one can be present while another is
        /// missing. Code that needs all three should test each one, for instance with the TryGet
        /// forms.
        /// </summary>
        public static readonly int TransformScalingStart =
            EntityNames.NameToId("TransformScalingStart");
        
        /// <summary>
        /// Key for the scaling duration, IVariable&lt;float&gt;. Nothing here constrains the
        /// number: a duration of 0 or of -1 is stored as given, and how such values are handled is
        /// left to the code that reads the key.
        /// </summary>
        public static readonly int TransformScalingDuration =
            EntityNames.NameToId("TransformScalingDuration");
        
        /// <summary>
        /// Key for the scaling end value, IVariable&lt;float&gt;. It is read and written exactly
        /// like TransformScalingStart, so with a start of 0.5 and an end of 1 the two floats sit
        /// under two different ids.
        /// </summary>
        public static readonly int TransformScalingEnd =
            EntityNames.NameToId("TransformScalingEnd");
        
        /// <summary>
        /// Key for a move speed stored as IReactiveVariable&lt;float&gt;. Of the four speed keys it
        /// is the only reactive one; WorldMoveSpeed, WorldRotateSpeed and TransformRotateSpeed are
        /// declared as IValue&lt;float&gt;.
        /// </summary>
        public static readonly int TransformMoveSpeed =
            EntityNames.NameToId("TransformMoveSpeed");
        
        /// <summary>
        /// Key for the transform move request, IRequest&lt;Vector3&gt;. It is declared like
        /// WorldMoveRequest but has its own id, so a request registered under one key is not found
        /// under the other.
        /// </summary>
        public static readonly int TransformMoveRequest =
            EntityNames.NameToId("TransformMoveRequest");
        
        /// <summary>
        /// Key for the transform move command, ICommand&lt;Vector3, float&gt;. It has the same
        /// shape as WorldMoveCommand, so the same command object could be registered under both
        /// ids.
        /// </summary>
        public static readonly int TransformMoveCommand =
            EntityNames.NameToId("TransformMoveCommand");
        
        /// <summary>
        /// Key for a move velocity, IReactiveVariable&lt;Vector3&gt;. It is the only velocity key
        /// in the class and has no World-prefixed counterpart.
        /// </summary>
        public static readonly int TransformMoveVelocity =
            EntityNames.NameToId("TransformMoveVelocity");
        
        /// <summary>
        /// Key for the transform rotate speed, IValue&lt;float&gt;. It differs from
        /// TransformMoveSpeed just above, which is reactive, so the two transform speeds are read
        /// through different interfaces.
        /// </summary>
        public static readonly int TransformRotateSpeed =
            EntityNames.NameToId("TransformRotateSpeed");
        
        /// <summary>
        /// Key for the transform rotate request. Like every request key in this class it carries a
        /// Vector3.
        /// </summary>
        public static readonly int TransformRotateRequest =
            EntityNames.NameToId("TransformRotateRequest");
        
        /// <summary>
        /// Key for the transform rotate command, ICommand&lt;Vector3, float&gt;, the same shape as
        /// the other three World and Transform move and rotate commands.
        /// </summary>
        public static readonly int TransformRotateCommand =
            EntityNames.NameToId("TransformRotateCommand");
        
        /// <summary>
        /// Key for the entity's pool, held as IReactiveVariable&lt;IGameEntityPool&gt;. The
        /// accessors deal in the container, so getting at the pool itself takes one more step
        /// through the returned object.
        /// </summary>
        public static readonly int Pool = EntityNames.NameToId("Pool");
        
        /// <summary>
        /// Key for a prefab pool, held as IReactiveVariable&lt;GameSceneEntityPrefabPool&gt;.
        /// Unlike Pool, its inner type is GameSceneEntityPrefabPool rather than IGameEntityPool, so
        /// the two keys are not interchangeable even though both name a pool.
        /// </summary>
        public static readonly int PrefabPool = EntityNames.NameToId("PrefabPool");
        
        /// <summary>
        /// Key for the TriggerEvents object, another field that shares its name with a type:
        /// GetValue&lt;TriggerEvents&gt;(TriggerEvents) pairs the type with this int id. The value
        /// is stored directly, not inside a variable wrapper.
        /// </summary>
        public static readonly int TriggerEvents = EntityNames.NameToId("TriggerEvents");
        
        /// <summary>
        /// Key for the trigger-enter command, an ICommand&lt;Collider&gt;. Collider in the type
        /// argument is UnityEngine.Collider, even though a field named Collider is declared further
        /// down, because type arguments are looked up only among types and namespaces.
        /// </summary>
        public static readonly int TriggerEnterCommand =
            EntityNames.NameToId("TriggerEnterCommand");
        
        /// <summary>
        /// Key for the trigger-exit command, with the same ICommand&lt;Collider&gt; type as the
        /// enter command. Only the two ids separate enter handling from exit handling.
        /// </summary>
        public static readonly int TriggerExitCommand =
            EntityNames.NameToId("TriggerExitCommand");
        
        /// <summary>
        /// Key for the selector's selected command, typed ICommand&lt;Collider&gt;. SelectedCommand
        /// below takes an IGameEntity instead, so the Selector-prefixed pair and the plain pair
        /// receive different argument types.
        /// </summary>
        public static readonly int SelectorSelectedCommand =
            EntityNames.NameToId("SelectorSelectedCommand");
        
        /// <summary>
        /// Key for the selector's deselected command, ICommand&lt;Collider&gt;. It pairs with
        /// SelectorSelectedCommand and has the same type.
        /// </summary>
        public static readonly int SelectorDeselectedCommand =
            EntityNames.NameToId("SelectorDeselectedCommand");
        
        /// <summary>
        /// Key for SelectorActive, an IReactiveVariable&lt;IGameEntity&gt; that holds a reference
        /// to another entity. As a plain C# reference, it keeps pointing at that entity object
        /// until something replaces it, whatever has since happened to that entity.
        /// </summary>
        public static readonly int SelectorActive =
            EntityNames.NameToId("SelectorActive");
        
        /// <summary>
        /// Key for SelectedCommand, an ICommand&lt;IGameEntity&gt;. Its argument is an entity
        /// rather than the Collider taken by the Selector-prefixed commands.
        /// </summary>
        public static readonly int SelectedCommand =
            EntityNames.NameToId("SelectedCommand");
        
        /// <summary>
        /// Key for DeselectedCommand, ICommand&lt;IGameEntity&gt;, the counterpart to
        /// SelectedCommand.
        /// </summary>
        public static readonly int DeselectedCommand =
            EntityNames.NameToId("DeselectedCommand");
        
        /// <summary>
        /// Key for the effects list, IReactiveList&lt;Effect&gt;. The Effect inside the angle
        /// brackets is a type, not the Effect field declared next, because a type argument is
        /// resolved only against types and namespaces.
        /// </summary>
        public static readonly int Effects = EntityNames.NameToId("Effects");
        
        /// <summary>
        /// Key for Effect, whose value is IVariable&lt;EffectConfig&gt;. The Effects list holds
        /// Effect items while this key holds an EffectConfig, so despite the similar names the two
        /// keys carry different types.
        /// </summary>
        public static readonly int Effect = EntityNames.NameToId("Effect");
        
        /// <summary>
        /// Key for the cooldown, stored as ICooldown directly with no variable wrapper. The field
        /// name and the type name differ, so there is no overlap of names here.
        /// </summary>
        public static readonly int Cooldown = EntityNames.NameToId("Cooldown");
        
        /// <summary>
        /// Key for the destroy command, a parameterless ICommand. AttackCommand, PoolReturnCommand
        /// and IdleResetCommand have exactly this type, so only the key separates them.
        /// </summary>
        public static readonly int DestroyCommand =
            EntityNames.NameToId("DestroyCommand");
        
        /// <summary>
        /// Key for the inventory, stored as IGameInventory directly. The field name differs from
        /// the interface name, so Inventory here is always the int id.
        /// </summary>
        public static readonly int Inventory = EntityNames.NameToId("Inventory");
        
        /// <summary>
        /// Key for MoveCommand, an ICommand&lt;Vector3&gt; with one type argument, unlike the
        /// two-argument World and Transform move commands.
        /// </summary>
        public static readonly int MoveCommand = EntityNames.NameToId("MoveCommand");
        
        /// <summary>
        /// Key for RotateCommand, ICommand&lt;Vector3&gt;, the same type as MoveCommand. Its target
        /// is passed as a Vector3 rather than a Quaternion.
        /// </summary>
        public static readonly int RotateCommand =
            EntityNames.NameToId("RotateCommand");
        
        /// <summary>
        /// Key for the attack command, a parameterless ICommand that takes no target or amount
        /// through its type.
        /// </summary>
        public static readonly int AttackCommand =
            EntityNames.NameToId("AttackCommand");
        
        /// <summary>
        /// Key for the gait mode command, ICommand&lt;GameGaitMode&gt;. It is the only key in this
        /// class whose type involves GameGaitMode.
        /// </summary>
        public static readonly int GaitModeCommand =
            EntityNames.NameToId("GaitModeCommand");
        
        /// <summary>
        /// Key for the pool-return command, a parameterless ICommand. It is stored separately from
        /// Pool and PrefabPool, so the presence of a return command says nothing about whether a
        /// pool is set.
        /// </summary>
        public static readonly int PoolReturnCommand =
            EntityNames.NameToId("PoolReturnCommand");
        
        /// <summary>
        /// Key for IdleTriggerCommand, an ICommand&lt;int&gt;. What the int selects is decided by
        /// whatever implements the command, not by this class.
        /// </summary>
        public static readonly int IdleTriggerCommand =
            EntityNames.NameToId("IdleTriggerCommand");
        
        /// <summary>
        /// Key for IdleResetCommand, a parameterless ICommand that pairs by name with
        /// IdleTriggerCommand but is stored under its own id.
        /// </summary>
        public static readonly int IdleResetCommand =
            EntityNames.NameToId("IdleResetCommand");
        
        /// <summary>
        /// Key for the UnityEngine.Collider reference. The field and the type share the name
        /// Collider, so every Collider in a type position in this class, including the
        /// ICommand&lt;Collider&gt; arguments above, still means the Unity type.
        /// </summary>
        public static readonly int Collider = EntityNames.NameToId("Collider");
        
        /// <summary>
        /// Key for the Rigidbody reference. The field is spelled RigidBody with a capital B while
        /// the Unity type is Rigidbody, so, unlike GameObject or Collider, these are two different
        /// identifiers.
        /// </summary>
        public static readonly int RigidBody = EntityNames.NameToId("RigidBody");
        
        /// <summary>
        /// Key for CapsuleCast, an IFunction&lt;Vector3, bool&gt;: an object that maps a Vector3 to
        /// a bool, stored under this key and invoked by whoever fetches it.
        /// </summary>
        public static readonly int CapsuleCast = EntityNames.NameToId("CapsuleCast");
        
        /// <summary>
        /// Key for IsAlive, held as IFunction&lt;bool&gt; rather than as a bool variable, so
        /// callers get a function to invoke instead of a stored flag.
        /// </summary>
        public static readonly int IsAlive = EntityNames.NameToId("IsAlive");
        
        /// <summary>
        /// Key for IsGodMode, IReactiveVariable&lt;bool&gt;. Unlike IsAlive, which is a function,
        /// this boolean is held in a variable container, so the two are read through different
        /// interfaces.
        /// </summary>
        public static readonly int IsGodMode = EntityNames.NameToId("IsGodMode");
        
        /// <summary>
        /// Key named GameTeamType after the type it stores, IReactiveVariable&lt;GameTeamType&gt;.
        /// As with GameObject, a type position picks the type and an argument position picks this
        /// field.
        /// </summary>
        public static readonly int GameTeamType = EntityNames.NameToId("GameTeamType");
        
        /// <summary>
        /// Key for the animator dispatcher. Its type is written in full as
        /// Solbetor.Core.TaltaLorAnimatorDispatcher because Solbetor.Core is not among the
        /// namespaces imported at the top of this file.
        /// </summary>
        public static readonly int AnimatorDispatcher =
            EntityNames.NameToId("AnimatorDispatcher");
        
        /// <summary>
        /// Key for the transform dispatcher, Solbetor.Core.TaltaLorTransformDispatcher. It is
        /// spelled out in full for the same reason as AnimatorDispatcher.
        /// </summary>
        public static readonly int TransformDispatcher =
            EntityNames.NameToId("TransformDispatcher");
        
        /// <summary>
        /// Key for RootMotion, stored as an IBooleanVariableRegistry directly and not inside a
        /// variable wrapper.
        /// </summary>
        public static readonly int RootMotion = EntityNames.NameToId("RootMotion");
        
        /// <summary>
        /// Key for WayPoints, IReactiveVariable&lt;Solbetor.Core.TaltaLorWayPoints&gt;, fully
        /// qualified like the dispatcher types.
        /// </summary>
        public static readonly int WayPoints = EntityNames.NameToId("WayPoints");
        
        /// <summary>
        /// Key for the waypoint index, IReactiveVariable&lt;int&gt;. NavMeshWayPointIndex has the
        /// same declared type but its own id, so the two indices are kept apart and a caller must
        /// pick the right key.
        /// </summary>
        public static readonly int WayPointIndex = EntityNames.NameToId("WayPointIndex");
        
        /// <summary>
        /// Key for the NavMesh waypoint index, IReactiveVariable&lt;int&gt;. It is independent of
        /// WayPointIndex, so advancing one leaves the other as it was.
        /// </summary>
        public static readonly int NavMeshWayPointIndex =
            EntityNames.NameToId("NavMeshWayPointIndex");
        
        /// <summary>
        /// Key for the NavMesh agent type id, the only key whose declared type is a bare int rather
        /// than a wrapper or a reference type. Reading it yields a copy, so changing that copy does
        /// not change the entity; SetNavMeshAgentTypeId is the way to store a new number.
        /// </summary>
        public static readonly int NavMeshAgentTypeId =
            EntityNames.NameToId("NavMeshAgentTypeId");
        
        /// <summary>
        /// Key for TransformStartPoint, an IReactiveVariable&lt;Transform&gt;. It is a variable
        /// that holds a UnityEngine.Transform reference and is distinct from the bare Transform
        /// key.
        /// </summary>
        public static readonly int TransformStartPoint =
            EntityNames.NameToId("TransformStartPoint");
        
        /// <summary>
        /// Key for RuntimeEntityFunction, an IFunction&lt;IGameEntity, bool&gt; that maps an entity
        /// to a bool.
        /// </summary>
        public static readonly int RuntimeEntityFunction =
            EntityNames.NameToId("RuntimeEntityFunction");
        
        /// <summary>
        /// Presence check for the Moveable tag, and nothing more: it reads none of the movement
        /// data keys. The receiver must not be null, because an extension call on a null entity
        /// reaches HasTag on a null reference and throws NullReferenceException there.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasMoveableTag(this IGameEntity entity)
        {
            return entity.HasTag(Moveable);
        }
        
        /// <summary>
        /// Returns AddTag's bool unchanged. The wrapper makes no duplicate check of its own, so
        /// adding the tag twice behaves exactly as AddTag does.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool AddMoveableTag(this IGameEntity entity)
        {
            return entity.AddTag(Moveable);
        }
        
        /// <summary>
        /// Returns DelTag's bool unchanged. Whether removing an absent tag counts as a failure is
        /// decided by DelTag, not here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelMoveableTag(this IGameEntity entity)
        {
            return entity.DelTag(Moveable);
        }
        
        /// <summary>
        /// Same pattern as the Moveable wrappers, keyed by Rotatable. The AggressiveInlining
        /// attribute, present on every method in this class, asks the JIT to inline the one-line
        /// body so that the wrapper adds no call of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasRotatableTag(this IGameEntity entity)
        {
            return entity.HasTag(Rotatable);
        }
        
        /// <summary>
        /// Adds the Rotatable tag and forwards AddTag's result. Nothing here also adds the rotation
        /// speed, request or command values.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool AddRotatableTag(this IGameEntity entity)
        {
            return entity.AddTag(Rotatable);
        }
        
        /// <summary>
        /// Removes the Rotatable tag. Any rotation data stored under value keys stays in place,
        /// because only DelTag is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelRotatableTag(this IGameEntity entity)
        {
            return entity.DelTag(Rotatable);
        }
        
        /// <summary>
        /// Checks the Selectable tag only. Whether selection commands are registered has to be
        /// asked separately, for example with HasSelectedCommand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasSelectableTag(this IGameEntity entity)
        {
            return entity.HasTag(Selectable);
        }
        
        /// <summary>
        /// Adds the Selectable tag and returns AddTag's bool as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool AddSelectableTag(this IGameEntity entity)
        {
            return entity.AddTag(Selectable);
        }
        
        /// <summary>
        /// Removes the Selectable tag. SelectorActive on any other entity that still refers to this
        /// one is not touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelSelectableTag(this IGameEntity entity)
        {
            return entity.DelTag(Selectable);
        }
        
        /// <summary>
        /// Ai tag check. Its spacing and tab indentation differ from the wrappers above, but the
        /// body has the same shape: one HasTag call with the Ai field.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool HasAiTag( this IGameEntity entity ) 
		{
			return entity.HasTag( Ai );
		}

		/// <summary>
		/// Adds the Ai tag. The argument Ai binds to the int field, not the imported namespace of
		/// the same name.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool AddAiTag( this IGameEntity entity )
		{
            return entity.AddTag( Ai );
		}

		/// <summary>
		/// Removes the Ai tag and returns DelTag's bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool DelAiTag(this IGameEntity entity )
		{
			return entity.DelTag( Ai );
		}
        
        /// <summary>
        /// Returns the IReactiveVariable&lt;string&gt; container for the type label, not the string
        /// itself. The type argument is the same type that AddWorldEntityType and
        /// SetWorldEntityType accept, so reads and writes through this class agree on one declared
        /// type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<string> GetWorldEntityType(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<string>>(WorldEntityType);
        }
        
        /// <summary>
        /// Use this form when the key may be absent: GetWorldEntityType has no presence check of
        /// its own, while this one forwards TryGetValue's bool and passes the container out through
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldEntityType(this IGameEntity entity,
            out IReactiveVariable<string> value)
        {
            return entity.TryGetValue(WorldEntityType, out value);
        }
        
        /// <summary>
        /// Forwards to AddValue with no argument check, so a null container is passed along as
        /// given. How Add differs from Set for an existing or missing key is decided by AddValue
        /// and SetValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldEntityType(this IGameEntity entity,
            IReactiveVariable<string> value)
        {
            entity.AddValue(WorldEntityType, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldEntityType(this IGameEntity entity)
        {
            return entity.HasValue(WorldEntityType);
        }
        
        /// <summary>
        /// Returns DelValue's bool. A container that a caller fetched earlier stays in that
        /// caller's hands after this call, because C# references are unaffected by removal from
        /// elsewhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldEntityType(this IGameEntity entity)
        {
            return entity.DelValue(WorldEntityType);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldEntityType(this IGameEntity entity,
            IReactiveVariable<string> value)
        {
            entity.SetValue(WorldEntityType, value);
        }
        
        /// <summary>
        /// Returns the reactive priority container. Nothing in this class reads the priority; it is
        /// only stored and fetched here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<EntityUpdatePriority> GetWorldEntityUpdatePriority(
            this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<EntityUpdatePriority>>(
                WorldEntityUpdatePriority);
        }
        
        /// <summary>
        /// Presence-tolerant read of the priority container; the bool comes straight from
        /// TryGetValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldEntityUpdatePriority(this IGameEntity entity,
            out IReactiveVariable<EntityUpdatePriority> value)
        {
            return entity.TryGetValue(WorldEntityUpdatePriority, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldEntityUpdatePriority(this IGameEntity entity,
            IReactiveVariable<EntityUpdatePriority> value)
        {
            entity.AddValue(WorldEntityUpdatePriority, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldEntityUpdatePriority(this IGameEntity entity)
        {
            return entity.HasValue(WorldEntityUpdatePriority);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldEntityUpdatePriority(this IGameEntity entity)
        {
            return entity.DelValue(WorldEntityUpdatePriority);
        }
        
        /// <summary>
        /// Hands a whole IReactiveVariable&lt;EntityUpdatePriority&gt; to SetValue. To change only
        /// the priority, work with the object GetWorldEntityUpdatePriority returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldEntityUpdatePriority(this IGameEntity entity,
            IReactiveVariable<EntityUpdatePriority> value)
        {
            entity.SetValue(WorldEntityUpdatePriority, value);
        }
        
        /// <summary>
        /// Returns the forward container. Nothing here derives it from WorldRotation or keeps the
        /// two in step, so callers that set one have to update the other themselves if both must
        /// agree.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<Vector3> GetWorldForward(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<Vector3>>(WorldForward);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldForward(this IGameEntity entity,
            out IReactiveVariable<Vector3> value)
        {
            return entity.TryGetValue(WorldForward, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldForward(this IGameEntity entity,
            IReactiveVariable<Vector3> value)
        {
            entity.AddValue(WorldForward, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldForward(this IGameEntity entity)
        {
            return entity.HasValue(WorldForward);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldForward(this IGameEntity entity)
        {
            return entity.DelValue(WorldForward);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldForward(this IGameEntity entity,
            IReactiveVariable<Vector3> value)
        {
            entity.SetValue(WorldForward, value);
        }
        
        /// <summary>
        /// Returns the position container. For an entity that may never have been given a position,
        /// prefer TryGetWorldPosition, since this accessor has no fallback.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<Vector3> GetWorldPosition(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<Vector3>>(WorldPosition);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldPosition(this IGameEntity entity,
            out IReactiveVariable<Vector3> value)
        {
            return entity.TryGetValue(WorldPosition, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldPosition(this IGameEntity entity,
            IReactiveVariable<Vector3> value)
        {
            entity.AddValue(WorldPosition, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldPosition(this IGameEntity entity)
        {
            return entity.HasValue(WorldPosition);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldPosition(this IGameEntity entity)
        {
            return entity.DelValue(WorldPosition);
        }
        
        /// <summary>
        /// Takes a whole container, not a Vector3. To change only the position, work with the
        /// object GetWorldPosition returns. Any reference fetched before this call still points at
        /// whichever object it was given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldPosition(this IGameEntity entity,
            IReactiveVariable<Vector3> value)
        {
            entity.SetValue(WorldPosition, value);
        }
        
        /// <summary>
        /// Returns the rotation as an IReactiveVariable&lt;Quaternion&gt;, the reactive twin of the
        /// IVariable&lt;Quaternion&gt; returned by GetTransformRotation; nothing here copies one
        /// into the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<Quaternion> GetWorldRotation(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<Quaternion>>(WorldRotation);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldRotation(this IGameEntity entity,
            out IReactiveVariable<Quaternion> value)
        {
            return entity.TryGetValue(WorldRotation, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldRotation(this IGameEntity entity,
            IReactiveVariable<Quaternion> value)
        {
            entity.AddValue(WorldRotation, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldRotation(this IGameEntity entity)
        {
            return entity.HasValue(WorldRotation);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldRotation(this IGameEntity entity)
        {
            return entity.DelValue(WorldRotation);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldRotation(this IGameEntity entity,
            IReactiveVariable<Quaternion> value)
        {
            entity.SetValue(WorldRotation, value);
        }
        
        /// <summary>
        /// Returns the Vector3 scale container. The float scaling keys are read through their own
        /// accessors and are not consulted here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<Vector3> GetWorldScale(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<Vector3>>(WorldScale);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldScale(this IGameEntity entity,
            out IReactiveVariable<Vector3> value)
        {
            return entity.TryGetValue(WorldScale, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldScale(this IGameEntity entity,
            IReactiveVariable<Vector3> value)
        {
            entity.AddValue(WorldScale, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldScale(this IGameEntity entity)
        {
            return entity.HasValue(WorldScale);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldScale(this IGameEntity entity)
        {
            return entity.DelValue(WorldScale);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldScale(this IGameEntity entity,
            IReactiveVariable<Vector3> value)
        {
            entity.SetValue(WorldScale, value);
        }
        
        /// <summary>
        /// Returns the speed through IValue&lt;float&gt;, the interface this class declares for
        /// WorldMoveSpeed. The float itself is read from the returned object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IValue<float> GetWorldMoveSpeed(this IGameEntity entity)
        {
            return entity.GetValue<IValue<float>>(WorldMoveSpeed);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldMoveSpeed(this IGameEntity entity,
            out IValue<float> value)
        {
            return entity.TryGetValue(WorldMoveSpeed, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldMoveSpeed(this IGameEntity entity,
            IValue<float> value)
        {
            entity.AddValue(WorldMoveSpeed, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldMoveSpeed(this IGameEntity entity)
        {
            return entity.HasValue(WorldMoveSpeed);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldMoveSpeed(this IGameEntity entity)
        {
            return entity.DelValue(WorldMoveSpeed);
        }
        
        /// <summary>
        /// Registers an IValue&lt;float&gt; for the world move speed. An
        /// IReactiveVariable&lt;float&gt; meant for TransformMoveSpeed fits this parameter only if
        /// its type also implements IValue&lt;float&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldMoveSpeed(this IGameEntity entity,
            IValue<float> value)
        {
            entity.SetValue(WorldMoveSpeed, value);
        }
        
        /// <summary>
        /// Returns the IRequest&lt;Vector3&gt; for moves. This accessor makes no call on the
        /// request; it only hands back the object stored under the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRequest<Vector3> GetWorldMoveRequest(this IGameEntity entity)
        {
            return entity.GetValue<IRequest<Vector3>>(WorldMoveRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldMoveRequest(this IGameEntity entity,
            out IRequest<Vector3> value)
        {
            return entity.TryGetValue(WorldMoveRequest, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldMoveRequest(this IGameEntity entity,
            IRequest<Vector3> value)
        {
            entity.AddValue(WorldMoveRequest, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldMoveRequest(this IGameEntity entity)
        {
            return entity.HasValue(WorldMoveRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldMoveRequest(this IGameEntity entity)
        {
            return entity.DelValue(WorldMoveRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldMoveRequest(this IGameEntity entity,
            IRequest<Vector3> value)
        {
            entity.SetValue(WorldMoveRequest, value);
        }
        
        /// <summary>
        /// Returns the two-argument move command object with type arguments Vector3 and float.
        /// Invoking it is left to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<Vector3, float> GetWorldMoveCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<Vector3, float>>(WorldMoveCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldMoveCommand(this IGameEntity entity,
            out ICommand<Vector3, float> value)
        {
            return entity.TryGetValue(WorldMoveCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldMoveCommand(this IGameEntity entity,
            ICommand<Vector3, float> value)
        {
            entity.AddValue(WorldMoveCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldMoveCommand(this IGameEntity entity)
        {
            return entity.HasValue(WorldMoveCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldMoveCommand(this IGameEntity entity)
        {
            return entity.DelValue(WorldMoveCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldMoveCommand(this IGameEntity entity,
            ICommand<Vector3, float> value)
        {
            entity.SetValue(WorldMoveCommand, value);
        }
        
        /// <summary>
        /// Returns the rotate speed as IValue&lt;float&gt;, the same interface as WorldMoveSpeed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IValue<float> GetWorldRotateSpeed(this IGameEntity entity)
        {
            return entity.GetValue<IValue<float>>(WorldRotateSpeed);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldRotateSpeed(this IGameEntity entity,
            out IValue<float> value)
        {
            return entity.TryGetValue(WorldRotateSpeed, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldRotateSpeed(this IGameEntity entity,
            IValue<float> value)
        {
            entity.AddValue(WorldRotateSpeed, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldRotateSpeed(this IGameEntity entity)
        {
            return entity.HasValue(WorldRotateSpeed);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldRotateSpeed(this IGameEntity entity)
        {
            return entity.DelValue(WorldRotateSpeed);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldRotateSpeed(this IGameEntity entity,
            IValue<float> value)
        {
            entity.SetValue(WorldRotateSpeed, value);
        }
        
        /// <summary>
        /// Returns the rotate request; its Vector3 payload type is identical to that of
        /// GetWorldMoveRequest, so the compiler cannot catch a call to the wrong one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRequest<Vector3> GetWorldRotateRequest(this IGameEntity entity)
        {
            return entity.GetValue<IRequest<Vector3>>(WorldRotateRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldRotateRequest(this IGameEntity entity,
            out IRequest<Vector3> value)
        {
            return entity.TryGetValue(WorldRotateRequest, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldRotateRequest(this IGameEntity entity,
            IRequest<Vector3> value)
        {
            entity.AddValue(WorldRotateRequest, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldRotateRequest(this IGameEntity entity)
        {
            return entity.HasValue(WorldRotateRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldRotateRequest(this IGameEntity entity)
        {
            return entity.DelValue(WorldRotateRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldRotateRequest(this IGameEntity entity,
            IRequest<Vector3> value)
        {
            entity.SetValue(WorldRotateRequest, value);
        }
        
        /// <summary>
        /// Returns the world rotate command, ICommand&lt;Vector3, float&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<Vector3, float> GetWorldRotateCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<Vector3, float>>(WorldRotateCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWorldRotateCommand(this IGameEntity entity,
            out ICommand<Vector3, float> value)
        {
            return entity.TryGetValue(WorldRotateCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWorldRotateCommand(this IGameEntity entity,
            ICommand<Vector3, float> value)
        {
            entity.AddValue(WorldRotateCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWorldRotateCommand(this IGameEntity entity)
        {
            return entity.HasValue(WorldRotateCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWorldRotateCommand(this IGameEntity entity)
        {
            return entity.DelValue(WorldRotateCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWorldRotateCommand(this IGameEntity entity,
            ICommand<Vector3, float> value)
        {
            entity.SetValue(WorldRotateCommand, value);
        }
        
        /// <summary>
        /// In GetValue&lt;GameObject&gt;(GameObject) the first GameObject sits in a type position
        /// and binds to UnityEngine.GameObject, while the second is an expression and binds to the
        /// int field. The same split applies to the return and parameter types of the six
        /// GameObject accessors.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static GameObject GetGameObject(this IGameEntity entity)
        {
            return entity.GetValue<GameObject>(GameObject);
        }
        
        /// <summary>
        /// Fetches the GameObject through TryGetValue; the out parameter's GameObject is again the
        /// Unity type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetGameObject(this IGameEntity entity,
            out GameObject value)
        {
            return entity.TryGetValue(GameObject, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddGameObject(this IGameEntity entity,
            GameObject value)
        {
            entity.AddValue(GameObject, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasGameObject(this IGameEntity entity)
        {
            return entity.HasValue(GameObject);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelGameObject(this IGameEntity entity)
        {
            return entity.DelValue(GameObject);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetGameObject(this IGameEntity entity,
            GameObject value)
        {
            entity.SetValue(GameObject, value);
        }
        
        /// <summary>
        /// Returns the stored MonoBehaviour; its return type resolves to the Unity type despite the
        /// field of the same name.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static MonoBehaviour GetMonoBehaviour(this IGameEntity entity)
        {
            return entity.GetValue<MonoBehaviour>(MonoBehaviour);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetMonoBehaviour(this IGameEntity entity,
            out MonoBehaviour value)
        {
            return entity.TryGetValue(MonoBehaviour, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddMonoBehaviour(this IGameEntity entity,
            MonoBehaviour value)
        {
            entity.AddValue(MonoBehaviour, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasMonoBehaviour(this IGameEntity entity)
        {
            return entity.HasValue(MonoBehaviour);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelMonoBehaviour(this IGameEntity entity)
        {
            return entity.DelValue(MonoBehaviour);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetMonoBehaviour(this IGameEntity entity,
            MonoBehaviour value)
        {
            entity.SetValue(MonoBehaviour, value);
        }
        
        /// <summary>
        /// Returns the Transform stored under this key. This class does not check that it belongs
        /// to the GameObject stored under GameObject.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Transform GetTransform(this IGameEntity entity)
        {
            return entity.GetValue<Transform>(Transform);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransform(this IGameEntity entity,
            out Transform value)
        {
            return entity.TryGetValue(Transform, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransform(this IGameEntity entity,
            Transform value)
        {
            entity.AddValue(Transform, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransform(this IGameEntity entity)
        {
            return entity.HasValue(Transform);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransform(this IGameEntity entity)
        {
            return entity.DelValue(Transform);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransform(this IGameEntity entity,
            Transform value)
        {
            entity.SetValue(Transform, value);
        }
        
        /// <summary>
        /// Returns the forward container as IVariable&lt;Vector3&gt;. GetWorldForward returns a
        /// different interface for a different key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<Vector3> GetTransformForward(this IGameEntity entity)
        {
            return entity.GetValue<IVariable<Vector3>>(TransformForward);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformForward(this IGameEntity entity,
            out IVariable<Vector3> value)
        {
            return entity.TryGetValue(TransformForward, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformForward(this IGameEntity entity,
            IVariable<Vector3> value)
        {
            entity.AddValue(TransformForward, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformForward(this IGameEntity entity)
        {
            return entity.HasValue(TransformForward);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformForward(this IGameEntity entity)
        {
            return entity.DelValue(TransformForward);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformForward(this IGameEntity entity,
            IVariable<Vector3> value)
        {
            entity.SetValue(TransformForward, value);
        }
        
        /// <summary>
        /// Returns the transform position container, IVariable&lt;Vector3&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<Vector3> GetTransformPosition(this IGameEntity entity)
        {
            return entity.GetValue<IVariable<Vector3>>(TransformPosition);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformPosition(this IGameEntity entity,
            out IVariable<Vector3> value)
        {
            return entity.TryGetValue(TransformPosition, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformPosition(this IGameEntity entity,
            IVariable<Vector3> value)
        {
            entity.AddValue(TransformPosition, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformPosition(this IGameEntity entity)
        {
            return entity.HasValue(TransformPosition);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformPosition(this IGameEntity entity)
        {
            return entity.DelValue(TransformPosition);
        }
        
        /// <summary>
        /// Passes a whole IVariable&lt;Vector3&gt; to SetValue. Replacing the container is a
        /// different act from changing the position held inside one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformPosition(this IGameEntity entity,
            IVariable<Vector3> value)
        {
            entity.SetValue(TransformPosition, value);
        }
        
        /// <summary>
        /// Returns the IVariable&lt;Quaternion&gt; rotation container for this key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<Quaternion> GetTransformRotation(this IGameEntity entity)
        {
            return entity.GetValue<IVariable<Quaternion>>(TransformRotation);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformRotation(this IGameEntity entity,
            out IVariable<Quaternion> value)
        {
            return entity.TryGetValue(TransformRotation, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformRotation(this IGameEntity entity,
            IVariable<Quaternion> value)
        {
            entity.AddValue(TransformRotation, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformRotation(this IGameEntity entity)
        {
            return entity.HasValue(TransformRotation);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformRotation(this IGameEntity entity)
        {
            return entity.DelValue(TransformRotation);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformRotation(this IGameEntity entity,
            IVariable<Quaternion> value)
        {
            entity.SetValue(TransformRotation, value);
        }
        
        /// <summary>
        /// Returns the Vector3 scale container stored under TransformScale, not any of the scaling
        /// floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<Vector3> GetTransformScale(this IGameEntity entity)
        {
            return entity.GetValue<IVariable<Vector3>>(TransformScale);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformScale(this IGameEntity entity,
            out IVariable<Vector3> value)
        {
            return entity.TryGetValue(TransformScale, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformScale(this IGameEntity entity,
            IVariable<Vector3> value)
        {
            entity.AddValue(TransformScale, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformScale(this IGameEntity entity)
        {
            return entity.HasValue(TransformScale);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformScale(this IGameEntity entity)
        {
            return entity.DelValue(TransformScale);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformScale(this IGameEntity entity,
            IVariable<Vector3> value)
        {
            entity.SetValue(TransformScale, value);
        }
        
        /// <summary>
        /// Returns the scaling start container, IVariable&lt;float&gt;. Read it with
        /// TryGetTransformScalingStart when the entity may lack it, since the three scaling keys
        /// are independent.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<float> GetTransformScalingStart(this IGameEntity entity)
        {
            return entity.GetValue<IVariable<float>>(TransformScalingStart);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformScalingStart(this IGameEntity entity,
            out IVariable<float> value)
        {
            return entity.TryGetValue(TransformScalingStart, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformScalingStart(this IGameEntity entity,
            IVariable<float> value)
        {
            entity.AddValue(TransformScalingStart, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformScalingStart(this IGameEntity entity)
        {
            return entity.HasValue(TransformScalingStart);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformScalingStart(this IGameEntity entity)
        {
            return entity.DelValue(TransformScalingStart);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformScalingStart(this IGameEntity entity,
            IVariable<float> value)
        {
            entity.SetValue(TransformScalingStart, value);
        }
        
        /// <summary>
        /// Returns the duration container. Any value check, such as guarding a division by a
        /// duration of 0, belongs to the code that uses it; none is made here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<float> GetTransformScalingDuration(this IGameEntity entity)
        {
            return entity.GetValue<IVariable<float>>(TransformScalingDuration);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformScalingDuration(this IGameEntity entity,
            out IVariable<float> value)
        {
            return entity.TryGetValue(TransformScalingDuration, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformScalingDuration(this IGameEntity entity,
            IVariable<float> value)
        {
            entity.AddValue(TransformScalingDuration, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformScalingDuration(this IGameEntity entity)
        {
            return entity.HasValue(TransformScalingDuration);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformScalingDuration(this IGameEntity entity)
        {
            return entity.DelValue(TransformScalingDuration);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformScalingDuration(this IGameEntity entity,
            IVariable<float> value)
        {
            entity.SetValue(TransformScalingDuration, value);
        }
        
        /// <summary>
        /// Returns the scaling end container, IVariable&lt;float&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<float> GetTransformScalingEnd(this IGameEntity entity)
        {
            return entity.GetValue<IVariable<float>>(TransformScalingEnd);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformScalingEnd(this IGameEntity entity,
            out IVariable<float> value)
        {
            return entity.TryGetValue(TransformScalingEnd, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformScalingEnd(this IGameEntity entity,
            IVariable<float> value)
        {
            entity.AddValue(TransformScalingEnd, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformScalingEnd(this IGameEntity entity)
        {
            return entity.HasValue(TransformScalingEnd);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformScalingEnd(this IGameEntity entity)
        {
            return entity.DelValue(TransformScalingEnd);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformScalingEnd(this IGameEntity entity,
            IVariable<float> value)
        {
            entity.SetValue(TransformScalingEnd, value);
        }
        
        /// <summary>
        /// Returns the move speed as IReactiveVariable&lt;float&gt;, the only reactive speed among
        /// the four speed keys.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<float> GetTransformMoveSpeed(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<float>>(TransformMoveSpeed);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformMoveSpeed(this IGameEntity entity,
            out IReactiveVariable<float> value)
        {
            return entity.TryGetValue(TransformMoveSpeed, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformMoveSpeed(this IGameEntity entity,
            IReactiveVariable<float> value)
        {
            entity.AddValue(TransformMoveSpeed, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformMoveSpeed(this IGameEntity entity)
        {
            return entity.HasValue(TransformMoveSpeed);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformMoveSpeed(this IGameEntity entity)
        {
            return entity.DelValue(TransformMoveSpeed);
        }
        
        /// <summary>
        /// Passes a whole reactive float container to SetValue. Code that already holds the
        /// previous container keeps that object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformMoveSpeed(this IGameEntity entity,
            IReactiveVariable<float> value)
        {
            entity.SetValue(TransformMoveSpeed, value);
        }
        
        /// <summary>
        /// Returns the transform move request, IRequest&lt;Vector3&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRequest<Vector3> GetTransformMoveRequest(this IGameEntity entity)
        {
            return entity.GetValue<IRequest<Vector3>>(TransformMoveRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformMoveRequest(this IGameEntity entity,
            out IRequest<Vector3> value)
        {
            return entity.TryGetValue(TransformMoveRequest, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformMoveRequest(this IGameEntity entity,
            IRequest<Vector3> value)
        {
            entity.AddValue(TransformMoveRequest, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformMoveRequest(this IGameEntity entity)
        {
            return entity.HasValue(TransformMoveRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformMoveRequest(this IGameEntity entity)
        {
            return entity.DelValue(TransformMoveRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformMoveRequest(this IGameEntity entity,
            IRequest<Vector3> value)
        {
            entity.SetValue(TransformMoveRequest, value);
        }
        
        /// <summary>
        /// Returns the transform move command, ICommand&lt;Vector3, float&gt;, the same shape as
        /// GetWorldMoveCommand's result.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<Vector3, float> GetTransformMoveCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<Vector3, float>>(TransformMoveCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformMoveCommand(this IGameEntity entity,
            out ICommand<Vector3, float> value)
        {
            return entity.TryGetValue(TransformMoveCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformMoveCommand(this IGameEntity entity,
            ICommand<Vector3, float> value)
        {
            entity.AddValue(TransformMoveCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformMoveCommand(this IGameEntity entity)
        {
            return entity.HasValue(TransformMoveCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformMoveCommand(this IGameEntity entity)
        {
            return entity.DelValue(TransformMoveCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformMoveCommand(this IGameEntity entity,
            ICommand<Vector3, float> value)
        {
            entity.SetValue(TransformMoveCommand, value);
        }
        
        /// <summary>
        /// Returns the velocity container, IReactiveVariable&lt;Vector3&gt;. No velocity is
        /// computed here; the accessor only fetches what is stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<Vector3> GetTransformMoveVelocity(
            this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<Vector3>>(TransformMoveVelocity);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformMoveVelocity(this IGameEntity entity,
            out IReactiveVariable<Vector3> value)
        {
            return entity.TryGetValue(TransformMoveVelocity, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformMoveVelocity(this IGameEntity entity,
            IReactiveVariable<Vector3> value)
        {
            entity.AddValue(TransformMoveVelocity, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformMoveVelocity(this IGameEntity entity)
        {
            return entity.HasValue(TransformMoveVelocity);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformMoveVelocity(this IGameEntity entity)
        {
            return entity.DelValue(TransformMoveVelocity);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformMoveVelocity(this IGameEntity entity,
            IReactiveVariable<Vector3> value)
        {
            entity.SetValue(TransformMoveVelocity, value);
        }
        
        /// <summary>
        /// Returns the transform rotate speed through IValue&lt;float&gt;, unlike
        /// GetTransformMoveSpeed's reactive container.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IValue<float> GetTransformRotateSpeed(this IGameEntity entity)
        {
            return entity.GetValue<IValue<float>>(TransformRotateSpeed);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformRotateSpeed(this IGameEntity entity,
            out IValue<float> value)
        {
            return entity.TryGetValue(TransformRotateSpeed, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformRotateSpeed(this IGameEntity entity,
            IValue<float> value)
        {
            entity.AddValue(TransformRotateSpeed, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformRotateSpeed(this IGameEntity entity)
        {
            return entity.HasValue(TransformRotateSpeed);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformRotateSpeed(this IGameEntity entity)
        {
            return entity.DelValue(TransformRotateSpeed);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformRotateSpeed(this IGameEntity entity,
            IValue<float> value)
        {
            entity.SetValue(TransformRotateSpeed, value);
        }
        
        /// <summary>
        /// Returns the transform rotate request; its payload is a Vector3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRequest<Vector3> GetTransformRotateRequest(this IGameEntity entity)
        {
            return entity.GetValue<IRequest<Vector3>>(TransformRotateRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformRotateRequest(this IGameEntity entity,
            out IRequest<Vector3> value)
        {
            return entity.TryGetValue(TransformRotateRequest, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformRotateRequest(this IGameEntity entity,
            IRequest<Vector3> value)
        {
            entity.AddValue(TransformRotateRequest, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformRotateRequest(this IGameEntity entity)
        {
            return entity.HasValue(TransformRotateRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformRotateRequest(this IGameEntity entity)
        {
            return entity.DelValue(TransformRotateRequest);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformRotateRequest(this IGameEntity entity,
            IRequest<Vector3> value)
        {
            entity.SetValue(TransformRotateRequest, value);
        }
        
        /// <summary>
        /// Returns the transform rotate command; the signature is split over two lines only for
        /// width.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<Vector3, float> GetTransformRotateCommand(
            this IGameEntity entity)
        {
            return entity.GetValue<ICommand<Vector3, float>>(TransformRotateCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformRotateCommand(this IGameEntity entity,
            out ICommand<Vector3, float> value)
        {
            return entity.TryGetValue(TransformRotateCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformRotateCommand(this IGameEntity entity,
            ICommand<Vector3, float> value)
        {
            entity.AddValue(TransformRotateCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformRotateCommand(this IGameEntity entity)
        {
            return entity.HasValue(TransformRotateCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformRotateCommand(this IGameEntity entity)
        {
            return entity.DelValue(TransformRotateCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformRotateCommand(this IGameEntity entity,
            ICommand<Vector3, float> value)
        {
            entity.SetValue(TransformRotateCommand, value);
        }
        
        /// <summary>
        /// Returns the pool container, IReactiveVariable&lt;IGameEntityPool&gt;. The pool reference
        /// is inside the returned object, one step further.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<IGameEntityPool> GetPool(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<IGameEntityPool>>(Pool);
        }
        
        /// <summary>
        /// Presence-tolerant read of the pool container. A true result means the key is registered;
        /// the pool inside still has to be read from value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPool(this IGameEntity entity,
            out IReactiveVariable<IGameEntityPool> value)
        {
            return entity.TryGetValue(Pool, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPool(this IGameEntity entity,
            IReactiveVariable<IGameEntityPool> value)
        {
            entity.AddValue(Pool, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPool(this IGameEntity entity)
        {
            return entity.HasValue(Pool);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPool(this IGameEntity entity)
        {
            return entity.DelValue(Pool);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPool(this IGameEntity entity,
            IReactiveVariable<IGameEntityPool> value)
        {
            entity.SetValue(Pool, value);
        }
        
        /// <summary>
        /// Returns the prefab pool container, typed with GameSceneEntityPrefabPool rather than the
        /// IGameEntityPool used by GetPool.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<GameSceneEntityPrefabPool> GetPrefabPool(
            this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<GameSceneEntityPrefabPool>>(PrefabPool);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPrefabPool(this IGameEntity entity,
            out IReactiveVariable<GameSceneEntityPrefabPool> value)
        {
            return entity.TryGetValue(PrefabPool, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPrefabPool(this IGameEntity entity,
            IReactiveVariable<GameSceneEntityPrefabPool> value)
        {
            entity.AddValue(PrefabPool, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPrefabPool(this IGameEntity entity)
        {
            return entity.HasValue(PrefabPool);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPrefabPool(this IGameEntity entity)
        {
            return entity.DelValue(PrefabPool);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPrefabPool(this IGameEntity entity,
            IReactiveVariable<GameSceneEntityPrefabPool> value)
        {
            entity.SetValue(PrefabPool, value);
        }
        
        /// <summary>
        /// Returns the TriggerEvents object stored directly under its key; the return type is the
        /// type TriggerEvents and the argument is the field.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TriggerEvents GetTriggerEvents(this IGameEntity entity)
        {
            return entity.GetValue<TriggerEvents>(TriggerEvents);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTriggerEvents(this IGameEntity entity,
            out TriggerEvents value)
        {
            return entity.TryGetValue(TriggerEvents, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTriggerEvents(this IGameEntity entity,
            TriggerEvents value)
        {
            entity.AddValue(TriggerEvents, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTriggerEvents(this IGameEntity entity)
        {
            return entity.HasValue(TriggerEvents);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTriggerEvents(this IGameEntity entity)
        {
            return entity.DelValue(TriggerEvents);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTriggerEvents(this IGameEntity entity,
            TriggerEvents value)
        {
            entity.SetValue(TriggerEvents, value);
        }
        
        /// <summary>
        /// Returns the ICommand&lt;Collider&gt; used for trigger enter. Its argument type is
        /// UnityEngine.Collider.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<Collider> GetTriggerEnterCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<Collider>>(TriggerEnterCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTriggerEnterCommand(this IGameEntity entity,
            out ICommand<Collider> value)
        {
            return entity.TryGetValue(TriggerEnterCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTriggerEnterCommand(this IGameEntity entity,
            ICommand<Collider> value)
        {
            entity.AddValue(TriggerEnterCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTriggerEnterCommand(this IGameEntity entity)
        {
            return entity.HasValue(TriggerEnterCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTriggerEnterCommand(this IGameEntity entity)
        {
            return entity.DelValue(TriggerEnterCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTriggerEnterCommand(this IGameEntity entity,
            ICommand<Collider> value)
        {
            entity.SetValue(TriggerEnterCommand, value);
        }
        
        /// <summary>
        /// Returns the trigger-exit command, with the same type as the enter command.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<Collider> GetTriggerExitCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<Collider>>(TriggerExitCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTriggerExitCommand(this IGameEntity entity,
            out ICommand<Collider> value)
        {
            return entity.TryGetValue(TriggerExitCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTriggerExitCommand(this IGameEntity entity,
            ICommand<Collider> value)
        {
            entity.AddValue(TriggerExitCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTriggerExitCommand(this IGameEntity entity)
        {
            return entity.HasValue(TriggerExitCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTriggerExitCommand(this IGameEntity entity)
        {
            return entity.DelValue(TriggerExitCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTriggerExitCommand(this IGameEntity entity,
            ICommand<Collider> value)
        {
            entity.SetValue(TriggerExitCommand, value);
        }
        
        /// <summary>
        /// Returns the selector's selected command, which takes a Collider, not an entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<Collider> GetSelectorSelectedCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<Collider>>(SelectorSelectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetSelectorSelectedCommand(this IGameEntity entity,
            out ICommand<Collider> value)
        {
            return entity.TryGetValue(SelectorSelectedCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddSelectorSelectedCommand(this IGameEntity entity,
            ICommand<Collider> value)
        {
            entity.AddValue(SelectorSelectedCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasSelectorSelectedCommand(this IGameEntity entity)
        {
            return entity.HasValue(SelectorSelectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelSelectorSelectedCommand(this IGameEntity entity)
        {
            return entity.DelValue(SelectorSelectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetSelectorSelectedCommand(this IGameEntity entity,
            ICommand<Collider> value)
        {
            entity.SetValue(SelectorSelectedCommand, value);
        }
        
        /// <summary>
        /// Returns the selector's deselected command, ICommand&lt;Collider&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<Collider> GetSelectorDeselectedCommand(
            this IGameEntity entity)
        {
            return entity.GetValue<ICommand<Collider>>(SelectorDeselectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetSelectorDeselectedCommand(this IGameEntity entity,
            out ICommand<Collider> value)
        {
            return entity.TryGetValue(SelectorDeselectedCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddSelectorDeselectedCommand(this IGameEntity entity,
            ICommand<Collider> value)
        {
            entity.AddValue(SelectorDeselectedCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasSelectorDeselectedCommand(this IGameEntity entity)
        {
            return entity.HasValue(SelectorDeselectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelSelectorDeselectedCommand(this IGameEntity entity)
        {
            return entity.DelValue(SelectorDeselectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetSelectorDeselectedCommand(this IGameEntity entity,
            ICommand<Collider> value)
        {
            entity.SetValue(SelectorDeselectedCommand, value);
        }
        
        /// <summary>
        /// Returns the container that holds the active entity reference. Fetching it gives the
        /// container; the entity is inside it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<IGameEntity> GetSelectorActive(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<IGameEntity>>(SelectorActive);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetSelectorActive(this IGameEntity entity,
            out IReactiveVariable<IGameEntity> value)
        {
            return entity.TryGetValue(SelectorActive, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddSelectorActive(this IGameEntity entity,
            IReactiveVariable<IGameEntity> value)
        {
            entity.AddValue(SelectorActive, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasSelectorActive(this IGameEntity entity)
        {
            return entity.HasValue(SelectorActive);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelSelectorActive(this IGameEntity entity)
        {
            return entity.DelValue(SelectorActive);
        }
        
        /// <summary>
        /// Passes a new IReactiveVariable&lt;IGameEntity&gt; container to SetValue. References to
        /// the earlier container held elsewhere are left as they were.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetSelectorActive(this IGameEntity entity,
            IReactiveVariable<IGameEntity> value)
        {
            entity.SetValue(SelectorActive, value);
        }
        
        /// <summary>
        /// Returns the SelectedCommand object, which takes an IGameEntity argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<IGameEntity> GetSelectedCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<IGameEntity>>(SelectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetSelectedCommand(this IGameEntity entity,
            out ICommand<IGameEntity> value)
        {
            return entity.TryGetValue(SelectedCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddSelectedCommand(this IGameEntity entity,
            ICommand<IGameEntity> value)
        {
            entity.AddValue(SelectedCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasSelectedCommand(this IGameEntity entity)
        {
            return entity.HasValue(SelectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelSelectedCommand(this IGameEntity entity)
        {
            return entity.DelValue(SelectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetSelectedCommand(this IGameEntity entity,
            ICommand<IGameEntity> value)
        {
            entity.SetValue(SelectedCommand, value);
        }
        
        /// <summary>
        /// Returns the DeselectedCommand object, ICommand&lt;IGameEntity&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<IGameEntity> GetDeselectedCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<IGameEntity>>(DeselectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetDeselectedCommand(this IGameEntity entity,
            out ICommand<IGameEntity> value)
        {
            return entity.TryGetValue(DeselectedCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddDeselectedCommand(this IGameEntity entity,
            ICommand<IGameEntity> value)
        {
            entity.AddValue(DeselectedCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasDeselectedCommand(this IGameEntity entity)
        {
            return entity.HasValue(DeselectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelDeselectedCommand(this IGameEntity entity)
        {
            return entity.DelValue(DeselectedCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetDeselectedCommand(this IGameEntity entity,
            ICommand<IGameEntity> value)
        {
            entity.SetValue(DeselectedCommand, value);
        }
        
        /// <summary>
        /// Returns the effects list, IReactiveList&lt;Effect&gt;. The list object is returned as
        /// stored; no copy is made in this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveList<Effect> GetEffects(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveList<Effect>>(Effects);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetEffects(this IGameEntity entity,
            out IReactiveList<Effect> value)
        {
            return entity.TryGetValue(Effects, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddEffects(this IGameEntity entity,
            IReactiveList<Effect> value)
        {
            entity.AddValue(Effects, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasEffects(this IGameEntity entity)
        {
            return entity.HasValue(Effects);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelEffects(this IGameEntity entity)
        {
            return entity.DelValue(Effects);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetEffects(this IGameEntity entity,
            IReactiveList<Effect> value)
        {
            entity.SetValue(Effects, value);
        }
        
        /// <summary>
        /// Returns the IVariable&lt;EffectConfig&gt; for the single Effect key. Its value type is
        /// EffectConfig, not the Effect type held by the Effects list.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<EffectConfig> GetEffect(this IGameEntity entity)
        {
            return entity.GetValue<IVariable<EffectConfig>>(Effect);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetEffect(this IGameEntity entity,
            out IVariable<EffectConfig> value)
        {
            return entity.TryGetValue(Effect, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddEffect(this IGameEntity entity,
            IVariable<EffectConfig> value)
        {
            entity.AddValue(Effect, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasEffect(this IGameEntity entity)
        {
            return entity.HasValue(Effect);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelEffect(this IGameEntity entity)
        {
            return entity.DelValue(Effect);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetEffect(this IGameEntity entity,
            IVariable<EffectConfig> value)
        {
            entity.SetValue(Effect, value);
        }
        
        /// <summary>
        /// Returns the ICooldown stored directly under its key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICooldown GetCooldown(this IGameEntity entity)
        {
            return entity.GetValue<ICooldown>(Cooldown);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetCooldown(this IGameEntity entity,
            out ICooldown value)
        {
            return entity.TryGetValue(Cooldown, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddCooldown(this IGameEntity entity,
            ICooldown value)
        {
            entity.AddValue(Cooldown, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasCooldown(this IGameEntity entity)
        {
            return entity.HasValue(Cooldown);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelCooldown(this IGameEntity entity)
        {
            return entity.DelValue(Cooldown);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetCooldown(this IGameEntity entity,
            ICooldown value)
        {
            entity.SetValue(Cooldown, value);
        }
        
        /// <summary>
        /// Returns the parameterless destroy command. This accessor does not run it; the caller
        /// invokes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand GetDestroyCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand>(DestroyCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetDestroyCommand(this IGameEntity entity,
            out ICommand value)
        {
            return entity.TryGetValue(DestroyCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddDestroyCommand(this IGameEntity entity,
            ICommand value)
        {
            entity.AddValue(DestroyCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasDestroyCommand(this IGameEntity entity)
        {
            return entity.HasValue(DestroyCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelDestroyCommand(this IGameEntity entity)
        {
            return entity.DelValue(DestroyCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetDestroyCommand(this IGameEntity entity,
            ICommand value)
        {
            entity.SetValue(DestroyCommand, value);
        }
        
        /// <summary>
        /// Returns the inventory as IGameInventory.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IGameInventory GetInventory(this IGameEntity entity)
        {
            return entity.GetValue<IGameInventory>(Inventory);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetInventory(this IGameEntity entity,
            out IGameInventory value)
        {
            return entity.TryGetValue(Inventory, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddInventory(this IGameEntity entity,
            IGameInventory value)
        {
            entity.AddValue(Inventory, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasInventory(this IGameEntity entity)
        {
            return entity.HasValue(Inventory);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelInventory(this IGameEntity entity)
        {
            return entity.DelValue(Inventory);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetInventory(this IGameEntity entity,
            IGameInventory value)
        {
            entity.SetValue(Inventory, value);
        }
        
        /// <summary>
        /// Returns MoveCommand, ICommand&lt;Vector3&gt;. It is a different key and a different
        /// interface from GetWorldMoveCommand and GetTransformMoveCommand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<Vector3> GetMoveCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<Vector3>>(MoveCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetMoveCommand(this IGameEntity entity,
            out ICommand<Vector3> value)
        {
            return entity.TryGetValue(MoveCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddMoveCommand(this IGameEntity entity,
            ICommand<Vector3> value)
        {
            entity.AddValue(MoveCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasMoveCommand(this IGameEntity entity)
        {
            return entity.HasValue(MoveCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelMoveCommand(this IGameEntity entity)
        {
            return entity.DelValue(MoveCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetMoveCommand(this IGameEntity entity,
            ICommand<Vector3> value)
        {
            entity.SetValue(MoveCommand, value);
        }
        
        /// <summary>
        /// Returns RotateCommand, ICommand&lt;Vector3&gt;, which has the same type as MoveCommand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<Vector3> GetRotateCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<Vector3>>(RotateCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetRotateCommand(this IGameEntity entity,
            out ICommand<Vector3> value)
        {
            return entity.TryGetValue(RotateCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddRotateCommand(this IGameEntity entity,
            ICommand<Vector3> value)
        {
            entity.AddValue(RotateCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasRotateCommand(this IGameEntity entity)
        {
            return entity.HasValue(RotateCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelRotateCommand(this IGameEntity entity)
        {
            return entity.DelValue(RotateCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetRotateCommand(this IGameEntity entity,
            ICommand<Vector3> value)
        {
            entity.SetValue(RotateCommand, value);
        }
        
        /// <summary>
        /// Returns the parameterless attack command.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand GetAttackCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand>(AttackCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetAttackCommand(this IGameEntity entity,
            out ICommand value)
        {
            return entity.TryGetValue(AttackCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddAttackCommand(this IGameEntity entity,
            ICommand value)
        {
            entity.AddValue(AttackCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasAttackCommand(this IGameEntity entity)
        {
            return entity.HasValue(AttackCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelAttackCommand(this IGameEntity entity)
        {
            return entity.DelValue(AttackCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetAttackCommand(this IGameEntity entity,
            ICommand value)
        {
            entity.SetValue(AttackCommand, value);
        }
        
        /// <summary>
        /// Returns the gait mode command, ICommand&lt;GameGaitMode&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<GameGaitMode> GetGaitModeCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<GameGaitMode>>(GaitModeCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetGaitModeCommand(this IGameEntity entity,
            out ICommand<GameGaitMode> value)
        {
            return entity.TryGetValue(GaitModeCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddGaitModeCommand(this IGameEntity entity,
            ICommand<GameGaitMode> value)
        {
            entity.AddValue(GaitModeCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasGaitModeCommand(this IGameEntity entity)
        {
            return entity.HasValue(GaitModeCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelGaitModeCommand(this IGameEntity entity)
        {
            return entity.DelValue(GaitModeCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetGaitModeCommand(this IGameEntity entity,
            ICommand<GameGaitMode> value)
        {
            entity.SetValue(GaitModeCommand, value);
        }
        
        /// <summary>
        /// Returns the pool-return command. It is fetched independently of GetPool, so having the
        /// command does not mean a pool is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand GetPoolReturnCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand>(PoolReturnCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPoolReturnCommand(this IGameEntity entity,
            out ICommand value)
        {
            return entity.TryGetValue(PoolReturnCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPoolReturnCommand(this IGameEntity entity,
            ICommand value)
        {
            entity.AddValue(PoolReturnCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPoolReturnCommand(this IGameEntity entity)
        {
            return entity.HasValue(PoolReturnCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPoolReturnCommand(this IGameEntity entity)
        {
            return entity.DelValue(PoolReturnCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPoolReturnCommand(this IGameEntity entity,
            ICommand value)
        {
            entity.SetValue(PoolReturnCommand, value);
        }
        
        /// <summary>
        /// Returns IdleTriggerCommand, ICommand&lt;int&gt;; the meaning of the int argument is left
        /// to the command.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<int> GetIdleTriggerCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand<int>>(IdleTriggerCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetIdleTriggerCommand(this IGameEntity entity,
            out ICommand<int> value)
        {
            return entity.TryGetValue(IdleTriggerCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddIdleTriggerCommand(this IGameEntity entity,
            ICommand<int> value)
        {
            entity.AddValue(IdleTriggerCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasIdleTriggerCommand(this IGameEntity entity)
        {
            return entity.HasValue(IdleTriggerCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelIdleTriggerCommand(this IGameEntity entity)
        {
            return entity.DelValue(IdleTriggerCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetIdleTriggerCommand(this IGameEntity entity,
            ICommand<int> value)
        {
            entity.SetValue(IdleTriggerCommand, value);
        }
        
        /// <summary>
        /// Returns IdleResetCommand, a parameterless ICommand.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand GetIdleResetCommand(this IGameEntity entity)
        {
            return entity.GetValue<ICommand>(IdleResetCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetIdleResetCommand(this IGameEntity entity,
            out ICommand value)
        {
            return entity.TryGetValue(IdleResetCommand, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddIdleResetCommand(this IGameEntity entity,
            ICommand value)
        {
            entity.AddValue(IdleResetCommand, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasIdleResetCommand(this IGameEntity entity)
        {
            return entity.HasValue(IdleResetCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelIdleResetCommand(this IGameEntity entity)
        {
            return entity.DelValue(IdleResetCommand);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetIdleResetCommand(this IGameEntity entity,
            ICommand value)
        {
            entity.SetValue(IdleResetCommand, value);
        }
        
        /// <summary>
        /// Returns the Unity Collider; both the return type and GetValue's type argument resolve to
        /// the type, and only the argument resolves to the field.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Collider GetCollider(this IGameEntity entity)
        {
            return entity.GetValue<Collider>(Collider);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetCollider(this IGameEntity entity,
            out Collider value)
        {
            return entity.TryGetValue(Collider, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddCollider(this IGameEntity entity,
            Collider value)
        {
            entity.AddValue(Collider, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasCollider(this IGameEntity entity)
        {
            return entity.HasValue(Collider);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelCollider(this IGameEntity entity)
        {
            return entity.DelValue(Collider);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetCollider(this IGameEntity entity,
            Collider value)
        {
            entity.SetValue(Collider, value);
        }
        
        /// <summary>
        /// Returns the Rigidbody. The type argument is Rigidbody, with a lowercase b, and the key
        /// is the field RigidBody.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Rigidbody GetRigidBody(this IGameEntity entity)
        {
            return entity.GetValue<Rigidbody>(RigidBody);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetRigidBody(this IGameEntity entity,
            out Rigidbody value)
        {
            return entity.TryGetValue(RigidBody, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddRigidBody(this IGameEntity entity,
            Rigidbody value)
        {
            entity.AddValue(RigidBody, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasRigidBody(this IGameEntity entity)
        {
            return entity.HasValue(RigidBody);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelRigidBody(this IGameEntity entity)
        {
            return entity.DelValue(RigidBody);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetRigidBody(this IGameEntity entity,
            Rigidbody value)
        {
            entity.SetValue(RigidBody, value);
        }
        
        /// <summary>
        /// Returns the CapsuleCast function object, IFunction&lt;Vector3, bool&gt;. Calling it is
        /// up to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFunction<Vector3, bool> GetCapsuleCast(this IGameEntity entity)
        {
            return entity.GetValue<IFunction<Vector3, bool>>(CapsuleCast);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetCapsuleCast(this IGameEntity entity,
            out IFunction<Vector3, bool> value)
        {
            return entity.TryGetValue(CapsuleCast, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddCapsuleCast(this IGameEntity entity,
            IFunction<Vector3, bool> value)
        {
            entity.AddValue(CapsuleCast, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasCapsuleCast(this IGameEntity entity)
        {
            return entity.HasValue(CapsuleCast);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelCapsuleCast(this IGameEntity entity)
        {
            return entity.DelValue(CapsuleCast);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetCapsuleCast(this IGameEntity entity,
            IFunction<Vector3, bool> value)
        {
            entity.SetValue(CapsuleCast, value);
        }
        
        /// <summary>
        /// Returns IsAlive as an IFunction&lt;bool&gt;. To get the actual answer, the caller
        /// invokes the returned function.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFunction<bool> GetIsAlive(this IGameEntity entity)
        {
            return entity.GetValue<IFunction<bool>>(IsAlive);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetIsAlive(this IGameEntity entity,
            out IFunction<bool> value)
        {
            return entity.TryGetValue(IsAlive, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddIsAlive(this IGameEntity entity,
            IFunction<bool> value)
        {
            entity.AddValue(IsAlive, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasIsAlive(this IGameEntity entity)
        {
            return entity.HasValue(IsAlive);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelIsAlive(this IGameEntity entity)
        {
            return entity.DelValue(IsAlive);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetIsAlive(this IGameEntity entity,
            IFunction<bool> value)
        {
            entity.SetValue(IsAlive, value);
        }
        
        /// <summary>
        /// Returns the god-mode container, IReactiveVariable&lt;bool&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<bool> GetIsGodMode(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<bool>>(IsGodMode);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetIsGodMode(this IGameEntity entity,
            out IReactiveVariable<bool> value)
        {
            return entity.TryGetValue(IsGodMode, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddIsGodMode(this IGameEntity entity,
            IReactiveVariable<bool> value)
        {
            entity.AddValue(IsGodMode, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasIsGodMode(this IGameEntity entity)
        {
            return entity.HasValue(IsGodMode);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelIsGodMode(this IGameEntity entity)
        {
            return entity.DelValue(IsGodMode);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetIsGodMode(this IGameEntity entity,
            IReactiveVariable<bool> value)
        {
            entity.SetValue(IsGodMode, value);
        }
        
        /// <summary>
        /// Returns the team container, IReactiveVariable&lt;GameTeamType&gt;; the type argument's
        /// inner GameTeamType names the type, not the field.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<GameTeamType> GetGameTeamType(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<GameTeamType>>(GameTeamType);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetGameTeamType(this IGameEntity entity,
            out IReactiveVariable<GameTeamType> value)
        {
            return entity.TryGetValue(GameTeamType, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddGameTeamType(this IGameEntity entity,
            IReactiveVariable<GameTeamType> value)
        {
            entity.AddValue(GameTeamType, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasGameTeamType(this IGameEntity entity)
        {
            return entity.HasValue(GameTeamType);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelGameTeamType(this IGameEntity entity)
        {
            return entity.DelValue(GameTeamType);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetGameTeamType(this IGameEntity entity,
            IReactiveVariable<GameTeamType> value)
        {
            entity.SetValue(GameTeamType, value);
        }
        
        /// <summary>
        /// Returns the animator dispatcher, spelled with its full Solbetor.Core name because that
        /// namespace is not imported.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Solbetor.Core.TaltaLorAnimatorDispatcher GetAnimatorDispatcher(
            this IGameEntity entity)
        {
            return entity.GetValue<Solbetor.Core.TaltaLorAnimatorDispatcher>(AnimatorDispatcher);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetAnimatorDispatcher(this IGameEntity entity,
            out Solbetor.Core.TaltaLorAnimatorDispatcher value)
        {
            return entity.TryGetValue(AnimatorDispatcher, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddAnimatorDispatcher(this IGameEntity entity,
            Solbetor.Core.TaltaLorAnimatorDispatcher value)
        {
            entity.AddValue(AnimatorDispatcher, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasAnimatorDispatcher(this IGameEntity entity)
        {
            return entity.HasValue(AnimatorDispatcher);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelAnimatorDispatcher(this IGameEntity entity)
        {
            return entity.DelValue(AnimatorDispatcher);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetAnimatorDispatcher(this IGameEntity entity,
            Solbetor.Core.TaltaLorAnimatorDispatcher value)
        {
            entity.SetValue(AnimatorDispatcher, value);
        }
        
        /// <summary>
        /// Returns the transform dispatcher under the same full-name rule.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Solbetor.Core.TaltaLorTransformDispatcher GetTransformDispatcher(
            this IGameEntity entity)
        {
            return entity.GetValue<Solbetor.Core.TaltaLorTransformDispatcher>(TransformDispatcher);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformDispatcher(this IGameEntity entity,
            out Solbetor.Core.TaltaLorTransformDispatcher value)
        {
            return entity.TryGetValue(TransformDispatcher, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformDispatcher(this IGameEntity entity,
            Solbetor.Core.TaltaLorTransformDispatcher value)
        {
            entity.AddValue(TransformDispatcher, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformDispatcher(this IGameEntity entity)
        {
            return entity.HasValue(TransformDispatcher);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformDispatcher(this IGameEntity entity)
        {
            return entity.DelValue(TransformDispatcher);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformDispatcher(this IGameEntity entity,
            Solbetor.Core.TaltaLorTransformDispatcher value)
        {
            entity.SetValue(TransformDispatcher, value);
        }
        
        /// <summary>
        /// Returns the IBooleanVariableRegistry stored under RootMotion.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IBooleanVariableRegistry GetRootMotion(this IGameEntity entity)
        {
            return entity.GetValue<IBooleanVariableRegistry>(RootMotion);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetRootMotion(this IGameEntity entity,
            out IBooleanVariableRegistry value)
        {
            return entity.TryGetValue(RootMotion, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddRootMotion(this IGameEntity entity,
            IBooleanVariableRegistry value)
        {
            entity.AddValue(RootMotion, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasRootMotion(this IGameEntity entity)
        {
            return entity.HasValue(RootMotion);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelRootMotion(this IGameEntity entity)
        {
            return entity.DelValue(RootMotion);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetRootMotion(this IGameEntity entity,
            IBooleanVariableRegistry value)
        {
            entity.SetValue(RootMotion, value);
        }
        
        /// <summary>
        /// Returns the waypoints container,
        /// IReactiveVariable&lt;Solbetor.Core.TaltaLorWayPoints&gt;.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<Solbetor.Core.TaltaLorWayPoints> GetWayPoints(
            this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<Solbetor.Core.TaltaLorWayPoints>>(WayPoints);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWayPoints(this IGameEntity entity,
            out IReactiveVariable<Solbetor.Core.TaltaLorWayPoints> value)
        {
            return entity.TryGetValue(WayPoints, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWayPoints(this IGameEntity entity,
            IReactiveVariable<Solbetor.Core.TaltaLorWayPoints> value)
        {
            entity.AddValue(WayPoints, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWayPoints(this IGameEntity entity)
        {
            return entity.HasValue(WayPoints);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWayPoints(this IGameEntity entity)
        {
            return entity.DelValue(WayPoints);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWayPoints(this IGameEntity entity,
            IReactiveVariable<Solbetor.Core.TaltaLorWayPoints> value)
        {
            entity.SetValue(WayPoints, value);
        }
        
        /// <summary>
        /// Returns the waypoint index container, IReactiveVariable&lt;int&gt;. It is a different
        /// key from NavMeshWayPointIndex.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<int> GetWayPointIndex(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<int>>(WayPointIndex);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetWayPointIndex(this IGameEntity entity,
            out IReactiveVariable<int> value)
        {
            return entity.TryGetValue(WayPointIndex, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWayPointIndex(this IGameEntity entity,
            IReactiveVariable<int> value)
        {
            entity.AddValue(WayPointIndex, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasWayPointIndex(this IGameEntity entity)
        {
            return entity.HasValue(WayPointIndex);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelWayPointIndex(this IGameEntity entity)
        {
            return entity.DelValue(WayPointIndex);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetWayPointIndex(this IGameEntity entity,
            IReactiveVariable<int> value)
        {
            entity.SetValue(WayPointIndex, value);
        }
        
        /// <summary>
        /// Returns the NavMesh waypoint index container, which is separate from GetWayPointIndex's.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<int> GetNavMeshWayPointIndex(this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<int>>(NavMeshWayPointIndex);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetNavMeshWayPointIndex(this IGameEntity entity,
            out IReactiveVariable<int> value)
        {
            return entity.TryGetValue(NavMeshWayPointIndex, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddNavMeshWayPointIndex(this IGameEntity entity,
            IReactiveVariable<int> value)
        {
            entity.AddValue(NavMeshWayPointIndex, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasNavMeshWayPointIndex(this IGameEntity entity)
        {
            return entity.HasValue(NavMeshWayPointIndex);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelNavMeshWayPointIndex(this IGameEntity entity)
        {
            return entity.DelValue(NavMeshWayPointIndex);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetNavMeshWayPointIndex(this IGameEntity entity,
            IReactiveVariable<int> value)
        {
            entity.SetValue(NavMeshWayPointIndex, value);
        }
        
        /// <summary>
        /// Returns the agent type id by value. For example, after int id =
        /// entity.GetNavMeshAgentTypeId(); id = 3; the entity still holds its old number, and only
        /// SetNavMeshAgentTypeId(3) stores 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetNavMeshAgentTypeId(this IGameEntity entity)
        {
            return entity.GetValue<int>(NavMeshAgentTypeId);
        }
        
        /// <summary>
        /// out int form: when the bool is false, value holds whatever TryGetValue assigned, so
        /// check the bool before using the number.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetNavMeshAgentTypeId(this IGameEntity entity,
            out int value)
        {
            return entity.TryGetValue(NavMeshAgentTypeId, out value);
        }
        
        /// <summary>
        /// Stores a bare int for the agent type id. Because an int is copied when passed, later
        /// changes to the caller's variable do not reach the entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddNavMeshAgentTypeId(this IGameEntity entity,
            int value)
        {
            entity.AddValue(NavMeshAgentTypeId, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasNavMeshAgentTypeId(this IGameEntity entity)
        {
            return entity.HasValue(NavMeshAgentTypeId);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelNavMeshAgentTypeId(this IGameEntity entity)
        {
            return entity.DelValue(NavMeshAgentTypeId);
        }
        
        /// <summary>
        /// Stores a new id, for example entity.SetNavMeshAgentTypeId(3); afterwards
        /// GetNavMeshAgentTypeId returns 3, provided SetValue stores the number it is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetNavMeshAgentTypeId(this IGameEntity entity,
            int value)
        {
            entity.SetValue(NavMeshAgentTypeId, value);
        }
        
        /// <summary>
        /// Returns the start point container, IReactiveVariable&lt;Transform&gt;. The Transform
        /// inside is a Unity Transform, separate from the one stored under the Transform key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<Transform> GetTransformStartPoint(
            this IGameEntity entity)
        {
            return entity.GetValue<IReactiveVariable<Transform>>(TransformStartPoint);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformStartPoint(this IGameEntity entity,
            out IReactiveVariable<Transform> value)
        {
            return entity.TryGetValue(TransformStartPoint, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformStartPoint(this IGameEntity entity,
            IReactiveVariable<Transform> value)
        {
            entity.AddValue(TransformStartPoint, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformStartPoint(this IGameEntity entity)
        {
            return entity.HasValue(TransformStartPoint);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformStartPoint(this IGameEntity entity)
        {
            return entity.DelValue(TransformStartPoint);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformStartPoint(this IGameEntity entity,
            IReactiveVariable<Transform> value)
        {
            entity.SetValue(TransformStartPoint, value);
        }
        
        /// <summary>
        /// Returns RuntimeEntityFunction, an IFunction&lt;IGameEntity, bool&gt;. The function
        /// receives an entity when invoked, which may differ from the entity it is stored on.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFunction<IGameEntity, bool> GetRuntimeEntityFunction(
            this IGameEntity entity)
        {
            return entity.GetValue<IFunction<IGameEntity, bool>>(RuntimeEntityFunction);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetRuntimeEntityFunction(this IGameEntity entity,
            out IFunction<IGameEntity, bool> value)
        {
            return entity.TryGetValue(RuntimeEntityFunction, out value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddRuntimeEntityFunction(this IGameEntity entity,
            IFunction<IGameEntity, bool> value)
        {
            entity.AddValue(RuntimeEntityFunction, value);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasRuntimeEntityFunction(this IGameEntity entity)
        {
            return entity.HasValue(RuntimeEntityFunction);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelRuntimeEntityFunction(this IGameEntity entity)
        {
            return entity.DelValue(RuntimeEntityFunction);
        }
        
        /// <summary>
        /// Passes a new entity-to-bool function to SetValue. As with every setter here, the object
        /// itself is handed over and no check is made on it in this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetRuntimeEntityFunction(this IGameEntity entity,
            IFunction<IGameEntity, bool> value)
        {
            entity.SetValue(RuntimeEntityFunction, value);
        }
    }
}
