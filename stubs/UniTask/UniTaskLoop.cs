// Replacement for Cysharp UniTask: the per-timing work lists that the stand-in engine's frame loop runs.
using System;
using System.Collections.Generic;

namespace Cysharp.Threading.Tasks
{
    /// <summary>
    /// One piece of pending work checked once per run of its timing. MoveNext returns false when
    /// the work is finished and should be dropped.
    /// </summary>
    internal interface IPlayerLoopItem
    {
        bool MoveNext();
    }

    /// <summary>
    /// Holds the pending work of every timing. UnityEngine.EngineLoop calls Run once per frame
    /// for each timing it drives, and Reset when the engine is reset.
    /// </summary>
    internal static class UniTaskLoop
    {
        private const int InitializationSlot = 0;
        private const int FixedUpdateSlot = 1;
        private const int UpdateSlot = 2;
        private const int LateUpdateSlot = 3;
        private const int PostLateUpdateSlot = 4;
        private const int SlotCount = 5;

        private static readonly List<IPlayerLoopItem>[] Slots = CreateSlots();
        private static readonly bool[] Running = new bool[SlotCount];

        /// <summary>
        /// Changes on every Reset, so work created before a reset can tell that it was dropped.
        /// </summary>
        internal static int Generation { get; private set; }

        internal static void Add(PlayerLoopTiming timing, IPlayerLoopItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            Slots[SlotOf(timing)].Add(item);
        }

        internal static bool IsFixedTiming(PlayerLoopTiming timing)
        {
            return SlotOf(timing) == FixedUpdateSlot;
        }

        /// <summary>
        /// Runs the work registered for the timing's slot. Only the items present when the run
        /// starts are run; items added meanwhile wait for the next run.
        /// </summary>
        internal static void Run(PlayerLoopTiming timing)
        {
            int slot = SlotOf(timing);
            var list = Slots[slot];
            int count = list.Count;
            if (count == 0 || Running[slot])
            {
                return;
            }

            int generation = Generation;
            Running[slot] = true;
            try
            {
                for (int i = 0; i < count; i++)
                {
                    var item = list[i];
                    bool keep;
                    try
                    {
                        keep = item.MoveNext();
                    }
                    catch (Exception e)
                    {
                        keep = false;
                        UnityEngine.Debug.LogException(e);
                    }

                    if (generation != Generation)
                    {
                        // Reset ran inside the item: everything was dropped already.
                        return;
                    }

                    if (!keep)
                    {
                        list[i] = null;
                    }
                }

                int write = 0;
                for (int read = 0; read < list.Count; read++)
                {
                    var item = list[read];
                    if (item != null)
                    {
                        list[write++] = item;
                    }
                }

                list.RemoveRange(write, list.Count - write);
            }
            finally
            {
                Running[slot] = false;
            }
        }

        /// <summary>
        /// Drops all pending work. Tasks waiting on it never complete.
        /// </summary>
        internal static void Reset()
        {
            Generation++;
            for (int i = 0; i < SlotCount; i++)
            {
                Slots[i].Clear();
                Running[i] = false;
            }
        }

        /// <summary>
        /// Maps Unity-UniTask's timings onto the five the stand-in engine runs.
        /// </summary>
        internal static int SlotOf(PlayerLoopTiming timing)
        {
            switch (timing)
            {
                case PlayerLoopTiming.TimeUpdate:
                case PlayerLoopTiming.LastTimeUpdate:
                case PlayerLoopTiming.Initialization:
                case PlayerLoopTiming.LastInitialization:
                case PlayerLoopTiming.EarlyUpdate:
                case PlayerLoopTiming.LastEarlyUpdate:
                    return InitializationSlot;
                case PlayerLoopTiming.FixedUpdate:
                case PlayerLoopTiming.LastFixedUpdate:
                    return FixedUpdateSlot;
                case PlayerLoopTiming.PreUpdate:
                case PlayerLoopTiming.LastPreUpdate:
                case PlayerLoopTiming.Update:
                case PlayerLoopTiming.LastUpdate:
                    return UpdateSlot;
                case PlayerLoopTiming.PreLateUpdate:
                case PlayerLoopTiming.LastPreLateUpdate:
                case PlayerLoopTiming.LateUpdate:
                    return LateUpdateSlot;
                case PlayerLoopTiming.PostLateUpdate:
                case PlayerLoopTiming.LastPostLateUpdate:
                    return PostLateUpdateSlot;
                default:
                    throw new ArgumentOutOfRangeException(nameof(timing), timing, "Unknown PlayerLoopTiming.");
            }
        }

        private static List<IPlayerLoopItem>[] CreateSlots()
        {
            var slots = new List<IPlayerLoopItem>[SlotCount];
            for (int i = 0; i < SlotCount; i++)
            {
                slots[i] = new List<IPlayerLoopItem>();
            }

            return slots;
        }
    }
}
