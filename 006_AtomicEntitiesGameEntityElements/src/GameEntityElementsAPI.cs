/*
 * Gives IGameEntity a typed set of named slots for Unity components and gameplay interfaces. Each
 * static ValueKey pairs a string name with a value type. Each region wraps the entity's GetValue,
 * TryGetValue, AddValue, HasValue, DelValue and SetValue calls with that key's Id, so the values
 * live in the entity and this class holds only the readonly keys. A slot must be filled with Add
 * or Set before Get can return it, while TryGet and Has probe a slot that may be empty. Writers
 * and readers of a slot agree only through the shared key field and the type in each wrapper's
 * signature.
 */
namespace AtomicEntities.GameEntity.Elements
{
    using Atomic.Elements;
    using Atomic.Entities;
    using UnityEngine;
    using System.Runtime.CompilerServices;

    using Core;
    using Solbetor.Kinematic.Engine;
    using Solbetor.Core;

    /// <summary>
    /// Keeps no per-entity state: every member is static, so one set of keys serves every entity.
    /// Each accessor is an extension method that takes the entity as its first argument, which lets
    /// callers write entity.GetHealth() instead of passing a key by hand.
    /// </summary>
    [EntityExtensionsAPI]
    public static class GameEntityElementsAPI
    {
        /// <summary>
        /// Inside this class, a bare GameObject in an expression such as GameObject.Id resolves to
        /// this key field. In type positions, such as the return type of GetGameObject, it still
        /// names the Unity type. The same holds for MonoBehaviour, Collider and Transform, so
        /// reaching a static member of one of those Unity types from here needs the UnityEngine
        /// qualifier.
        /// </summary>
        public static readonly ValueKey<IGameEntity, GameObject> GameObject = new ValueKey<IGameEntity, GameObject>("GameObject");
        /// <summary>
        /// Typed as the MonoBehaviour base class, so any derived script stored here comes back as
        /// MonoBehaviour and needs a cast before its own members are usable.
        /// </summary>
        public static readonly ValueKey<IGameEntity, MonoBehaviour> MonoBehaviour = new ValueKey<IGameEntity, MonoBehaviour>("MonoBehaviour");
        /// <summary>
        /// Holds the base Collider type, so box, sphere, capsule or mesh colliders all fit this one
        /// slot, but it keeps a single Collider reference however many the GameObject carries.
        /// </summary>
        public static readonly ValueKey<IGameEntity, Collider> Collider = new ValueKey<IGameEntity, Collider>("Collider");
        /// <summary>
        /// The field and key name are spelled RigidBody while the Unity type is Rigidbody, so the
        /// accessor names follow the RigidBody spelling; a search for the Unity spelling finds only
        /// the type uses.
        /// </summary>
        public static readonly ValueKey<IGameEntity, Rigidbody> RigidBody = new ValueKey<IGameEntity, Rigidbody>("RigidBody");
        /// <summary>
        /// Holds the raw Transform, separate from the TransformForward, TransformPosition,
        /// TransformRotation and TransformScale slots below. Nothing in this class links them, so
        /// keeping the Transform and those variables in step is up to whoever fills them.
        /// </summary>
        public static readonly ValueKey<IGameEntity, Transform> Transform = new ValueKey<IGameEntity, Transform>("Transform");
        /// <summary>
        /// Stores the concrete TaltaLorAnimatorDispatcher class rather than an interface, so a
        /// value placed here must be that class or derive from it; the same applies to the
        /// transform dispatcher below.
        /// </summary>
        public static readonly ValueKey<IGameEntity, TaltaLorAnimatorDispatcher> AnimatorDispatcher = new ValueKey<IGameEntity, TaltaLorAnimatorDispatcher>("AnimatorDispatcher");
        public static readonly ValueKey<IGameEntity, TaltaLorTransformDispatcher> TransformDispatcher = new ValueKey<IGameEntity, TaltaLorTransformDispatcher>("TransformDispatcher");
        /// <summary>
        /// Each of these four keys stores a variable object rather than a bare Vector3 or
        /// Quaternion. The getters therefore hand back the stored object, and a write through it
        /// changes what every holder of that object sees.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IVariable<Vector3>> TransformForward = new ValueKey<IGameEntity, IVariable<Vector3>>("TransformForward");
        /// <summary>
        /// Forward, position and scale all share the type IVariable&lt;Vector3&gt;, so the compiler
        /// cannot catch a variable added under the wrong one of these keys; only the key choice
        /// tells them apart.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IVariable<Vector3>> TransformPosition = new ValueKey<IGameEntity, IVariable<Vector3>>("TransformPosition");
        /// <summary>
        /// AddTransformRotation and SetTransformRotation accept only IVariable&lt;Quaternion&gt;,
        /// so Euler angles held in a Vector3 have to be converted before they can go in this slot.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IVariable<Quaternion>> TransformRotation = new ValueKey<IGameEntity, IVariable<Quaternion>>("TransformRotation");
        /// <summary>
        /// Scale gets its own slot next to position and rotation; its wrappers differ from the
        /// position ones only in the key they pass.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IVariable<Vector3>> TransformScale = new ValueKey<IGameEntity, IVariable<Vector3>>("TransformScale");
        /// <summary>
        /// Typed as the ITaltaLorMechanicFlags interface, so any implementation fits, and readers
        /// get only the interface's members.
        /// </summary>
        public static readonly ValueKey<IGameEntity, ITaltaLorMechanicFlags> MechanicFlags = new ValueKey<IGameEntity, ITaltaLorMechanicFlags>("MechanicFlags");
        /// <summary>
        /// Unlike the interface-typed gameplay slots from Aim onward, this one is typed by the
        /// concrete YuKiHumanMotorBehaviour class. Swapping in a different motor type means
        /// changing this key's type argument and all six HumanMotor accessors together.
        /// </summary>
        public static readonly ValueKey<IGameEntity, YuKiHumanMotorBehaviour> HumanMotor = new ValueKey<IGameEntity, YuKiHumanMotorBehaviour>("HumanMotor");
        /// <summary>
        /// From Aim through RuntimeEntityFunction every slot is typed by an interface, so the
        /// entity can carry any implementation and callers depend only on that interface.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IAim> Aim = new ValueKey<IGameEntity, IAim>("Aim");
        public static readonly ValueKey<IGameEntity, IStun> Stun = new ValueKey<IGameEntity, IStun>("Stun");
        public static readonly ValueKey<IGameEntity, IHealth> Health = new ValueKey<IGameEntity, IHealth>("Health");
        public static readonly ValueKey<IGameEntity, IControl> Control = new ValueKey<IGameEntity, IControl>("Control");
        /// <summary>
        /// Select and Selectable are separate keys with separate types, so an entity may fill
        /// either, both or neither. GetSelect on an entity that has only Selectable reads an empty
        /// slot.
        /// </summary>
        public static readonly ValueKey<IGameEntity, ISelect> Select = new ValueKey<IGameEntity, ISelect>("Select");
        public static readonly ValueKey<IGameEntity, ISelectable> Selectable = new ValueKey<IGameEntity, ISelectable>("Selectable");
        /// <summary>
        /// The selected state lives in its own reactive bool slot, independent of the ISelectable
        /// value above, and nothing here keeps the two in sync.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IReactiveVariable<bool>> SelectableSelected = new ValueKey<IGameEntity, IReactiveVariable<bool>>("SelectableSelected");
        /// <summary>
        /// Interactable, InteractSelected and InteractZone have distinct types. Each accessor group
        /// can store only its own interface, so unlike the Vector3 variables, a value cannot land
        /// in the wrong one of these slots.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IInteractable> Interactable = new ValueKey<IGameEntity, IInteractable>("Interactable");
        public static readonly ValueKey<IGameEntity, IInteractSelected> InteractSelected = new ValueKey<IGameEntity, IInteractSelected>("InteractSelected");
        public static readonly ValueKey<IGameEntity, IInteractZone> InteractZone = new ValueKey<IGameEntity, IInteractZone>("InteractZone");
        /// <summary>
        /// The resolver and the command are stored as separate slots, and this class calls neither.
        /// Any passing of a PlayerIntent from one to the other is done by callers, not by these
        /// accessors.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IPlayerIntentResolver> PlayerIntentResolver = new ValueKey<IGameEntity, IPlayerIntentResolver>("PlayerIntentResolver");
        /// <summary>
        /// Generic over PlayerIntent, so this slot accepts any ICommand implementation that takes a
        /// PlayerIntent argument.
        /// </summary>
        public static readonly ValueKey<IGameEntity, ICommand<PlayerIntent>> PlayerIntentCommand = new ValueKey<IGameEntity, ICommand<PlayerIntent>>("PlayerIntentCommand");
        /// <summary>
        /// Holds a reactive variable whose value is itself a Transform, giving two levels. The slot
        /// points at the variable, and the variable points at a Transform that can change without
        /// the slot being Set again.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IReactiveVariable<Transform>> TransformStartPoint = new ValueKey<IGameEntity, IReactiveVariable<Transform>>("TransformStartPoint");
        /// <summary>
        /// Stores a function from IGameEntity to bool. The entity passed when it is invoked is a
        /// separate argument and need not be the entity that holds the function.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IFunction<IGameEntity, bool>> RuntimeEntityFunction = new ValueKey<IGameEntity, IFunction<IGameEntity, bool>>("RuntimeEntityFunction");

        #region GameObject
        /// <summary>
        /// AggressiveInlining asks the JIT to inline each wrapper, so GetGameObject costs about as
        /// much as calling entity.GetValue with the key directly. Get names its type argument
        /// explicitly, and that type must match what Add or Set stored under the same key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static GameObject GetGameObject(this IGameEntity entity) => entity.GetValue<GameObject>(GameObject.Id);
        /// <summary>
        /// Does one lookup that both tests and reads, where HasGameObject followed by GetGameObject
        /// does two. It suits slots that an entity may leave empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetGameObject(this IGameEntity entity, out GameObject value) => entity.TryGetValue(GameObject.Id, out value);
        /// <summary>
        /// Add and Set reach different entity methods, AddValue and SetValue. How each one treats
        /// an occupied or empty slot is decided there, so choose between them by that behaviour
        /// rather than by name.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddGameObject(this IGameEntity entity, GameObject value) => entity.AddValue(GameObject.Id, value);
        /// <summary>
        /// Answers presence without reading the value, for checks that never need the GameObject
        /// itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasGameObject(this IGameEntity entity) => entity.HasValue(GameObject.Id);
        /// <summary>
        /// Returns the bool from the entity's DelValue unchanged. A caller that needs to know
        /// whether anything was removed can check this result instead of calling HasGameObject
        /// first.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelGameObject(this IGameEntity entity) => entity.DelValue(GameObject.Id);
        /// <summary>
        /// Takes the value by its declared type GameObject and writes under the same key Id that
        /// GetGameObject reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetGameObject(this IGameEntity entity, GameObject value) => entity.SetValue(GameObject.Id, value);
        #endregion

        #region MonoBehaviour
        /// <summary>
        /// Returns the stored script as MonoBehaviour. Reaching the derived class's members needs a
        /// cast, and an explicit cast throws InvalidCastException at run time if a different script
        /// was stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static MonoBehaviour GetMonoBehaviour(this IGameEntity entity) => entity.GetValue<MonoBehaviour>(MonoBehaviour.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetMonoBehaviour(this IGameEntity entity, out MonoBehaviour value) => entity.TryGetValue(MonoBehaviour.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddMonoBehaviour(this IGameEntity entity, MonoBehaviour value) => entity.AddValue(MonoBehaviour.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasMonoBehaviour(this IGameEntity entity) => entity.HasValue(MonoBehaviour.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelMonoBehaviour(this IGameEntity entity) => entity.DelValue(MonoBehaviour.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetMonoBehaviour(this IGameEntity entity, MonoBehaviour value) => entity.SetValue(MonoBehaviour.Id, value);
        #endregion

        #region Collider
        /// <summary>
        /// Returns whichever Collider was stored; its concrete kind can be checked with a type test
        /// such as is BoxCollider.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Collider GetCollider(this IGameEntity entity) => entity.GetValue<Collider>(Collider.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetCollider(this IGameEntity entity, out Collider value) => entity.TryGetValue(Collider.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddCollider(this IGameEntity entity, Collider value) => entity.AddValue(Collider.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasCollider(this IGameEntity entity) => entity.HasValue(Collider.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelCollider(this IGameEntity entity) => entity.DelValue(Collider.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetCollider(this IGameEntity entity, Collider value) => entity.SetValue(Collider.Id, value);
        #endregion

        #region RigidBody
        /// <summary>
        /// Named GetRigidBody after the key field, though the value is Unity's Rigidbody component.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Rigidbody GetRigidBody(this IGameEntity entity) => entity.GetValue<Rigidbody>(RigidBody.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetRigidBody(this IGameEntity entity, out Rigidbody value) => entity.TryGetValue(RigidBody.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddRigidBody(this IGameEntity entity, Rigidbody value) => entity.AddValue(RigidBody.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasRigidBody(this IGameEntity entity) => entity.HasValue(RigidBody.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelRigidBody(this IGameEntity entity) => entity.DelValue(RigidBody.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetRigidBody(this IGameEntity entity, Rigidbody value) => entity.SetValue(RigidBody.Id, value);
        #endregion

        #region Transform
        /// <summary>
        /// Here Transform in Transform.Id is the key field, while the return type and generic
        /// argument name the Unity type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Transform GetTransform(this IGameEntity entity) => entity.GetValue<Transform>(Transform.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransform(this IGameEntity entity, out Transform value) => entity.TryGetValue(Transform.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransform(this IGameEntity entity, Transform value) => entity.AddValue(Transform.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransform(this IGameEntity entity) => entity.HasValue(Transform.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransform(this IGameEntity entity) => entity.DelValue(Transform.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransform(this IGameEntity entity, Transform value) => entity.SetValue(Transform.Id, value);
        #endregion

        #region AnimatorDispatcher
        /// <summary>
        /// Returns the concrete dispatcher class, so every public member of
        /// TaltaLorAnimatorDispatcher is reachable without a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TaltaLorAnimatorDispatcher GetAnimatorDispatcher(this IGameEntity entity) => entity.GetValue<TaltaLorAnimatorDispatcher>(AnimatorDispatcher.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetAnimatorDispatcher(this IGameEntity entity, out TaltaLorAnimatorDispatcher value) => entity.TryGetValue(AnimatorDispatcher.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddAnimatorDispatcher(this IGameEntity entity, TaltaLorAnimatorDispatcher value) => entity.AddValue(AnimatorDispatcher.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasAnimatorDispatcher(this IGameEntity entity) => entity.HasValue(AnimatorDispatcher.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelAnimatorDispatcher(this IGameEntity entity) => entity.DelValue(AnimatorDispatcher.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetAnimatorDispatcher(this IGameEntity entity, TaltaLorAnimatorDispatcher value) => entity.SetValue(AnimatorDispatcher.Id, value);
        #endregion

        #region TransformDispatcher
        /// <summary>
        /// The transform dispatcher slot is independent of the Transform slot; filling one does not
        /// fill the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TaltaLorTransformDispatcher GetTransformDispatcher(this IGameEntity entity) => entity.GetValue<TaltaLorTransformDispatcher>(TransformDispatcher.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformDispatcher(this IGameEntity entity, out TaltaLorTransformDispatcher value) => entity.TryGetValue(TransformDispatcher.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformDispatcher(this IGameEntity entity, TaltaLorTransformDispatcher value) => entity.AddValue(TransformDispatcher.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformDispatcher(this IGameEntity entity) => entity.HasValue(TransformDispatcher.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformDispatcher(this IGameEntity entity) => entity.DelValue(TransformDispatcher.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformDispatcher(this IGameEntity entity, TaltaLorTransformDispatcher value) => entity.SetValue(TransformDispatcher.Id, value);
        #endregion

        #region TransformForward
        /// <summary>
        /// Returns the variable, not the direction. Reading the current Vector3 goes through the
        /// variable itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<Vector3> GetTransformForward(this IGameEntity entity) => entity.GetValue<IVariable<Vector3>>(TransformForward.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformForward(this IGameEntity entity, out IVariable<Vector3> value) => entity.TryGetValue(TransformForward.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformForward(this IGameEntity entity, IVariable<Vector3> value) => entity.AddValue(TransformForward.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformForward(this IGameEntity entity) => entity.HasValue(TransformForward.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformForward(this IGameEntity entity) => entity.DelValue(TransformForward.Id);
        /// <summary>
        /// Passes a whole IVariable&lt;Vector3&gt; to SetValue. It changes which variable the slot
        /// refers to, not the Vector3 inside a variable that was already handed out.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformForward(this IGameEntity entity, IVariable<Vector3> value) => entity.SetValue(TransformForward.Id, value);
        #endregion

        #region TransformPosition
        /// <summary>
        /// TryGetTransformPosition lets a caller handle an entity without this slot;
        /// GetTransformPosition leaves the empty case to the entity's GetValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<Vector3> GetTransformPosition(this IGameEntity entity) => entity.GetValue<IVariable<Vector3>>(TransformPosition.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformPosition(this IGameEntity entity, out IVariable<Vector3> value) => entity.TryGetValue(TransformPosition.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformPosition(this IGameEntity entity, IVariable<Vector3> value) => entity.AddValue(TransformPosition.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformPosition(this IGameEntity entity) => entity.HasValue(TransformPosition.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformPosition(this IGameEntity entity) => entity.DelValue(TransformPosition.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformPosition(this IGameEntity entity, IVariable<Vector3> value) => entity.SetValue(TransformPosition.Id, value);
        #endregion

        #region TransformRotation
        /// <summary>
        /// Asks the entity for IVariable&lt;Quaternion&gt;. This generic argument and the type
        /// taken by AddTransformRotation must stay the same, or the read and the write would name
        /// different types for one key.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<Quaternion> GetTransformRotation(this IGameEntity entity) => entity.GetValue<IVariable<Quaternion>>(TransformRotation.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformRotation(this IGameEntity entity, out IVariable<Quaternion> value) => entity.TryGetValue(TransformRotation.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformRotation(this IGameEntity entity, IVariable<Quaternion> value) => entity.AddValue(TransformRotation.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformRotation(this IGameEntity entity) => entity.HasValue(TransformRotation.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformRotation(this IGameEntity entity) => entity.DelValue(TransformRotation.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformRotation(this IGameEntity entity, IVariable<Quaternion> value) => entity.SetValue(TransformRotation.Id, value);
        #endregion

        #region TransformScale
        /// <summary>
        /// A caller that mixes up GetTransformScale and GetTransformPosition still compiles,
        /// because both return IVariable&lt;Vector3&gt;; the method name is the only guard.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IVariable<Vector3> GetTransformScale(this IGameEntity entity) => entity.GetValue<IVariable<Vector3>>(TransformScale.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformScale(this IGameEntity entity, out IVariable<Vector3> value) => entity.TryGetValue(TransformScale.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformScale(this IGameEntity entity, IVariable<Vector3> value) => entity.AddValue(TransformScale.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformScale(this IGameEntity entity) => entity.HasValue(TransformScale.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformScale(this IGameEntity entity) => entity.DelValue(TransformScale.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformScale(this IGameEntity entity, IVariable<Vector3> value) => entity.SetValue(TransformScale.Id, value);
        #endregion

        #region MechanicFlags
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITaltaLorMechanicFlags GetMechanicFlags(this IGameEntity entity) => entity.GetValue<ITaltaLorMechanicFlags>(MechanicFlags.Id);
        /// <summary>
        /// Lets code skip an entity without flags rather than reading a slot that was never filled.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetMechanicFlags(this IGameEntity entity, out ITaltaLorMechanicFlags value) => entity.TryGetValue(MechanicFlags.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddMechanicFlags(this IGameEntity entity, ITaltaLorMechanicFlags value) => entity.AddValue(MechanicFlags.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasMechanicFlags(this IGameEntity entity) => entity.HasValue(MechanicFlags.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelMechanicFlags(this IGameEntity entity) => entity.DelValue(MechanicFlags.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetMechanicFlags(this IGameEntity entity, ITaltaLorMechanicFlags value) => entity.SetValue(MechanicFlags.Id, value);
        #endregion

        #region HumanMotor
        /// <summary>
        /// Returns the concrete motor behaviour. Because the key is typed by this class, a subclass
        /// stored here still comes back typed as YuKiHumanMotorBehaviour.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static YuKiHumanMotorBehaviour GetHumanMotor(this IGameEntity entity) => entity.GetValue<YuKiHumanMotorBehaviour>(HumanMotor.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetHumanMotor(this IGameEntity entity, out YuKiHumanMotorBehaviour value) => entity.TryGetValue(HumanMotor.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddHumanMotor(this IGameEntity entity, YuKiHumanMotorBehaviour value) => entity.AddValue(HumanMotor.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasHumanMotor(this IGameEntity entity) => entity.HasValue(HumanMotor.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelHumanMotor(this IGameEntity entity) => entity.DelValue(HumanMotor.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetHumanMotor(this IGameEntity entity, YuKiHumanMotorBehaviour value) => entity.SetValue(HumanMotor.Id, value);
        #endregion

        #region Aim
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAim GetAim(this IGameEntity entity) => entity.GetValue<IAim>(Aim.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetAim(this IGameEntity entity, out IAim value) => entity.TryGetValue(Aim.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddAim(this IGameEntity entity, IAim value) => entity.AddValue(Aim.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasAim(this IGameEntity entity) => entity.HasValue(Aim.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelAim(this IGameEntity entity) => entity.DelValue(Aim.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetAim(this IGameEntity entity, IAim value) => entity.SetValue(Aim.Id, value);
        #endregion

        #region Stun
        /// <summary>
        /// Interface-typed slots store a reference, so state changed through the returned IStun is
        /// shared with every other holder of that object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IStun GetStun(this IGameEntity entity) => entity.GetValue<IStun>(Stun.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetStun(this IGameEntity entity, out IStun value) => entity.TryGetValue(Stun.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddStun(this IGameEntity entity, IStun value) => entity.AddValue(Stun.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasStun(this IGameEntity entity) => entity.HasValue(Stun.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelStun(this IGameEntity entity) => entity.DelValue(Stun.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetStun(this IGameEntity entity, IStun value) => entity.SetValue(Stun.Id, value);
        #endregion

        #region Health
        /// <summary>
        /// Health gets no special handling; its six accessors follow the same key-and-delegate
        /// pattern as every other region. A change to that pattern has to be repeated in every
        /// region to keep them consistent.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IHealth GetHealth(this IGameEntity entity) => entity.GetValue<IHealth>(Health.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetHealth(this IGameEntity entity, out IHealth value) => entity.TryGetValue(Health.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddHealth(this IGameEntity entity, IHealth value) => entity.AddValue(Health.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasHealth(this IGameEntity entity) => entity.HasValue(Health.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelHealth(this IGameEntity entity) => entity.DelValue(Health.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetHealth(this IGameEntity entity, IHealth value) => entity.SetValue(Health.Id, value);
        #endregion

        #region Control
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IControl GetControl(this IGameEntity entity) => entity.GetValue<IControl>(Control.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetControl(this IGameEntity entity, out IControl value) => entity.TryGetValue(Control.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddControl(this IGameEntity entity, IControl value) => entity.AddValue(Control.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasControl(this IGameEntity entity) => entity.HasValue(Control.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelControl(this IGameEntity entity) => entity.DelValue(Control.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetControl(this IGameEntity entity, IControl value) => entity.SetValue(Control.Id, value);
        #endregion

        #region Select
        /// <summary>
        /// Reads only the ISelect slot and does not fall back to Selectable when Select is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISelect GetSelect(this IGameEntity entity) => entity.GetValue<ISelect>(Select.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetSelect(this IGameEntity entity, out ISelect value) => entity.TryGetValue(Select.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddSelect(this IGameEntity entity, ISelect value) => entity.AddValue(Select.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasSelect(this IGameEntity entity) => entity.HasValue(Select.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelSelect(this IGameEntity entity) => entity.DelValue(Select.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetSelect(this IGameEntity entity, ISelect value) => entity.SetValue(Select.Id, value);
        #endregion

        #region Selectable
        /// <summary>
        /// Reads only the ISelectable slot; the separate SelectableSelected key carries the
        /// reactive selected flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISelectable GetSelectable(this IGameEntity entity) => entity.GetValue<ISelectable>(Selectable.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetSelectable(this IGameEntity entity, out ISelectable value) => entity.TryGetValue(Selectable.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddSelectable(this IGameEntity entity, ISelectable value) => entity.AddValue(Selectable.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasSelectable(this IGameEntity entity) => entity.HasValue(Selectable.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelSelectable(this IGameEntity entity) => entity.DelValue(Selectable.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetSelectable(this IGameEntity entity, ISelectable value) => entity.SetValue(Selectable.Id, value);
        #endregion

        #region SelectableSelected
        /// <summary>
        /// Returns the reactive flag object itself, so code that keeps it sees later changes
        /// without calling GetSelectableSelected again.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<bool> GetSelectableSelected(this IGameEntity entity) => entity.GetValue<IReactiveVariable<bool>>(SelectableSelected.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetSelectableSelected(this IGameEntity entity, out IReactiveVariable<bool> value) => entity.TryGetValue(SelectableSelected.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddSelectableSelected(this IGameEntity entity, IReactiveVariable<bool> value) => entity.AddValue(SelectableSelected.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasSelectableSelected(this IGameEntity entity) => entity.HasValue(SelectableSelected.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelSelectableSelected(this IGameEntity entity) => entity.DelValue(SelectableSelected.Id);
        /// <summary>
        /// Swaps the whole reactive variable. Anything still holding the previous object from Get
        /// keeps that object, not the new one.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetSelectableSelected(this IGameEntity entity, IReactiveVariable<bool> value) => entity.SetValue(SelectableSelected.Id, value);
        #endregion

        #region Interactable
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IInteractable GetInteractable(this IGameEntity entity) => entity.GetValue<IInteractable>(Interactable.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetInteractable(this IGameEntity entity, out IInteractable value) => entity.TryGetValue(Interactable.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddInteractable(this IGameEntity entity, IInteractable value) => entity.AddValue(Interactable.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasInteractable(this IGameEntity entity) => entity.HasValue(Interactable.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelInteractable(this IGameEntity entity) => entity.DelValue(Interactable.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetInteractable(this IGameEntity entity, IInteractable value) => entity.SetValue(Interactable.Id, value);
        #endregion

        #region InteractSelected
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IInteractSelected GetInteractSelected(this IGameEntity entity) => entity.GetValue<IInteractSelected>(InteractSelected.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetInteractSelected(this IGameEntity entity, out IInteractSelected value) => entity.TryGetValue(InteractSelected.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddInteractSelected(this IGameEntity entity, IInteractSelected value) => entity.AddValue(InteractSelected.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasInteractSelected(this IGameEntity entity) => entity.HasValue(InteractSelected.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelInteractSelected(this IGameEntity entity) => entity.DelValue(InteractSelected.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetInteractSelected(this IGameEntity entity, IInteractSelected value) => entity.SetValue(InteractSelected.Id, value);
        #endregion

        #region InteractZone
        /// <summary>
        /// Read independently of Collider; these accessors do not decide whether a zone uses the
        /// entity's collider.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IInteractZone GetInteractZone(this IGameEntity entity) => entity.GetValue<IInteractZone>(InteractZone.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetInteractZone(this IGameEntity entity, out IInteractZone value) => entity.TryGetValue(InteractZone.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddInteractZone(this IGameEntity entity, IInteractZone value) => entity.AddValue(InteractZone.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasInteractZone(this IGameEntity entity) => entity.HasValue(InteractZone.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelInteractZone(this IGameEntity entity) => entity.DelValue(InteractZone.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetInteractZone(this IGameEntity entity, IInteractZone value) => entity.SetValue(InteractZone.Id, value);
        #endregion

        #region PlayerIntentResolver
        /// <summary>
        /// Only fetches the stored resolver; this wrapper neither resolves nor dispatches an
        /// intent.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IPlayerIntentResolver GetPlayerIntentResolver(this IGameEntity entity) => entity.GetValue<IPlayerIntentResolver>(PlayerIntentResolver.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayerIntentResolver(this IGameEntity entity, out IPlayerIntentResolver value) => entity.TryGetValue(PlayerIntentResolver.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayerIntentResolver(this IGameEntity entity, IPlayerIntentResolver value) => entity.AddValue(PlayerIntentResolver.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayerIntentResolver(this IGameEntity entity) => entity.HasValue(PlayerIntentResolver.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayerIntentResolver(this IGameEntity entity) => entity.DelValue(PlayerIntentResolver.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayerIntentResolver(this IGameEntity entity, IPlayerIntentResolver value) => entity.SetValue(PlayerIntentResolver.Id, value);
        #endregion

        #region PlayerIntentCommand
        /// <summary>
        /// Returns the command object. Running it with a PlayerIntent is up to the caller, since
        /// this accessor only reads the slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICommand<PlayerIntent> GetPlayerIntentCommand(this IGameEntity entity) => entity.GetValue<ICommand<PlayerIntent>>(PlayerIntentCommand.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetPlayerIntentCommand(this IGameEntity entity, out ICommand<PlayerIntent> value) => entity.TryGetValue(PlayerIntentCommand.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddPlayerIntentCommand(this IGameEntity entity, ICommand<PlayerIntent> value) => entity.AddValue(PlayerIntentCommand.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasPlayerIntentCommand(this IGameEntity entity) => entity.HasValue(PlayerIntentCommand.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelPlayerIntentCommand(this IGameEntity entity) => entity.DelValue(PlayerIntentCommand.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPlayerIntentCommand(this IGameEntity entity, ICommand<PlayerIntent> value) => entity.SetValue(PlayerIntentCommand.Id, value);
        #endregion

        #region TransformStartPoint
        /// <summary>
        /// Returns the reactive holder. Its current Transform can change later without the slot
        /// itself being Set again.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IReactiveVariable<Transform> GetTransformStartPoint(this IGameEntity entity) => entity.GetValue<IReactiveVariable<Transform>>(TransformStartPoint.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetTransformStartPoint(this IGameEntity entity, out IReactiveVariable<Transform> value) => entity.TryGetValue(TransformStartPoint.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTransformStartPoint(this IGameEntity entity, IReactiveVariable<Transform> value) => entity.AddValue(TransformStartPoint.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasTransformStartPoint(this IGameEntity entity) => entity.HasValue(TransformStartPoint.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelTransformStartPoint(this IGameEntity entity) => entity.DelValue(TransformStartPoint.Id);
        /// <summary>
        /// Replaces the reactive holder, which is not the same as assigning a new Transform into
        /// the holder already stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetTransformStartPoint(this IGameEntity entity, IReactiveVariable<Transform> value) => entity.SetValue(TransformStartPoint.Id, value);
        #endregion

        #region RuntimeEntityFunction
        /// <summary>
        /// Returns the stored function. Invoking it runs its logic against whatever IGameEntity is
        /// passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IFunction<IGameEntity, bool> GetRuntimeEntityFunction(this IGameEntity entity) => entity.GetValue<IFunction<IGameEntity, bool>>(RuntimeEntityFunction.Id);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool TryGetRuntimeEntityFunction(this IGameEntity entity, out IFunction<IGameEntity, bool> value) => entity.TryGetValue(RuntimeEntityFunction.Id, out value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddRuntimeEntityFunction(this IGameEntity entity, IFunction<IGameEntity, bool> value) => entity.AddValue(RuntimeEntityFunction.Id, value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasRuntimeEntityFunction(this IGameEntity entity) => entity.HasValue(RuntimeEntityFunction.Id);
        /// <summary>
        /// Removes only the stored function from the slot; references already obtained through Get
        /// stay usable by the callers that hold them.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool DelRuntimeEntityFunction(this IGameEntity entity) => entity.DelValue(RuntimeEntityFunction.Id);
        /// <summary>
        /// A new key added to this class needs its ValueKey field plus all six accessors, each
        /// passing that key's Id, to work like the others.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetRuntimeEntityFunction(this IGameEntity entity, IFunction<IGameEntity, bool> value) => entity.SetValue(RuntimeEntityFunction.Id, value);
        #endregion
    }
}
