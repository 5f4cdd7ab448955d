using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Tags of the states an animator is in, per layer, as reported by its TaltaLorAnimatorTagBase
    /// behaviours once RegisterListener has been called.
    /// </summary>
    public class TaltaLorAnimatorStateInfos
    {
        private readonly Animator _animator;
        private readonly Dictionary<int, TaltaLorAnimatorStateInfo> _stateInfoByLayer = new Dictionary<int, TaltaLorAnimatorStateInfo>();

        public TaltaLorAnimatorStateInfos(Animator animator)
        {
            _animator = animator;
        }

        /// <summary>
        /// Starts from no reported tags; layer records are created as the behaviours report them.
        /// </summary>
        public void Init()
        {
            _stateInfoByLayer.Clear();
        }

        public void RegisterListener()
        {
            if (_animator == null)
            {
                return;
            }

            foreach (var behaviour in _animator.GetBehaviours<TaltaLorAnimatorTagBase>())
            {
                behaviour.AddStateInfoListener(_animator, this);
            }
        }

        public void RemoveListener()
        {
            if (_animator == null)
            {
                return;
            }

            foreach (var behaviour in _animator.GetBehaviours<TaltaLorAnimatorTagBase>())
            {
                behaviour.RemoveStateInfoListener(_animator, this);
            }
        }

        /// <summary>
        /// A tag entered twice (two states with it overlapping in a transition) stays until both
        /// have removed it.
        /// </summary>
        public void AddStateInfo(string tag, int layer)
        {
            GetOrCreate(layer).tags.Add(tag);
        }

        public void RemoveStateInfo(string tag, int layer)
        {
            if (_stateInfoByLayer.TryGetValue(layer, out var stateInfo))
            {
                stateInfo.tags.Remove(tag);
            }
        }

        public void UpdateStateInfo(int layer, float normalizedTime, int fullPathHash)
        {
            var stateInfo = GetOrCreate(layer);
            stateInfo.normalizedTime = normalizedTime;
            stateInfo.fullPathHash = fullPathHash;
        }

        public bool HasTag(string tag)
        {
            foreach (var stateInfo in _stateInfoByLayer.Values)
            {
                if (stateInfo.tags.Contains(tag))
                {
                    return true;
                }
            }

            return false;
        }

        private TaltaLorAnimatorStateInfo GetOrCreate(int layer)
        {
            if (!_stateInfoByLayer.TryGetValue(layer, out var stateInfo))
            {
                stateInfo = new TaltaLorAnimatorStateInfo(layer);
                _stateInfoByLayer.Add(layer, stateInfo);
            }

            return stateInfo;
        }
    }
}
