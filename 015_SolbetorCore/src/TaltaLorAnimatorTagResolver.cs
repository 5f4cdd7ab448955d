/*
 * Per-frame sampler that turns an animator's tag data and its current state on chosen layers into
 * a struct result. Enable initializes once and registers the state-info listener, and Disable
 * unregisters it. Each Tick caches the current state of every listed layer, calls the subclass's
 * ResolveData, stores the result and raises OnDataResolved. HasTag answers from the listener's
 * tags first and from the cached layer states second.
 */
using System;
using UnityEngine;

namespace Solbetor.Core
{
    public abstract class TaltaLorAnimatorTagResolver<T>
        where T : struct
    {
        private readonly Animator _animator;

        private readonly TaltaLorAnimatorStateInfos _animatorStateInfos;
        
        private readonly int[] _layerIndexes;
        /// <summary>
        /// Holds one slot per listed layer and is filled only by Tick, so every slot holds a
        /// default state until the first Tick.
        /// </summary>
        private readonly AnimatorStateInfo[] _animatorStateInfosByLayer;
        private T _data;
        
        private bool _initialized = false;

        protected abstract T ResolveData();

        public bool IsDebugging { get; set; } = false;

        public event Action<T> OnDataResolved;

        protected TaltaLorAnimatorTagResolver(Animator animator, params int[] layerIndexes)
        {
            this._animator = animator;
            this._layerIndexes = layerIndexes;
            this._animatorStateInfosByLayer = new AnimatorStateInfo[layerIndexes.Length];
            this._animatorStateInfos = new TaltaLorAnimatorStateInfos(animator);
        }
        
        /// <summary>
        /// Enable calls this every time, so the guard keeps the listener's Init to one run per
        /// resolver.
        /// </summary>
        public void Init()
        {
            if (this._initialized)
            {
                return;
            }

            this._initialized = true;
            this._animatorStateInfos.Init();
        }
        
        public void Enable()
        {
            if (this.IsDebugging)
            {
                Debug.Log($"{this.GetType().Name} : Enable");
            }

            this.Init();
            this._animatorStateInfos.RegisterListener();
        }

        public void Disable()
        {
            if (this.IsDebugging)
            {
                Debug.Log($"{this.GetType().Name} : Disable");
            }
     
            this._animatorStateInfos.RemoveListener();
        }

        public void Tick()
        {
            if (this._animator == null)
            {
                return;
            }
            
            for (int i = 0; i < this._layerIndexes.Length; i++)
            {
                // Holds a layer index from the constructor list.
                var hash = this._layerIndexes[i];
                var stateInfo = this._animator.GetCurrentAnimatorStateInfo(hash);
                this._animatorStateInfosByLayer[i] = stateInfo;
            }

            this._data = this.ResolveData();
            this.OnDataResolved?.Invoke(this._data);
        }
        
        public bool HasTag(string tagName)
        {
            if (this._animator == null)
            {
                return false;
            }

            // Tags tracked through the behaviours are checked first. The layer fallback uses the
            // states from the last Tick, so it lags until Tick runs again.
            if (this._animatorStateInfos.HasTag(tagName))
            {
                return true;
            }

            for (int i = 0; i < this._animatorStateInfosByLayer.Length; i++)
            {
                var animatorStateInfo = this._animatorStateInfosByLayer[i];
                if (animatorStateInfo.IsTag(tagName))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Result of the last Tick, or default(T) before any Tick.
        /// </summary>
        public T Data => this._data;
    }
}
