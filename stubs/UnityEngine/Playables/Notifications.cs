// Stand-in for UnityEngine.Playables.INotification/INotificationReceiver: Timeline markers that are notifications
// reach the receivers on the GameObject of the PlayableDirector (or of the track's bound object).
namespace UnityEngine.Playables
{
    public interface INotification
    {
        PropertyName id { get; }
    }

    public interface INotificationReceiver
    {
        void OnNotify(Playable origin, INotification notification, object context);
    }
}
