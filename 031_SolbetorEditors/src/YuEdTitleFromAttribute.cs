using System;
using UnityEngine;

namespace Solbetor.Editors
{
    /// <summary>
    /// Inspector only: titles the element with the value of the named member. No runtime effect.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class YuEdTitleFromAttribute : PropertyAttribute
    {
        public string MemberName { get; }

        public YuEdTitleFromAttribute(string memberName)
        {
            MemberName = memberName;
        }
    }
}
