/*
 * Holds at most one optional target reference: Set replaces it, Clear removes it, and Has reports
 * presence.
 */
#nullable enable
#pragma warning disable IDE1006
namespace Solbetor.Common.Module
{
    public class TaltaLorTarget
    {
        public ITaltaLorTarget? Value { get; private set; }
        public bool Has => Value is not null;
        
        public void Set(ITaltaLorTarget target) => Value = target;

        public void Clear() => Value = null;
    }
}
#pragma warning restore IDE1006
