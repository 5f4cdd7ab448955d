/*
 * Listener typed to the gameplay state change event; it adds no members.
 */
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public sealed class YuGfGamePlayEventBusListener : TaltaLorEventBusListener<YuGfGamePlayEventBus>
    {
    }
}
