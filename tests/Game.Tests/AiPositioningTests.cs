/*
 * Checks how a generic circle component gives out positions to items under its Priority and
 * Distributed allocation modes. Each test resets the engine with Engine.Fresh, builds a circle
 * with Circle, and places items with Put. Positions are then read back through the handles that
 * Put returns. The expected values put the ring's slots five units from the center.
 */
using System;
using Solbetor.Ai;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AiPositioningTests
    {
        /// <summary>
        /// The allocation mode is written into the private field right after the component is added
        /// and before any Put, so the first allocation already uses it.
        /// </summary>
        private static KungFuCircle<Transform> Circle(KungFuCircle<Transform>.AllocationMode mode)
        {
            var circle = new GameObject("Circle").AddComponent<KungFuCircle<Transform>>();
            Engine.Set(circle, "_allocationMode", mode);
            return circle;
        }

        /// <summary>
        /// Each call makes a new GameObject as the item, so every Put here adds a distinct item.
        /// The third argument is 1 in every test.
        /// </summary>
        private static KungFuCircle<Transform>.PositionHandle Put(KungFuCircle<Transform> circle, Vector3 itemPosition)
        {
            circle.Put(new GameObject("Agent").transform, itemPosition, 1f, out var handle);
            return handle;
        }

        [Fact]
        public void PriorityGivesTheFrontThenTheNearestFreeSlotAFullRingSendsAgentsOutAndHandlesFollowTheCircle()
        {
            Engine.Fresh();
            var circle = Circle(KungFuCircle<Transform>.AllocationMode.Priority);

            var first = Put(circle, new Vector3(5, 0, 0));
            var second = Put(circle, new Vector3(5, 0, 0));
            Put(circle, Vector3.zero);
            Put(circle, Vector3.zero);
            var fifth = Put(circle, Vector3.zero);

            // The first agent stands on +X but gets the front slot (0,0,5), and the second agent,
            // also on +X, gets the +X slot. Once four slots are taken, the fifth agent is placed
            // seven units out.
            Assert.Equal(new Vector3(0, 0, 5), first.Position);
            Assert.Equal(new Vector3(5, 0, 0), second.Position);
            Assert.Equal(7f, fifth.Position.magnitude, 3);
            // Moving Center afterwards shifts the handle's position by the same (10,0,0), so a
            // handle reports its slot relative to the current center.
            circle.Center = new Vector3(10, 0, 0);
            Assert.Equal(new Vector3(10, 0, 5), first.Position);
        }

        [Fact]
        public void DistributedPutsTheSecondAgentOppositeTheFirst()
        {
            Engine.Fresh();
            var circle = Circle(KungFuCircle<Transform>.AllocationMode.Distributed);

            var first = Put(circle, Vector3.zero);
            var second = Put(circle, Vector3.zero);

            Assert.Equal(5f, first.Position.magnitude, 3);
            // Two points opposite each other on a ring around the origin add up to about zero.
            Assert.True((first.Position + second.Position).magnitude < 0.001f);
        }

        [Fact]
        public void PuttingNoItemThrowsAndPuttingAnItemAgainReplacesItsOwnSlot()
        {
            Engine.Fresh();
            var circle = Circle(KungFuCircle<Transform>.AllocationMode.Priority);
            var agent = new GameObject("Agent").transform;

            Assert.Throws<ArgumentNullException>(() => circle.Put(null, Vector3.zero, 1f, out _));
            circle.Put(agent, Vector3.zero, 1f, out _);
            // Putting the same agent again, this time from -X, still returns the front slot
            // (0,0,5), so the agent keeps its own slot and does not take a new one.
            circle.Put(agent, new Vector3(-5, 0, 0), 1f, out var again);

            Assert.Equal(new Vector3(0, 0, 5), again.Position);
        }
    }
}
