/*
 * Goal with a fixed target state whose validity and priority are delegates run on every read. Two
 * goals are equal when their names match.
 */
using System;
using System.Collections.Generic;

namespace Modules.GOAP
{
    public sealed class BaseGoal : IGoal
    {
        private readonly string _name;
        private readonly Func<bool> _isValid;
        private readonly Func<int> _priority;
        private readonly LocalState _result;

        public string Name => _name;

        public bool IsValid => _isValid();

        public int Priority => _priority();

        public LocalState Effect => _result;

        /// <summary>
        /// The params array is kept by the LocalState itself, not copied, so later edits to that
        /// array change this goal's effect.
        /// </summary>
        public BaseGoal(
            in string name,
            in Func<bool> isValid,
            in Func<int> priority,
            params KeyValuePair<string, bool>[] result)
        {
            _name = name;
            _isValid = isValid;
            _priority = priority;
            _result = new LocalState(result);
        }

        public BaseGoal(
            in string name,
            in LocalState result,
            in Func<bool> isValid,
            in Func<int> priority)
        {
            _name = name;
            _isValid = isValid;
            _priority = priority;
            _result = result;
        }

        /// <summary>
        /// Because equality is by name alone, GoapAgent.AddGoal rejects a second goal with the same
        /// name even if its delegates or effect differ.
        /// </summary>
        private bool Equals(BaseGoal other)
        {
            return _name == other._name;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return obj is BaseGoal other && Equals(other);
        }

        public override int GetHashCode()
        {
            return _name?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return $"Name: {Name}";
        }
    }
}
