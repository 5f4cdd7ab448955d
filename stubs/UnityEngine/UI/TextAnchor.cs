// Stand-in for UnityEngine.TextAnchor: where text or laid-out children sit inside a rect.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        MiddleLeft = 3
    }
}
