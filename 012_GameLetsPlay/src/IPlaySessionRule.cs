/*
 * Contract for a session rule: one method per session phase, each given the context and frame
 * delta, plus Dispose.
 */
using System;

namespace Game.LetsPlay
{
    public interface IPlaySessionRule : IDisposable
    {
        void Starting(IPlaySessionContext entity, float deltaTime);
        void Playing(IPlaySessionContext entity, float deltaTime);
        void Completed(IPlaySessionContext entity, float deltaTime);
        void Canceled(IPlaySessionContext entity, float deltaTime);
    }
}
