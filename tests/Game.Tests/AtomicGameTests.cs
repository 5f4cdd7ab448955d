/*
 * Builds small Atomic game scenes in code and checks several systems. These are world spawning
 * with pooled views, movement, target search, the game cycle with its start gate, timer and finish
 * zone, audio volume mixing and saving, and effects. Helpers wire contexts and scene entities by
 * injecting their private installer arrays with Engine.Set. They then activate the root so
 * installation runs, usually stepping the loop once before the test acts. A test that changes the
 * shared EngineLoop.FrameTime restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Atomic.Elements;
using Atomic.Entities;
using Atomic.Game;
using AudioEngine;
using SampleGame;
using Solbetor.Core;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class AtomicGameTests
    {
        /// <summary>Stands for a scene's installer component: runs the given plain installers.</summary>
        private sealed class PlainInstallers : GameSceneEntityInstaller
        {
            public Action<IGameEntity> OnInstall;

            /// <summary>
            /// Install forwards the entity to OnInstall, which Target sets before the entity is
            /// activated.
            /// </summary>
            public override void Install(IGameEntity entity) => OnInstall(entity);
        }

        /// <summary>A scene's game context with the world installers, its view pool and catalogs, and the debugger.</summary>
        private static (GameSceneContext Context, GameSceneContextWorldDebugger Debugger, GameEntityFactory Factory) WorldScene()
        {
            var factory = ScriptableObject.CreateInstance<GameEntityConfigurableFactory>();
            // The factory's name becomes the spawned entity's world type, later checked as
            // "Crate".
            factory.name = "Crate";
            // The factory's inner installer gets the transform, move and rotate world installers.
            // These give each spawned entity the world position, rotation and move request that
            // the tests read.
            Engine.Set(Engine.Get(factory, "_installer"), "_installers",
                new IGameEntityInstaller[] { new WorldTransformInstaller(), new WorldMoveInstaller(), new WorldRotateInstaller() });
            var catalog = ScriptableObject.CreateInstance<GameEntityCatalog>();
            Engine.Set(catalog, "_factories", new GameEntityFactory[] { factory });
            // The view prefab names the factory through _factory, and the view catalog lists that
            // prefab for the view pool.
            var viewPrefab = Engine.Prefab("CrateView").AddComponent<GameEntityView>();
            Engine.Set(viewPrefab, "_factory", factory);
            var viewCatalog = ScriptableObject.CreateInstance<GameEntityViewCatalog>();
            Engine.Set(viewCatalog, "_prefabs", new[] { viewPrefab });

            var root = Engine.SceneRoot();
            var contextGo = Engine.Child(root, "GameContext");
            var context = contextGo.AddComponent<GameSceneContext>();
            var worldInstaller = contextGo.AddComponent<GameSceneContextWorldInstaller>();
            // GameEntityViewPool and GameEntityWorldView are only fetched with GetComponent, never
            // added, so they come with the context components added above.
            Engine.Set(contextGo.GetComponent<GameEntityViewPool>(), "_catalog", viewCatalog);
            var world = new GameContextWorldInstaller();
            Engine.Set(world, "_entityCatalog", catalog);
            var worldView = new GameContextWorldViewInstaller();
            Engine.Set(worldView, "_entityWorldView", contextGo.GetComponent<GameEntityWorldView>());
            Engine.Set(worldInstaller, "_worldInstaller", world);
            Engine.Set(worldInstaller, "_worldViewInstaller", worldView);
            // The context's only installer is the world installer, which carries the entity
            // catalog and the world view installer.
            Engine.Set(context, "_installers", new IEntityInstaller[] { worldInstaller });
            var debugger = Engine.Child(root, "Debugger").AddComponent<GameSceneContextWorldDebugger>();
            Engine.Set(debugger, "_gameContext", context);
            root.SetActive(true);
            // One step lets the context finish installing before any spawn.
            EngineLoop.Step();
            return (context, debugger, factory);
        }

        [Fact]
        public void ASpawnPutsAnEntityInTheWorldAtItsPoseAndShowsItsViewADespawnHidesItAndTheNextSpawnReusesIt()
        {
            Engine.Fresh();
            var (context, debugger, factory) = WorldScene();

            // The spawn goes through the debugger, which acts on the context injected into it.
            debugger.SpawnEntityInWorld(factory, new Vector3(1, 0, 2), Quaternion.Euler(0, 90, 0));

            var entity = context.GetEntityWorld().Single();
            Assert.Equal("Crate", entity.GetWorldEntityType().Value);
            Assert.Equal(new Vector3(1, 0, 2), entity.GetWorldPosition().Value);
            Assert.Equal(Quaternion.Euler(0, 90, 0), entity.GetWorldRotation().Value);
            // Only active views are searched, so exactly one shown view is expected.
            var view = Object.FindObjectsByType<GameEntityView>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Single();
            Assert.Same(entity, ((IGameEntityView)view).Entity);

            // Despawning removes the entity from the world and deactivates its view rather than
            // destroying it.
            debugger.DespawnEntityInWorld(view);

            Assert.Empty(context.GetEntityWorld());
            Assert.False(view.gameObject.activeSelf);

            // A second spawn from the same factory reuses both the despawned entity and its view,
            // now at the new pose.
            var again = context.SpawnEntityInWorld(factory, new Vector3(5, 0, 5), Quaternion.identity);

            Assert.Same(entity, again);
            Assert.Equal(new Vector3(5, 0, 5), again.GetWorldPosition().Value);
            Assert.True(view.gameObject.activeSelf);
            Assert.Same(again, view.Entity);
        }

        [Fact]
        public void AWorldMemberMovesByItsRequestOncePerRequestAtItsSpeed()
        {
            Engine.Fresh();
            var (context, _, factory) = WorldScene();
            var entity = context.SpawnEntityInWorld(factory, Vector3.zero, Quaternion.identity);

            // One request is followed by a tenth of a second. The expected z is 3 ×
            // Time.fixedDeltaTime, one fixed step at speed 3, however many fixed steps the run
            // spans.
            entity.GetWorldMoveRequest().Invoke(Vector3.forward);
            EngineLoop.RunFor(0.1f);

            Assert.Equal(3f * Time.fixedDeltaTime, entity.GetWorldPosition().Value.z, 4);
        }

        private static GameSceneEntity Target(GameObject root, string name, Vector3 position)
        {
            var go = Engine.Child(root, name, position);
            var entity = go.AddComponent<GameSceneEntity>();
            var installer = go.AddComponent<PlainInstallers>();
            // Each target installs its own transform and a GameEntityTargetSystemBehaviour.
            installer.OnInstall = e =>
            {
                e.AddTransform(go.transform);
                e.AddBehaviour(new GameEntityTargetSystemBehaviour());
            };
            Engine.Set(entity, "_installers", new IEntityInstaller[] { installer });
            return entity;
        }

        [Fact]
        public void TheTargetSystemFindsTheNearestEnabledEntityInRangeThatPassesThePredicateAndFollowsItsMoves()
        {
            Engine.Fresh();
            var systemGo = new GameObject("Targets");
            var system = systemGo.AddComponent<GameEntityTargetSystem>();
            var root = Engine.SceneRoot();
            var near = Target(root, "Near", new Vector3(2, 0, 0));
            var far = Target(root, "Far", new Vector3(6, 0, 0));
            var rejected = Target(root, "Rejected", new Vector3(1, 0, 0));
            // Candidates along x are Gone at 0.5 (disabled below), Rejected at 1 (filtered out by
            // the predicate), Near at 2 and Far at 6.
            var gone = Target(root, "Gone", new Vector3(0.5f, 0, 0));
            root.SetActive(true);
            EngineLoop.Step();
            gone.gameObject.SetActive(false);
            Predicate<IGameEntity> notRejected = e => e != (IGameEntity)rejected;

            // From the origin with range 10, Near at 2 wins, because the two closer candidates are
            // both excluded.
            Assert.True(system.TryGetTarget(Vector3.zero, 10f, notRejected, out var found));
            Assert.Same(near, found);

            // Moving Near away and stepping twice lets the system pick up its new position.
            near.transform.position = new Vector3(30, 0, 30);
            EngineLoop.Step(2);

            Assert.True(system.TryGetTarget(Vector3.zero, 10f, notRejected, out found));
            Assert.Same(far, found);
            // From (29, 0, 29), Near at (30, 0, 30) is about 1.41 away, well inside range 3.
            Assert.True(system.TryGetTarget(new Vector3(29, 0, 29), 3f, notRejected, out found));
            Assert.Same(near, found);
            // From the origin with range 5, Far at 6 is out of reach and no other candidate
            // qualifies, so the search fails.
            Assert.False(system.TryGetTarget(Vector3.zero, 5f, notRejected, out _));
        }

        /// <summary>A scene with a game context (cycle and timer) and a game-over zone at x = 10.</summary>
        private static (GameSceneContext Context, List<GameCycle> Published) CycleScene(float timer = 1200f)
        {
            var root = Engine.SceneRoot();
            var context = Engine.Child(root, "GameContext").AddComponent<GameSceneContext>();
            var timerInstaller = new TimerSystemInstaller();
            // The timer starts at the given number of seconds. The default of 1200 cannot run out
            // during the short tests.
            Engine.Set(timerInstaller, "_gameTimer", new ReactiveVariable<float>(timer));
            Engine.Set(context, "_installers", new IEntityInstaller[] { new GameCycleInstaller(), timerInstaller });

            var zoneGo = Engine.Child(root, "Finish", new Vector3(10, 0, 0));
            // A trigger box at x = 10, with trigger events and the game-over zone installer, forms
            // the finish.
            zoneGo.AddComponent<BoxCollider>().isTrigger = true;
            var zone = zoneGo.AddComponent<GameSceneEntity>();
            var triggers = new TriggerEventsInstaller();
            Engine.Set(triggers, "_triggerEvents", zoneGo.AddComponent<TriggerEvents>());
            var triggersScene = zoneGo.AddComponent<TriggerEventsSceneInstaller>();
            Engine.Set(triggersScene, "_installer", triggers);
            Engine.Set(zone, "_installers", new IEntityInstaller[] { triggersScene, zoneGo.AddComponent<GameOverZoneSceneInstaller>() });

            var published = new List<GameCycle>();
            var listener = new GameCycleEventBusListener();
            listener.OnEvent += e => published.Add(e.Value);
            // The listener records every GameCycle value published on the event bus, in order.
            listener.Subscribe();
            root.SetActive(true);
            return (context, published);
        }

        private static GameObject Player(Vector3 position)
        {
            var player = new GameObject("Player") { tag = "Player" };
            player.transform.position = position;
            player.AddComponent<CapsuleCollider>();
            // The player is tagged "Player" and has a collider and a kinematic rigidbody, so
            // entering the trigger box raises trigger events.
            player.AddComponent<Rigidbody>().isKinematic = true;
            return player;
        }

        [Fact]
        public void AfterThirtySteadyFramesTheCycleStartsThenPlaysAndAPlayerEnteringTheZoneWins()
        {
            Engine.Fresh();
            var (context, published) = CycleScene();
            var player = Player(Vector3.zero);

            // Twenty-nine frames publish nothing. The next two frames reach thirty steady frames
            // and publish Starting, then Playing.
            EngineLoop.Step(29);
            Assert.Empty(published);
            EngineLoop.Step(2);

            Assert.Equal(new[] { GameCycle.Starting, GameCycle.Playing }, published);
            // Placing the player inside the zone and stepping three frames lets the trigger fire
            // and end the game with success.
            player.transform.position = new Vector3(10, 0, 0);
            EngineLoop.Step(3);

            Assert.Equal(GameCycle.GameOver, context.GetGameCycle().Value);
            Assert.Equal(GameResult.Success, context.GetGameResult().Value);
        }

        [Fact]
        public void AnExpiredTimerEndsThePlayAsFailedByTimer()
        {
            Engine.Fresh();
            var (context, published) = CycleScene(timer: 1f);

            // Thirty-two frames are enough to reach Playing, and the following 1.1 seconds outlast
            // the one-second timer.
            EngineLoop.Step(32);
            Assert.Equal(GameCycle.Playing, context.GetGameCycle().Value);
            EngineLoop.RunFor(1.1f);

            Assert.Equal(GameCycle.GameOver, published.Last());
            Assert.Equal(GameResult.FailedByTimer, context.GetGameResult().Value);
        }

        [Fact]
        public void ASlowFrameResetsTheSteadyCountAndAfterTenSecondsTheCycleStartsAnywayOnce()
        {
            Engine.Fresh();
            var (_, published) = CycleScene();
            var frame = EngineLoop.FrameTime;
            try
            {
                // Twenty frames, then one 0.05-second frame that resets the steady count, then
                // twenty more. Only twenty frames in a row are steady, so nothing is published.
                EngineLoop.Step(20);
                EngineLoop.FrameTime = 0.05f;
                EngineLoop.Step();
                EngineLoop.FrameTime = frame;
                EngineLoop.Step(20);
                Assert.Empty(published);

                // With every frame slow, the steady count never builds up. Nothing happens within
                // 9 seconds, and the tenth second starts the cycle anyway.
                EngineLoop.FrameTime = 0.05f;
                EngineLoop.RunFor(9f);
                Assert.Empty(published);
                EngineLoop.RunFor(1f);
                Assert.Equal(new[] { GameCycle.Starting, GameCycle.Playing }, published);

                EngineLoop.FrameTime = frame;
                // Forty normal frames after that publish nothing more, so the fallback start
                // happens only once.
                EngineLoop.Step(40);
                Assert.Equal(new[] { GameCycle.Starting, GameCycle.Playing }, published);
            }
            finally
            {
                // EngineLoop.FrameTime is shared, so it is restored even if an assertion fails.
                EngineLoop.FrameTime = frame;
            }
        }

        /// <summary>A game audio entity as a scene holds it: the installer with its config, audio system and mixer groups;
        /// beforeInit runs after the install (Awake), before the first Init.</summary>
        private static (GameAudioSceneEntity Audio, AudioMixer Mixer) AudioScene(GameAudioConfig config, bool autoSave = true,
            Action<IGameAudio> beforeInit = null)
        {
            var root = Engine.SceneRoot();
            var go = Engine.Child(root, "GameAudio");
            var audio = go.AddComponent<GameAudioSceneEntity>();
            var installer = go.AddComponent<GameAudioInstaller>();
            var mixer = new AudioMixer();
            var groups = new GameAudioMixerGroupsInstaller();
            // All four groups belong to one mixer, so every volume parameter is read from that
            // same mixer.
            foreach (var field in new[] { "_masterGroup", "_musicGroup", "_effectGroup", "_uiGroup" })
                Engine.Set(groups, field, new AudioMixerGroup(mixer));
            var saveLoad = new GameAudioSaveLoadInstaller();
            // autoSave is a Const<bool>; false keeps volume changes out of PlayerPrefs.
            Engine.Set(saveLoad, "autoSave", new Const<bool>(autoSave));
            Engine.Set(installer, "_audioConfig", config);
            Engine.Set(installer, "_audioSystem", Engine.Child(root, "Audio").AddComponent<AudioSystem>());
            Engine.Set(installer, "_mixerGroupsInstaller", groups);
            Engine.Set(installer, "_saveLoadInstaller", saveLoad);
            Engine.Set(audio, "_installers", new IEntityInstaller[] { installer });
            root.SetActive(true);
            // Runs after activation has installed the entity, and before the step that runs Init.
            beforeInit?.Invoke(audio);
            EngineLoop.Step();
            return (audio, mixer);
        }

        private static float Db(AudioMixer mixer, string parameter)
        {
            // Fails the test if the mixer has no such parameter.
            Assert.True(mixer.GetFloat(parameter, out var value));
            return value;
        }

        [Fact]
        public void AtInitTheMixerGetsTheSavedVolumesOrTheConfigsDefaultsInDecibelsAndAChangeGoesToTheMixerAndPrefs()
        {
            Engine.Fresh();
            // Saved volumes are music 0.25 and effect 0. Master and UI have no saved value, so
            // they come from the config.
            PlayerPrefs.SetFloat("AudioMusicVolume", 0.25f);
            PlayerPrefs.SetFloat("AudioEffectVolume", 0f);
            var config = ScriptableObject.CreateInstance<GameAudioConfig>();
            config.audioMasterVolume = 0.5f;
            var (audio, mixer) = AudioScene(config);

            // Volume v maps to 80·v − 80 dB. So master 0.5 gives −40, music 0.25 gives −60 and
            // effect 0 gives −80, and the UI's −16 matches a default of 0.8.
            Assert.Equal(-40f, Db(mixer, "MasterVolume"), 3);
            Assert.Equal(-60f, Db(mixer, "MusicVolume"), 3);
            Assert.Equal(-80f, Db(mixer, "EffectVolume"), 3);
            Assert.Equal(-16f, Db(mixer, "UiVolume"), 3);

            // Setting the UI volume to 1 gives 0 dB and, with autoSave on, stores the value under
            // AudioUiVolume.
            audio.GetUiVolume().Value = 1f;

            Assert.Equal(0f, Db(mixer, "UiVolume"), 3);
            Assert.Equal(1f, PlayerPrefs.GetFloat("AudioUiVolume", -1f));
        }

        [Fact]
        public void VolumeChangesBeforeInitReachTheMixerInOrderAndWithAutoSaveOffNothingIsSaved()
        {
            Engine.Fresh();
            var config = ScriptableObject.CreateInstance<GameAudioConfig>();
            var (audio, mixer) = AudioScene(config, autoSave: false, beforeInit: a =>
            {
                a.GetMasterVolume().Value = 0.1f;
                // Of the two values set before Init, only the last one, 0.75, should reach the
                // mixer: 80 × 0.75 − 80 = −20.
                a.GetMasterVolume().Value = 0.75f;
            });

            Assert.Equal(-20f, Db(mixer, "MasterVolume"), 3);

            audio.GetEffectVolume().Value = 0.5f;

            Assert.Equal(-40f, Db(mixer, "EffectVolume"), 3);
            // GetFloat returning its −1 fallback shows that neither the change after Init nor the
            // early master change was saved.
            Assert.Equal(-1f, PlayerPrefs.GetFloat("AudioEffectVolume", -1f));
            Assert.Equal(-1f, PlayerPrefs.GetFloat("AudioMasterVolume", -1f));
        }

        [Fact]
        public void AnEffectUpdatesEachFixedStepIsRemovedWhenCompleteAndACompositeAppliesEachChild()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var entity = Engine.Child(root, "Hero").AddComponent<GameSceneEntity>();
            Engine.Set(entity, "_installers", new IEntityInstaller[] { new EffectsInstaller() });
            root.SetActive(true);
            EngineLoop.Step();
            var stub = ScriptableObject.CreateInstance<StubEffectConfig>();
            var composite = ScriptableObject.CreateInstance<EffectConfigComposite>();
            // The composite holds the same stub twice, yet two separate effects are applied.
            Engine.Set(composite, "_effects", new ScriptableObject[] { stub, stub });

            entity.ApplyEffect(composite);

            var effects = entity.GetEffects().ToArray();
            Assert.Equal(2, effects.Length);
            Assert.All(effects, e => Assert.False(e.IsCompleted));

            // Within three steps both effects complete and are removed. Completing an already
            // completed effect then returns false.
            EngineLoop.Step(3);

            Assert.Empty(entity.GetEffects());
            Assert.All(effects, e => Assert.True(e.IsCompleted));
            Assert.All(effects, e => Assert.False(e.Complete()));
        }
    }
}
