// Stand-in for UnityEngine.Pool.CollectionPool: reuses released collections; Get hands out an empty one that no
// other caller holds, Release clears it and keeps it for the next Get.
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class CollectionPool<TCollection, TItem> where TCollection : class, ICollection<TItem>, new()
    {
        private static readonly Stack<TCollection> Free = new();

        public static TCollection Get() => Free.Count > 0 ? Free.Pop() : new TCollection();

        public static void Release(TCollection toRelease)
        {
            toRelease.Clear();
            Free.Push(toRelease);
        }
    }
}
