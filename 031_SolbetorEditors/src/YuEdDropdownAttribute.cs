using System;
using UnityEngine;

namespace Solbetor.Editors
{
    /// <summary>
    /// Inspector only: picks the field's value from the list returned by the named member. No
    /// runtime effect.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class YuEdDropdownAttribute : PropertyAttribute
    {
        public string MemberName { get; }

        public YuEdDropdownAttribute(string memberName)
        {
            MemberName = memberName;
        }
    }
}
