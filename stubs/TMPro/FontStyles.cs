// Stand-in for TMPro.FontStyles: TextMeshPro's style flags.
using System;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1
    }
}
