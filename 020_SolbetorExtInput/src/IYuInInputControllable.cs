/*
 * Declares a settable flag for objects whose input handling can be turned on or off.
 */
namespace Solbetor.ExtInput
{
    public interface IYuInInputControllable
    {
        public bool IsInputEnabled { get; set; }
    }
}
