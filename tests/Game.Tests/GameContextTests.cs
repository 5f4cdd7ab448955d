/*
 * Runs a game context whose five installers (audio, context registration, prefab pool, game flow
 * and player-context spawn) sit on top of an already booted game flow. The single test builds the
 * scene under an inactive root and activates it for one step. It then changes flow states and
 * advances the loop, asserting the cursor, the flow timing, the spawned player context and
 * injection into a later spawn.
 */
using System.Collections.Generic;
using Atomic.Entities;
using AtomicEntities.GameContext.Core;
using AtomicEntities.GameContext.Elements;
using AtomicEntities.PlayerContext.Core;
using AudioEngine;
using Solbetor.Core;
using Solbetor.GameFlow;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game context (032) as a level holds it, with 019's five installers, over the game flow (007).</summary>
    public class GameContextTests
    {
        /// <summary>A component of a later spawn that asks for the services the game context registered.</summary>
        private sealed class ServiceUser : MonoBehaviour
        {
            public readonly List<object> Services = new();

            /// <summary>
            /// Runs when TaltaLorDi instantiates the component. The parameter order is the order in
            /// which Services is compared against the context, the pool and the audio system.
            /// </summary>
            [TaltaLorInject]
            private void Construct(IGameContext context, YuGfPrefabPool pool, AudioSystem audio) => Services.AddRange(new object[] { context, pool, audio });
        }

        [Fact]
        public void TheGameContextHidesTheCursorBootsToTitleTogglesTheCursorSpawnsThePlayerContextAndServesLaterSpawns()
        {
            GameFlowTests.Boot();
            EngineLoop.RunFor(2.1f);
            var root = Engine.SceneRoot();
            Engine.Child(root, "Cursor").AddComponent<TaltaLorCursor>();
            var audio = Engine.Child(root, "Audio").AddComponent<AudioSystem>();
            var bank = ScriptableObject.CreateInstance<AudioBank>();
            bank.name = "LetsPlay";
            var pool = Engine.Child(root, "Pool").AddComponent<YuGfPrefabPool>();
            // The player-context prefab sits under an inactive parent, so it never wakes. The
            // spawned instance must be a different object, parented to the game context and
            // active.
            var prefabs = Engine.Inactive(new GameObject("Prefabs"));
            var playerContextPrefab = Engine.Child(prefabs, "PlayerContext").AddComponent<ScenePlayerContext>();
            var go = Engine.Child(root, "GameContext");
            var context = go.AddComponent<SceneGameContext>();
            Engine.Set(context, "_installers", new IEntityInstaller[]
            {
                ElementsScene.Add<DiAudioSystemInstaller>(go, ("_audioSystem", audio), ("_audioBanks", new[] { bank })),
                ElementsScene.Add<DiGameContextInstaller>(go),
                ElementsScene.Add<DiPrefabPoolInstaller>(go, ("_prefabPool", pool)),
                ElementsScene.Add<GameFlowInstaller>(go),
                ElementsScene.Add<SpawnPlayerContextInstaller>(go, ("_prefabPlayerContext", playerContextPrefab)),
            });
            // The cursor is shown first, so the hidden state after one step can only come from the
            // game context's installers.
            Cursor.visible = true;
            root.SetActive(true);
            EngineLoop.Step();

            Assert.False(Cursor.visible);
            var playerContext = Assert.IsType<ScenePlayerContext>(context.GetPlayerContext());
            Assert.NotSame(playerContextPrefab, playerContext);
            Assert.Same(go.transform, playerContext.transform.parent);
            Assert.True(playerContext.gameObject.activeInHierarchy);

            // Setting the flow to Boot raises one game-initialized event. The listener is
            // unsubscribed right after, so only that set is counted.
            var initialized = 0;
            var listener = new TaltaLorGameInitializedEventBusListener();
            listener.OnEvent += _ => initialized++;
            listener.Subscribe();
            YuGfGameFlow.Instance.GameFlow = YuGfGameFlowState.Boot;
            listener.Unsubscribe();
            Assert.Equal(1, initialized);
            // The flow stays in Boot through 1.9 s and has moved to Title by 2.1 s.
            EngineLoop.RunFor(1.9f);
            Assert.Equal(YuGfGameFlowState.Boot, YuGfGameFlow.Instance.GameFlow);
            EngineLoop.RunFor(0.2f);
            Assert.Equal(YuGfGameFlowState.Title, YuGfGameFlow.Instance.GameFlow);

            // Lobby shows the cursor and Gameplay hides it again, each on the set itself with no
            // step.
            YuGfGameFlow.Instance.GameFlow = YuGfGameFlowState.Lobby;
            Assert.True(Cursor.visible);
            YuGfGameFlow.Instance.GameFlow = YuGfGameFlowState.Gameplay;
            Assert.False(Cursor.visible);

            // The later spawn is copied from the inactive prefabs parent and receives the
            // registered context, pool and audio system.
            var later = Engine.Child(prefabs, "Later").AddComponent<ServiceUser>();
            var spawned = TaltaLorDi.Instantiate(later, root.transform);
            Assert.Equal(new object[] { context, pool, audio }, spawned.Services);
        }
    }
}
