/*
 * Gathers GameObject helpers for showing and hiding, finding, adding and removing components
 * across a hierarchy, and caching component lookups in a dictionary. ExtForEachInChildren is the
 * shared traversal: the bulk add and delete methods and ExtFindClosestInChildren all run their
 * work through it, so by default they include inactive objects and the object itself. The parent
 * lookups forward to the Transform extensions. The ExtGetOrAddComponent overloads either return an
 * existing component or add one, and some add only when a second component is already present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorGameObjectExtensions
    {
        public static void ExtShow(this GameObject gameObject)
        {
            gameObject.SetActive(true);
        }

        public static void ExtHide(this GameObject gameObject)
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Forwards to the Transform version with its defaults, giving a root-first path that
        /// starts with the separator.
        /// </summary>
        public static string ExtParentNames(this GameObject gameObject)
        {
            return gameObject.transform.ExtParentNames();
        }

        /// <summary>
        /// The Transform version starts at the parent, so a T on this object itself is never
        /// returned.
        /// </summary>
        public static T ExtFindComponentInParent<T>(this GameObject gameObject) where T : Component
        {
            return gameObject.transform.ExtFindComponentInParent<T>();
        }

        /// <summary>
        /// Returns the existing collider of type T or adds one; the constraint limits this to
        /// Collider types.
        /// </summary>
        public static T ExtRequireComponent<T>(this GameObject gameObject) where T : Collider
        {
            T comp = gameObject.GetComponent<T>();
            // Unity's bool conversion treats a destroyed component as missing, so one is added in
            // that case too.
            if (!comp)
                comp = gameObject.AddComponent<T>();
            return comp;
        }

        // ---------------------------
        // AddComponent
        // ---------------------------
        public static void ExtAddComponentToAllOfType<TTarget, TAdd>(this GameObject gameObject)
            where TTarget : Component
            where TAdd : Component
        {
            // Visits every TTarget in the hierarchy, including inactive ones and the root, and
            // adds TAdd only where the object lacks one, so repeated calls add no duplicates.
            gameObject.ExtForEachInChildren<TTarget>(t =>
            {
                if (!t.gameObject.GetComponent<TAdd>())
                    t.gameObject.AddComponent<TAdd>();
            });
        }

        public static void ExtAddComponentsToAllOfType<TTarget>(this GameObject gameObject, params Type[] componentsToAdd)
            where TTarget : Component
        {
            // 배열이나 추가할 컴포넌트가 null이거나 비어 있는 경우 처리
            if (componentsToAdd == null || componentsToAdd.Length == 0)
                return;

            // Each matching object gets every listed type it does not yet have; a type listed
            // twice is added once, because the second check finds the first.
            gameObject.ExtForEachInChildren<TTarget>(t =>
            {
                foreach (var compType in componentsToAdd)
                {
                    // 런타임에서 실수로 Component 타입이 아닌 값이 섞이는 경우 방지
                    if (compType.IsSubclassOf(typeof(Component)))
                    {
                        // GetComponent(Type) also matches subclasses, so an object that already
                        // holds a derived component gets no copy of the base type.
                        if (!t.gameObject.GetComponent(compType))
                            t.gameObject.AddComponent(compType);
                    }
                }
            });
        }
        
        // ---------------------------
        // Delete Components
        // ---------------------------
        public static void ExtDelComponentsFromAllOfType<TTarget>(this GameObject gameObject, params Type[] componentsToDel)
            where TTarget : Component
        {
            if (componentsToDel == null || componentsToDel.Length == 0)
                return;

            gameObject.ExtForEachInChildren<TTarget>(t =>
            {
                var go = t.gameObject;
                foreach (var type in componentsToDel)
                {
                    // Removed at once, so a rebuild in the same frame adds them again.
                    if (typeof(Component).IsAssignableFrom(type))
                    {
                        // Only the first component of each listed type is removed per object; a
                        // second one of the same type stays.
                        var comp = go.GetComponent(type);
                        if (comp != null)
                            UnityEngine.Object.DestroyImmediate(comp);
                    }
                }
            });
        }

        // ---------------------------
        // ExtForEachInChildren
        // ---------------------------
        public static void ExtForEachInChildren<T>(this GameObject gameObject, Action<T> action, bool includeInactive = true, bool includeMine = true)
            where T : Component
        {
            // The array is taken before the loop, so components the action adds are not visited in
            // this pass. includeMine false skips the components on the object itself.
            T[] components = gameObject.GetComponentsInChildren<T>(includeInactive);
            // With includeMine false, components on the root object are passed over while those on
            // its children are still visited.
            foreach (T comp in components)
                if (includeMine || comp.gameObject != gameObject)
                    action(comp);
        }

        /// <summary>
        /// Unlike the GameObject overload, this one has no includeMine flag, so components on the
        /// transform's own object are always visited.
        /// </summary>
        public static void ExtForEachInChildren<T>(this Transform transform, Action<T> action, bool includeInactive = true)
            where T : Component
        {
            T[] components = transform.GetComponentsInChildren<T>(includeInactive);
            foreach (T comp in components)
                action(comp);
        }

        /// <summary>
        /// Same traversal starting from the particle system's GameObject, with its own components
        /// included.
        /// </summary>
        public static void ExtForEachInChildren<T>(this ParticleSystem particleSystem, Action<T> action, bool includeInactive = true)
            where T : Component
        {
            T[] components = particleSystem.GetComponentsInChildren<T>(includeInactive);
            foreach (T comp in components)
                action(comp);
        }

        // ---------------------------
        // ExtFindClosestInChildren
        // ---------------------------
        public static T ExtFindClosestInChildren<T>(this GameObject gameObject, Vector3 point, Func<T, Vector3> positionSelector)
            where T : Component
        {
            // If no T exists, closest stays null and minDist stays at float.MaxValue, so an empty
            // hierarchy returns null.
            var closest = default(T);
            float minDist = float.MaxValue;

            gameObject.ExtForEachInChildren<T>(c =>
            {
                // Squared distance keeps the order of real distances without a square root:
                // distances 3 and 4 compare as 9 and 16.
                float dist = Vector3.SqrMagnitude(positionSelector(c) - point);
                // Strict less-than keeps the first-visited component on a tie.
                if (dist < minDist)
                {
                    minDist = dist;
                    closest = c;
                }
            });

            return closest;
        }

        // ---------------------------
        // GetOrAddComponent
        // ---------------------------
        public static T1 ExtGetOrAddComponent<T1>(this GameObject gameObject) where T1 : Component
        {
            T1 requiredComp;

            // AddComponent runs only when no T1 is found, so an existing one is returned
            // unchanged.
            if (!gameObject.TryGetComponent(out requiredComp))
                requiredComp = gameObject.AddComponent<T1>();

            return requiredComp;
        }

        /// <summary>
        /// Same behaviour as ExtGetOrAddComponent&lt;T&gt;, under a second name.
        /// </summary>
        public static T ExtGetOrCreateComponent<T>(this GameObject gameObject) where T : Component
        {
            return gameObject.ExtGetOrAddComponent<T>();
        }

        /// <summary>
        /// Adds T1 only if the object already holds a T2; with neither present the result is null
        /// and nothing is added.
        /// </summary>
        public static T1 ExtGetOrAddComponent<T1, T2>(this GameObject gameObject) where T1 : Component where T2 : Component
        {
            T1 requiredComponent;
            T2 baseComponent;

            if (!gameObject.TryGetComponent(out requiredComponent))
            {
                if (gameObject.TryGetComponent(out baseComponent))
                    requiredComponent = gameObject.AddComponent<T1>();
            }

            return requiredComponent;
        }

        /// <summary>
        /// Component overload: searches the component's own GameObject and adds the new component
        /// there.
        /// </summary>
        public static T1 ExtGetOrAddComponent<T1>(this Component baseComponent) where T1 : Component
        {
            T1 requiredComp;

            if (!baseComponent.TryGetComponent(out requiredComp))
            {
                requiredComp = baseComponent.gameObject.AddComponent<T1>();
            }

            return requiredComp;
        }

        /// <summary>
        /// Component version of the T2-gated add: returns null when neither T1 nor T2 is on the
        /// object.
        /// </summary>
        public static T1 ExtGetOrAddComponent<T1, T2>(this Component baseComponent) where T1 : Component where T2 : Component
        {
            T1 requiredComponent;
            T2 baseGoComponent;

            if (!baseComponent.TryGetComponent(out requiredComponent))
            {
                if (baseComponent.TryGetComponent(out baseGoComponent))
                    requiredComponent = baseComponent.gameObject.AddComponent<T1>();
            }

            return requiredComponent;
        }

        /// <summary>
        /// Adds the concrete requiredComponentType, which may be a subclass of T1, when no T1
        /// exists; a type not assignable to T1 adds nothing and gives null. For example, T1
        /// Collider with type BoxCollider adds a BoxCollider and returns it as a Collider.
        /// </summary>
        public static T1 ExtGetOrAddComponent<T1, T2>(this Component baseComponent, T2 requiredComponentType) where T1 : Component where T2 : Type
        {
            T1 requiredComponent;

            if (!baseComponent.TryGetComponent(out requiredComponent))
            {
                if (typeof(T1).IsAssignableFrom(requiredComponentType))
                    requiredComponent = (T1)baseComponent.gameObject.AddComponent(requiredComponentType);
            }

            return requiredComponent;
        }

        // ---------------------------
        // ExtGetOrRegisterValue (Dictionary)
        // ---------------------------
        public static T2 ExtGetOrRegisterValue<T1, T2>(this Dictionary<T1, T2> dictionary, T1 key, bool addIfNull = false) where T1 : Component where T2 : Component
        {
            // Dictionary throws on a null key, so a null key returns null before any lookup.
            if (key == null)
                return null;

            // A cached value is returned as stored; the component is looked up, or added when
            // addIfNull is true, only on a miss.
            if (!dictionary.TryGetValue(key, out var newValue))
            {
                newValue = addIfNull
                    ? key.gameObject.ExtGetOrAddComponent<T2>()
                    : key.GetComponent<T2>();

                // Misses are not cached, so a key whose object has no T2 is searched again on
                // every call.
                if (newValue != null)
                    dictionary.Add(key, newValue);
            }

            return newValue;
        }

        public static T2 ExtGetOrRegisterValue<T1, T2, T3>(this Dictionary<T1, T2> dictionary, T1 key, bool addIfNull = false) where T1 : Component where T2 : Component where T3 : Component
        {
            if (key == null)
                return null;

            if (!dictionary.TryGetValue(key, out var newValue))
            {
                // Same cache as above, but the add path goes through the T3-gated
                // ExtGetOrAddComponent, so with addIfNull a T2 is added only when the key's object
                // already holds a T3.
                newValue = addIfNull
                    ? key.gameObject.ExtGetOrAddComponent<T2, T3>()
                    : key.GetComponent<T2>();

                if (newValue != null)
                    dictionary.Add(key, newValue);
            }

            return newValue;
        }
    }
}
