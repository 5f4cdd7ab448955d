namespace Solbetor.Audio
{
    /// <summary>
    /// Mixer channels; each has an exposed "&lt;Type&gt;Volume" parameter, and music plays on WorldSfx.
    /// </summary>
    public enum YuAuMixerType
    {
        Master,
        Effect,
        Voice,
        WorldSfx,
    }
}
