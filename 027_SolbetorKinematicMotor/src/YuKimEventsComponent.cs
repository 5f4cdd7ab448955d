/*
 * Holds two shared events: a stance change carrying the new and previous stance modes, and an
 * event for running out of water breath.
 */
namespace Solbetor.Kinematic.Motor
{
    [System.Serializable]
    public sealed class YuKimEventsComponent : YuKimBaseComponent
    {
        // 이벤트입니다.
        public Atomic.Elements.IEvent<int, int> OnStanceModeChanged = new Atomic.Elements.Event<int, int>();
        public Atomic.Elements.IEvent OnWaterBreathEmpty = new Atomic.Elements.Event();
    }
}
