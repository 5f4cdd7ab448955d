/*
 * Decides whether the hanging character can shimmy or jump sideways along the ledge. It lays
 * sample points along CharacterRight from the hand reference point and probes each with a short
 * downward raycast. A shimmy needs unbroken surface from the start; a jump needs surface that
 * resumes after a gap. When the full length is not usable, RootMotionRightAmountMultiplier is set
 * to the reachable share of it, which the root-motion helper then uses to scale sideways motion.
 * Length, minimum step and sample spacing come from the free-hang or braced-hang settings.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Common;
using Solbetor.Kinematic.Engine;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    public static class YuLsClimbLocoLeftRightHelper
    {
        private const float DebugDuration = 1.0f;

        public static bool CanShimmyLeftRight(YuKiMotor m, YuLsClimbConfig c, YuLsClimbParams p, bool isRight)
        {
            // Reset first, because a fully supported path returns without writing a multiplier and
            // must not reuse one from an earlier check.
            p.ResetRootMotionMultiplierParams();
            var point = YuLsClimbHelper.GetHangReferencePoint(m, c, p);
            var radius = c.handReferenceRadius;
            // Left is the negative right axis, so one sampling path serves both sides.
            var dir = m.CharacterRight * (isRight ? 1f : -1);
            var length = GetLeftRightLength(c, p, isRight, true);
            var minStep = GetLeftRightMinStep(c, p, true);
            var precision = GetLeftRightPrecision(c, p, true);
            // precision is the sample spacing setting for this move; the helper turns it into the
            // list of points along dir up to length.
            var samplePoint = m.Helper.GenerateSamplePoints(point, dir, length, precision);
            return CanShimmyWithCalcMultiplier(m, p, dir, length, samplePoint, radius, minStep);
        }

        public static bool CanJumpLeftRight(YuKiMotor m, YuLsClimbConfig c, YuLsClimbParams p, bool isRight)
        {
            p.ResetRootMotionMultiplierParams();
            var point = YuLsClimbHelper.GetHangReferencePoint(m, c, p);
            var radius = c.handReferenceRadius;
            var dir = m.CharacterRight * (isRight ? 1f : -1);
            var length = GetLeftRightLength(c, p, isRight, false);
            var minStep = GetLeftRightMinStep(c, p, false);
            var precision = GetLeftRightPrecision(c, p, false);
            var samplePoint = m.Helper.GenerateSamplePoints(point, dir, length, precision);
            return CanJumpWithCalcMultiplier(m, p, dir, length, samplePoint, radius, minStep);
        }

        /// <summary>
        /// A result of -1 means every sample has ledge under it, so the full length is usable. A
        /// result of 0 means there is no ledge at the hands at all. Otherwise the move is cut short
        /// at the last supported sample.
        /// </summary>
        private static bool CanShimmyWithCalcMultiplier(YuKiMotor m, YuLsClimbParams p, Vector3 dir, float length, List<YuKiMotorHelper.YuKiSamplePoint> samplePoints, float radius, float minStep)
        {
            var missIndex = FindMissIndexForEdgeHybrid(m, samplePoints, radius);
            if (missIndex == -1) return true;
            if (missIndex == 0) return false;
            // For example, with length 1.0, a first miss at index 4 and sample 3 at Distance 0.6,
            // the multiplier becomes 0.6, as long as minStep is no more than 0.6.
            var remainDistance = samplePoints[missIndex - 1].Distance;
            if (remainDistance < minStep) return false;
            p.RootMotionRightAmountMultiplier = remainDistance / length;
            return true;
        }

        /// <summary>
        /// A continuous ledge allows the full jump. Otherwise the jump only succeeds when the ledge
        /// picks up again past a gap, and it is scaled to reach that first landing sample.
        /// </summary>
        private static bool CanJumpWithCalcMultiplier(YuKiMotor m, YuLsClimbParams p, Vector3 dir, float length, List<YuKiMotorHelper.YuKiSamplePoint> samplePoints, float radius, float minStep)
        {
            if (FindMissIndexForEdgeHybrid(m, samplePoints, radius) == -1) return true;
            var jumpIndex = FindJumpGap(m, samplePoints, radius);
            if (jumpIndex == -1) return false;
            // Here the landing sample itself sets the distance; with length 2.0 and a landing at
            // Distance 1.5, the multiplier is 0.75.
            var remainDistance = samplePoints[jumpIndex].Distance;
            if (remainDistance < minStep) return false;
            p.RootMotionRightAmountMultiplier = remainDistance / length;
            return true;
        }

        /// <summary>
        /// Scans adjacent pairs and returns the index where surface starts again, or -1 when there
        /// is none. Each inner sample is raycast twice, once as the next sample and once as the
        /// current one.
        /// </summary>
        private static int FindJumpGap(YuKiMotor m, List<YuKiMotorHelper.YuKiSamplePoint> samples, float radius)
        {
            var n = samples.Count;
            if (n < 2) return -1;

            // Starting on surface, a gap must be crossed first. For the pattern S S N N S, the
            // pair at 1 to 2 sets isInSurface, and the pair at 3 to 4 returns 4.
            if (HasSurfaceAtPoint(m, samples[0], radius))
            {
                var isInSurface = false;
                for (var i = 0; i < n - 1; i++)
                {
                    var currentHasSurface = HasSurfaceAtPoint(m, samples[i], radius);
                    var nextHasSurface = HasSurfaceAtPoint(m, samples[i + 1], radius);

                    if (currentHasSurface && !nextHasSurface)
                    {
                        isInSurface = true;
                        continue;
                    }

                    if (isInSurface && !currentHasSurface && nextHasSurface)
                    {
                        return i + 1;
                    }
                }

                return -1;
            }

            // Starting over a gap, the first sample that has surface is the landing; for N N S
            // this returns 2.
            for (var i = 0; i < n - 1; i++)
            {
                var currentHasSurface = HasSurfaceAtPoint(m, samples[i], radius);
                var nextHasSurface = HasSurfaceAtPoint(m, samples[i + 1], radius);

                if (!currentHasSurface && nextHasSurface)
                {
                    return i + 1;
                }
            }

            return -1;
        }

        /// <summary>
        /// The three getters read the same hang-type table; the free-hang table is used whenever
        /// the hang is not braced.
        /// </summary>
        private static float GetLeftRightLength(YuLsClimbConfig c, YuLsClimbParams p, bool isRight, bool isShimmy)
        {
            var l = p.IsBracedHang ? c.bracedHangLength : c.freeHangLength;

            return isRight
                ? (isShimmy ? l.shimmyRightLength : l.jumpRightLength)
                : (isShimmy ? l.shimmyLeftLength : l.jumpLeftLength);
        }

        private static float GetLeftRightMinStep(YuLsClimbConfig c, YuLsClimbParams p, bool isShimmy)
        {
            var l = p.IsBracedHang ? c.bracedHangLength : c.freeHangLength;

            return isShimmy
                ? l.shimmyMinStep
                : l.jumpMinStep;
        }

        private static float GetLeftRightPrecision(YuLsClimbConfig c, YuLsClimbParams p, bool isShimmy)
        {
            var l = p.IsBracedHang ? c.bracedHangLength : c.freeHangLength;

            return isShimmy
                ? l.shimmyStepPrecision
                : l.jumpStepPrecision;
        }

        /// <summary>
        /// Finds the first unsupported sample by probing points in pairs, then searching within
        /// the failing pair. Returns 0 when the start is unsupported, -1 when all are supported.
        /// Throws on an empty list.
        /// </summary>
        private static int FindMissIndexForEdgeHybrid(YuKiMotor m, List<YuKiMotorHelper.YuKiSamplePoint> samples, float radius)
        {
            // The first sample decides right away whether there is any ledge at the hands.
            if (!HasSurfaceAtPoint(m, samples[0], radius)) return 0;

            var checkIndex = 1;

            // Pairs are checked at checkIndex 1, 3, 5 and so on, that is samples (0,1), (2,3),
            // (4,5), which skips half of the separate probing passes.
            while (checkIndex < samples.Count)
            {
                if (!HasSurfaceAtPoint(m, samples[checkIndex - 1], radius) || !HasSurfaceAtPoint(m, samples[checkIndex], radius))
                {
                    var lowerBound = checkIndex - 1;
                    var upperBound = checkIndex;

                    // Inside the failing pair, mid is always the lower index. If it has surface,
                    // the upper sample is the miss; if not, the lower one is.
                    while (lowerBound < upperBound)
                    {
                        var mid = (lowerBound + upperBound) / 2;

                        if (HasSurfaceAtPoint(m, samples[mid], radius))
                        {
                            lowerBound = mid + 1;
                        }
                        else
                        {
                            upperBound = mid;
                        }
                    }

                    return lowerBound;
                }

                checkIndex += 2;
            }

            // Only an odd count leaves an unpaired last sample. With 5 samples the loop stops at
            // checkIndex 5 and index 4 is probed here, while with 4 samples startSlow equals the
            // count and nothing more is probed.
            var startSlow = checkIndex - 1;
            for (var i = startSlow; i < samples.Count; i++)
            {
                if (!HasSurfaceAtPoint(m, samples[i], radius))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Casts from one radius above the point straight down for two radii, so a surface is found
        /// only within one radius above or below the point. All layers are hit and triggers are
        /// ignored. Green lines show hits and red rays show misses, each drawn for DebugDuration
        /// seconds.
        /// </summary>
        private static bool HasSurfaceAtPoint(YuKiMotor m, YuKiMotorHelper.YuKiSamplePoint point, float radius)
        {
            var rayStart = point.Position + m.CharacterUp * radius;
            var rayDistance = radius * 2;
            var hit = Physics.Raycast(
                rayStart,
                -m.CharacterUp,
                out var hitInfo,
                rayDistance,
                ~0,
                QueryTriggerInteraction.Ignore
            );

            if (hit)
            {
                Debug.DrawLine(rayStart, hitInfo.point, Color.green, DebugDuration);
                return hit;
            }

            Debug.DrawRay(rayStart, -m.CharacterUp * rayDistance, Color.red, DebugDuration);
            return hit;
        }
    }
}
