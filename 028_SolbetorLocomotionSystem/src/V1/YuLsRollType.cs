namespace Solbetor.Locomotion.System.V1
{
    /// <summary>
    /// None must stay 0, because AnimatorMove skips all work while RollType is None.
    /// </summary>
    public enum YuLsRollType
    {
        None = 0,
        Roll = 1,
    }
}
