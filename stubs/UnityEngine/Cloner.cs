// Stand-in for Object.Instantiate: copies a GameObject hierarchy and its components like Unity's serializer,
// pointing references inside the copied hierarchy at their copies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is IInstantiableAsset asset) return asset.InstantiateCopy();
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                SerializedDefaults.Copy(so, copy, o => o);
                copy.name = so.name + "(Clone)";
                return ScriptableObject.Wake(copy);
            }

            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(sourceGo.transform, map);
            foreach (var pair in map)
                if (pair.Key is Component from && pair.Key is not Transform)
                    SerializedDefaults.Copy(from, pair.Value, o => o != null && map.TryGetValue(o, out var mapped) ? mapped : o);

            root.name = sourceGo.name + "(Clone)";
            var t = root.transform;
            if (parent != null)
            {
                t.SetParent(parent, false);
                if (worldSpace && position == null)
                {
                    t.position = sourceGo.transform.position;
                    t.rotation = sourceGo.transform.rotation;
                }
            }

            if (position != null)
            {
                t.position = position.Value;
                t.rotation = rotation ?? Quaternion.identity;
            }

            var before = Lifecycle.SnapshotActive(root);
            root.SetActiveSilently(sourceGo.activeSelf);
            Lifecycle.ApplyActivation(before);
            return original is GameObject ? root : map[original];
        }

        private static GameObject CopyTree(Transform source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.gameObject.layer, tag = source.gameObject.tag, isStatic = source.gameObject.isStatic };
            go.SetActiveSilently(false);
            if (source is RectTransform sourceRect) SerializedDefaults.Copy(sourceRect, go.AddComponent<RectTransform>(), o => o);
            map[source.gameObject] = go;
            map[source] = go.transform;
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            go.transform.localScale = source.localScale;
            foreach (var c in source.gameObject.Components)
            {
                if (c is Transform || !c) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.AddPrepared(copy);
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                map[c] = copy;
            }

            foreach (var child in source.Children)
            {
                var childGo = CopyTree(child, map);
                childGo.transform.SetParent(go.transform, false);
                childGo.SetActiveSilently(child.gameObject.activeSelf);
            }

            return go;
        }
    }
}
