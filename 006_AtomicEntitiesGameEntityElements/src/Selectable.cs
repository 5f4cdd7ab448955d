/*
 * Tracks which selector entities currently select this one and mirrors whether any selector is
 * present into the entity's reactive selected flag. Select adds a selector only while the AND
 * condition holds, and the first selector raises the flag; Unselect lowers it when the last
 * selector leaves. Each late tick drops selectors that are null or destroyed Unity objects and
 * re-syncs the flag, which shows false while the condition fails. Init must run first so the flag
 * is resolved.
 */
using System;
using System.Collections.Generic;
using Atomic.Elements;
using Atomic.Entities;
using AtomicEntities.GameEntity.Core;
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    [Serializable]
    public sealed class Selectable: ISelectable, ICondition, IGameEntityInit, IGameEntityLateTick
    {
        public IExpression<bool> Condition { get; private set; } = new AndExpression();
        
        [SerializeField] private bool _canSelectable = true;
        
        readonly HashSet<IGameEntity> _selectors = new();
        
        IReactiveVariable<bool> _selected;
        
        private bool ConditionMet() => _canSelectable;
        
        public bool Selected => _selectors.Count > 0;

        public void Init(IGameEntity entity)
        {
            _selected = entity.GetSelectableSelected();
            
            Condition.Add(ConditionMet);
        }
        
        private void ClearSelection()
        {
            _selectors.Clear();
            ApplySelection(false);
        }
        
        private void OnDeath()
        {

            ClearSelection();
        }
        
        public void Select(IGameEntity selector)
        {
            if (!Condition.Invoke())
                return;
            
            if (selector == null)
                return;

            // Duplicate selects are ignored, so each selector counts only once.
            if (!_selectors.Add(selector))
                return;

            if (_selectors.Count == 1)
                ApplySelection(true);
        }
        
        /// <summary>
        /// Unselect skips the condition check, so a selector can always leave.
        /// </summary>
        public void Unselect(IGameEntity selector)
        {
            if (selector == null)
                return;

            if (!_selectors.Remove(selector))
                return;

            if (_selectors.Count == 0)
                ApplySelection(false);
        }
        
        public void LateTick(IGameEntity entity, float deltaTime) => CleanupSelectors();
        
        private void CleanupSelectors()
        {
            var wasSelected = Selected;

            // The second test catches Unity objects that are destroyed but are not yet null as C#
            // references.
            _selectors.RemoveWhere(selector => selector == null || (selector is UnityEngine.Object obj && obj == null));

            var selected = Selected;

            // When the condition fails, the flag reads false but selectors stay in the set, so
            // Selected can disagree with the flag until the condition holds again.
            var shown = selected && Condition.Invoke();
            if (wasSelected && !selected || _selected.Value != shown)
                ApplySelection(shown);
        }

        private void ApplySelection(bool selected)
        {
            _selected.Value = selected;
        }
    }
}
