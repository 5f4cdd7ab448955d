using System;
using UnityEngine;

namespace Solbetor.Editors
{
    /// <summary>
    /// Inspector only: shows the field greyed out. No runtime effect.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class YuEdReadOnlyAttribute : PropertyAttribute
    {
    }
}
