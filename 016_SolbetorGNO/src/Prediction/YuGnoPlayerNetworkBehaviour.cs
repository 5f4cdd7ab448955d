/*
 * Concrete prediction component that connects YuGnoBasePrediction to a human kinematic motor taken
 * from a scene game entity. Intent from a registered reader becomes per-tick movement input. On
 * key-down frames it also becomes command 1 (jump) or command 2 (interact). On the server, the
 * motor's landing becomes network event 1, which observers replay through RaiseLanded. Movement
 * simulation writes an intent into the motor, owner correction overwrites the motor pose, velocity
 * and sprint/walk flags, and remote interpolation sets the motor transform directly.
 */
using Atomic.Elements;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using Unity.Netcode;
using UnityEngine;
using Solbetor.Kinematic.Engine;

namespace Solbetor.GNO.Prediction
{
    [RequireComponent(typeof(NetworkObject))]
    public sealed class YuGnoPlayerNetworkBehaviour : YuGnoBasePrediction
    {
        [Header("References")]
        [SerializeField]
        private SceneGameEntity _gameEntity;
        private YuKiHumanMotorBehaviour _humanMotor;
        private IPlayerIntentReader _playerIntentReader;
        private ICommand<PlayerIntent> _playerIntentCommand;
        private ISelect _select;

        /// <summary>
        /// Until this is called, ReadPlayerIntent returns default, so the owner produces zero
        /// movement and no commands.
        /// </summary>
        public void RegisterPlayerIntent(IPlayerIntentReader playerIntentReader)
        {
            _playerIntentReader = playerIntentReader;
        }

        private PlayerIntent ReadPlayerIntent(Vector3 up)
        {
            if (_playerIntentReader == null)
            {
                return default;
            }
            return _playerIntentReader.GetPlayerIntent(up);
        }

        protected override void OnPredictionSpawned()
        {
            _select = _gameEntity.GetSelect();
            _humanMotor = _gameEntity.GetHumanMotor();
            // Only the server and the owner run motor simulation; observers are moved by
            // interpolation instead.
            _humanMotor.SetHumanMotorSimulationEnabled(IsSimulated);
            // Paired with the unsubscribe in OnPredictionDeSpawned, so a despawned object stops
            // broadcasting landings.
            _humanMotor.OnLanded += HandleMotorLanded;
        }

        protected override void OnPredictionDeSpawned()
        {
            _humanMotor.OnLanded -= HandleMotorLanded;
        }

        /// <summary>
        /// Event id 1 is the landing event sent by HandleMotorLanded; any other id is ignored.
        /// </summary>
        public override void HandleNetworkEvent(int eventId, uint serverTick)
        {
            base.HandleNetworkEvent(eventId, serverTick);
            switch (eventId)
            {
                case 1:
                    _humanMotor.RaiseLanded();
                    break;
            }
        }

        private void HandleMotorLanded()
        {
            // Only the server broadcasts, so landings detected by client motors raise no events of
            // their own.
            if (IsServer == false || IsSpawned == false)
            {
                return;
            }
            BroadcastNetworkEvent(1, ServerTick);
        }

        protected override void OnPredictionUpdate()
        {
            if (IsOwner == false)
            {
                return;
            }
            var playerIntent = ReadPlayerIntent(transform.up);
            // A client owner jumps at once for prediction and also submits command 1 so the server
            // jumps too. A host relies on the submitted command alone.
            if (playerIntent.Input.JumpDown == true)
            {
                if (IsServer == false)
                {
                    _humanMotor.Jump();
                }
                SubmitCommand(1);
            }
            if (playerIntent.Input.InteractDown == true)
            {
                SubmitCommand(2);
            }
        }

        /// <summary>
        /// Command 1 jumps. Command 2 does nothing when no entity is selected; otherwise it calls
        /// the selected entity's interactable with this entity as the actor.
        /// </summary>
        public override void ExecutePredictionCommand(int commandId)
        {
            switch (commandId)
            {
                case 1:
                    _humanMotor.Jump();
                    break;
                case 2:
                    var selectedGameEntity = _select.Selected;
                    if (selectedGameEntity == null)
                    {
                        break;
                    }
                    var interactable = selectedGameEntity.GetInteractable();
                    interactable.Interact(_gameEntity);
                    break;
            }
        }

        /// <summary>
        /// Stamps each input with the tick number passed in by the base class.
        /// </summary>
        protected override YuGnoPredictionInput GeneratePredictionInput(uint tick)
        {
            var playerIntent = ReadPlayerIntent(transform.up);
            return new YuGnoPredictionInput
            {
                Tick = tick,
                MoveDirection = playerIntent.MoveDirection,
                RotateDirection = playerIntent.RotateDirection,
                IsSprintHold = playerIntent.Input.SprintHold,
                IsWalkHold = playerIntent.Input.WalkHold
            };
        }

        /// <summary>
        /// Snapshots carry this transient pose, and owner correction measures drift against it.
        /// </summary>
        protected override Vector3 GetPredictionPosition()
        {
            return _humanMotor.Motor.TransientPosition;
        }

        protected override Quaternion GetPredictionRotation()
        {
            return _humanMotor.Motor.TransientRotation;
        }

        protected override Vector3 GetPredictionVelocity()
        {
            return _humanMotor.Motor.BaseVelocity;
        }

        protected override bool GetPredictionIsGroundMoving()
        {
            return _humanMotor.IsGroundMoving;
        }

        /// <summary>
        /// Only hands the input to the motor as an intent; no position is changed here.
        /// </summary>
        protected override void SimulateMovement(YuGnoPredictionInput input)
        {
            var intent = new YuKiHumanMotorBehaviourIntent
            {
                MoveDirection = input.MoveDirection,
                RotateDirection = input.RotateDirection,
                IsSprintHold = input.IsSprintHold,
                IsWalkHold = input.IsWalkHold
            };
            _humanMotor.UpdateMovementIntent(intent);
        }

        /// <summary>
        /// Overwrites pose, velocity and held flags, unlike ApplyRemoteState, which only sets the
        /// ground-moving flag.
        /// </summary>
        protected override void ApplyOwnerState(YuGnoPredictionState state)
        {
            _humanMotor.Motor.SetTransformPositionAndRotation(state.Position, state.Rotation);
            _humanMotor.Motor.BaseVelocity = state.Velocity;
            _humanMotor.IsSprintHold = state.IsSprintHold;
            _humanMotor.IsWalkHold = state.IsWalkHold;
        }

        protected override void ApplyRemoteState(YuGnoPredictionState state)
        {
            _humanMotor.SetGroundMoving(state.IsGroundMoving);
        }

        /// <summary>
        /// The base passes a factor of 1, so both lerps return the target and the pose is set to
        /// it.
        /// </summary>
        protected override void InterpolateRemote(Vector3 targetPosition, Quaternion targetRotation, float factor)
        {
            _humanMotor.Motor.SetTransformPosition(Vector3.Lerp(_humanMotor.Motor.TransientPosition, targetPosition, factor));
            _humanMotor.Motor.SetTransformRotation(Quaternion.Lerp(_humanMotor.Motor.TransientRotation, targetRotation, factor));
        }
    }
}
