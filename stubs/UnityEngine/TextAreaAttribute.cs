// Stand-in for UnityEngine.TextAreaAttribute: shows a string as a text area in the inspector; no runtime effect.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : PropertyAttribute
    {
    }
}
