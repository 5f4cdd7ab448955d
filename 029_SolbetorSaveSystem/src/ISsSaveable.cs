/*
 * Contract for objects whose state the save system captures and restores by ID.
 */
namespace Solbetor.SaveSystem
{
    public interface ISsSaveable
    {
        string Id { get; }
        void SaveSystemCapture(SsObjectState state);
        void SaveSystemRestore(SsObjectState state);
    }
}
