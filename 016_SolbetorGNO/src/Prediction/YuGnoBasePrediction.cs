/*
 * Base NetworkBehaviour for a client-predicted, server-authoritative character. On each network
 * tick the server advances its tick counter and broadcasts a state snapshot, while the owner
 * samples input and, when it is not the server, sends that input to the server. FixedUpdate
 * simulates movement from local input on the owner, and on the server from the last received
 * input, falling back to zero input once that input is stale. Clients that neither own nor serve
 * the object interpolate between two stored snapshots in Update, and fire queued network events
 * once the interpolated tick reaches them. Subclasses supply the motor reads, writes and
 * simulation.
 */
using System.Collections.Generic;
using Unity.Netcode;
using UnityEngine;

namespace Solbetor.GNO.Prediction
{
    public abstract partial class YuGnoBasePrediction : NetworkBehaviour
    {
        /// <summary>
        /// Seconds of unscaled time after the last received input before the server falls back to
        /// zero input. With 0.25, input received at 10.0s stops driving movement after 10.25s.
        /// </summary>
        [Header("Server Validation")]
        [SerializeField, Min(0.01f)]
        private float _inputTimeout = 0.25f;
        /// <summary>
        /// Used squared in IsValidDirection: 1.05 gives a limit of 1.1025, which leaves slight
        /// headroom over unit-length input.
        /// </summary>
        [SerializeField, Min(1)]
        private float _maxInputMagnitude = 1.05f;
        /// <summary>
        /// Distance in world units the owner's predicted position may drift from a server snapshot
        /// before it is overwritten.
        /// </summary>
        [Header("Owner Correction")]
        [SerializeField, Min(0)]
        private float _ownerCorrectionThreshold = 0.5f;
        /// <summary>
        /// Read only when the command helper is built at spawn, so changing it later takes effect
        /// on the next spawn.
        /// </summary>
        [Header("Prediction Commands")]
        [SerializeField, Min(1)]
        private int _maxPendingCommands = 16;
        /// <summary>
        /// An event id paired with the server tick it happened on, held until interpolation reaches
        /// that tick.
        /// </summary>
        private struct PendingNetworkEvent
        {
            public int EventId;
            public uint ServerTick;
        }

        /// <summary>
        /// Built at spawn and set to null at despawn, which is why every call through these helpers
        /// uses ?.
        /// </summary>
        private YuGnoPredictionCommand _predictionCommand;
        private YuGnoNetworkEvent _networkEvent;
        private readonly List<PendingNetworkEvent> _pendingNetworkEvents = new();
        private YuGnoPredictionInput _localInput;
        private YuGnoPredictionInput _serverInput;
        private uint _localInputTick;
        /// <summary>
        /// Incremented only on the server, starting from 0 at each spawn, so the first broadcast
        /// snapshot carries tick 1.
        /// </summary>
        private uint _serverTick;
        private uint _lastReceivedInputTick;
        private float _lastInputReceiveTime;
        private bool _hasReceivedInput;
        private bool _hasPreviousRemoteState;
        private bool _hasNextRemoteState;
        private YuGnoPredictionState _previousRemoteState;
        private YuGnoPredictionState _nextRemoteState;
        private float _remoteInterpolationTime;
        private float _remoteInterpolationDuration;
        private double _remoteInterpolatedTick;
        protected uint ServerTick => _serverTick;
        /// <summary>
        /// The server simulates every object and an owner simulates its own; other clients only
        /// interpolate.
        /// </summary>
        protected bool IsSimulated => IsServer || IsOwner;
        protected bool IsNotSimulated => IsSimulated == false;
        protected abstract YuGnoPredictionInput GeneratePredictionInput(uint tick);
        protected abstract Vector3 GetPredictionPosition();
        protected abstract Quaternion GetPredictionRotation();
        protected abstract Vector3 GetPredictionVelocity();
        protected abstract bool GetPredictionIsGroundMoving();
        protected abstract void SimulateMovement(YuGnoPredictionInput input);
        protected abstract void ApplyOwnerState(YuGnoPredictionState state);
        protected abstract void ApplyRemoteState(YuGnoPredictionState state);
        protected abstract void InterpolateRemote(Vector3 targetPosition, Quaternion targetRotation, float factor);
        protected virtual void OnPredictionSpawned() { }

        protected virtual void OnPredictionDeSpawned() { }

        protected virtual void OnPredictionUpdate() { }

        /// <summary>
        /// Resets every tick, input and snapshot field so a respawned object starts clean. The
        /// subclass hook runs before the tick subscription, so the subclass is set up before the
        /// first OnNetworkTick.
        /// </summary>
        public override void OnNetworkSpawn()
        {
            base.OnNetworkSpawn();
            _pendingNetworkEvents.Clear();
            _predictionCommand = new YuGnoPredictionCommand(this, _maxPendingCommands);
            _networkEvent = new YuGnoNetworkEvent(this);
            _localInput = default;
            _serverInput = default;
            _localInputTick = 0;
            _serverTick = 0;
            _lastReceivedInputTick = 0;
            _lastInputReceiveTime = 0.0f;
            _hasReceivedInput = false;
            _hasPreviousRemoteState = false;
            _hasNextRemoteState = false;
            _previousRemoteState = default;
            _nextRemoteState = default;
            _remoteInterpolatedTick = 0.0;
            _remoteInterpolationTime = 0.0f;
            _remoteInterpolationDuration = 0.0f;
            OnPredictionSpawned();
            // Subscribes after the reset so that no tick runs on stale state; OnNetworkDespawn
            // removes this handler.
            if (NetworkManager != null)
            {
                if (NetworkManager.NetworkTickSystem != null)
                {
                    NetworkManager.NetworkTickSystem.Tick += OnNetworkTick;
                }
            }
        }

        public override void OnNetworkDespawn()
        {
            // Unsubscribes first, so no tick can reach the helpers after they have been set to
            // null.
            if (NetworkManager != null)
            {
                if (NetworkManager.NetworkTickSystem != null)
                {
                    NetworkManager.NetworkTickSystem.Tick -= OnNetworkTick;
                }
            }
            _predictionCommand?.Reset();
            _predictionCommand = null;
            _networkEvent = null;
            _pendingNetworkEvents.Clear();
            OnPredictionDeSpawned();
            base.OnNetworkDespawn();
        }

        /// <summary>
        /// The server increments before sending, so each snapshot carries the new tick. The
        /// pre-increment makes the first owner input tick 1. A host owner skips the RPC because its
        /// _localInput is read directly.
        /// </summary>
        private void OnNetworkTick()
        {
            if (IsSpawned == false)
            {
                return;
            }
            if (IsServer == true)
            {
                _serverTick++;
                SendAuthoritativeState();
            }
            if (IsOwner == false)
            {
                return;
            }
            _localInput = GeneratePredictionInput(++_localInputTick);
            if (IsServer == false)
            {
                SubmitInputRpc(_localInput);
            }
        }

        /// <summary>
        /// The subclass hook runs on every peer each frame. Interpolation runs only on observers
        /// that hold two snapshots and a positive duration.
        /// </summary>
        private void Update()
        {
            if (IsSpawned == false)
            {
                return;
            }
            OnPredictionUpdate();
            if (IsServer == true || IsOwner == true)
            {
                return;
            }
            if (_hasPreviousRemoteState == false || _hasNextRemoteState == false)
            {
                return;
            }
            if (_remoteInterpolationDuration <= 0.0f)
            {
                return;
            }
            // Example: previous tick 10, next tick 14, duration 0.2s and 0.1s elapsed give factor
            // 0.5, a tick range of 4 and an interpolated tick of 12.0.
            _remoteInterpolationTime += Time.deltaTime;
            var factor = Mathf.Clamp01(_remoteInterpolationTime / _remoteInterpolationDuration);
            var tickRange = _nextRemoteState.ServerTick - _previousRemoteState.ServerTick;
            _remoteInterpolatedTick = _previousRemoteState.ServerTick + (tickRange * (double)factor);
            var position = Vector3.Lerp(_previousRemoteState.Position, 
                _nextRemoteState.Position, factor);
            var rotation = Quaternion.Slerp(_previousRemoteState.Rotation, 
                _nextRemoteState.Rotation, factor);
            // Passes 1.0 because position and rotation are already blended here, so the subclass
            // applies them as they are.
            InterpolateRemote(position, rotation, 1.0f);
            // Truncates the fractional tick toward the previous snapshot: with previous 10 and
            // 12.75 interpolated, this yields 12.
            var interpolatedTick = _previousRemoteState.ServerTick + 
                (uint)(_remoteInterpolatedTick - _previousRemoteState.ServerTick);
            ProcessPendingNetworkEvents(interpolatedTick);
        }

        /// <summary>
        /// On the server, pending commands are handled before movement in the same physics step. A
        /// client owner simulates its own input for prediction, and observers simulate nothing.
        /// </summary>
        private void FixedUpdate()
        {
            if (IsSpawned == false)
            {
                return;
            }
            if (IsServer == true)
            {
                _predictionCommand?.SimulatePendingCommand();
                if (IsOwner == true)
                {
                    SimulateMovement(_localInput);
                }
                else
                {
                    SimulateServerMovement();
                }
                return;
            }
            if (IsOwner == true)
            {
                SimulateMovement(_localInput);
            }
        }

        /// <summary>
        /// Rejects NaN or infinite components and any vector longer than _maxInputMagnitude.
        /// Comparing squared lengths avoids a square root: with limit 1.1025, (1, 0.3, 0) at 1.09
        /// passes and (1, 0.4, 0) at 1.16 fails.
        /// </summary>
        private bool IsValidDirection(Vector3 direction)
        {
            if (IsFinite(direction.x) == false ||
                IsFinite(direction.y) == false ||
                IsFinite(direction.z) == false)
            {
                return false;
            }
            var sqrMaxMagnitude = _maxInputMagnitude * _maxInputMagnitude;
            return direction.sqrMagnitude <= sqrMaxMagnitude;
        }

        private static bool IsFinite(float value)
        {
            return (float.IsNaN(value) || float.IsInfinity(value)) == false;
        }

        /// <summary>
        /// Uses zero input until the first input arrives and whenever the latest one is older than
        /// _inputTimeout.
        /// </summary>
        private void SimulateServerMovement()
        {
            var elapsed = Time.unscaledTime - _lastInputReceiveTime;
            if (_hasReceivedInput == false || elapsed > _inputTimeout)
            {
                SimulateMovement(default);
                return;
            }
            SimulateMovement(_serverInput);
        }

        private void SendAuthoritativeState()
        {
            // A host's own object reads _localInput because no input RPC is sent for it. The
            // sprint and walk flags come from the input, not from the motor.
            var input = IsOwner ? _localInput : _serverInput;
            var state = new YuGnoPredictionState
            {
                ServerTick = _serverTick,
                Position = GetPredictionPosition(),
                Rotation = GetPredictionRotation(),
                Velocity = GetPredictionVelocity(),
                IsGroundMoving = GetPredictionIsGroundMoving(),
                IsSprintHold = input.IsSprintHold,
                IsWalkHold = input.IsWalkHold
            };
            BroadcastStateRpc(state);
        }

        /// <summary>
        /// Keeps the local prediction unless drift exceeds the threshold. With 0.5, a drift of 0.3
        /// or exactly 0.5 is ignored, while 0.6 overwrites the owner state.
        /// </summary>
        private void ApplyOwnerCorrection(YuGnoPredictionState state)
        {
            var currentPosition = GetPredictionPosition();
            var distance = Vector3.Distance(currentPosition, state.Position);
            if (distance <= _ownerCorrectionThreshold)
            {
                return;
            }
            ApplyOwnerState(state);
        }

        /// <summary>
        /// Wrap-safe comparison through a signed difference: a = 1 and b = uint.MaxValue give a
        /// difference of 2, so a counts as newer. Gaps of 2^31 or more read as older.
        /// </summary>
        private static bool IsTickNewer(uint a, uint b)
        {
            var difference = unchecked((int)(a - b));
            return difference > 0;
        }

        /// <summary>
        /// Does nothing when the object is not spawned, because the helper is null then.
        /// </summary>
        protected void SubmitCommand(int commandId)
        {
            _predictionCommand?.SubmitLocalCommand(commandId);
        }

        /// <summary>
        /// The sender id comes from rpcParams rather than from the caller's arguments, so the
        /// helper knows which client issued the command.
        /// </summary>
        [Rpc(SendTo.Server)]
        public void SubmitPredictionCommandRpc(int commandId, uint sequence, RpcParams rpcParams = default)
        {
            if (IsServer == false || IsSpawned == false)
            {
                return;
            }
            _predictionCommand?.ReceiveCommand(
                commandId,
                sequence,
                rpcParams.Receive.SenderClientId);
        }

        /// <summary>
        /// Hook for running a command by id; the base version does nothing.
        /// </summary>
        public virtual void ExecutePredictionCommand(int commandId) { }

        protected void BroadcastNetworkEvent(int eventId, uint serverTick)
        {
            _networkEvent?.Broadcast(eventId, serverTick);
        }

        /// <summary>
        /// SendTo.NotServer skips the server, including a host's own client, and the IsServer guard
        /// drops the event there as well.
        /// </summary>
        [Rpc(SendTo.NotServer)]
        public void BroadcastNetworkEventRpc(int eventId, uint serverTick)
        {
            if (IsSpawned == false || IsServer == true)
            {
                return;
            }
            _networkEvent?.Receive(eventId, serverTick);
        }

        public virtual void HandleNetworkEvent(int eventId, uint serverTick) { }

        /// <summary>
        /// Appends in arrival order. The queue is drained only where observer interpolation runs in
        /// Update.
        /// </summary>
        public void QueueNetworkEvent(int eventId, uint serverTick)
        {
            if (IsSpawned == false)
            {
                return;
            }
            _pendingNetworkEvents.Add(new PendingNetworkEvent
            {
                EventId = eventId,
                ServerTick = serverTick
            });
        }

        /// <summary>
        /// Iterates backwards so RemoveAt does not skip entries; as a result, events due in the
        /// same frame are handled in reverse arrival order.
        /// </summary>
        private void ProcessPendingNetworkEvents(uint interpolatedTick)
        {
            for (var i = _pendingNetworkEvents.Count - 1; i >= 0; i--)
            {
                var pending = _pendingNetworkEvents[i];
                if (StateTickReached(interpolatedTick, pending.ServerTick) == false)
                {
                    continue;
                }
                _pendingNetworkEvents.RemoveAt(i);
                HandleNetworkEvent(pending.EventId, pending.ServerTick);
            }
        }

        /// <summary>
        /// True when the current tick equals the target or is newer under wrap-around.
        /// </summary>
        private static bool StateTickReached(uint current, uint target)
        {
            return current == target || IsTickNewer(current, target);
        }
    }
}
