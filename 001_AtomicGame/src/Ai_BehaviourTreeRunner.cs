/*
 * Runs the entity's behaviour tree on each fixed tick. Init builds the root node and fetches the
 * shared AI condition, and FixedTick runs the tree with the tick's delta time only while that
 * condition holds.
 */
using System;
using Atomic.Elements;
using Atomic.Entities;
using Solbetor.Ai;

namespace Atomic.Game
{
    [System.Serializable]
    public sealed class Ai_BehaviourTreeRunner : IGameEntityBehaviour, IGameEntityInit, IGameEntityFixedTick
    {
        private IYuAiBtNode _rootNode;
        private IExpression<bool> _aiCondition;
        
        public void Init(IGameEntity entity)
        {
            _rootNode = entity.Ai_Bt_BuildRootNode();
            _aiCondition = entity.GetValue(Ai_Api.Ai_Condition);
        }

        public void FixedTick(IGameEntity entity, float deltaTime)
        {
            if (!_aiCondition.Invoke()) return;
            _rootNode.Run(deltaTime);
        }
    }
}
