/*
 * A composite groups actions into one step whose effects are given at construction and whose
 * preconditions are always empty. Validity and cost are read from the child actions on each
 * access, and Decompose returns the children in the order they were added.
 */
using System.Collections.Generic;

namespace Modules.GOAP
{
    public sealed class CompositeAction : ICompositeAction
    {
        readonly LocalState _effects;

        /// <summary>
        /// Joins each child's ToString with commas, for example "Composite: Move,Open".
        /// </summary>
        public string Name => $"Composite: {string.Join(',', _actions)}";

        public LocalState Effects => _effects;

        readonly LocalState _conditions = LocalState.Empty;

        public LocalState Conditions => _conditions;

        public IEnumerable<IAction> Decompose()
        {
            return _actions;
        }

        public bool IsValid
        {
            get
            {
                // Stops at the first invalid child; an empty composite counts as valid.
                var i = 0;
                for (var count = _actions.Count; i < count; i++)
                {
                    var action = _actions[i];
                    if (!action.IsValid) return false;
                }

                return true;
            }
        }

        public float Cost
        {
            get
            {
                // Sums child costs on each read; children costing 1.5 and 2 give 3.5, and an empty
                // composite costs 0.
                var cost = 0f;
                var i = 0;
                for (var count = _actions.Count; i < count; i++)
                {
                    var action = _actions[i];
                    cost += action.Cost;
                }

                return cost;
            }
        }

        readonly List<IAction> _actions = new List<IAction>();

        public CompositeAction(LocalState effects)
        {
            _effects = effects;
        }

        public void AddRange(IEnumerable<IAction> actions)
        {
            _actions.AddRange(actions);
        }
    }
}
