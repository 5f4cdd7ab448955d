using Unity.Netcode;
using UnityEngine;

namespace Solbetor.GNO.Prediction
{
    public abstract partial class YuGnoBasePrediction
    {
        /// <summary>
        /// Owner input for the server's simulation. Input from anyone but the owner, with a tick not
        /// newer than the last one, or with a bad direction is dropped.
        /// </summary>
        [Rpc(SendTo.Server, Delivery = RpcDelivery.Unreliable)]
        private void SubmitInputRpc(YuGnoPredictionInput input, RpcParams rpcParams = default)
        {
            if (IsServer == false || rpcParams.Receive.SenderClientId != OwnerClientId)
            {
                return;
            }
            if (IsTickNewer(input.Tick, _lastReceivedInputTick) == false)
            {
                return;
            }
            if (IsValidDirection(input.MoveDirection) == false || IsValidDirection(input.RotateDirection) == false)
            {
                return;
            }
            _serverInput = input;
            _lastReceivedInputTick = input.Tick;
            _lastInputReceiveTime = Time.unscaledTime;
            _hasReceivedInput = true;
        }

        /// <summary>
        /// The server's state for the other peers: the owner corrects its prediction, a remote
        /// interpolates from the previous state to this one over their tick distance.
        /// </summary>
        [Rpc(SendTo.NotServer, Delivery = RpcDelivery.Unreliable)]
        private void BroadcastStateRpc(YuGnoPredictionState state)
        {
            // The host is the server and already holds this state.
            if (IsServer == true || IsSpawned == false)
            {
                return;
            }
            if (IsOwner == true)
            {
                ApplyOwnerCorrection(state);
                return;
            }
            if (_hasNextRemoteState == true)
            {
                _previousRemoteState = _nextRemoteState;
                _hasPreviousRemoteState = true;
            }
            _nextRemoteState = state;
            _hasNextRemoteState = true;
            _remoteInterpolationTime = 0.0f;
            var tickRate = Mathf.Max(1, NetworkManager.NetworkTickSystem.TickRate);
            _remoteInterpolationDuration = (_nextRemoteState.ServerTick - _previousRemoteState.ServerTick) / tickRate;
            ApplyRemoteState(state);
        }
    }
}
