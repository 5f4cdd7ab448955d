/*
 * Queues numbered commands from the owning client so the server runs them one at a time.
 * SubmitLocalCommand stamps each command with a rising sequence number. A host passes it straight
 * to ReceiveCommand; a remote owner sends it through the prediction's RPC. On the server,
 * ReceiveCommand drops commands from non-owners, stale or repeated sequences, and any that arrive
 * once the queue is full. SimulatePendingCommand dequeues and executes one command per call.
 */
using System.Collections.Generic;
using Unity.Netcode;
using UnityEngine;

namespace Solbetor.GNO.Prediction
{
    public sealed class YuGnoPredictionCommand
    {
        private readonly YuGnoBasePrediction _prediction;
        private readonly Queue<Command> _pendingCommands = new();
        private readonly int _maxPendingCommands;
        
        private uint _localSequence;
        private uint _lastServerSequence;
        private bool _hasReceivedServerSequence;

        public YuGnoPredictionCommand(YuGnoBasePrediction prediction, int maxPendingCommands)
        {
            _prediction = prediction;
            // Clamped so a zero or negative cap still allows one queued command.
            _maxPendingCommands = Mathf.Max(1, maxPendingCommands);
        }

        public void SubmitLocalCommand(int commandId)
        {
            if (!_prediction.IsSpawned || !_prediction.IsOwner)
                return;

            var localSequence = ++_localSequence;
            if (_prediction.IsServer)
            {
                ReceiveCommand(commandId, localSequence, _prediction.OwnerClientId);
                return;
            }

            _prediction.SubmitPredictionCommandRpc(commandId, localSequence, default(RpcParams));
        }

        public void ReceiveCommand(int commandId, uint sequence, ulong senderClientId)
        {
            if (!_prediction.IsServer || !_prediction.IsSpawned)
                return;

            if (senderClientId != _prediction.OwnerClientId)
                return;

            if (_hasReceivedServerSequence && !IsSequenceNewer(sequence, _lastServerSequence))
                return;

            _hasReceivedServerSequence = true;
            // The sequence is recorded before the capacity check, so a command dropped for a full
            // queue still counts as the last accepted sequence.
            _lastServerSequence = sequence;

            if (_pendingCommands.Count >= _maxPendingCommands)
                return;

            _pendingCommands.Enqueue(new Command(commandId, sequence));
        }

        public void SimulatePendingCommand()
        {
            if (!_prediction.IsServer || !_prediction.IsSpawned || _pendingCommands.Count == 0)
                return;

            var command = _pendingCommands.Dequeue();
            _prediction.ExecutePredictionCommand(command.Id);
        }

        public void Reset()
        {
            _localSequence = 0;
            _lastServerSequence = 0;
            _hasReceivedServerSequence = false;
            _pendingCommands.Clear();
        }

        /// <summary>
        /// Subtracts as unsigned and reads the result as signed, so ordering survives wraparound:
        /// a=1, b=4294967295 gives 2 (newer), while a=5, b=5 gives 0 (not newer, so repeats are
        /// rejected).
        /// </summary>
        private static bool IsSequenceNewer(uint a, uint b)
            => (int)(a - b) > 0;

        private struct Command
        {
            public int Id;
            public uint Sequence;

            public Command(int id, uint sequence)
            {
                Id = id;
                Sequence = sequence;
            }
        }
    }
    
    public class YuGnoPredictionCommandId
    {
        public const int Jump = 1;
        public const int Interact = 2;
    }
}
