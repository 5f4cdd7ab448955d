/*
 * Actions carry the precondition and effect states that planning reads, plus validity and cost
 * checks. AbstractAction leaves validity and cost to subclasses and takes its name from its type.
 * BaseAction gets validity and cost from delegates supplied at construction, so they are
 * re-evaluated on every read.
 */
using System;

namespace Modules.GOAP
{
    public abstract class AbstractAction : IAction
    {
        const string suffix = "Action";
        readonly string _name;
        readonly LocalState _conditions;
        readonly LocalState _effects;

        public string Name => GetNameInternal();

        protected abstract bool IsValidInternal();

        public bool IsValid => IsValidInternal();

        protected abstract int GetCostInternal();

        /// <summary>
        /// The subclass's integer cost is widened to float here, so subclasses can only express
        /// whole-number costs.
        /// </summary>
        public float Cost => GetCostInternal();

        public LocalState Conditions => _conditions;

        public LocalState Effects => _effects;

        protected AbstractAction(in LocalState conditions, in LocalState effects)
        {
            _conditions = conditions;
            _effects = effects;
        }

        /// <summary>
        /// Drops the last suffix.Length characters of the runtime type name, so a class named
        /// MoveAction reports "Move".
        /// </summary>
        protected virtual string GetNameInternal()
        {
            string name = GetType().Name;
            int length = suffix.Length;
            return name.Substring(0, name.Length - length);
        }

        public override int GetHashCode()
        {
            return _name?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public sealed class BaseAction : IAction
    {
        readonly string _name;
        readonly LocalState _conditions;
        readonly LocalState _effects;
        readonly Func<bool> _isValid;
        readonly Func<float> _cost;

        public string Name => _name;

        public bool IsValid => _isValid();

        public float Cost => _cost();

        public LocalState Conditions => _conditions;

        public LocalState Effects => _effects;

        /// <summary>
        /// Effects come before conditions here, the reverse of AbstractAction's constructor.
        /// </summary>
        public BaseAction(in string name, in LocalState effects, in LocalState conditions, in Func<bool> isValid, in Func<float> cost)
        {
            _name = name;
            _effects = effects;
            _conditions = conditions;
            _isValid = isValid;
            _cost = cost;
        }

        /// <summary>
        /// Two BaseActions with the same name are equal even if their states or delegates differ,
        /// and GetHashCode also uses only the name.
        /// </summary>
        bool Equals(BaseAction other)
        {
            return _name == other._name;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return obj is BaseAction action && Equals(action);
        }

        public override int GetHashCode()
        {
            return _name?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
