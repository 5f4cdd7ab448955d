using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Статический класс-помощник для работы с персонажами.
    /// </summary>
    public static class TaltaLorCharacterHelper
    {
        /// <summary>
        /// Расcчитывает значения ввода для аниматора (ходьба/бег/стрейф) на основе двух 3D-векторов направления и вертикали персонажа.
        /// </summary>
        /// <param name="moveDirection">Вектор направления движения в мире (world-space).</param>
        /// <param name="rotateDirection">Вектор направления, куда смотрит персонаж.</param>
        /// <param name="characterUp">Вектор вертикали персонажа.</param>
        /// <returns>Двухмерный вектор: X — боковое движение, Y — вперед/назад.</returns>
        public static Vector2 CalcInput(Vector3 moveDirection, Vector3 rotateDirection, Vector3 characterUp)
        {
            // нормализуем направления в плоскости персонажа
            moveDirection = Vector3.ProjectOnPlane(moveDirection, characterUp).normalized;
            // A zero input, or one parallel to characterUp, normalizes to zero and makes the dot
            // products below zero.
            rotateDirection = Vector3.ProjectOnPlane(rotateDirection, characterUp).normalized;

            // сторона (лево-право)
            Vector3 other = Vector3.Cross(characterUp, rotateDirection);

            // вперед-назад относительно характера
            float forwardSpeed = Vector3.Dot(moveDirection, rotateDirection);
            // лево-право
            float leftRightSpeed = Vector3.Dot(moveDirection, other);

            // квантуем значения для крупной сетки
            return new Vector2(
                leftRightSpeed.ExtQuantized(0.5f),
                forwardSpeed.ExtQuantized(0.5f)
            );
        }

        /// <summary>
        /// Рассчитывает параметры анимации (blend) для движения и взгляда персонажа.
        /// </summary>
        /// <param name="useLookingDirection">
        /// Использовать ли направление взгляда для расчёта blend.  
        /// Если <c>false</c>, векторный blend всегда будет нулевым.
        /// </param>
        /// <param name="rotationMode">
        /// Режим вращения персонажа.  
        /// Для <see cref="TaltaLorRotationMode.Looking"/> рассчитывается 2D-blend по взгляду,  
        /// для других режимов blend всегда будет <c>Vector2.zero</c>.
        /// </param>
        /// <param name="velocity">
        /// Вектор глобальной скорости персонажа (m/s).  
        /// Используется только для расчёта <paramref name="velocityBlend"/> (0–3).
        /// </param>
        /// <param name="localVelocity">
        /// Векторная скорость персонажа в локальных координатах.  
        /// Используется только для расчёта <paramref name="lookingBlend"/>.
        /// </param>
        /// <param name="speedWalk">
        /// Скорость ходьбы персонажа (для t=0–1 в blend).  
        /// Маппинг: t=0–1 → blend 0→1.
        /// </param>
        /// <param name="speedRun">
        /// Скорость бега персонажа (для t=1–2 в blend).  
        /// Маппинг: t=1–2 → blend 1→2.
        /// </param>
        /// <param name="speedSprint">
        /// Скорость спринта персонажа (для t=2–3 в blend).  
        /// Маппинг: t=2–3 → blend 2→3.
        /// </param>
        /// <param name="blendToWalk">
        /// Значение в blend, до которого скорость ходьбы масштабируется.  
        /// По умолчанию = 1f → t=0–1
        /// </param>
        /// <param name="blendToRun">
        /// Значение в blend, до которого скорость бега масштабируется.  
        /// По умолчанию = 2f → t=1–2
        /// </param>
        /// <param name="blendToSprint">
        /// Значение в blend, до которого скорость спринта масштабируется.  
        /// По умолчанию = 3f → t=2–3
        /// </param>
        /// <param name="velocityBlend">
        /// Выходной параметр: blend для ходьба/бег/спринт. Всегда от 0 до 3.  
        /// Маппинг по скорости:  
        /// 0–speedWalk → 0–1 (ходьба)  
        /// speedWalk–speedRun → 1–2 (бег)  
        /// SpeedRun–speedSprint ? 2–3 (спринт)
        /// </param>
        /// <param name="lookingBlend">
        /// Выходной параметр: 2D-blend для взгляда.  
        /// Направление приводится к краю квадрата [-1..1] и умножается на амплитуду одномерного blend.  
        /// Применяется только для режима <see cref="TaltaLorRotationMode.Looking"/>.
        /// </param>
        public static void CalcAnimatorBlend(
            bool useLookingDirection,
            TaltaLorRotationMode rotationMode,
            Vector3 velocity,
            Vector3 localVelocity,
            float speedWalk,
            float speedRun,
            float speedSprint,
            out float velocityBlend,
            out Vector2 lookingBlend,
            float blendToWalk = 1f,
            float blendToRun = 2f,
            float blendToSprint = 3f)
        {
            // The 1D blend uses the full speed, vertical part included, with the caller's blend
            // targets.
            velocityBlend = CalculateBlend1d(velocity.magnitude, speedWalk, speedRun, speedSprint, blendToWalk, blendToRun, blendToSprint);


            lookingBlend = Vector2.zero;
            // Both the flag and the Looking mode are required; otherwise lookingBlend stays zero.
            if (useLookingDirection && rotationMode == TaltaLorRotationMode.Looking)
            {
                lookingBlend = CalculateBlend2dFreeDirection(in localVelocity, speedWalk, speedRun, speedSprint);
                float defaultAmplitude = CalculateBlend1d(localVelocity.magnitude, speedWalk, speedRun, speedSprint);
                if (defaultAmplitude > 0f)
                {
                    lookingBlend *= CalculateBlend1d(localVelocity.magnitude, speedWalk, speedRun, speedSprint, blendToWalk, blendToRun, blendToSprint) / defaultAmplitude;
                }
            }
        }


        /// <summary>
        /// Расчитывает BlendTree одномерного параметра со значениями от 0f до 3f.
        /// </summary>
        /// <param name="realSpeed"> глобальная скорость (m/s) </param>
        /// <param name="speedWalk"> скорость ходьбы. В blend t=0-1</param>
        /// <param name="speedRun"> скорость бега. В blend t=1-2</param>
        /// <param name="speedSprint"> скорость спринта. В blend t=2-3</param>
        /// <param name="blendToWalk"> значение в final blend для ходьбы</param>
        /// <param name="blendToRun"> значение в final blend для бега</param>
        /// <param name="blendToSprint"> значение в final blend для спринта</param>
        public static float CalculateBlend1d(float realSpeed, float speedWalk, float speedRun, float speedSprint, float blendToWalk = 1f, float blendToRun = 2f, float blendToSprint = 3f)
        {
            // Negative speed is treated as zero. With walk 2, run 5 and sprint 8, speed 1 gives
            // 0.5, 3.5 gives 1.5, 6.5 gives 2.5 and 10 gives 3.
            float v = Mathf.Max(0f, realSpeed); // u=0..1 —Ö–æ–¥—å–±–∞, u=1..2 –±–µ–≥, u=2..3 —Å–ø—Ä–∏–Ω—Ç

            float walk = speedWalk;
            float run = speedRun;
            float sprint = speedSprint;

            // Thresholds out of order return 0 for every speed. Equal thresholds are allowed and
            // handled below.
            if (!(walk <= run && run <= sprint)) // normalized thresholds must form a non-decreasing sequence
            {
                return 0f;
            }
            
            // 0..walk => 0..1
            if (v <= walk)
            {
                // With walk at zero, only speed zero reaches this line, and InverseLerp over an
                // empty range gives 0.
                return Mathf.Lerp(0f, blendToWalk, Mathf.InverseLerp(0f, walk, v));
            }
            
            // When walk equals run there is no run segment. Speeds up to run return
            // blendToRun; faster speeds go on to the sprint segment.
            if(Mathf.Approximately(walk, run) && v <= run)
            {
                return blendToRun;
            }

            // walk..run => 1..2
            if (v <= run)
            {
                return Mathf.Lerp(blendToWalk, blendToRun, Mathf.InverseLerp(walk, run, v));
            }

            // Covers speeds at or past sprint, and also a zero-width run-to-sprint segment.
            if(Mathf.Approximately(run, sprint) || v >= sprint)
            {
                return blendToSprint;
            }

            // run..sprint => 2..3
            float t = Mathf.InverseLerp(run, sprint, v);
            return Mathf.Lerp(blendToRun, blendToSprint, Mathf.Clamp01(t));
        }
    

        /// <summary>
        /// Scales the movement direction so its larger axis equals the 1D amplitude. The amplitude
        /// uses the default targets 1, 2 and 3 and ignores any custom targets passed to
        /// CalcAnimatorBlend.
        /// </summary>
        private static Vector2 CalculateBlend2dFreeDirection(in Vector3 localVelocity, float speedWalk, float speedRun, float speedSprint)
        {
            // amplitude must match the 1D Blend Tree magnitude
            float amplitude = CalculateBlend1d(localVelocity.magnitude, speedWalk, speedRun, speedSprint);

            // Only x and z set the direction, but the amplitude above uses the full magnitude, y
            // included.
            Vector2 direction = new Vector2(localVelocity.x, localVelocity.z);
            if (direction.sqrMagnitude <= Mathf.Epsilon)
            {
                return Vector2.zero;
            }

            // Normalize to [-1..1] independent of actual speed.
            direction.Normalize();

            // Make the diagonal hit "edge of the square" instead of equal to 1 on both axes.
            float maxAbs = Mathf.Max(Mathf.Abs(direction.x), Mathf.Abs(direction.y));
            // Normalize returns zero for very short vectors that still pass the Epsilon check
            // above. This check catches them before the division.
            if (maxAbs <= Mathf.Epsilon)
            {
                return Vector2.zero;
            }
         

            // Now it's guaranteed [-1..1] for current direction.
            direction /= maxAbs;

            // Example: direction (1, 1) normalizes to (0.707, 0.707) and becomes (1, 1) after the
            // division; with amplitude 2 the result is (2, 2). Straight ahead gives (0, 2).
            return direction * amplitude;
        }
    }
}
