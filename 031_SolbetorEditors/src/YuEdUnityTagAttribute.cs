using System;
using UnityEngine;

namespace Solbetor.Editors
{
    /// <summary>
    /// Inspector only: edits a string field with the project's tag list and, when given, calls the
    /// named method after a change. No runtime effect.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class YuEdUnityTagAttribute : PropertyAttribute
    {
        public string OnChangedMethodName { get; }

        public YuEdUnityTagAttribute()
        {
        }

        public YuEdUnityTagAttribute(string onChangedMethodName)
        {
            OnChangedMethodName = onChangedMethodName;
        }
    }
}
