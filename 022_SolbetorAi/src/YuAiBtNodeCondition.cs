/*
 * Calls the condition on every run; since it never returns Running, each Run enters, updates once
 * and exits again, so the condition is evaluated exactly once per call.
 */
using System;

namespace Solbetor.Ai
{
    /// <summary>
    /// Succeeds when the condition holds, fails otherwise.
    /// </summary>
    public class YuAiBtNodeCondition : YuAiBtNode
    {
        private readonly Func<bool> _condition;

        public YuAiBtNodeCondition(Func<bool> condition)
        {
            _condition = condition;
        }

        protected override YuAiBtResult OnUpdate(float deltaTime)
        {
            return _condition() ? YuAiBtResult.Success : YuAiBtResult.Failure;
        }
    }
}
