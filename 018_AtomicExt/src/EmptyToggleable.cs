/*
 * Holds toggle state and reacts to its changes with nothing.
 */
using Solbetor.Core;

namespace Atomic.Ext
{
    public sealed class EmptyToggleable : Toggleable
    {
        protected override void OnToggle(bool value) { }
    }
}
