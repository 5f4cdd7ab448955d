// Replacement for Atomic.Elements: expressions that combine the bool functions added to them.
using System;
using System.Collections.Generic;

namespace Atomic.Elements
{
    public interface IExpression<T> : IFunction<T>
    {
        void Add(Func<T> member);
        void Add(IFunction<T> member);
        void Remove(Func<T> member);
    }

    /// <summary>Members are removed by delegate equality, so a method group removes what it added.</summary>
    public abstract class BoolExpression : IExpression<bool>
    {
        protected readonly List<Func<bool>> Members;

        protected BoolExpression(int capacity)
        {
            Members = new List<Func<bool>>(capacity);
        }

        public void Add(Func<bool> member) => Members.Add(member);
        public void Add(IFunction<bool> member) => Members.Add(member.Invoke);
        public void Remove(Func<bool> member) => Members.Remove(member);

        public abstract bool Invoke();
    }

    /// <summary>True when every member is; true when empty.</summary>
    public class AndExpression : BoolExpression
    {
        public AndExpression(int capacity = 0) : base(capacity)
        {
        }

        public override bool Invoke()
        {
            foreach (var member in Members.ToArray())
                if (!member())
                    return false;
            return true;
        }
    }

    /// <summary>True when any member is; false when empty.</summary>
    public class OrExpression : BoolExpression
    {
        public OrExpression(int capacity = 0) : base(capacity)
        {
        }

        public override bool Invoke()
        {
            foreach (var member in Members.ToArray())
                if (member())
                    return true;
            return false;
        }
    }
}
