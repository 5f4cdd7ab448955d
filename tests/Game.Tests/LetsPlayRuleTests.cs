using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using Game.LetsPlay;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules a LetsPlay round rests on: lava hits, the finish gate, joining, and what counts as a collectable.</summary>
    public class LetsPlayRuleTests
    {
        [Fact]
        public void OneStepOntoLavaCountsOneHitThoughSeveralFramesRunBetweenFixedSteps()
        {
            var r = LetsPlayRound.Build(coins: 0);
            var player = LetsPlayRound.Player(r.Root, "Player", new Vector3(0f, 0f, -8f));
            r.Root.SetActive(true);
            r.Play(player);
            var frame = EngineLoop.FrameTime;
            try
            {
                EngineLoop.FrameTime = 0.005f;
                LetsPlayRound.Teleport(player, new Vector3(10f, 0f, 0f), 0.3f);
            }
            finally
            {
                EngineLoop.FrameTime = frame;
            }

            LetsPlayRound.Teleport(player, r.Finish.transform.position - Vector3.up);
            Assert.Equal("1", r.CompleteView.lavaHitsText.text);
        }
    }
}
