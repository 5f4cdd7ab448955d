namespace Atomic.Game
{
    /// <summary>
    /// Common type of single and composite effect configs.
    /// </summary>
    public interface IEffectConfig
    {
    }
}
