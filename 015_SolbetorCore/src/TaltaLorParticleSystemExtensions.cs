/*
 * Adjusts particle systems: sets colour, changes simulation space and start delay across a
 * system's hierarchy, and restarts the system found at or just under a transform.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorParticleSystemExtensions
    {
        public static void ExtSetColor(this ParticleSystem ps, Color color)
        {
            // The module is a struct handle; setting a value through the copy still changes the
            // system.
            var main = ps.main;
            main.startColor = new ParticleSystem.MinMaxGradient(color);

            var colorOverLifetime = ps.colorOverLifetime;
            // The lifetime colour is set only when that module is already on; a disabled module is
            // left off.
            if (colorOverLifetime.enabled)
            {
                colorOverLifetime.color = new ParticleSystem.MinMaxGradient(color);
            }
        }

        /// <summary>
        /// Goes through ExtForEachInChildren, so inactive children are changed too.
        /// </summary>
        public static void ExtChangeSimulationSpaceRecursive(this ParticleSystem ps, ParticleSystemSimulationSpace value)
        {
            // this(ParticleSystem)부터 자식까지 전부 변경
            ps.gameObject.ExtForEachInChildren<ParticleSystem>(p =>
            {
                var main = p.main;
                main.simulationSpace = value;
            });
        }

        public static void ExtChangeStartDelayRecursive(this ParticleSystem ps, float value)
        {
            // The true argument includes inactive children, the same set as the simulation space
            // change.
            ParticleSystem[] systems = ps.GetComponentsInChildren<ParticleSystem>(true);

            foreach (var sys in systems)
            {
                var main = sys.main;
                main.startDelay = value;
            }
        }

        public static ParticleSystem ExtParticleSystemPlayRoot(this Transform transform)
        {
            if (transform == null)
                return null;

            // 1. 본인에 ParticleSystem이 있으면 재생
            if (transform.TryGetComponent<ParticleSystem>(out var selfPs))
            {
                // Stopping with clear before Play restarts the effect from its start even if it
                // was already playing.
                selfPs.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                selfPs.Play();
                return selfPs;
            }

            // 2. 자식 중 transform의 직접 자식인 ParticleSystem만 찾기
            foreach (var ps in transform.GetComponentsInChildren<ParticleSystem>())
            {
                // The search passes no includeInactive, so only active systems are seen; the first
                // one whose parent is this transform is restarted, and deeper descendants are
                // never chosen.
                if (ps.transform.parent == transform)
                {
                    ps.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                    ps.Play();
                    return ps;
                }
            }

            // No system on the transform or its direct children gives null.
            return null;
        }
    }
}
