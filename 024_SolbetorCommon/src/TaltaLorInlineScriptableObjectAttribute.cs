using System;
using UnityEngine;

namespace Solbetor.Common
{
    /// <summary>
    /// Inspector only: shows the referenced ScriptableObject's fields inline. No runtime effect.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class TaltaLorInlineScriptableObjectAttribute : PropertyAttribute
    {
        public TaltaLorInlineScriptableObjectAttribute(bool expanded = true)
        {
        }
    }
}
