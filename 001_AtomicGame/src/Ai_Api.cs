/*
 * Defines typed keys under which an AI-controlled game entity keeps its settings and runtime
 * state, and an installer that fills those keys from Inspector-serialized values. Install tags the
 * entity as AI, stores the sensor, flee, chase, attack, alert, patrol and navigation values,
 * builds an avoidance helper from the entity's own transform, layer and collider radius, and adds
 * the gizmo, reasoner and behaviour-tree behaviours. The shared AI condition is an AND expression
 * that gets one term here, a game-cycle check. The installer learns the game cycle from a bus
 * listener that is subscribed only while the entity is enabled.
 */
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine.AI;
using UnityEngine.Serialization;
using Solbetor.Core;

namespace Atomic.Game
{
    /// <summary>
    /// The keys are static, so every AI entity uses the same key objects, and each entity holds its
    /// own value under them.
    /// </summary>
    public static class Ai_Api
    {
        /// <summary>
        /// Gate for AI logic: the behaviour-tree runner reads it on each fixed tick and skips the
        /// tree when it evaluates false.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IExpression<bool>> Ai_Condition = new("Ai_Condition");
        /// <summary>
        /// Current decision, reactive so listeners see each change; Install starts it at the Idle
        /// decision's id.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IReactiveVariable<Ai_EquatableId>> Ai_DecisionId = new("Ai_DecisionId");

        // Boundaries (Behaviours)
        public static readonly ValueKey<IGameEntity, Ai_Avoidance> Ai_Avoidance = new("Ai_Avoidance");

        // Sensors
        public static readonly ValueKey<IGameEntity, Ai_VisionSensorController> Ai_VisionSensor = new("Ai_VisionSensor");
        /// <summary>
        /// Lower and upper bounds of the target sensor cooldown, taken from the serialized defaults
        /// 0.1 and 0.3 unless the Inspector changes them.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_TargetSensorCooldownMin = new("Ai_TargetSensorCooldownMin");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_TargetSensorCooldownMax = new("Ai_TargetSensorCooldownMax");
        /// <summary>
        /// Install stores a fresh reactive variable with no value passed in, so the target stays
        /// unset until other code writes it.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IReactiveVariable<IGameEntity>> Ai_Target = new("Ai_Target");

        // Alarm
        public static readonly ValueKey<IGameEntity, IReactiveVariable<float>> Ai_AlertTimerState = new("Ai_AlertTimerState");
        /// <summary>
        /// The alert wait is fixed configuration, while Ai_AlertTimerState above is a separate
        /// reactive float created by Install.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_AlertTimeWait = new("Ai_AlertTimeWait");

        // Patrol
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_PointStoppingDistance = new("Ai_PointStoppingDistance");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_PointWait = new("Ai_PointWait");
        public static readonly ValueKey<IGameEntity, IReactiveVariable<Ai_PatrolRoute>> Ai_PatrolRoute = new("Ai_PatrolRoute");
        /// <summary>
        /// Starts at the serialized _patrolIndex and is reactive, so it can move along the route at
        /// runtime.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IReactiveVariable<int>> Ai_PatrolIndex = new("Ai_PatrolIndex");
        /// <summary>
        /// Created with no initial value passed in, so it holds the default bool until other code
        /// sets the direction.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IReactiveVariable<bool>> Ai_PatrolForward = new("Ai_PatrolForward");
        public static readonly ValueKey<IGameEntity, IValue<GameGaitMode>> Ai_PatrolGaitMode = new("Ai_PatrolGaitMode");

        // Chase
        public static readonly ValueKey<IGameEntity, IValue<GameGaitMode>> Ai_ChaseGaitMode = new("Ai_ChaseGaitMode");
        public static readonly ValueKey<IGameEntity, IValue<bool>> Ai_ChaseEnabled = new("Ai_ChaseEnabled");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_ChaseStoppingDistance = new("Ai_ChaseStoppingDistance");
        /// <summary>
        /// The stopping distance is paired with a hysteresis value, and both are stored unchanged
        /// from the installer's fields.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_ChaseStoppingHysteresis = new("Ai_ChaseStoppingHysteresis");

        // Attack
        public static readonly ValueKey<IGameEntity, IValue<bool>> Ai_AttackEnabled = new("Ai_AttackEnabled");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_AttackMinDistance = new("Ai_AttackMinDistance");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_AttackMaxDistance = new("Ai_AttackMaxDistance");
        /// <summary>
        /// Attack range is kept as separate min and max distances plus a hysteresis value, all
        /// copied from the installer.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_AttackHysteresis = new("Ai_AttackHysteresis");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_AttackAngle = new("Ai_AttackAngle");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_AttackCooldown = new("Ai_AttackCooldown");

        // Navigation
        public static readonly ValueKey<IGameEntity, NavMeshPath> Ai_NavMeshPath = new("Ai_NavMeshPath");
        /// <summary>
        /// The path and the corner list are allocated once per entity in Install and kept under
        /// these keys.
        /// </summary>
        public static readonly ValueKey<IGameEntity, List<UnityEngine.Vector3>> Ai_NavMeshCorners = new("Ai_NavMeshCorners");
        /// <summary>
        /// Stored under the string "NavMeshAgentTypeId", without the "Ai_" prefix the other keys
        /// use, and holds a plain int rather than a reactive value.
        /// </summary>
        public static readonly ValueKey<IGameEntity, int> Ai_NavMeshAgentTypeId = new("NavMeshAgentTypeId");

        // Flee
        public static readonly ValueKey<IGameEntity, IValue<GameGaitMode>> Ai_FleeGaitMode = new("Ai_FleeGaitMode");
        public static readonly ValueKey<IGameEntity, IValue<bool>> Ai_FleeEnabled = new("Ai_FleeEnabled");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_FleeSensorCooldownMin = new("Ai_FleeSensorCooldownMin");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_FleeSensorCooldownMax = new("Ai_FleeSensorCooldownMax");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_FleeSensorRadius = new("Ai_FleeSensorRadius");
        public static readonly ValueKey<IGameEntity, IValue<float>> Ai_FleeSafeDistance = new("Ai_FleeSafeDistance");
        public static readonly ValueKey<IGameEntity, IReactiveVariable<UnityEngine.Vector3>> Ai_FleeSourcePoint = new("Ai_FleeSourcePoint");
        public static readonly ValueKey<IGameEntity, IReactiveVariable<UnityEngine.Vector3>> Ai_FleeDestination = new("Ai_FleeDestination");
        /// <summary>
        /// Reactive, so the overlap function used by flee sensing can be replaced at runtime;
        /// Install seeds it with the serialized implementation.
        /// </summary>
        public static readonly ValueKey<IGameEntity, IReactiveVariable<IAi_OverlapFunction>> Ai_FleeOverlapCondition = new("Ai_FleeOverlapCondition");
    }

    /// <summary>
    /// Serializable so the Inspector can edit its fields; Install copies them onto an entity as
    /// typed values.
    /// </summary>
    [System.Serializable]
    public class AI_ApiInstaller : IGameEntityInstaller
    {
        [UnityEngine.SerializeField] private Const<UnityEngine.CapsuleCollider> _selfCollider;
        [UnityEngine.SerializeField] private Const<bool> _godMode;

        /// <summary>
        /// Defaults to -1 and goes unchanged into Ai_NavMeshAgentTypeId.
        /// </summary>
        [UnityEngine.SerializeField] private int _agentTypeId = -1;

        /// <summary>
        /// Install calls Initialize on this directly, so it must be assigned in the Inspector
        /// before the entity is installed.
        /// </summary>
        [UnityEngine.SerializeField] private Ai_VisionSensorController _visionSensor;
        [UnityEngine.SerializeField] private Const<float> _targetSensorCooldownMin = 0.1f;
        [UnityEngine.SerializeField] private Const<float> _targetSensorCooldownMax = 0.3f;

        [UnityEngine.SerializeField] private Const<bool> _fleeEnabled = true;
        [UnityEngine.SerializeField] private Const<GameGaitMode> _fleeGaitMode = new(GameGaitMode.Sprinting);
        [UnityEngine.SerializeField] private Const<float> _fleeSensorCooldownMin = 0.4f;
        [UnityEngine.SerializeField] private Const<float> _fleeSensorCooldownMax = 0.8f;
        [UnityEngine.SerializeField] private Const<float> _fleeSensorRadius = 5f;
        [UnityEngine.SerializeField] private Const<float> _fleeSafeDistance = 10f;
        /// <summary>
        /// SerializeReference lets the Inspector hold a concrete implementation of the interface;
        /// Install wraps it in a new reactive variable.
        /// </summary>
        [UnityEngine.SerializeReference] private IAi_OverlapFunction _fleeOverlapCondition;

        [UnityEngine.SerializeField] private Const<float> _alertWait = 1;
        [UnityEngine.SerializeField] private Const<float> _pointWait = 1;
        [UnityEngine.SerializeField] private Const<float> _pointStoppingDistance = 0.1f;
        /// <summary>
        /// Optional: when its value tests false, Install stores a new empty Ai_PatrolRoute instead
        /// of reading the component's route.
        /// </summary>
        [UnityEngine.SerializeField] private Const<AI_PatrolRouteMono> _patrolRoute;
        [UnityEngine.SerializeField] private Const<int> _patrolIndex;
        [UnityEngine.SerializeField] private Const<GameGaitMode> _patrolGaitMode = new(GameGaitMode.Walking);

        [UnityEngine.SerializeField] private Const<bool> _chaseEnabled = true;
        [UnityEngine.SerializeField] private Const<GameGaitMode> _chaseGaitMode = new(GameGaitMode.Sprinting);

        [UnityEngine.SerializeField] private Const<bool> _attackEnabled = true;
        [UnityEngine.SerializeField] private Const<float> _attackMinDistance = 3f;
        [UnityEngine.SerializeField] private Const<float> _attackMaxDistance = 5f;
        [UnityEngine.SerializeField] private Const<float> _attackHysteresis = 1f;
        [UnityEngine.SerializeField] private Const<float> _attackAngle = 5f;
        [UnityEngine.SerializeField] private Const<float> _attackCooldown = 3.0f;
        [UnityEngine.SerializeField] private Const<float> _chaseStoppingDistance = 1.5f;
        [UnityEngine.SerializeField] private Const<float> _chaseStoppingHysteresis = 0.2f;
        
        /// <summary>
        /// Install adds one term, GameCycleIsPlaying, so as written the condition is true only
        /// while the last game-cycle event reported Playing.
        /// </summary>
        private IExpression<bool> _aiCondition = new AndExpression(4);
        private Ai_Avoidance _avoidance;
        private GameCycleEventBusListener _gameCycleEventBusListener = new();
        /// <summary>
        /// Changed only by bus events, so it keeps its default value until the first event arrives
        /// after the entity is enabled.
        /// </summary>
        private GameCycle _gameCycle;
        public GameCycle GameCycle => _gameCycle;
        /// <summary>
        /// Values are stored before the three behaviours are added, so when those behaviours
        /// initialize they can read every key set here.
        /// </summary>
        public void Install(IGameEntity entity)
        {
            GameEntityAPI.AddAiTag(entity);

            _aiCondition.Add(GameCycleIsPlaying);
            entity.AddValue(Ai_Api.Ai_Condition, _aiCondition);

            entity.AddValue(Ai_Api.Ai_Target, new ReactiveVariable<IGameEntity>());

            // The sensor gets the entity's transform before it is stored, so code that reads it
            // from the entity receives an initialized sensor.
            _visionSensor.Initialize(GameEntityAPI.GetTransform(entity));
            entity.AddValue(Ai_Api.Ai_VisionSensor, _visionSensor);
            entity.AddValue(Ai_Api.Ai_TargetSensorCooldownMin, _targetSensorCooldownMin);
            entity.AddValue(Ai_Api.Ai_TargetSensorCooldownMax, _targetSensorCooldownMax);

            entity.AddValue(Ai_Api.Ai_FleeEnabled, _fleeEnabled);
            entity.AddValue(Ai_Api.Ai_FleeSensorCooldownMin, _fleeSensorCooldownMin);
            entity.AddValue(Ai_Api.Ai_FleeSensorCooldownMax, _fleeSensorCooldownMax);
            entity.AddValue(Ai_Api.Ai_FleeSensorRadius, _fleeSensorRadius);
            entity.AddValue(Ai_Api.Ai_FleeSafeDistance, _fleeSafeDistance);
            entity.AddValue(Ai_Api.Ai_FleeDestination, new ReactiveVariable<UnityEngine.Vector3>());
            entity.AddValue(Ai_Api.Ai_FleeSourcePoint, new ReactiveVariable<UnityEngine.Vector3>());
            entity.AddValue(Ai_Api.Ai_FleeOverlapCondition, new ReactiveVariable<IAi_OverlapFunction>(_fleeOverlapCondition));

            entity.AddValue(Ai_Api.Ai_ChaseGaitMode, _chaseGaitMode);
            entity.AddValue(Ai_Api.Ai_PatrolGaitMode, _patrolGaitMode);
            entity.AddValue(Ai_Api.Ai_FleeGaitMode, _fleeGaitMode);
            entity.AddValue(Ai_Api.Ai_ChaseEnabled, _chaseEnabled);
            entity.AddValue(Ai_Api.Ai_ChaseStoppingDistance, _chaseStoppingDistance);
            entity.AddValue(Ai_Api.Ai_ChaseStoppingHysteresis, _chaseStoppingHysteresis);

            entity.AddValue(Ai_Api.Ai_AttackEnabled, _attackEnabled);
            entity.AddValue(Ai_Api.Ai_AttackMinDistance, _attackMinDistance);
            entity.AddValue(Ai_Api.Ai_AttackMaxDistance, _attackMaxDistance);
            entity.AddValue(Ai_Api.Ai_AttackHysteresis, _attackHysteresis);
            entity.AddValue(Ai_Api.Ai_AttackAngle, _attackAngle);
            entity.AddValue(Ai_Api.Ai_AttackCooldown, _attackCooldown);

            entity.AddValue(Ai_Api.Ai_AlertTimeWait, _alertWait);
            entity.AddValue(Ai_Api.Ai_AlertTimerState, new ReactiveVariable<float>());

            entity.AddValue(Ai_Api.Ai_DecisionId, new ReactiveVariable<Ai_EquatableId>(Ai_DecisionType.Idle.ToId()));
            entity.AddValue(Ai_Api.Ai_PointStoppingDistance, _pointStoppingDistance);
            entity.AddValue(Ai_Api.Ai_PointWait, _pointWait);
            entity.AddValue(Ai_Api.Ai_PatrolIndex, new ReactiveVariable<int>(_patrolIndex));
            entity.AddValue(Ai_Api.Ai_PatrolForward, new ReactiveVariable<bool>());
            // A route component present in the Inspector supplies its PatrolRoute; otherwise an
            // empty route is stored so the key always holds a route.
            entity.AddValue(Ai_Api.Ai_PatrolRoute, new ReactiveVariable<Ai_PatrolRoute>(_patrolRoute.Value ? _patrolRoute.Value.PatrolRoute : new Ai_PatrolRoute()));

            entity.AddValue(Ai_Api.Ai_NavMeshPath, new NavMeshPath());
            entity.AddValue(Ai_Api.Ai_NavMeshCorners, new List<UnityEngine.Vector3>());
            entity.AddValue(Ai_Api.Ai_NavMeshAgentTypeId, _agentTypeId);

            // The collider radius is read once and passed as a float, so later changes to the
            // collider do not reach the avoidance helper; the layer mask comes from the entity's
            // own layer.
            _avoidance = new Ai_Avoidance(
                GameEntityAPI.GetTransform(entity),
                GameEntityAPI.GetGameObject(entity).layer.ExtToLayerMask(),
                _selfCollider.Value.radius,
                1.75f,
                16);
            
            entity.AddValue(Ai_Api.Ai_Avoidance, _avoidance);

            entity.AddBehaviour<Ai_VisionSensorGizmos>();
            entity.AddBehaviour<Ai_Reasoner>();
            entity.AddBehaviour<Ai_BehaviourTreeRunner>();

            // Copies the serialized god-mode flag into the entity's variable when the entity
            // initializes.
            entity.WhenInit(() =>
            {
                GameEntityAPI.GetIsGodMode(entity).Value = _godMode.Value;
            });

            // The handler is attached before Subscribe, so an event the subscription triggers
            // finds the handler in place.
            entity.WhenEnable(() =>
            {
                _gameCycleEventBusListener.OnEvent += OnGameCycleEvent;
                _gameCycleEventBusListener.Subscribe();
            });

            // Detaching on disable undoes the enable step, so repeated enable and disable cycles
            // do not stack handlers on the listener.
            entity.WhenDisable(() =>
            {
                _gameCycleEventBusListener.OnEvent -= OnGameCycleEvent;
                _gameCycleEventBusListener.Unsubscribe();
            });
        }

        /// <summary>
        /// Term of the AI condition, compared against the cycle value last received from the bus.
        /// </summary>
        private bool GameCycleIsPlaying()
        {
            return _gameCycle == GameCycle.Playing;
        }

        /// <summary>
        /// Keeps only the newest cycle value; earlier values are overwritten.
        /// </summary>
        private void OnGameCycleEvent(GameCycleEventBus obj)
        {
            _gameCycle = obj.Value;
        }
    }
}
