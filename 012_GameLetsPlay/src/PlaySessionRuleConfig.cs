/*
 * Base asset type whose subclasses build a runtime IPlaySessionRule through CreateRuntime.
 */
using Solbetor.Core;

namespace Game.LetsPlay
{
    public abstract class PlaySessionRuleConfig : TaltaLorScriptableObject
    {
        public abstract IPlaySessionRule CreateRuntime();
    }
}
