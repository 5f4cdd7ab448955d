/*
 * Checks how scene game entities, player contexts and game contexts install their values and run
 * their behaviour phases, and checks two reactive helpers. Most tests reset with Engine.Fresh and
 * build objects and installer components. They write private installer and behaviour arrays by
 * field name through Engine.Set, then activate a root and advance frames with EngineLoop.Step
 * before asserting. Small nested installers and behaviours record what happened (install counts,
 * phase logs, values seen), so the assertions can check the order and the number of calls.
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using Atomic.Ext;
using AtomicEntities.GameContext.Core;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.PlayerContext.Core;
using Solbetor.Core;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class EntityTests
    {
        /// <summary>
        /// Values are keyed by integer ids made from names once per class load. SelfInstaller
        /// stores an object of its own type under the Health id, so an id does not fix the type of
        /// value stored under it.
        /// </summary>
        private static readonly int Health = EntityNames.NameToId("Health");
        private static readonly int Speed = EntityNames.NameToId("Speed");
        private static readonly int Ticks = EntityNames.NameToId("Ticks");
        private static readonly int Volume = EntityNames.NameToId("Volume");

        /// <summary>Stands for a scene's installer component: adds one value and counts its installs.</summary>
        private sealed class ValueInstaller : SceneGameEntityInstaller
        {
            public int Key;
            public object Value;
            /// <summary>
            /// Counts every Install call, so a test can show that an installer ran once across
            /// disable, re-enable and destroy, and that a copy installed while its prefab did not.
            /// </summary>
            public int Installs;

            public override void Install(IGameEntity entity)
            {
                Installs++;
                entity.AddValue(Key, Value);
            }
        }

        /// <summary>Stands for a plain serializable installer listed by reference.</summary>
        private sealed class PlainInstaller : GameEntityInstaller
        {
            public Action<IGameEntity> OnInstall;

            public override void Install(IGameEntity entity) => OnInstall(entity);
        }

        /// <summary>Writes each phase it gets into a log.</summary>
        private sealed class PhaseLog : IGameEntityInit, IGameEntityTick, IGameEntityDispose,
            IEntityEnable<IGameEntity>, IEntityDisable<IGameEntity>
        {
            /// <summary>
            /// Phases go into Log while ticks only raise TickCount, so the log can be compared
            /// exactly without one entry per frame.
            /// </summary>
            public readonly List<string> Log = new();
            public int TickCount;

            public void Init(IGameEntity entity) => Log.Add("Init");
            public void Enable(IGameEntity entity) => Log.Add("Enable");
            public void Disable(IGameEntity entity) => Log.Add("Disable");
            public void Dispose(IGameEntity entity) => Log.Add("Dispose");
            public void Tick(IGameEntity entity, float deltaTime) => TickCount++;
        }

        /// <summary>
        /// The installer is a component of go, so every copy of that GameObject has its own
        /// instance and its own Installs count.
        /// </summary>
        private static ValueInstaller Installer(GameObject go, int key, object value)
        {
            var installer = go.AddComponent<ValueInstaller>();
            installer.Key = key;
            installer.Value = value;
            return installer;
        }

        [Fact]
        public void ASceneGameEntityInstallsOnceAndItsBehavioursFollowTheGameObject()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var go = Engine.Child(root, "Hero");
            var entity = go.AddComponent<SceneGameEntity>();
            var health = Installer(go, Health, 10);
            var composite = go.AddComponent<SceneGameEntityCompositeInstaller>();
            // The entity's installer list holds the composite (with the Health installer) and the
            // configurable installer (with a plain Speed installer and the phase logger), covering
            // both installer kinds in one entity.
            Engine.Set(composite, "_installers", new SceneGameEntityInstaller[] { health });
            var phases = new PhaseLog();
            var configurable = new GameEntityConfigurableInstaller();
            Engine.Set(configurable, "_installers", new IGameEntityInstaller[] { new PlainInstaller { OnInstall = e => e.AddValue(Speed, 2.5f) } });
            Engine.Set(configurable, "_behaviours", new IGameEntityBehaviour[] { phases });
            Engine.Set(entity, "_installers", new IEntityInstaller[] { composite, configurable });

            // Nothing installs or runs before the root turns active; the three steps account for
            // the three ticks asserted below.
            root.SetActive(true);
            EngineLoop.Step(3);

            Assert.True(go.TryGetComponent<IGameEntity>(out var found));
            Assert.Equal(10, found.GetValue<int>(Health));
            Assert.Equal(2.5f, found.GetValue<float>(Speed));
            Assert.Equal(new[] { "Init", "Enable" }, phases.Log);
            Assert.Equal(3, phases.TickCount);

            // Disable, re-enable and destroy each get one step. The expected total of five ticks
            // means only two of these three steps tick the behaviour. Installs staying at 1 shows
            // that re-enabling does not install again.
            go.SetActive(false);
            EngineLoop.Step();
            go.SetActive(true);
            EngineLoop.Step();
            Object.Destroy(go);
            EngineLoop.Step();

            Assert.Equal(new[] { "Init", "Enable", "Disable", "Enable", "Disable", "Dispose" }, phases.Log);
            Assert.Equal(5, phases.TickCount);
            Assert.Equal(1, health.Installs);
        }
        /// <summary>Stands for a scene's installer that reads another entity's value when its own entity enables.</summary>
        private sealed class ReaderInstaller : SceneGameEntityInstaller
        {
            public SceneGameEntity Other;
            public object Seen;

            /// <summary>
            /// Reads Other's Health when this entity enables rather than at install, so the result
            /// depends on whether the owner has installed by that moment.
            /// </summary>
            public override void Install(IGameEntity entity) => entity.WhenEnable(() => Seen = Other.GetValue<int>(Health));
        }

        [Fact]
        public void AnEntitysEnableReadsAValueAnotherInstallsWhicheverWakesFirst()
        {
            // Both wake orders are tried, reader first and owner first. Each run must see 7, so
            // the owner's value is in place when the reader enables, whichever object wakes first.
            foreach (var readerFirst in new[] { true, false })
            {
                Engine.Fresh();
                var root = Engine.SceneRoot();
                var readerGo = new GameObject("Reader");
                var ownerGo = new GameObject("Owner");
                // Parents the two objects under root in the order chosen by readerFirst.
                foreach (var go in readerFirst ? new[] { readerGo, ownerGo } : new[] { ownerGo, readerGo })
                    go.transform.SetParent(root.transform, false);
                var owner = ownerGo.AddComponent<SceneGameEntity>();
                Engine.Set(owner, "_installers", new IEntityInstaller[] { Installer(ownerGo, Health, 7) });
                var reader = readerGo.AddComponent<ReaderInstaller>();
                reader.Other = owner;
                Engine.Set(readerGo.AddComponent<SceneGameEntity>(), "_installers", new IEntityInstaller[] { reader });

                root.SetActive(true);
                EngineLoop.Step();

                Assert.Equal(7, reader.Seen);
            }
        }

        [Fact]
        public void AnEntitySpawnedUnderAnInactiveParentHasItsValuesAtOnceAndEnablesWithTheParent()
        {
            Engine.Fresh();
            var prefabGo = Engine.Prefab("Hero");
            var prefab = prefabGo.AddComponent<SceneGameEntity>();
            var phases = new PhaseLog();
            var configurable = new GameEntityConfigurableInstaller();
            Engine.Set(configurable, "_behaviours", new IGameEntityBehaviour[] { phases });
            Engine.Set(prefab, "_installers", new IEntityInstaller[] { Installer(prefabGo, Health, 3), configurable });
            // The container starts inactive, so the spawned copy cannot wake by itself. The
            // explicit install call is what makes its values readable before it ever enables.
            var container = Engine.Inactive(new GameObject("Container"));

            var spawned = TaltaLorDi.Instantiate(prefab, Vector3.one, Quaternion.identity, container.transform, TaltaLorInstantiateMode.Default);
            spawned.TryInstallIfParentNotActiveInHierarchy(container.transform);

            Assert.True(spawned.Installed);
            Assert.Equal(3, spawned.GetValue<int>(Health));
            // Installing adds values but runs no phase; Init and Enable wait until the container
            // turns active.
            Assert.Empty(phases.Log);

            container.SetActive(true);
            EngineLoop.Step();

            Assert.Equal(new[] { "Init", "Enable" }, phases.Log);
            // The copy's own ValueInstaller ran once and the prefab's never did, so instantiating
            // does not install the prefab.
            Assert.Equal(1, spawned.GetComponent<ValueInstaller>().Installs);
            Assert.Equal(0, prefabGo.GetComponent<ValueInstaller>().Installs);
        }

        /// <summary>Stands for a player-context prefab's installer component: records itself on the context.</summary>
        private sealed class SelfInstaller : ScenePlayerContextInstaller
        {
            public override void Install(IPlayerContext context) => context.AddValue(Health, this);
        }

        [Serializable]
        private sealed class TickCounter : IPlayerContextTick
        {
            /// <summary>
            /// The first tick finds no Ticks value and writes 1; each later tick adds one, so N
            /// ticked frames leave N.
            /// </summary>
            public void Tick(IPlayerContext context, float deltaTime) =>
                context.SetValue(Ticks, context.TryGetValue<int>(Ticks, out var ticks) ? ticks + 1 : 1);
        }

        [Fact]
        public void APlayerContextCopiedFromAPrefabInstallsItsOwnInstallersAndTicksEveryFrame()
        {
            Engine.Fresh();
            var prefabGo = Engine.Prefab("PlayerContext");
            var prefab = prefabGo.AddComponent<ScenePlayerContext>();
            var composite = prefabGo.AddComponent<ScenePlayerContextCompositeInstaller>();
            Engine.Set(composite, "_installers", new ScenePlayerContextInstaller[] { prefabGo.AddComponent<SelfInstaller>() });
            var configurable = new PlayerContextConfigurableInstaller();
            Engine.Set(configurable, "_behaviours", new IPlayerContextBehaviour[] { new TickCounter() });
            Engine.Set(prefab, "_installers", new IEntityInstaller[] { composite, configurable });
            var parent = new GameObject("GameContext");

            // Four steps must leave Ticks at 4, so the copy ticks from the first step after
            // instantiation.
            var context = TaltaLorDi.Instantiate(prefab, parent.transform, TaltaLorInstantiateMode.Scene);
            EngineLoop.Step(4);

            // The stored object is the copy's own SelfInstaller. The prefab holds no Health value,
            // so the installers ran on the copy only.
            Assert.Same(context.GetComponent<SelfInstaller>(), context.GetValue<SelfInstaller>(Health));
            Assert.Equal(4, context.GetValue<int>(Ticks));
            Assert.False(prefab.HasValue(Health));
        }

        /// <summary>
        /// Flips Active on each context enable and disable, so the flag shows the last of the two
        /// phases the context ran.
        /// </summary>
        private sealed class ActiveFlag : IGameContextEnable, IGameContextDisable
        {
            public bool Active;

            public void Enable(IGameContext context) => Active = true;
            public void Disable(IGameContext context) => Active = false;
        }

        /// <summary>
        /// Adds the same ActiveFlag instance as a behaviour at install, so the test can read that
        /// instance through the installer component.
        /// </summary>
        private sealed class FlagInstaller : SceneGameContextInstaller
        {
            public readonly ActiveFlag Flag = new();

            public override void Install(IGameContext context) => context.AddBehaviour(Flag);
        }

        [Fact]
        public void AGameContextBehaviourFollowsItsGameObjectsActiveState()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            var go = Engine.Child(root, "GameContext");
            var context = go.AddComponent<SceneGameContext>();
            var installer = go.AddComponent<FlagInstaller>();
            Engine.Set(context, "_installers", new IEntityInstaller[] { installer });

            // The first Enable comes with the step after activation. Disable and the next Enable
            // follow each SetActive call at once, with no step in between.
            root.SetActive(true);
            EngineLoop.Step();
            Assert.True(installer.Flag.Active);

            go.SetActive(false);
            Assert.False(installer.Flag.Active);

            go.SetActive(true);
            Assert.True(installer.Flag.Active);
        }

        [Fact]
        public void AClampedVolumeOnAnEntityTellsItsSubscribersAndTheRegistryKeepsOneVariableAType()
        {
            var entity = new GameEntity("Audio");
            // Setting -2 is clamped to 0, and the subscriber hears that 0 exactly once.
            entity.AddValue(Volume, new ReactiveFloatClamp01(0.5f));
            var heard = new List<float>();
            entity.GetValue<IReactiveVariable<float>>(Volume).Subscribe(heard.Add);

            entity.GetValue<IReactiveVariable<float>>(Volume).Value = -2f;

            Assert.Equal(new[] { 0f }, heard);
            // GetOrAdd keeps one variable per Type. Asking again for Animator returns the same
            // instance with its value still true, while Transform gets a separate one.
            var registry = new BooleanVariableRegistry();
            var rootMotion = registry.GetOrAdd(typeof(Animator));
            rootMotion.Value = true;
            Assert.Same(rootMotion, registry.GetOrAdd(typeof(Animator)));
            Assert.NotSame(rootMotion, registry.GetOrAdd(typeof(Transform)));
            Assert.True(registry.GetOrAdd(typeof(Animator)).Value);
        }
        [Fact]
        public void TryInstallIfParentNotActiveInHierarchyInstallsNothingWithANullOrActiveParent()
        {
            Engine.Fresh();
            // Both objects sit under an inactive holder, so waking cannot install them; only the
            // four calls below could.
            var holder = Engine.Inactive(new GameObject("Holder"));
            var gameEntity = Engine.Child(holder, "Hero").AddComponent<SceneGameEntity>();
            var playerContext = Engine.Child(holder, "PlayerContext").AddComponent<ScenePlayerContext>();
            var active = new GameObject("Active").transform;

            // A null parent and a parent that is active in the hierarchy each make the call
            // install nothing.
            gameEntity.TryInstallIfParentNotActiveInHierarchy(null);
            gameEntity.TryInstallIfParentNotActiveInHierarchy(active);
            playerContext.TryInstallIfParentNotActiveInHierarchy(null);
            playerContext.TryInstallIfParentNotActiveInHierarchy(active);

            Assert.False(gameEntity.Installed);
            Assert.False(playerContext.Installed);
        }

        /// <summary>Reads, when it is added to an enabled entity, the value that the last installer adds.</summary>
        private sealed class SpeedReader : IGameEntityInit, IGameEntityBehaviour
        {
            public object Seen;

            /// <summary>
            /// Seen becomes 4 only if the Speed value already exists when Init runs.
            /// </summary>
            public void Init(IGameEntity entity) => Seen = entity.GetValue<float>(Speed);
        }

        private sealed class PlayerSpeedReader : IPlayerContextInit
        {
            public object Seen;

            public void Init(IPlayerContext context) => Seen = context.GetValue<float>(Speed);
        }

        private sealed class PlainPlayerInstaller : PlayerContextInstaller
        {
            public override void Install(IPlayerContext context) => context.AddValue(Speed, 4f);
        }

        [Fact]
        public void TheConfigurableInstallersSkipEmptySlotsAndRunEveryInstallerBeforeAddingABehaviour()
        {
            var gameEntity = new GameEntity("Hero");
            gameEntity.Enable();
            var gameReader = new SpeedReader();
            var gameInstaller = new GameEntityConfigurableInstaller();
            // The only installer that adds Speed sits after a null slot, and each reader is
            // followed by a null behaviour. Readers seeing 4 shows that nulls are skipped and that
            // every installer runs before any behaviour is added.
            Engine.Set(gameInstaller, "_installers", new IGameEntityInstaller[] { null, new PlainInstaller { OnInstall = e => e.AddValue(Speed, 4f) } });
            Engine.Set(gameInstaller, "_behaviours", new IGameEntityBehaviour[] { gameReader, null });
            var playerContext = new PlayerContext("Player");
            playerContext.Enable();
            var playerReader = new PlayerSpeedReader();
            var playerInstaller = new PlayerContextConfigurableInstaller();
            Engine.Set(playerInstaller, "_installers", new IPlayerContextInstaller[] { null, new PlainPlayerInstaller() });
            Engine.Set(playerInstaller, "_behaviours", new IPlayerContextBehaviour[] { playerReader, null });

            gameInstaller.Install(gameEntity);
            playerInstaller.Install(playerContext);

            Assert.Equal(4f, gameReader.Seen);
            Assert.Equal(4f, playerReader.Seen);
        }

        [Fact]
        public void AClampedVolumeRaisesOnlyRealChangesAndDisposeDropsItsSubscribersButKeepsTheValue()
        {
            var volume = new ReactiveFloatClamp01(0.5f);
            var heard = new List<float>();
            volume.Subscribe(heard.Add);

            // 1.5 is clamped to 1 and heard. The repeat also clamps to 1, which leaves the value
            // unchanged, so nothing is raised.
            volume.Value = 1.5f;
            volume.Value = 1.5f;
            volume.Dispose();

            // After Dispose the value is still 1, and the later set to 0.25 reaches no subscriber.
            Assert.Equal(1f, volume.Value);
            volume.Value = 0.25f;
            Assert.Equal(new[] { 1f }, heard);
        }
    }
}
