/*
 * Contract for any object that can hand out its TaltaLorHealth value.
 */
namespace Solbetor.Common
{
    public interface ITaltaLorHealthable
    {
        public TaltaLorHealth GetHealth();
    }
}
