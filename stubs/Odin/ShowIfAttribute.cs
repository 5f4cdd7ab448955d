// Stand-in for Sirenix.OdinInspector.ShowIfAttribute: an inspector-only attribute, no runtime effect.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, bool animate = true)
        {
        }
    }
}
