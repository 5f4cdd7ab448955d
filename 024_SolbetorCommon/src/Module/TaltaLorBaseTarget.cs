/*
 * Registers a physical target in the shared grid of the target system and keeps its grid cell
 * current. It also tracks which ids have locked it. The system reference and collider radius are
 * cached in Awake, before OnEnable registers the target. CheckGridCellTick must be called to move
 * the target between cells, and it stores the new cell key. OnDisable removes the target by the
 * cell key last stored, so that key must stay current.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    public abstract class TaltaLorBaseTarget : TaltaLorMonoBehaviour, ITaltaLorTarget
    {
        private readonly List<int> _lockedIds = new List<int>();

        /// <summary>
        /// Computed once in Awake from the collider, so later changes to the collider's size are
        /// not reflected.
        /// </summary>
        float _calculatedRadius;
        public float CalculatedRadius => _calculatedRadius;
        
        public bool IsAlive => GetIsAlive();
        
        /// <summary>
        /// True while any id is held; ids are stored without duplicates.
        /// </summary>
        public bool IsLocked => _lockedIds.Count > 0;
        
        public Transform Transform => transform;
        
        [SerializeField] private float _minMoveCellThreshold = 0.1f;

        int _lockedId;
        
        Collider _collider;
        public Collider Collider => _collider;

        protected abstract bool GetIsAlive();
        
        protected abstract object GetTargetType();
        
        public object TargetType => GetTargetType();

        Vector2Int _cellKey;
        Vector3 _lastGridPosition;

        TaltaLorTargetSystem _targetSystem;
        
        void Awake()
        {
            _targetSystem = TaltaLorTargetSystem.Instance;

            _collider = GetComponent<Collider>();
            _calculatedRadius = _collider.ExtGetRadius();
        }

        void OnEnable()
        {
            _lastGridPosition = transform.position;
            // The returned key is what OnDisable and CheckGridCellTick use to find this target's
            // current cell.
            _cellKey = _targetSystem.Grid.Add(this);
            _targetSystem.Enable(this);
        }

        void OnDisable()
        {
            _targetSystem.Disable(this);
            _targetSystem.Grid.Remove(this, _cellKey);
        }
        
        public void CheckGridCellTick()
        {
            // Squared distances are compared to avoid a square root; with the default threshold of
            // 0.1 the limit is 0.01.
            var currentPos = transform.position;
            
            // Grid를 옮길 정도로 이동하지 않았을 때
            if ((currentPos - _lastGridPosition).sqrMagnitude < _minMoveCellThreshold * _minMoveCellThreshold)
                return;
            
            var grid = TaltaLorTargetSystem.Instance.Grid;
            var newKey = grid.GetKey(currentPos);

            if (newKey != _cellKey)
            {
                grid.Move(this, _cellKey, newKey);
                _cellKey = newKey;
            }
            
            // The reference position moves only after the threshold is passed, so small steps add
            // up until they exceed it.
            _lastGridPosition = currentPos;
        }

        public bool ContainsLockedId(int id)
        {
            return _lockedIds.Contains(id);
        }
        
        public void AddLockedId(int id)
        {
            if (!_lockedIds.Contains(id))
                _lockedIds.Add(id);
        }
        
        public void DelLockedId(int id)
        {
            _lockedIds.Remove(id);
        }

        public void ClearLockedIds()
        {
            _lockedIds.Clear();
        }
    }
}
