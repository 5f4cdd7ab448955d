namespace Solbetor.Common
{
    /// <summary>
    /// A tag compared by identity; the shared ones come from <see cref="TaltaLorTags.Inst"/>.
    /// </summary>
    public sealed class TaltaLorTag
    {
    }
}
