/*
 * Copies state between this object and a TaltaLorCopyable, in either direction.
 */
namespace Solbetor.Core
{
    public interface ITaltaLorCopyable
    {
        void ApplyFrom(TaltaLorCopyable from);

        void ApplyTo(TaltaLorCopyable to);
    }
}
