namespace Solbetor.Locomotion.System.V1
{
    /// <summary>
    /// Base of the climb parts created in code (the FSM and the locomotion).
    /// </summary>
    public abstract class YuLsClimbSubBase
    {
        public YuLsClimbComponent Owner { get; private set; }

        public virtual void Constructor(YuLsClimbComponent owner)
        {
            Owner = owner;
        }
    }
}
