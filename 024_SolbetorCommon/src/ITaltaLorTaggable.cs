/*
 * Contract for objects that answer whether they carry a given TaltaLorTag.
 */
namespace Solbetor.Common
{
    public interface ITaltaLorTaggable
    {
        public bool HasTag(TaltaLorTag compareTag);
    }
}
