/*
 * Sends and receives network events, each an integer id with a server tick, through the given
 * prediction object; Broadcast sends only when that object is spawned on the server, while Receive
 * passes everything straight through.
 */
using UnityEngine;

namespace Solbetor.GNO.Prediction
{
    public sealed class YuGnoNetworkEvent
    {
        private readonly YuGnoBasePrediction _prediction;

        public YuGnoNetworkEvent(YuGnoBasePrediction prediction)
        {
            _prediction = prediction;
        }

        public void Broadcast(int eventId, uint serverTick)
        {
            if (!_prediction.IsServer || !_prediction.IsSpawned)
                return;

            _prediction.BroadcastNetworkEventRpc(eventId, serverTick);
        }

        public void Receive(int eventId, uint serverTick)
        {
            _prediction.HandleNetworkEvent(eventId, serverTick);
        }
    }
    
    public class YuGnoNetworkEventId
    {
        public const int Landed = 1;
    }
}
