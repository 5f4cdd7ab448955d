/*
 * Checks two pools. TaltaLorPrefabPool keeps inactive copies of a prefab under a stock object,
 * rents them out and takes them back. TaltaLorTransformPool is a scene component, reached through
 * Instance, that rents a transform and returns it by itself after a delay. Tests advance time with
 * EngineLoop to observe the delayed returns.
 */
using Solbetor.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PoolTests
    {
        [Fact]
        public void PrefabPoolRentsFromItsInactiveStockAndTakesItBackByName()
        {
            Engine.Fresh();
            var prefab = new GameObject("Coin").transform;
            var pool = new TaltaLorPrefabPool<Transform>();
            pool.Init(prefab, 2);
            // Init with a count of 2 builds a stock object, named after the prefab, that holds two
            // inactive copies.
            var stock = GameObject.Find("<Coin_Pool>");
            Assert.Equal(2, stock.transform.childCount);
            Assert.False(stock.transform.GetChild(0).gameObject.activeSelf);

            // Renting activates a copy, moves it to (1, 2, 3) and keeps the prefab's name with no
            // clone suffix.
            var coin = pool.Rent(prefab, new Vector3(1, 2, 3), Quaternion.identity);

            Assert.True(coin.gameObject.activeSelf);
            Assert.True(new Vector3(1, 2, 3) == coin.position);
            Assert.Equal("Coin", coin.name);

            pool.Return(coin);
            // Returning the same coin twice leaves it inactive and the stock still at two
            // children.
            pool.Return(coin);

            Assert.False(coin.gameObject.activeSelf);
            Assert.Equal(2, stock.transform.childCount);
            // A different key object named Coin (3) still rents the returned coin, which is how
            // the pool takes it back by name.
            Assert.Same(coin, pool.Rent(new GameObject("Coin (3)").transform));
        }

        [Fact]
        public void PrefabPoolMakesAnInstanceWhenItsStockIsEmpty()
        {
            Engine.Fresh();
            var prefab = new GameObject("Spark").transform;
            // With no pre-warm the stock is empty, so Rent must make a new active copy rather than
            // hand back the prefab.
            var pool = new TaltaLorPrefabPool<Transform> { DefaultPreWarmCount = 0 };

            var spark = pool.Rent(prefab);

            Assert.NotSame(prefab, spark);
            Assert.True(spark.gameObject.activeSelf);
            Assert.Equal("Spark", spark.name);
        }

        [Fact]
        public void TransformPoolReturnsARentedItemAfterItsDelayAndOneRentedAgainAfterItsNewDelay()
        {
            Engine.Fresh();
            var prefab = new GameObject("Step").transform;
            var root = Engine.SceneRoot();
            var transformPool = root.AddComponent<TaltaLorTransformPool>();
            // The pool starts with one Step instance, and one loop step lets it set up before use.
            Engine.Set(transformPool, "_initPrefabs", new[] { new TaltaLorTransformPoolItem { prefab = prefab, count = 1 } });
            root.SetActive(true);
            EngineLoop.Step();

            // Rented with a 0.5 second delay, the item is still active at 0.4 seconds and inactive
            // by 0.6.
            var step = TaltaLorTransformPool.Instance.RentAndReturn(prefab, Vector3.one, Quaternion.identity, 0.5f);
            EngineLoop.RunFor(0.4f);
            Assert.True(step.gameObject.activeSelf);

            EngineLoop.RunFor(0.2f);
            Assert.False(step.gameObject.activeSelf);

            // Returned early and rented again in the same frame, it stays with its new renter
            // until its own delay ends.
            var first = TaltaLorTransformPool.Instance.RentAndReturn(prefab, 0.5f);
            TaltaLorTransformPool.Instance.Pool.Return(first);
            var second = TaltaLorTransformPool.Instance.RentAndReturn(prefab, 1f);
            Assert.Same(first, second);

            // At 0.7 seconds the first renter's 0.5 has passed, yet the item stays active. By 1.1
            // seconds the second renter's 1 second has run out and the item is back.
            EngineLoop.RunFor(0.7f);
            Assert.True(second.gameObject.activeSelf);

            EngineLoop.RunFor(0.4f);
            Assert.False(second.gameObject.activeSelf);
        }
    }
}
