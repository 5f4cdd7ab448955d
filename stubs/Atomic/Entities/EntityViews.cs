// Replacement for Atomic.Entities: views that show plain entities in a scene, their catalogs and pools, world views and bakers.
using System.Collections.Generic;
using UnityEngine;

namespace Atomic.Entities
{
    /// <summary>A scene object that presents one entity while shown; it is active only then.</summary>
    public class EntityView<E> : MonoBehaviour where E : IEntity
    {
        public E Entity { get; private set; }

        public void Show(E entity)
        {
            Entity = entity;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            Entity = default;
        }
    }

    /// <summary>An asset listing the view prefabs.</summary>
    public class EntityViewCatalog<E, TView> : ScriptableObject where E : IEntity where TView : EntityView<E>
    {
        [SerializeField] private TView[] _prefabs;

        public IReadOnlyList<TView> Prefabs => _prefabs;
    }

    /// <summary>Copies of the catalog's prefabs by key, made under the container and reused once returned.</summary>
    public abstract class EntityViewPool<TKey, E, TView> : MonoBehaviour where E : IEntity where TView : EntityView<E>
    {
        [SerializeField] private EntityViewCatalog<E, TView> _catalog;
        [SerializeField] private Transform _container;

        private readonly Dictionary<TKey, Stack<TView>> _free = new();

        public TView Rent(TKey key)
        {
            if (_free.TryGetValue(key, out var free) && free.Count > 0)
                return free.Pop();
            foreach (var prefab in _catalog.Prefabs)
                if (EqualityComparer<TKey>.Default.Equals(GetKey(prefab), key))
                    return Instantiate(prefab, _container ? _container : transform);
            throw new KeyNotFoundException($"No view for {key} in {_catalog.name}");
        }

        public void Return(TView view)
        {
            var key = GetKey(view);
            if (!_free.TryGetValue(key, out var free))
                _free[key] = free = new Stack<TView>();
            free.Push(view);
        }

        protected abstract TKey GetKey(TView view);
    }

    /// <summary>Shows a pooled view for each member of a collection, and hides it when the member leaves.</summary>
    public abstract class EntityWorldViewSingleton<TKey, E, TView> : MonoBehaviour where E : IEntity where TView : EntityView<E>
    {
        private readonly Dictionary<E, TView> _views = new();
        private IReadOnlyEntityCollection<E> _entities;

        public void Activate(IReadOnlyEntityCollection<E> entities)
        {
            _entities = entities;
            foreach (var entity in entities)
                Show(entity);
            entities.OnAdded += Show;
            entities.OnRemoved += Hide;
        }

        private void Show(E entity)
        {
            if (_views.ContainsKey(entity))
                return;
            var view = GetComponent<EntityViewPool<TKey, E, TView>>().Rent(GetKey(entity));
            view.Show(entity);
            _views.Add(entity, view);
        }

        private void Hide(E entity)
        {
            if (!_views.Remove(entity, out var view))
                return;
            view.Hide();
            GetComponent<EntityViewPool<TKey, E, TView>>().Return(view);
        }

        private void OnDestroy()
        {
            if (_entities == null)
                return;
            _entities.OnAdded -= Show;
            _entities.OnRemoved -= Hide;
        }

        protected abstract TKey GetKey(E entity);
    }

    public interface IEntityBaker<E, in TArgs> where E : IEntity
    {
        E Bake(TArgs args);
    }

    /// <summary>A scene object that turns into a plain entity when baked; the baker component goes then.</summary>
    public abstract class EntityBakerOptimized<TKey, E, TView, TArgs> : MonoBehaviour, IEntityBaker<E, TArgs>
        where E : IEntity where TView : EntityView<E>
    {
        public abstract E Bake(TArgs args);
    }

    public static class EntityBaker<E, TArgs> where E : IEntity
    {
        /// <summary>Bakes every baker of the loaded scenes into the world.</summary>
        public static void BakeAll(TArgs args, EntityWorld<E> world, bool includeInactive)
        {
            var inactive = includeInactive ? FindObjectsInactive.Include : FindObjectsInactive.Exclude;
            foreach (var behaviour in Object.FindObjectsByType<MonoBehaviour>(inactive, FindObjectsSortMode.None))
            {
                if (behaviour is not IEntityBaker<E, TArgs> baker)
                    continue;
                world.Add(baker.Bake(args));
                Object.Destroy(behaviour);
            }
        }
    }
}
