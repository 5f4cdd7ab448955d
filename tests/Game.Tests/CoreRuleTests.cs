using System.Collections.Generic;
using Solbetor.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class CoreRuleTests
    {
        /// <summary>
        /// Any struct implementing ITaltaLorEventBus can be published, carrying its value.
        /// </summary>
        private readonly struct Ping : ITaltaLorEventBus
        {
            public readonly int Value;
            public Ping(int value) => Value = value;
        }

        [Fact]
        public void ASceneSingletonsSecondInstanceIsDestroyedAndInstanceStaysTheFirst()
        {
            Engine.Fresh();
            var first = new GameObject("First").AddComponent<TaltaLorSpawnPoints>();
            var second = new GameObject("Second").AddComponent<TaltaLorSpawnPoints>();
            EngineLoop.Step();

            // The second component is destroyed but its GameObject stays; Unity's null check tells
            // the two apart.
            Assert.False(second);
            Assert.True(second.gameObject);
            Assert.Same(first, TaltaLorSpawnPoints.Instance);
        }

        [Fact]
        public void APersistentSingletonOutlivesASceneLoadAndTheReloadedCopyGoesAway()
        {
            Engine.Fresh();
            var kept = new GameObject("Version").AddComponent<TaltaLorVersion>();
            EngineLoop.Step();

            SceneManager.LoadScene("Next");
            var copy = new GameObject("Version").AddComponent<TaltaLorVersion>();
            EngineLoop.Step();

            Assert.True(kept);
            // The copy's whole GameObject goes, not just the component, while the first survives
            // the load.
            Assert.False(copy.gameObject);
            Assert.Same(kept, TaltaLorVersion.Instance);
        }

        [Fact]
        public void TheEventBusDeliversToEachSubscriberOnceAndNotAfterUnsubscribe()
        {
            var got = new List<string>();
            void A(Ping p) => got.Add("a" + p.Value);
            // B removes itself while handling the first publish, so it hears only 1.
            void B(Ping p)
            {
                got.Add("b" + p.Value);
                TaltaLorEventBus.Unsubscribe<Ping>(B);
            }

            TaltaLorEventBus.Subscribe<Ping>(A);
            TaltaLorEventBus.Subscribe<Ping>(B);
            try
            {
                TaltaLorEventBus.Publish(new Ping(1));
                TaltaLorEventBus.Publish(new Ping(2));
                TaltaLorEventBus.Unsubscribe<Ping>(A);
                TaltaLorEventBus.Publish(new Ping(3));
            }
            finally
            {
                // The bus is static, so A is removed here even if a publish throws. Removing it a
                // second time must not throw.
                TaltaLorEventBus.Unsubscribe<Ping>(A);
            }

            Assert.Equal(new[] { "a1", "b1", "a2" }, got);
        }

        [Fact]
        public void ACycleWrapsBothWays()
        {
            var cycle = new TaltaLorCycle<string>(new[] { "a", "b", "c" });
            var changes = new List<int>();
            cycle.OnChanged += (_, index) => changes.Add(index);

            // The cycle starts at index 0, so Prev wraps to the last item.
            cycle.Prev();
            Assert.Equal("c", cycle.Current);
            cycle.Next();
            cycle.Next();
            Assert.Equal("b", cycle.Current);
            // No item matches, so Select falls back to the given index 2.
            cycle.Select(x => x == "z", 2);
            Assert.Equal("c", cycle.Current);
            Assert.Equal(new[] { 2, 0, 1, 2 }, changes);

            var empty = new TaltaLorCycle<string>(new string[0]);
            // On an empty cycle, Next changes nothing and Current stays null.
            empty.Next();
            Assert.Null(empty.Current);
        }

        [Fact]
        public void ACountDownCompletesOnceUntilReset()
        {
            var countDown = new TaltaLorCountDown(1f);
            var completed = 0;
            countDown.OnCompleted += () => completed++;
            countDown.Reset();

            countDown.Tick(0.6f);
            Assert.False(countDown.IsCompleted());
            // 1.2 s passes the 1 s target and completes; the next tick adds no second completion.
            countDown.Tick(0.6f);
            countDown.Tick(0.6f);
            Assert.True(countDown.IsCompleted());
            Assert.Equal(1, completed);

            countDown.Reset();
            // After Reset, a tick of exactly 1 s completes again.
            countDown.Tick(1f);
            Assert.Equal(2, completed);
        }
    }
}
