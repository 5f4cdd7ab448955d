/*
 * Level builds the shared scene: Camera.main, a floor, one spawn point and a gameplay container
 * that may start inactive. CharacterPrefab and RigPrefab add prefabs under an inactive holder, and
 * PlayerContext puts a spawn installer ahead of an input installer on a ScenePlayerContext.
 * Activating the level root lets the context install the character. Tests then drive the mouse and
 * keyboard through EngineLoop and compare the character's parent, tag, control and position and
 * Camera.main's position and yaw with expected values. A third test checks installation under an
 * inactive container.
 */
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using AtomicEntities.PlayerContext.Core;
using AtomicEntities.PlayerContext.Elements;
using Game.LetsPlay.Input;
using Solbetor.Core;
using Solbetor.ExtCamera;
using Solbetor.ExtInput;
using Solbetor.GameFlow;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Engine.Integrations;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Game.Tests.CameraTests;

namespace Game.Tests
{
    /// <summary>
    /// The player's side of a level: the player context (014) with 004's installers spawning the character and its
    /// camera rig, and 002's single-object driver.
    /// </summary>
    public class PlayerContextTests
    {
        /// <summary>A scene with Camera.main, a floor, the gameplay container and one spawn point; prefabs sit under an inactive holder.</summary>
        internal static GameObject Level(out GameObject prefabs, Vector3 spawn, bool containerActive = true)
        {
            Engine.Boot();
            Engine.Fresh();
            var root = Scene();
            KinematicMotorTests.Floor();
            var container = Engine.Child(root, "GamePlay");
            container.AddComponent<YuGfGamePlayContainer>();
            // Passing false for containerActive lets a test check that spawning under an inactive
            // container still installs the character.
            container.SetActive(containerActive);
            var spawns = Engine.Child(root, "SpawnPoints").AddComponent<TaltaLorSpawnPoints>();
            Engine.Child(spawns.gameObject, "Spawn", spawn).AddComponent<TaltaLorSpawnPoint>();
            // The holder is inactive, so prefabs built under it stay inactive in the hierarchy.
            prefabs = Engine.Inactive(new GameObject("Prefabs"));
            return root;
        }

        /// <summary>The player character prefab: transform, control and the human motor.</summary>
        internal static SceneGameEntity CharacterPrefab(GameObject prefabs)
        {
            var go = Engine.Child(prefabs, "Character");
            return ElementsScene.Entity(go,
                ElementsScene.Add<TransformInstaller>(go, ("_transform", go.transform)),
                ElementsScene.Add<ControlInstaller>(go, ("_control", new Control())),
                ElementsScene.HumanMotor(go));
        }

        /// <summary>A camera rig prefab that nothing drives but its owner.</summary>
        private static YuCaCameraManager RigPrefab(GameObject prefabs)
        {
            var manager = Engine.Child(prefabs, "CameraRig").AddComponent<YuCaCameraManager>();
            Engine.Set(manager, "Config", Configs());
            return manager;
        }

        /// <summary>The player context with 004's installers in order: spawn, then input with the LetsPlay policy.</summary>
        private static ScenePlayerContext PlayerContext(GameObject parent, GameObject prefabs)
        {
            var go = Engine.Child(parent, "PlayerContext");
            var spawn = ElementsScene.Add<SpawnGameEntityInstaller>(go,
                ("_prefabGameEntity", CharacterPrefab(prefabs)), ("_prefabCameraManager", RigPrefab(prefabs)));
            // The input installer gets a LetsPlayInputGameEntityBehaviour on the context's own
            // object.
            var input = ElementsScene.Add<InputInstaller>(go, ("_gameEntityBehaviour", go.AddComponent<LetsPlayInputGameEntityBehaviour>()));
            var context = go.AddComponent<ScenePlayerContext>();
            Engine.Set(context, "_installers", new IEntityInstaller[] { spawn, input });
            return context;
        }

        /// <summary>
        /// Drops the vertical part and normalizes, so angles compare headings only. A vertical or
        /// zero vector yields zero.
        /// </summary>
        private static Vector3 Flat(Vector3 v) => Vector3.ProjectOnPlane(v, Vector3.up).normalized;

        [Fact]
        public void ThePlayerSpawnsUnderTheContainerTaggedWithControlTheRigFollowsAndTheStickMovesItCameraRelative()
        {
            var root = Level(out var prefabs, new Vector3(3f, 0f, 2f));
            var context = PlayerContext(root, prefabs);
            root.SetActive(true);
            EngineLoop.RunFor(0.5f);

            var character = context.GetGameEntity();
            var body = character.GetTransform();
            // The character is parented under the gameplay container, tagged Player and controlled
            // by the Player source.
            Assert.Same(YuGfGamePlayContainer.Instance.transform, body.parent);
            Assert.Equal("Player", body.gameObject.tag);
            Assert.True(character.GetControl().IsControlledBy(ControlSource.Player));
            // Only x and z are compared with the spawn at (3, 0, 2).
            Assert.Equal(new Vector2(3f, 2f), new Vector2(body.position.x, body.position.z));
            // The spawned rig is parented under the context.
            Assert.Same(context.transform, context.GetCameraManager().transform.parent);
            var main = Camera.main.transform;
            // Before any look input, the main camera sits behind the character's root offset
            // point, within 0.05 units.
            Near(Behind(body.position + RootOffset, 0f, 20f, 6f), main.position, 0.05f);

            // A horizontal look of 2 for half a second turns the camera. After the look is
            // released and one more step runs, the camera's yaw must be between 30 and 90 degrees.
            Mouse.current.Set("Look", new Vector2(2f, 0f));
            EngineLoop.RunFor(0.5f);
            Mouse.current.Set("Look", Vector2.zero);
            EngineLoop.Step();
            var yaw = Yaw(main);
            Assert.InRange(yaw, 30f, 90f);

            var start = body.position;
            Keyboard.current.Set("Move", new Vector2(0f, 1f));
            EngineLoop.RunFor(0.5f);
            Keyboard.current.Set("Move", Vector2.zero);
            var moved = body.position - start;
            Assert.True(moved.magnitude > 1f);
            // Forward input moves the character more than 1 unit along the camera's heading,
            // within 10 degrees. For a yaw of 60, the heading is (sin 60, 0, cos 60) ≈ (0.87, 0,
            // 0.5).
            Assert.True(Vector3.Angle(Flat(moved), Flat(Quaternion.Euler(0f, yaw, 0f) * Vector3.forward)) < 10f);
        }

        [Fact]
        public void TheDefaultDriverHidesTheCursorPutsTheCameraOnTheMotorMovesAlongTheCameraAndAimsWhileAimIsHeld()
        {
            var root = Level(out _, Vector3.zero);
            Engine.Child(root, "Cursor").AddComponent<TaltaLorCursor>();
            var go = Engine.Child(root, "Hero", new Vector3(0f, 0f, 0f));
            go.AddComponent<YuKiMotor>();
            var human = go.AddComponent<YuKiHumanMotorBehaviour>();
            var manager = Engine.Child(root, "CameraRig").AddComponent<YuCaCameraManager>();
            Engine.Set(manager, "Config", Configs());
            ElementsScene.Add<YuKiMotorBehaviourDefaultPlayerContext>(go, ("_cameraManager", manager),
                ("_playerInputMono", go.AddComponent<YuInPlayerInputMono>()), ("_humanMotorBehaviour", human));
            // The cursor is shown first so that the driver hiding it can be observed.
            Cursor.visible = true;
            root.SetActive(true);
            EngineLoop.RunFor(0.3f);

            Assert.False(Cursor.visible);
            var main = Camera.main.transform;
            // The camera is placed behind the hero's root offset point.
            Near(Behind(go.transform.position + RootOffset, 0f, 20f, 6f), main.position, 0.05f);

            Keyboard.current.Set("Move", new Vector2(0f, 1f));
            EngineLoop.RunFor(0.5f);
            Keyboard.current.Set("Move", Vector2.zero);
            // With no look input, forward means +z: more than 1 unit in half a second, with x held
            // at 0 to two decimals.
            Assert.True(go.transform.position.z > 1f);
            Assert.Equal(0f, go.transform.position.x, 2);

            // Holding AimCamera switches the view to Aim, and releasing it returns to Default,
            // each after one step.
            Mouse.current.Press("AimCamera");
            EngineLoop.Step();
            Assert.Equal(YuCaCameraView.Aim, manager.CameraView);
            Mouse.current.Release("AimCamera");
            EngineLoop.Step();
            Assert.Equal(YuCaCameraView.Default, manager.CameraView);
        }
        [Fact]
        public void ACharacterSpawnedUnderAnInactiveGameplayContainerIsInstalledAtOnce()
        {
            var root = Level(out var prefabs, new Vector3(3f, 0f, 2f), containerActive: false);
            var go = Engine.Child(root, "PlayerContext");
            var spawn = ElementsScene.Add<SpawnGameEntityInstaller>(go,
                ("_prefabGameEntity", CharacterPrefab(prefabs)), ("_prefabCameraManager", RigPrefab(prefabs)));
            var context = go.AddComponent<ScenePlayerContext>();
            Engine.Set(context, "_installers", new IEntityInstaller[] { spawn });
            root.SetActive(true);
            // A single step is enough for the context to install the character.
            EngineLoop.Step();

            var character = (SceneGameEntity)context.GetGameEntity();
            // The character is inactive in the hierarchy because its container is, yet it is
            // installed and tagged.
            Assert.False(character.gameObject.activeInHierarchy);
            Assert.True(character.Installed);
            Assert.Equal("Player", character.GetTransform().gameObject.tag);
        }
    }
}
