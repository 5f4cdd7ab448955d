/*
 * Adds to the context a reactive game timer, which defaults to 1200 seconds (20 × 60), and the
 * behaviour that counts it down during play.
 */
using System;
using Atomic.Elements;
using Atomic.Entities;
using UnityEngine;

namespace Atomic.Game
{
    [Serializable]
    public sealed class TimerSystemInstaller : IGameContextInstaller
    {
        [SerializeField]
        private ReactiveVariable<float> _gameTimer = 20f * 60;
    
        public void Install(IGameContext gameContext)
        {
            gameContext.AddGameTimer(_gameTimer);
            
            gameContext.AddBehaviour(new TimerSystemBehaviour());
        }
    }
}
