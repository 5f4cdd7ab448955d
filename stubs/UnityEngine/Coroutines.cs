// Stand-in for Unity's coroutine scheduler: nested IEnumerators and the yield instructions, resumed by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> Stack = new();
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal object Wait;
        internal int WaitFrame;
        internal float WaitUntilTime;
        internal bool Done;
        internal Action<Exception> OnDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> Running = new();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!", owner);
                return null;
            }

            return Begin(new Coroutine { Owner = owner, Root = routine });
        }

        internal static void StartOwnerless(IEnumerator routine, Action<Exception> onDone) =>
            Begin(new Coroutine { Root = routine, OnDone = onDone });

        private static Coroutine Begin(Coroutine co)
        {
            co.Stack.Push(co.Root);
            Running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.Owner == owner) End(co, null, false);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in Running.ToArray())
                if (co.Owner == owner) End(co, null, false);
        }

        private static void End(Coroutine co, Exception error, bool notify)
        {
            co.Done = true;
            co.Stack.Clear();
            Running.Remove(co);
            if (notify) co.OnDone?.Invoke(error);
        }

        private static void Advance(Coroutine co)
        {
            while (!co.Done && co.Stack.Count > 0)
            {
                var top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    if (co.OnDone == null) Debug.LogException(e, co.Owner);
                    End(co, e, true);
                    return;
                }

                if (co.Done) return;
                if (!moved)
                {
                    co.Stack.Pop();
                    continue;
                }

                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.Stack.Push(nested);
                    continue;
                }

                co.Wait = current;
                co.WaitFrame = Time.frameCount;
                if (current is WaitForSeconds w) co.WaitUntilTime = Time.time + w.Seconds;
                return;
            }

            if (!co.Done) End(co, null, true);
        }

        internal static void Resume(Phase phase)
        {
            foreach (var co in Running.ToArray())
            {
                if (co.Done || (co.Owner is not null && !co.Owner)) continue;
                if (Ready(co, phase))
                {
                    co.Wait = null;
                    Advance(co);
                }
            }
        }

        private static bool Ready(Coroutine co, Phase phase)
        {
            switch (co.Wait)
            {
                case WaitForEndOfFrame:
                    return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate:
                    return phase == Phase.Fixed;
                case WaitForSeconds:
                    return phase == Phase.Update && Time.frameCount > co.WaitFrame && Time.time >= co.WaitUntilTime;
                case Coroutine other:
                    return phase == Phase.Update && other.Done;
                case AsyncOperation op:
                    return phase == Phase.Update && op.isDone;
                default:
                    return phase == Phase.Update && Time.frameCount > co.WaitFrame;
            }
        }

        internal static void Reset() => Running.Clear();

        internal enum Phase
        {
            Fixed,
            Update,
            EndOfFrame
        }
    }
}
