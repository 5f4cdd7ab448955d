/*
 * Extension helpers over the entity's AI values. Decisions are stored as Ai_EquatableId built from
 * the enum's integer value, and Ai_NewDecision also resets the alert timer on entering Alert.
 * Ai_NextPoint advances the patrol index according to the route's mode. The rotate helpers turn
 * the entity through its rotate command on the horizontal plane.
 */
using Atomic.Entities;
using Solbetor.Core;
using UnityEngine;

namespace Atomic.Game {
    /// <summary>
    /// Decisions, targets, patrol points and turning, read and written through the entity's AI
    /// values.
    /// </summary>
    public static class Ai_UseCase {
        public static Ai_EquatableId ToId(this Ai_DecisionType type) {
            return new Ai_EquatableId((int)type);
        }

        /// <summary>
        /// Entering Alert restarts the alert timer from the alert wait.
        /// </summary>
        public static void Ai_NewDecision(this IGameEntity entity, Ai_DecisionType type) {
            if (type == Ai_DecisionType.Alert) {
                entity.GetValue(Ai_Api.Ai_AlertTimerState).Value = entity.GetValue(Ai_Api.Ai_AlertTimeWait).Value;
            }
            entity.GetValue(Ai_Api.Ai_DecisionId).Value = type.ToId();
        }

        public static bool Ai_HasValidTarget(this IGameEntity entity) {
            var target = entity.GetValue(Ai_Api.Ai_Target).Value;
            return target != null && target.GetIsAlive().Invoke();
        }

        public static void Ai_NextPoint(this IGameEntity entity) {
            var count = entity.GetValue(Ai_Api.Ai_PatrolRoute).Value.Points.Count;
            var index = entity.GetValue(Ai_Api.Ai_PatrolIndex);
            if (count == 0) return;
            switch (entity.GetValue(Ai_Api.Ai_PatrolRoute).Value.PatrolMode) {
                case Ai_PatrolMode.PingPong:
                    var forward = entity.GetValue(Ai_Api.Ai_PatrolForward);
                    // Direction flips at the ends: with 3 points and index 2 while moving forward,
                    // forward turns false and the index becomes 1. The clamp keeps a single-point
                    // route at index 0.
                    if (index.Value <= 0) forward.Value = true;
                    else if (index.Value >= count - 1) forward.Value = false;
                    index.Value = Mathf.Clamp(index.Value + (forward.Value ? 1 : -1), 0, count - 1);
                    break;
                case Ai_PatrolMode.Random:
                    // The integer Random.Range excludes its upper bound, so the result is 0 to
                    // count-1 and may repeat the current point.
                    index.Value = Random.Range(0, count);
                    break;
                default:
                    // Any other mode loops and wraps: with 4 points, index 3 becomes 0.
                    index.Value = (index.Value + 1) % count;
                    break;
            }
        }

        public static void Ai_RotateTo(this IGameEntity entity, Vector3 point) {
            var dir = (point - entity.GetTransform().position).ExtWithZeroY();
            entity.GetRotateCommand().Invoke(dir.normalized);
        }

        public static void Ai_RotateToTarget(this IGameEntity entity) {
            var target = entity.GetValue(Ai_Api.Ai_Target).Value;
            if (target != null) {
                entity.Ai_RotateTo(target.GetTransform().position);
            }
        }
    }
}
