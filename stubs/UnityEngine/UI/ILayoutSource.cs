// Stand-in engine internals: a UI component whose content gives a size to the layout (Unity's ILayoutElement role).
namespace UnityEngine.UI
{
    internal interface ILayoutSource
    {
        /// <summary>Minimum size on the axis (0 = horizontal, 1 = vertical).</summary>
        float LayoutMin(int axis);

        /// <summary>Preferred size on the axis (0 = horizontal, 1 = vertical).</summary>
        float LayoutPreferred(int axis);
    }
}
