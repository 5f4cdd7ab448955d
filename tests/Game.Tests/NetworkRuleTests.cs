/*
 * Checks edge rules of the networked player and scene objects: which prediction commands count,
 * how the simple player treats bad or oversized move input, when a switch accepts changes, what
 * the simple spawner does without spawn points, and how a late-enabled player spawner binds the
 * camera. Each test builds its scene with the NetworkScene helpers and starts a host, asserting
 * before hosting only where that state is the point.
 */
using System;
using System.Collections.Generic;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using Solbetor.ExtInput;
using Solbetor.GNO.Basic;
using Solbetor.GNO.Prediction;
using Unity.Netcode;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class NetworkRuleTests
    {
        [Fact]
        public void APredictionCommandFromANonOwnerIsDroppedAndARepeatedSequenceInteractsOnce()
        {
            // The crate is added while the scene is still inactive, and one loop step runs with
            // the scene active before hosting starts.
            var scene = NetworkScene.PlayerContext();
            var prop = NetworkScene.Crate(scene);
            scene.Root.SetActive(true);
            EngineLoop.Step();
            scene.Manager.StartHost();
            var player = scene.Manager.ConnectedClients[0].PlayerObject.GetComponent<YuGnoPlayerNetworkBehaviour>();
            var interactions = 0;
            // Counts every interaction the crate reports, whoever the interactor is.
            prop.GetInteractable().OnInteracted += _ => interactions++;
            EngineLoop.RunFor(0.3f);

            // The RpcParams say the command came from client 7, but the host's player is owned by
            // client 0. The host drops it, so nothing is interacted after 0.1 seconds.
            player.SubmitPredictionCommandRpc(YuGnoPredictionCommandId.Interact, 1, new RpcParams { Receive = new RpcReceiveParams { SenderClientId = 7 } });
            EngineLoop.RunFor(0.1f);
            Assert.Equal(0, interactions);

            // The owner sends the command twice with sequence number 1, and it interacts exactly
            // once. Sequence 1 still works here, so the dropped command from client 7 did not use
            // it up.
            player.SubmitPredictionCommandRpc(YuGnoPredictionCommandId.Interact, 1);
            player.SubmitPredictionCommandRpc(YuGnoPredictionCommandId.Interact, 1);
            EngineLoop.RunFor(0.1f);
            Assert.Equal(1, interactions);
        }

        [Fact]
        public void TheSimplePlayerIgnoresANaNInputAndALongInputIsNoFasterThanItsSpeed()
        {
            Engine.Boot();
            Engine.Fresh();
            // The only spawn point is a fresh object at the world origin, so any movement shows as
            // a non-zero position.
            var manager = NetworkScene.SimpleHost(new GameObject("Point").transform);
            var player = manager.ConnectedClients[0].PlayerObject.transform;
            var input = YuInInput.PlayerDefault;
            try
            {
                // A move vector with a NaN component must not move the player: after half a second
                // it is still exactly at the origin.
                input.ExternalMoveFunc = () => new Vector2(float.NaN, 1f);
                EngineLoop.RunFor(0.5f);
                Assert.Equal(Vector3.zero, player.position);

                // This forward input is ten times a unit stick. The check below still expects the
                // 5/30 units per tick that a unit input gives, so the length is capped rather than
                // used as speed.
                input.ExternalMoveFunc = () => new Vector2(0f, 10f);
                var tick = manager.ServerTime.Tick;
                EngineLoop.RunFor(0.5f);
                var ticks = manager.ServerTime.Tick - tick;
                // Worked example: over 15 ticks the player should be 5/30 × 15 = 2.5 units forward
                // of the origin, within a millimetre.
                Assert.True(Vector3.Distance(Vector3.forward * (5f / 30f * ticks), player.position) < 1e-3f);
            }
            finally
            {
                // The input is reached through a static member, so the move function is cleared
                // even when an assert fails; otherwise later tests would still see it.
                input.ExternalMoveFunc = null;
            }
        }

        [Fact]
        public void ASwitchIgnoresAToggleBeforeItSpawnsAndSettingItsValueAgainInvokesNothing()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var manager = NetworkScene.Manager(root);
            var toggles = new List<bool>();
            var sw = NetworkScene.Switch(root, true, toggles);
            root.SetActive(true);

            // Before the host starts, Toggle changes nothing: IsOn reads false despite the initial
            // true, and onToggle is not called.
            sw.Toggle();
            Assert.False(sw.IsOn);
            Assert.Empty(toggles);

            manager.StartHost();
            // Starting the host can raise onToggle for the starting state (NetworkTests sees two
            // calls for an initial true), so the list is cleared to see only later calls.
            toggles.Clear();
            // Setting the value the switch already holds is not a change and invokes no listener.
            sw.SetSwitch(true);
            Assert.Empty(toggles);
        }

        [Fact]
        public void TheSimpleSpawnerWithoutSpawnPointsLogsAnErrorAndSpawnsNobody()
        {
            Engine.Fresh();
            NetworkManager manager = null;
            // No points are passed to SimpleHost. The lambda assigns the manager so the asserts
            // can use it, while Engine.Errors gathers the errors logged during the build and
            // hosting.
            var log = Engine.Errors(() => manager = NetworkScene.SimpleHost());

            Assert.Contains("YuGnoBasicPlayerSpawner: Spawn Points are not assigned.", log);
            // The host client has no player object, and the scene has no active YuGnoBasicPlayer.
            Assert.Null(manager.ConnectedClients[0].PlayerObject);
            Assert.Empty(UnityEngine.Object.FindObjectsByType<YuGnoBasicPlayer>(FindObjectsInactive.Exclude, FindObjectsSortMode.None));
        }

        [Fact]
        public void ASpawnerEnabledAfterTheLocalPlayerSpawnedStillBindsTheCameraAndDisablingItClearsIt()
        {
            var scene = NetworkScene.PlayerContext();
            // The spawner starts disabled, so nothing binds the camera when the host's player
            // spawns.
            scene.Spawner.enabled = false;
            scene.Root.SetActive(true);
            EngineLoop.Step();
            scene.Manager.StartHost();
            var player = scene.Manager.ConnectedClients[0].PlayerObject.transform;
            Assert.NotSame(player, scene.CameraTarget);

            // Enabling the spawner after the spawn binds the camera at once, with no loop step in
            // between. Disabling it again clears the binding.
            scene.Spawner.enabled = true;
            Assert.Same(player, scene.CameraTarget);

            scene.Spawner.enabled = false;
            Assert.Null(scene.CameraTarget);
        }
    }
}
