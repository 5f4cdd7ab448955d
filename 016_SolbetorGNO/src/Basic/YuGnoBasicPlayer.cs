/*
 * Moves a networked character using client-side prediction with the server in charge. On each
 * network tick the owner turns camera-relative input into a numbered command, applies it locally
 * and sends it to the server. The server queues these commands, applies them under a per-tick
 * budget, and broadcasts its position, rotation and last applied sequence. The owning client snaps
 * to that state and replays its unacknowledged commands, while other clients buffer the broadcasts
 * and interpolate between them a few ticks in the past. Every path moves the character through
 * SimulateCommand with one fixed tick step.
 */
using System.Collections.Generic;
using Solbetor.ExtInput;
using Solbetor.ExtCamera;
using Unity.Netcode;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GNO.Basic
{
    [RequireComponent(typeof(NetworkObject), typeof(YuInPlayerInputMono))]
    public sealed class YuGnoBasicPlayer : NetworkBehaviour
    {
        /// <summary>
        /// One tick of owner input. Sequence starts at 1 and rises by one per tick, so the server
        /// can skip duplicates and the owner can match acknowledgements against its history.
        /// </summary>
        private struct InputCommand : INetworkSerializable
        {
            public int Sequence;
            public Vector3 MoveDirection;

            public void NetworkSerialize<T>(BufferSerializer<T> serializer) where T : IReaderWriter
            {
                serializer.SerializeValue(ref Sequence);
                serializer.SerializeValue(ref MoveDirection);
            }
        }

        /// <summary>
        /// One server broadcast kept by a non-owning client for interpolation.
        /// </summary>
        private struct RemoteSnapshot
        {
            public int Tick;
            public Vector3 Position;
            public Quaternion Rotation;
        }

        /// <summary>
        /// Caps the owner's unacknowledged history. While the list is full, new commands are still
        /// sent but are not predicted locally.
        /// </summary>
        private const int MaxPendingInputs = 256;
        /// <summary>
        /// Commands arriving while the server queue holds this many are dropped.
        /// </summary>
        private const int MaxQueuedServerInputs = 256;
        /// <summary>
        /// The server earns one command per tick for this player and saves at most this many, so a
        /// burst of late inputs drains over several ticks instead of teleporting the character, and
        /// extra commands per tick never move it faster than one per tick.
        /// </summary>
        private const int MaxServerCommandsPerTick = 4;
        /// <summary>
        /// At most this many snapshots are buffered. The oldest are trimmed first.
        /// </summary>
        private const int MaxSnapshots = 32;

        [Header("References")]
        [SerializeField] private YuInPlayerInputMono _playerInput;

        [Header("Movement")]
        [SerializeField, Min(0f)] private float _moveSpeed = 5f;
        [SerializeField, Min(0f)] private float _rotationSpeed = 180f;

        [Header("Remote Interpolation")]
        [SerializeField, Min(0f)] private int _interpolationDelayTicks = 2;

        private Camera _mainCamera;
        private YuCaCameraManager _cameraManager;
        /// <summary>
        /// Seconds per network tick, from the tick rate. At 30 ticks per second this is 1/30, so a
        /// 5 m/s speed moves about 0.167 units per command.
        /// </summary>
        private float _tickDeltaTime;
        private int _nextInputSequence;
        private int _lastReceivedSequence;
        private int _lastProcessedSequence;
        /// <summary>
        /// Ticks earned but not yet spent on commands. It builds up while the queue is empty, up to
        /// MaxServerCommandsPerTick.
        /// </summary>
        private int _serverCommandBudget;
        /// <summary>
        /// Newest server tick accepted by this client. Older or repeated broadcasts are ignored.
        /// </summary>
        private int _lastAuthoritativeTick = -1;
        /// <summary>
        /// Highest sequence the server has acknowledged to the owner. A lower acknowledgement is
        /// never applied.
        /// </summary>
        private int _lastReconciledSequence;
        private bool _hasRemoteSnapshot;
        private bool _historyOverflowLogged;
        private bool _serverQueueOverflowLogged;

        private readonly List<InputCommand> _pendingInputs = new List<InputCommand>(MaxPendingInputs);
        private readonly Queue<InputCommand> _serverInputQueue = new Queue<InputCommand>();
        private readonly List<RemoteSnapshot> _remoteSnapshots = new List<RemoteSnapshot>(MaxSnapshots);

        public override void OnNetworkSpawn()
        {
            if (_playerInput == null)
            {
                _playerInput = GetComponent<YuInPlayerInputMono>();
            }

            // Only the owner reads local input. On other peers the component stays disabled.
            _playerInput.enabled = IsOwner;
            // Clamped to at least 1 tick per second so the division can't fail on a zero rate.
            _tickDeltaTime = 1f / Mathf.Max(1, NetworkManager.NetworkTickSystem.TickRate);
            // Resets all per-spawn state, so values from an earlier spawn of this object don't
            // carry over.
            _nextInputSequence = 0;
            _lastReceivedSequence = 0;
            _lastProcessedSequence = 0;
            _serverCommandBudget = 0;
            _lastAuthoritativeTick = -1;
            _lastReconciledSequence = 0;
            _pendingInputs.Clear();
            _serverInputQueue.Clear();
            _remoteSnapshots.Clear();
            _hasRemoteSnapshot = false;
            _historyOverflowLogged = false;
            _serverQueueOverflowLogged = false;

            // Only the owner needs the camera, both to turn input into a world direction and to
            // have the camera follow this transform.
            if (IsOwner)
            {
                _mainCamera = Camera.main;
                _cameraManager = FindFirstObjectByType<YuCaCameraManager>();
                if (_cameraManager != null)
                {
                    _cameraManager.SetTrackingTargetParent(transform);
                }

                if (_mainCamera == null)
                {
                    Debug.LogError("YuGnoBasicPlayer: Main Camera was not found.", this);
                }
            }

            // Subscribed last, so the first tick already sees the reset state.
            NetworkManager.NetworkTickSystem.Tick += OnNetworkTick;
        }

        public override void OnNetworkDespawn()
        {
            if (NetworkManager != null && NetworkManager.NetworkTickSystem != null)
            {
                // Unsubscribes so that ticks stop reaching this object after despawn.
                NetworkManager.NetworkTickSystem.Tick -= OnNetworkTick;
            }

            if (IsOwner && _cameraManager != null)
            {
                _cameraManager.SetTrackingTargetParent(null);
            }

            if (_playerInput != null)
            {
                _playerInput.enabled = false;
            }

            _mainCamera = null;
            _cameraManager = null;
            _pendingInputs.Clear();
            _serverInputQueue.Clear();
            _remoteSnapshots.Clear();
            _hasRemoteSnapshot = false;
        }

        private void OnNetworkTick()
        {
            // The tick event can still fire during teardown, so unspawned objects do nothing.
            if (!IsSpawned)
            {
                return;
            }

            if (IsOwner)
            {
                ProduceInputCommand();
            }

            // Clients stop here. The server applies queued commands and then publishes its state
            // each tick, including for host-owned players.
            if (!IsServer)
            {
                return;
            }

            ProcessServerInputQueue();
            PublishStateRpc(
                NetworkManager.ServerTime.Tick,
                transform.position,
                transform.rotation,
                _lastProcessedSequence);
        }

        private void ProduceInputCommand()
        {
            if (_playerInput == null)
            {
                return;
            }

            if (_mainCamera == null)
            {
                _mainCamera = Camera.main;
            }

            if (_mainCamera == null)
            {
                return;
            }

            // Maps the 2D move vector onto world space relative to the camera, around this
            // transform's up axis.
            var direction = _mainCamera.ExtCameraRelativeDirection3(
                _playerInput.PlayerInput.MoveVector,
                transform.up);
            direction = ValidateDirection(direction);

            var command = new InputCommand
            {
                Sequence = ++_nextInputSequence,
                MoveDirection = direction,
            };

            // A host-owned player is authoritative already. It applies the command at once and
            // marks it processed, with no history or RPC needed.
            if (IsServer)
            {
                SimulateCommand(command);
                _lastProcessedSequence = command.Sequence;
                _lastReceivedSequence = command.Sequence;
                return;
            }

            // With a full history the command goes to the server unpredicted, so the owner lags
            // until reconciliation catches up.
            if (_pendingInputs.Count >= MaxPendingInputs)
            {
                if (!_historyOverflowLogged)
                {
                    Debug.LogError(
                        "YuGnoBasicPlayer: Prediction history overflow. Check connection quality and server processing.",
                        this);
                    _historyOverflowLogged = true;
                }

                SubmitInputRpc(command);
                return;
            }

            _pendingInputs.Add(command);
            SimulateCommand(command);
            SubmitInputRpc(command);
        }

        [Rpc(SendTo.Server, Delivery = RpcDelivery.Unreliable)]
        private void SubmitInputRpc(InputCommand command, RpcParams rpcParams = default)
        {
            // Commands from any client other than the owner are ignored.
            if (rpcParams.Receive.SenderClientId != OwnerClientId)
            {
                return;
            }

            if (_serverInputQueue.Count >= MaxQueuedServerInputs)
            {
                if (!_serverQueueOverflowLogged)
                {
                    Debug.LogError(
                        "YuGnoBasicPlayer: Server input queue overflow. Inputs were dropped.",
                        this);
                    _serverQueueOverflowLogged = true;
                }

                return;
            }

            _serverInputQueue.Enqueue(command);
        }

        private void ProcessServerInputQueue()
        {
            // Adds one tick's allowance, capped at 4. For example, after several idle ticks the
            // budget is 4: a burst of 10 commands applies 4 on that tick, then about one per tick
            // after.
            _serverCommandBudget = Mathf.Min(_serverCommandBudget + 1, MaxServerCommandsPerTick);
            while (_serverInputQueue.Count > 0 && _serverCommandBudget > 0)
            {
                var command = _serverInputQueue.Dequeue();
                // Unreliable delivery can duplicate or reorder commands; anything at or below the
                // last processed sequence is skipped and does not spend the budget.
                if (command.Sequence <= _lastProcessedSequence)
                {
                    continue;
                }

                SimulateCommand(command);
                _lastProcessedSequence = command.Sequence;
                _serverCommandBudget--;
            }
        }

        /// <summary>
        /// Zeroes non-finite vectors, removes the component along the up axis, and limits the
        /// length to 1. The server runs it again in SimulateCommand on each received vector.
        /// </summary>
        private Vector3 ValidateDirection(Vector3 direction)
        {
            if (!IsFinite(direction.x) || !IsFinite(direction.y) || !IsFinite(direction.z))
            {
                return Vector3.zero;
            }

            direction = Vector3.ProjectOnPlane(direction, transform.up);
            return Vector3.ClampMagnitude(direction, 1f);
        }

        private static bool IsFinite(float value)
        {
            return !float.IsNaN(value) && !float.IsInfinity(value);
        }

        private void SimulateCommand(InputCommand command)
        {
            var direction = ValidateDirection(command.MoveDirection);
            // Moves first, using the full validated direction. Rotation then uses the same vector.
            transform.position += direction * (_moveSpeed * _tickDeltaTime);

            // Skips rotation for near-zero input, below a length of 0.01, because LookRotation
            // needs a real direction. The character keeps its last facing.
            if (direction.sqrMagnitude <= 0.0001f)
            {
                return;
            }

            var targetRotation = Quaternion.LookRotation(direction, transform.up);
            // Turns at most _rotationSpeed times the tick step per command. At 180 degrees per
            // second and 30 ticks this is 6 degrees, so a full turn takes many ticks.
            transform.rotation = Quaternion.RotateTowards(
                transform.rotation,
                targetRotation,
                _rotationSpeed * _tickDeltaTime);
        }

        [Rpc(SendTo.ClientsAndHost, Delivery = RpcDelivery.Unreliable)]
        private void PublishStateRpc(
            int serverTick,
            Vector3 position,
            Quaternion rotation,
            int acknowledgedSequence)
        {
            // Sent to the host too, but the server already holds this state, so it ignores the
            // broadcast.
            if (IsServer || !IsSpawned)
            {
                return;
            }

            // Drops reordered or repeated unreliable broadcasts. This check also keeps the remote
            // snapshot buffer in rising tick order.
            if (serverTick <= _lastAuthoritativeTick)
            {
                return;
            }

            if (IsOwner)
            {
                Reconcile(serverTick, position, rotation, acknowledgedSequence);
                return;
            }

            ReceiveRemoteSnapshot(serverTick, position, rotation);
        }

        /// <summary>
        /// Rebuilds the owner's predicted state: it keeps the unacknowledged commands, snaps to the
        /// server's pose, and replays those commands on top of it.
        /// </summary>
        private void Reconcile(
            int serverTick,
            Vector3 authoritativePosition,
            Quaternion authoritativeRotation,
            int acknowledgedSequence)
        {
            // Stale acknowledgements would replay commands the server has already applied, so they
            // are skipped. In that case the tick is not recorded either.
            if (acknowledgedSequence < _lastReconciledSequence)
            {
                return;
            }

            _lastAuthoritativeTick = serverTick;
            _lastReconciledSequence = acknowledgedSequence;

            var writeIndex = 0;
            // Compacts the list in place. For example, with pending 5, 6, 7, 8 and acknowledged 6,
            // the loop keeps 7 and 8 at indices 0 and 1, and writeIndex 2 removes the last two.
            for (var i = 0; i < _pendingInputs.Count; i++)
            {
                var input = _pendingInputs[i];
                if (input.Sequence > acknowledgedSequence)
                {
                    _pendingInputs[writeIndex++] = input;
                }
            }

            if (writeIndex < _pendingInputs.Count)
            {
                _pendingInputs.RemoveRange(writeIndex, _pendingInputs.Count - writeIndex);
            }

            _ = transform.position;
            transform.SetPositionAndRotation(authoritativePosition, authoritativeRotation);

            // Replays in sequence order from the server pose, with the same step size as the
            // original prediction.
            for (var i = 0; i < _pendingInputs.Count; i++)
            {
                SimulateCommand(_pendingInputs[i]);
            }

            // Once the history falls below half (128), a later overflow will log again.
            if (_pendingInputs.Count < MaxPendingInputs / 2)
            {
                _historyOverflowLogged = false;
            }
        }

        private void ReceiveRemoteSnapshot(int serverTick, Vector3 position, Quaternion rotation)
        {
            // The first snapshot places the object at once. Later ones only go into the buffer,
            // and Update interpolates through them.
            _lastAuthoritativeTick = serverTick;

            _remoteSnapshots.Add(new RemoteSnapshot
            {
                Tick = serverTick,
                Position = position,
                Rotation = rotation,
            });

            while (_remoteSnapshots.Count > MaxSnapshots)
            {
                _remoteSnapshots.RemoveAt(0);
            }

            if (_hasRemoteSnapshot)
            {
                return;
            }

            _hasRemoteSnapshot = true;
            transform.SetPositionAndRotation(position, rotation);
        }

        /// <summary>
        /// Interpolation runs only on pure clients for players they don't own. The owner predicts,
        /// and the server holds the real state.
        /// </summary>
        private void Update()
        {
            if (!IsSpawned || IsOwner || IsServer)
            {
                return;
            }

            InterpolateRemotePlayer();
        }

        private void InterpolateRemotePlayer()
        {
            if (_remoteSnapshots.Count == 0 || NetworkManager == null)
            {
                return;
            }

            // Renders the past by the delay. For example, at tick 105.4 with a delay of 2 the
            // target is 103.4, which between snapshots 103 and 104 gives an alpha of 0.4.
            double targetTick = NetworkManager.ServerTime.TickWithPartial - _interpolationDelayTicks;
            var oldest = _remoteSnapshots[0];

            // Before the buffered range, the object holds the oldest pose.
            if (targetTick <= oldest.Tick)
            {
                transform.SetPositionAndRotation(oldest.Position, oldest.Rotation);
                return;
            }

            for (var i = 0; i < _remoteSnapshots.Count - 1; i++)
            {
                var from = _remoteSnapshots[i];
                var to = _remoteSnapshots[i + 1];
                // Skips pairs that end before the target. The buffer is sorted by tick, so the
                // first pair left contains the target.
                if (targetTick > to.Tick)
                {
                    continue;
                }

                float tickRange = to.Tick - from.Tick;
                // Equal ticks would divide by zero, so such a pair jumps straight to its later
                // pose.
                var alpha = tickRange <= 0f
                    ? 1f
                    : Mathf.Clamp01((float)((targetTick - from.Tick) / tickRange));

                transform.SetPositionAndRotation(
                    Vector3.Lerp(from.Position, to.Position, alpha),
                    Quaternion.Slerp(from.Rotation, to.Rotation, alpha));
                return;
            }

            // Past the newest snapshot the object holds the latest pose rather than extrapolating.
            var latest = _remoteSnapshots[_remoteSnapshots.Count - 1];
            transform.SetPositionAndRotation(latest.Position, latest.Rotation);
        }
    }
}
