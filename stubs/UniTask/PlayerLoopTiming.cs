// Replacement for Cysharp UniTask: the PlayerLoopTiming and DelayType enums, with Unity-UniTask's names.
namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// Where in the frame a loop-driven operation is checked. The stand-in engine runs five
    /// timings (Initialization, FixedUpdate, Update, LateUpdate, PostLateUpdate); the others map
    /// onto the nearest of those (see UniTaskLoop.SlotOf). Unity-UniTask's names and values are
    /// kept; LateUpdate is added for the engine.
    /// </summary>
    public enum PlayerLoopTiming
    {
        Initialization = 0,
        LastInitialization = 1,
        EarlyUpdate = 2,
        LastEarlyUpdate = 3,
        FixedUpdate = 4,
        LastFixedUpdate = 5,
        PreUpdate = 6,
        LastPreUpdate = 7,
        Update = 8,
        LastUpdate = 9,
        PreLateUpdate = 10,
        LastPreLateUpdate = 11,
        PostLateUpdate = 12,
        LastPostLateUpdate = 13,
        TimeUpdate = 14,
        LastTimeUpdate = 15,

        /// <summary>
        /// Not in Unity-UniTask: the stand-in engine's run after the LateUpdate messages.
        /// </summary>
        LateUpdate = 16,
    }

    /// <summary>
    /// Which clock UniTask.Delay counts. Realtime counts the engine's unscaled clock, since the
    /// stand-in engine's clock is the only one the game runs on.
    /// </summary>
    public enum DelayType
    {
        DeltaTime = 0,
        UnscaledDeltaTime = 1,
    }
}
