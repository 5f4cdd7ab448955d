/*
 * Checks the rules of a LetsPlay round through the LetsPlayRound fixture. Build creates a round
 * with a given number of coins, Player places players under its root, and activating the root and
 * calling Play starts the round for a chosen player. Teleport moves a player and can let time run.
 * The tests then read the UI texts, the session and room states, and the fixture's Log. Joining
 * goes through the Join zone and its countdown, and finishing goes through the Finish zone, which
 * opens only once every counted coin is collected.
 */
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
            // With no coins the finish is open from the start (see
            // WithNothingToCollectTheFinishZoneOpensAtOnce), so lava hits can be read straight
            // from the complete view.
            var r = LetsPlayRound.Build(coins: 0);
            var player = LetsPlayRound.Player(r.Root, "Player", new Vector3(0f, 0f, -8f));
            r.Root.SetActive(true);
            r.Play(player);
            var frame = EngineLoop.FrameTime;
            try
            {
                // A 0.005 s frame gives several frames per fixed step while the player stands on
                // lava for 0.3 s, yet only one hit may count. The finally block restores FrameTime
                // so later steps use the usual frame length.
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
        /// <summary>
        /// Builds a round with one player at (0, 0, -8), activates it and starts play for that
        /// player.
        /// </summary>
        private static LetsPlayRound Playing(int coins, out SceneGameEntity player)
        {
            var r = LetsPlayRound.Build(coins);
            player = LetsPlayRound.Player(r.Root, "Player", new Vector3(0f, 0f, -8f));
            r.Root.SetActive(true);
            r.Play(player);
            return r;
        }

        [Fact]
        public void TheFinishZoneLetsOnlyASessionPlayerFinishAndOnlyOnceEverythingIsCollected()
        {
            var r = LetsPlayRound.Build(coins: 1);
            var player = LetsPlayRound.Player(r.Root, "Player", new Vector3(0f, 0f, -8f));
            var stranger = LetsPlayRound.Player(r.Root, "Stranger", new Vector3(-6f, 0f, -8f));
            r.Root.SetActive(true);
            r.Play(player);
            // The stranger exists in the scene but is not part of the session.
            Assert.DoesNotContain(stranger, r.Session.GetPlayersInSession());

            // The test opens the finish zone itself while the coin is still uncollected. Entering
            // it must leave the session in Playing.
            r.Finish.gameObject.SetActive(true);
            LetsPlayRound.Teleport(player, r.Finish.transform.position - Vector3.up);
            Assert.Equal(PlaySessionState.Playing, r.SessionState);
            // Standing half a unit under the coin for 0.3 s collects it.
            LetsPlayRound.Teleport(player, r.Coins[0].transform.position - new Vector3(0f, 0.5f, 0f), 0.3f);
            Assert.Equal("1 / 1", r.InGame.scoreText.text);

            // Only the session player can finish. The stranger's entry changes nothing, while the
            // player's entry moves the session to Waiting and shows the complete view.
            LetsPlayRound.Teleport(stranger, r.Finish.transform.position - Vector3.up);
            Assert.Equal(PlaySessionState.Playing, r.SessionState);
            LetsPlayRound.Teleport(player, r.Finish.transform.position - Vector3.up);
            Assert.Equal(PlaySessionState.Waiting, r.SessionState);
            Assert.True(r.CompleteView.rootView.activeSelf);
        }

        [Fact]
        public void WithNothingToCollectTheFinishZoneOpensAtOnce()
        {
            var r = Playing(0, out _);

            Assert.Equal("0 / 0", r.InGame.scoreText.text);
            Assert.True(r.Finish.gameObject.activeSelf);
            Assert.False(r.Cancel.gameObject.activeSelf);
        }

        [Fact]
        public void ACollectableInactiveAtRoundStartDoesNotCountAndStaysAsItWas()
        {
            var r = LetsPlayRound.Build(coins: 2);
            var player = LetsPlayRound.Player(r.Root, "Player", new Vector3(0f, 0f, -8f));
            // The coin is deactivated before the root is activated, so the round counts one coin,
            // not two. That coin is neither outlined nor collectable, collecting the other one
            // opens the finish, and it is still inactive at the end.
            r.Coins[1].gameObject.SetActive(false);
            r.Root.SetActive(true);
            r.Play(player);

            Assert.Equal("0 / 1", r.InGame.scoreText.text);
            Assert.False(r.Outlined(r.Coins[1]) || r.Coins[1].CollectEnabled);
            LetsPlayRound.Teleport(player, r.Coins[0].transform.position - new Vector3(0f, 0.5f, 0f), 0.3f);
            Assert.True(r.Finish.gameObject.activeSelf);
            LetsPlayRound.Teleport(player, r.Finish.transform.position - Vector3.up);
            Assert.Equal("1 / 1", r.CompleteView.collectedText.text);
            Assert.False(r.Coins[1].gameObject.activeSelf);
        }

        [Fact]
        public void ASecondPlayerJoinsTheRunningCountdownAndNobodyJoinsOnceTheRoundIsOn()
        {
            var r = LetsPlayRound.Build(coins: 1);
            var first = LetsPlayRound.Player(r.Root, "First", new Vector3(0f, 0f, -8f));
            var second = LetsPlayRound.Player(r.Root, "Second", new Vector3(-3f, 0f, -8f));
            var late = LetsPlayRound.Player(r.Root, "Late", new Vector3(-6f, 0f, -8f));
            r.Root.SetActive(true);
            EngineLoop.Step();

            // The first player waits in the join zone for 2 s. The second steps in 2.8 s later,
            // while the countdown is still in Joining.
            LetsPlayRound.Teleport(first, r.Join.transform.position - Vector3.up, 2f);
            LetsPlayRound.Teleport(second, r.Join.transform.position + new Vector3(0.5f, -1f, 0.5f), 2.8f);
            Assert.Equal(PlayRoomState.Joining, r.RoomState);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(PlayRoomState.Playing, r.RoomState);
            // The round starts once, and the players in the zone are listed in the order they
            // joined.
            Assert.Single(r.Log, "start");
            Assert.Equal(new[] { first, second }, r.Room.GetPlayersInZone());

            // The join zone is reopened after the start. A late entrant is neither added to the
            // zone nor to the session.
            r.Join.gameObject.SetActive(true);
            LetsPlayRound.Teleport(late, r.Join.transform.position - Vector3.up);
            Assert.Equal(2, r.Room.GetPlayersInZone().Count);
            Assert.DoesNotContain(late, r.Session.GetPlayersInSession());
        }

        [Fact]
        public void TheLastPlayerLeavingWhileJoiningStopsTheCountdownAndTheRoomWaitsForAFullOne()
        {
            var r = LetsPlayRound.Build(coins: 1);
            var player = LetsPlayRound.Player(r.Root, "Player", new Vector3(0f, 0f, -8f));
            r.Root.SetActive(true);
            EngineLoop.Step();

            LetsPlayRound.Teleport(player, r.Join.transform.position - Vector3.up, 3f);
            Assert.Equal(PlayRoomState.Joining, r.RoomState);
            // When the only player leaves during Joining, the room goes back to Waiting with an
            // empty zone and logs "stop".
            LetsPlayRound.Teleport(player, new Vector3(0f, 0f, -8f));
            Assert.Equal(PlayRoomState.Waiting, r.RoomState);
            Assert.Empty(r.Room.GetPlayersInZone());
            Assert.Equal("stop", r.Log[^1]);

            r.Log.Clear();
            LetsPlayRound.Teleport(player, r.Join.transform.position - Vector3.up, 4.5f);
            Assert.Equal(PlayRoomState.Joining, r.RoomState);
            // A full 4.5 s stay logs "start", then "s" entries with "3", "2" and "1" in between,
            // and the room is still Joining. After 0.7 s more the room is Playing.
            Assert.Equal(new[] { "start", "s", "s", "s", "3", "s", "2", "s", "1" }, r.Log);
            EngineLoop.RunFor(0.7f);
            Assert.Equal(PlayRoomState.Playing, r.RoomState);
        }
    }
}
