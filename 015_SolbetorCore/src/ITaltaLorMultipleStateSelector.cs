/*
 * Steps a two-level selection: forward or back through root states, and up or down through
 * entries.
 */
namespace Solbetor.Core
{
    public interface ITaltaLorMultipleStateSelector
    {
        void RootStateNext();
        void RootStatePrev();

        void EntryUp();
        void EntryDown();
    }
}
