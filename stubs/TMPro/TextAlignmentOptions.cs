// Stand-in for TMPro.TextAlignmentOptions: horizontal and vertical text alignment (TextMeshPro's values).
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        Center = 514,
        Right = 516
    }
}
