/*
 * Builds networked test scenes and checks the host-side flow through them. NetworkScene assembles
 * the pieces: a network object whose YuGnoBasicNetworkManager supplies the NetworkManager,
 * switches that record their onToggle values, the motor-predicted player prefab, a player context
 * wired to a YuGnoPlayerSpawner with two spawn points, a crate, and a simple-spawner host. The
 * tests drive the debug network screen through GUIDevice and check where the host's player spawns
 * and that the camera follows it until shutdown. They also check that Interact reaches the crate,
 * that Jump and Move input move the player, the animator bridge, and switch changes. Wherever a
 * host is started, the scene root is activated first.
 */
using System.Collections.Generic;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using AtomicEntities.PlayerContext.Core;
using Solbetor.Core;
using Solbetor.ExtCamera;
using Solbetor.ExtInput;
using Solbetor.GNO.Basic;
using Solbetor.GNO.KinematicEngine;
using Solbetor.GNO.PlayerContext;
using Solbetor.GNO.Prediction;
using Solbetor.GNO.World;
using Solbetor.Kinematic.Engine;
using Unity.Netcode;
using Unity.Netcode.Components;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using Xunit;

namespace Game.Tests
{
    /// <summary>What a networked scene holds: the network manager, the player prefabs, the player context and switches.</summary>
    internal static class NetworkScene
    {
        /// <summary>The test setting naming this machine: the address and port a client is pointed at.</summary>
        public static readonly (string Address, ushort Port) ThisMachine = ("localhost", 17777);

        /// <summary>The network object: YuGnoBasicNetworkManager brings its NetworkManager and UnityTransport.</summary>
        public static NetworkManager Manager(GameObject root)
        {
            var go = Engine.Child(root, "NetworkManager");
            go.AddComponent<YuGnoBasicNetworkManager>();
            // The NetworkManager is read back rather than added, because it is already on the
            // object once YuGnoBasicNetworkManager is there.
            return go.GetComponent<NetworkManager>();
        }

        /// <summary>
        /// Builds a switch under root with initial as its starting state. Its onToggle event
        /// appends every value it raises to toggles, so a test can read the exact order of calls.
        /// </summary>
        public static YuGnoSwitch Switch(GameObject root, bool initial, List<bool> toggles)
        {
            var go = Engine.Child(root, "Switch");
            var onToggle = new UnityEvent<bool>();
            onToggle.AddListener(toggles.Add);
            return ElementsScene.Add<YuGnoSwitch>(go, ("_initialIsOn", initial), ("onToggle", onToggle));
        }

        /// <summary>The motor-predicted player prefab: a game entity with selection and the human motor.</summary>
        public static GameObject PredictedPlayer()
        {
            var go = Engine.Prefab("Player");
            var entity = ElementsScene.Entity(go,
                ElementsScene.Add<TransformInstaller>(go, ("_transform", go.transform)),
                ElementsScene.Add<SelectInstaller>(go),
                ElementsScene.HumanMotor(go));
            // The NetworkObject makes the prefab spawnable over the network and is added before
            // the network behaviour that relies on it. YuGnoPlayerSpawnerTarget is the component
            // whose IsOwner the host test reads.
            go.AddComponent<NetworkObject>();
            go.AddComponent<YuGnoPlayerSpawnerTarget>();
            // The network behaviour is handed the game entity built above.
            ElementsScene.Add<YuGnoPlayerNetworkBehaviour>(go, ("_gameEntity", entity));
            return go;
        }

        /// <summary>
        /// Holds the pieces of the player context scene that tests reach after building it;
        /// PlayerContext fills in every field.
        /// </summary>
        public sealed class ContextScene
        {
            public GameObject Root;
            public NetworkManager Manager;
            public YuCaCameraManager Camera;
            public YuGnoPlayerSpawner Spawner;
            public Transform[] Points;

            /// <summary>
            /// While the camera is bound to the player, the tracking target root's parent is the
            /// player's transform. The tests expect it to be null once the binding is cleared.
            /// </summary>
            public Transform CameraTarget => Camera.ActiveTrackingTargetSub.TrackingTargetRoot.transform.parent;
        }

        /// <summary>
        /// The floor, Camera.main with its rig, the network manager with YuGnoNetworkManager and the predicted player prefab, two spawn points and a
        /// player context whose NetworkInstaller hands YuGnoPlayerSpawner the manager and the points. Not yet active.
        /// </summary>
        public static ContextScene PlayerContext()
        {
            Engine.Boot();
            Engine.Fresh();
            KinematicMotorTests.Floor();
            var scene = new ContextScene { Root = CameraTests.Scene() };
            scene.Camera = CameraTests.Rig(scene.Root);
            scene.Manager = Manager(scene.Root);
            // The prefab is set on the NetworkConfig before any host starts, so the host's player
            // is spawned from it.
            scene.Manager.NetworkConfig.PlayerPrefab = PredictedPlayer();
            ElementsScene.Add<YuGnoNetworkManager>(scene.Manager.gameObject, ("_networkManager", scene.Manager));
            var points = Engine.Child(scene.Root, "SpawnPoints").AddComponent<TaltaLorSpawnPoints>();
            scene.Points = new Transform[2];
            for (var i = 0; i < scene.Points.Length; i++)
            {
                // Points are placed at x = 3 − 6i: point 0 at (3, 0, 1) and point 1 at (−3, 0, 1).
                // The host's player is expected at point 0.
                scene.Points[i] = Engine.Child(points.gameObject, "Point", new Vector3(3f - 6f * i, 0f, 1f)).transform;
                scene.Points[i].gameObject.AddComponent<TaltaLorSpawnPoint>();
            }

            var context = Engine.Child(scene.Root, "PlayerContext");
            // The spawner gets the camera manager and a YuInPlayerInputMono on the context object.
            // The NetworkInstaller, the only installer in the context's list, is handed that
            // spawner.
            scene.Spawner = ElementsScene.Add<YuGnoPlayerSpawner>(context,
                ("_cameraManager", scene.Camera), ("_playerInputMono", context.AddComponent<YuInPlayerInputMono>()));
            var installer = ElementsScene.Add<NetworkInstaller>(context, ("_spawner", scene.Spawner));
            ElementsScene.Add<ScenePlayerContext>(context, ("_installers", new IEntityInstaller[] { installer }));
            return scene;
        }

        /// <summary>A selectable, interactable crate two metres in front of the first spawn point.</summary>
        public static SceneGameEntity Crate(ContextScene scene)
        {
            // With point 0 at (3, 0, 1), the crate lands at (3, 0.5, 3) and gets a BoxCollider.
            var crate = Engine.Child(scene.Root, "Crate", scene.Points[0].position + new Vector3(0f, 0.5f, 2f));
            crate.AddComponent<BoxCollider>();
            // The crate is both selectable and interactable, and its interactable is where the
            // tests subscribe OnInteracted.
            return ElementsScene.Entity(crate, ElementsScene.Add<SelectableInstaller>(crate),
                ElementsScene.Add<InteractableInstaller>(crate, ("_interactable", ElementsScene.Interactable(0f))));
        }

        /// <summary>The simple spawner's scene (Camera.main, the network manager, the player prefab, the spawner with these points), hosting.</summary>
        public static NetworkManager SimpleHost(params Transform[] spawnPoints)
        {
            // Unlike PlayerContext, no Boot or Fresh happens here; callers reset the engine first.
            var root = CameraTests.Scene();
            var manager = Manager(root);
            var prefab = Engine.Prefab("Player");
            prefab.AddComponent<YuGnoBasicPlayer>();
            manager.NetworkConfig.PlayerPrefab = prefab;
            // The spawn points are passed as given. With none, the spawner logs an error and no
            // player is spawned, as NetworkRuleTests checks.
            ElementsScene.Add<YuGnoBasicPlayerSpawner>(Engine.Child(root, "Spawner"), ("spawnPoints", spawnPoints));
            root.SetActive(true);
            // One loop step runs with the scene active before the host starts.
            EngineLoop.Step();
            manager.StartHost();
            return manager;
        }
    }

    public class NetworkTests
    {
        [Fact]
        public void TheDebugScreenHostsSpawningTheSwitchDisconnectsAndAClientToThisMachineFails()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            // The cursor component sits on the root so the cursor state can be checked after
            // hosting.
            root.AddComponent<TaltaLorCursor>();
            var manager = NetworkScene.Manager(root);
            // The debug screen is pointed at ThisMachine, which the client attempt below is
            // checked against.
            ElementsScene.Add<YuNeBasicNetworkUI>(Engine.Child(root, "NetworkUI"),
                ("_address", NetworkScene.ThisMachine.Address), ("_port", NetworkScene.ThisMachine.Port));
            var toggles = new List<bool>();
            var sw = NetworkScene.Switch(root, true, toggles);
            root.SetActive(true);
            EngineLoop.Step();
            // Before any button is clicked, the screen reports no connection.
            Assert.Contains("Status: Not connected", GUIDevice.Labels);

            GUIDevice.Click("Start Host");
            EngineLoop.Step(2);
            Assert.Contains("Mode: Host", GUIDevice.Labels);
            Assert.Contains("Status: Host started", GUIDevice.Labels);
            // Hosting hides the cursor.
            Assert.False(Cursor.visible);
            Assert.True(sw.IsSpawned && sw.IsOn);
            // Starting the host with an initial true spawns the switch on and raises onToggle
            // twice with true.
            Assert.Equal(new[] { true, true }, toggles);

            GUIDevice.Click("Disconnect");
            EngineLoop.Step(2);
            // Disconnect stops the manager listening and despawns the switch.
            Assert.False(manager.IsListening || sw.IsSpawned);
            Assert.Contains("Status: Disconnected", GUIDevice.Labels);

            GUIDevice.Click("Start Client");
            EngineLoop.Step();
            var transport = manager.GetComponent<UnityTransport>();
            // Start Client gives the transport the address and port from the screen's fields.
            Assert.Equal(NetworkScene.ThisMachine, (transport.ConnectionData.Address, transport.ConnectionData.Port));
            // With nothing listening after the disconnect, the client start is reported as failed
            // and the manager is not left listening.
            Assert.Contains("Status: Failed client connect", GUIDevice.Labels);
            Assert.False(manager.IsListening);
        }

        [Fact]
        public void TheHostsPlayerSpawnsAtTheFirstPointThroughThePlayerContextAndTheCameraFollowsItUntilShutdown()
        {
            var scene = NetworkScene.PlayerContext();
            scene.Root.SetActive(true);
            EngineLoop.Step();

            // StartHost returns true, and the host's player already exists when it returns, with
            // no loop step in between.
            Assert.True(scene.Manager.StartHost());
            var player = scene.Manager.ConnectedClients[0].PlayerObject;
            // The player stands exactly at point 0, (3, 0, 1), owned by client 0, the host.
            Assert.Equal(scene.Points[0].position, player.transform.position);
            Assert.Equal(0ul, player.OwnerClientId);
            Assert.True(player.GetComponent<YuGnoPlayerSpawnerTarget>().IsOwner);
            Assert.Same(player.transform, scene.CameraTarget);

            // Shutdown alone clears the camera binding, without a loop step.
            scene.Manager.Shutdown();
            Assert.Null(scene.CameraTarget);
        }

        [Fact]
        public void TheSimpleSpawnerPlacesThePlayerAtItsPointAndMoveInputTakesItForwardAtItsSpeedPerTick()
        {
            Engine.Boot();
            Engine.Fresh();
            // The spawn point is at (2, 0, −1), and the player must start exactly there.
            var point = Engine.Child(Engine.SceneRoot(), "Point", new Vector3(2f, 0f, -1f)).transform;
            var manager = NetworkScene.SimpleHost(point);
            var player = manager.ConnectedClients[0].PlayerObject.transform;
            Assert.Equal(point.position, player.position);
            try
            {
                // One step passes with Move held forward so the input is in effect before the
                // start position and tick are taken.
                Keyboard.current.Set("Move", new Vector2(0f, 1f));
                EngineLoop.Step();
                var (start, tick) = (player.position, manager.ServerTime.Tick);
                EngineLoop.RunFor(1f);
                var ticks = manager.ServerTime.Tick - tick;
                // About 30 server ticks pass in one second of loop time, allowing one either way.
                Assert.InRange(ticks, 29, 31);
                // At 5/30 units per tick, 30 ticks move the player 5 units forward, from (2, 0,
                // −1) to (2, 0, 4).
                Assert.True(Vector3.Distance(start + Vector3.forward * (5f / 30f * ticks), player.position) < 1e-3f);
            }
            finally
            {
                // The keyboard is reached through Keyboard.current, so Move is reset even if an
                // assert fails.
                Keyboard.current.Set("Move", Vector2.zero);
            }
        }

        [Fact]
        public void OnTheHostInteractRaisesTheSelectedPropJumpLiftsThePlayerAndMoveInputWalksItThroughTheMotor()
        {
            var scene = NetworkScene.PlayerContext();
            var prop = NetworkScene.Crate(scene);
            scene.Root.SetActive(true);
            EngineLoop.Step();
            scene.Manager.StartHost();
            var player = scene.Manager.ConnectedClients[0].PlayerObject;
            var motor = player.GetComponent<YuKiHumanMotorBehaviour>();
            var interactions = new List<IGameEntity>();
            prop.GetInteractable().OnInteracted += interactions.Add;
            // Half a second passes, and the player must be stably grounded before the taps.
            EngineLoop.RunFor(0.5f);
            Assert.True(motor.Motor.GroundingStatus.IsStableOnGround);

            Engine.Tap("Interact");
            EngineLoop.Step();
            // The only interaction reported passes the player's own SceneGameEntity as the
            // interactor.
            Assert.Equal(new IGameEntity[] { player.GetComponent<SceneGameEntity>() }, interactions);

            var ground = player.transform.position.y;
            Engine.Tap("Jump");
            // Three steps after the tap, the player is off the ground and more than 0.1 units
            // above where it stood.
            EngineLoop.Step(3);
            Assert.False(motor.Motor.GroundingStatus.IsStableOnGround);
            Assert.True(player.transform.position.y > ground + 0.1f);
            EngineLoop.RunFor(1f);

            var x = player.transform.position.x;
            try
            {
                // Moving left for half a second must take the player more than 1 unit towards −x
                // and leave the motor moving on the ground.
                Keyboard.current.Set("Move", new Vector2(-1f, 0f));
                EngineLoop.RunFor(0.5f);
            }
            finally
            {
                Keyboard.current.Set("Move", Vector2.zero);
            }

            Assert.True(player.transform.position.x < x - 1f);
            Assert.True(motor.IsGroundMoving);
        }

        [Fact]
        public void TheAnimatorBridgeHandsTheNetworkAnimatorTheCharactersAnimatorOnAwake()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var animator = root.AddComponent<Animator>();
            var networkAnimator = root.AddComponent<NetworkAnimator>();
            var humanAnimator = ElementsScene.Add<YuKiHumanAnimator>(root, ("_animator", animator));
            ElementsScene.Add<YuGnoKiNetworkAnimatorBridge>(root, ("_networkAnimator", networkAnimator), ("_humanAnimator", humanAnimator));
            root.SetActive(true);

            // Activating the root is enough for the bridge to hand the Animator to the
            // NetworkAnimator; no loop step runs.
            Assert.Same(animator, networkAnimator.Animator);
        }

        [Fact]
        public void AHostsSwitchTogglesAndIsSetWithEveryChangeReachingOnToggle()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var manager = NetworkScene.Manager(root);
            var toggles = new List<bool>();
            var sw = NetworkScene.Switch(root, false, toggles);
            root.SetActive(true);
            manager.StartHost();

            sw.Toggle();
            Assert.True(sw.IsOn);
            sw.SetSwitch(false);
            Assert.False(sw.IsOn);
            // The first false comes from starting the host, since NetworkRuleTests shows a switch
            // raising nothing before it spawns. Toggle and SetSwitch then add true and false.
            Assert.Equal(new[] { false, true, false }, toggles);
        }
    }
}
