using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Every query here reads its results from one shared static buffer of 32 entries.
    /// </summary>
    public static class TaltaLorCustomCastHelper
    {
        public enum CastShape { Sphere, Capsule, Ray }

        /// <summary>
        /// Hits beyond 32 are dropped. NonAlloc results are unsorted, so the nearest hit may be
        /// among the dropped ones.
        /// </summary>
        private const int MaxCastNonAllocHits = 32;
        private static readonly RaycastHit[] _castNonAllocHits = new RaycastHit[MaxCastNonAllocHits];

        private const int MaxColliders = 32;  
        private static readonly Collider[] _bufferCollider = new Collider[MaxColliders];
        
        /// <summary>
        /// Выполняет Ray для ближайшего объекта
        /// </summary>
        public static bool FirstRayCastNonAlloc(Vector3 origin, Vector3 direction, float distance, out RaycastHit result, Collider ignoreCollider = null)
        {
            // Casts against all layers and ignores triggers.
            int numHits = Physics.RaycastNonAlloc(origin, direction, _castNonAllocHits, distance, ~0, QueryTriggerInteraction.Ignore);
            
            float minDistance = float.MaxValue;
            // When nothing is found the result is a default RaycastHit with a null collider, so
            // only the return value tells success.
            result = new RaycastHit();
            bool found = false;
            
            for (int i = 0; i < numHits; i++)
            {
                RaycastHit hit = _castNonAllocHits[i];

                if (hit.collider == ignoreCollider)
                    continue;

                // Hits at distance zero are skipped; shape casts report that distance when they
                // start already overlapping a collider.
                if (hit.distance <= 0f)
                    continue;
                
                if (hit.distance < minDistance)
                {
                    minDistance = hit.distance;
                    result = hit;
                    found = true;
                }
            }

            return found;
        }
        
        /// <summary>
        /// top is used only for the Capsule shape, and radiusCast is ignored for Ray. An enum value
        /// outside the three cases gives no hits and returns false.
        /// </summary>
        public static bool FirstCastNonAlloc(CastShape shape,
            Vector3 origin, Vector3 top, Vector3 dirCastNormalized,
            float radiusCast, float distanceCast,
            out RaycastHit result,
            Collider ignoreCollider = null)
        {
            int hitCount = 0;

            switch (shape)
            {
                case CastShape.Sphere:
                    hitCount = Physics.SphereCastNonAlloc(origin, radiusCast, dirCastNormalized,
                        _castNonAllocHits, distanceCast, ~0, QueryTriggerInteraction.Ignore);
                    break;
                case CastShape.Capsule:
                    hitCount = Physics.CapsuleCastNonAlloc(origin, top, radiusCast, dirCastNormalized,
                        _castNonAllocHits, distanceCast, ~0, QueryTriggerInteraction.Ignore);
                    break;
                case CastShape.Ray:
                    hitCount = Physics.RaycastNonAlloc(origin, dirCastNormalized,
                        _castNonAllocHits, distanceCast, ~0, QueryTriggerInteraction.Ignore);
                    break;
            }

            float minDistance = float.MaxValue;
            result = new RaycastHit();
            bool found = false;

            for (int i = 0; i < hitCount; i++)
            {
                RaycastHit hit = _castNonAllocHits[i];

                if (hit.collider == ignoreCollider)
                    continue;
                
                if (hit.distance <= 0f)
                    continue;

                if (hit.distance < minDistance)
                {
                    minDistance = hit.distance;
                    result = hit;
                    found = true;
                }

            }

            return found;
        }

        /// <summary>
        /// CapsuleCast с отладкой начала и конца каста.
        /// </summary>
        public static bool CapsuleCastNonAllocWithDebug(
            Vector3 origin, float radius, float height, 
            Vector3 direction, float distance, out RaycastHit hit,
            Collider excludeCollider = null,
            Color debugColor = default, float debugDuration = 0f)
        {

            // Нижняя и верхняя точки капсулы
            Vector3 bottom = origin;
            // origin is the capsule's bottom end, not its lower sphere center. Height 2 and
            // radius 0.5 give sphere centers at 0.5 and 1.5 above origin. A height below twice
            // the radius puts the centers in reverse order.
            Vector3 top = bottom + Vector3.up * height;

            // Debug капсулы
            TaltaLorCustomDrawHelper.DrawCapsule(bottom, top, radius, debugColor, debugDuration, 16);
            // The second capsule shows the pose after the full distance, not where a hit occurred.
            TaltaLorCustomDrawHelper.DrawCapsule(bottom + direction * distance, top + direction * distance, radius, debugColor, debugDuration, 16);


            return FirstCastNonAlloc(CastShape.Capsule, bottom + Vector3.up * radius, top - Vector3.up * radius,
                direction, radius, distance, out hit, excludeCollider);
        }

        /// <summary>
        /// SphereCast с отладкой начала и конца каста.
        /// </summary>
        public static bool SphereCastNonAllocWithDebug(Vector3 origin, float sphereRadius,
            Vector3 dirCastNormalized, float distanceCast, out RaycastHit rayCastHit,
            Collider ignoreCollider = null,
            Color debugColor = default, float debugDuration = 0f)
        {
            

            // Debug сферы
            TaltaLorCustomDrawHelper.DrawSphere(origin, sphereRadius, debugColor, debugDuration, 16);
            TaltaLorCustomDrawHelper.DrawSphere(origin + dirCastNormalized * distanceCast, sphereRadius, debugColor, debugDuration, 16);
            
            return FirstCastNonAlloc(CastShape.Sphere, origin, origin, dirCastNormalized, sphereRadius, distanceCast, out rayCastHit, ignoreCollider);
        }

        /// <summary>
        /// RayCast с отладкой начала и конца луча.
        /// </summary>
        public static bool RayCastNonAllocWithDebug(Vector3 origin,
            Vector3 direction, float distance, out RaycastHit rayCastHit,
            Collider ignoreCollider = null,
            Color debugColorFail = default,
            Color debugColorSuccess = default,
            float debugDuration = 0f)
        {
            bool successCast =  FirstCastNonAlloc(CastShape.Ray, origin, origin, direction, 0f, distance, out rayCastHit, ignoreCollider);

            if(successCast)
            {
                // On success the line ends at the hit point; otherwise it shows the full cast
                // length.
                Debug.DrawLine(origin, rayCastHit.point, debugColorSuccess, debugDuration);
                return successCast;
            }

            Debug.DrawRay(origin, direction * distance, debugColorFail, debugDuration);
            return successCast;
        }

        /// <summary>
        /// Вычисляет стартовую точку для LedgeRayCast.
        /// </summary>
        private static Vector3 GetStartRayCastPoint(
            Vector3 hitPoint, Vector3 hitNormal, float hitDistance,
            float distanceRayCast, float characterPositionY)
        {
            // Смещение по нормали и по высоте
            Vector3 startPoint = hitPoint + hitNormal * (-1f * hitDistance);
            // The point moves hitDistance against the normal, into the surface. Its Y is then
            // replaced by the character's Y and raised by distanceRayCast, so a downward ray of
            // that length ends back at character height. For example, characterPositionY 0 and
            // distanceRayCast 2 give a start Y of 2, probing down to Y 0.
            startPoint = new Vector3(startPoint.x, characterPositionY, startPoint.z);
            startPoint += Vector3.up * distanceRayCast;
            return startPoint;
        }


        /// <summary>
        /// Рассчитывает массив точек для проверки уступов (ledge).
        /// </summary>
        private static Vector3[] GetLedgeRayCastPoints(
            Vector3 hitPoint, Vector3 hitNormal, float hitDistance,
            float distanceRayCast, float characterPositionY, float handDeltaW)
        {
            Vector3 centerPoint = GetStartRayCastPoint(hitPoint, hitNormal, hitDistance, distanceRayCast, characterPositionY);

            // This is the horizontal direction along the surface. A vertical hitNormal makes it
            // zero, and all five points then coincide.
            Vector3 parallelToCharacter = Vector3.Cross(Vector3.up, hitNormal).normalized;


            Vector3 point1 = centerPoint - parallelToCharacter * handDeltaW;
            Vector3 point2 = centerPoint - parallelToCharacter * (handDeltaW * 2f);
            Vector3 point3 = centerPoint + parallelToCharacter * handDeltaW;
            Vector3 point4 = centerPoint + parallelToCharacter * (handDeltaW * 2f);

            // Index 2 must stay the center, because LedgeRayCast takes the ledge point at i == 2.
            // With handDeltaW 0.3 the offsets along the surface are -0.3, -0.6, 0, 0.3 and 0.6.
            return new Vector3[] { point1, point2, centerPoint, point3, point4 };
        }

        /// <summary>
        /// Проверяет наличие горизонтального уступа (ledge) по 5 лучам.
        /// </summary>
        /// <param name="hitPoint">Точка удара.</param>
        /// <param name="hitNormal">Нормаль поверхности.</param>
        /// <param name="hitDistance">Дистанция до поверхности.</param>
        /// <param name="distanceRayCast">Вертикальная длина луча.</param>
        /// <param name="characterPositionY">Высота персонажа.</param>
        /// <param name="handDeltaW">Смещение относительно персонажа.</param>
        /// <param name="ledgeHitPoint">Выходная точка удара, если ledge найден.</param>
        /// <param name="debugDuration">Время отображения дебаг-линий (0 — один кадр).</param>
        /// <param name="tolerance">Допуск высоты между краями.</param>
        /// <returns>True, если ledge найден.</returns>
        public static bool LedgeRayCast(
            Vector3 hitPoint, Vector3 hitNormal, float hitDistance,
            float distanceRayCast, float characterPositionY,
            float handDeltaW, out Vector3 ledgeHitPoint,
            float debugDuration = 0f, float tolerance = 0.01f)
        {
            // Stays zero on every false return. The method returns at the first ray that misses.
            ledgeHitPoint = Vector3.zero;

            // Получаем сразу все точки LedgeRayCast
            Vector3[] startPoints = GetLedgeRayCastPoints(
                hitPoint, hitNormal, hitDistance, distanceRayCast, characterPositionY, handDeltaW);

            // Временное хранение высоты
            float? height = null;

            // Проходим по всем точкам
            for (int i = 0; i < startPoints.Length; i++)
            {
                Ray ray = new Ray(startPoints[i], Vector3.down);

                // Unlike the casts above, this Raycast uses the default layer mask and trigger
                // setting.
                if (Physics.Raycast(ray, out RaycastHit hit, distanceRayCast))
                {
                    Debug.DrawLine(startPoints[i], hit.point, Color.green, debugDuration);
                }
                else
                {
                    Debug.DrawLine(startPoints[i], startPoints[i] + Vector3.down * distanceRayCast, Color.red, debugDuration);
                    return false;
                }

                // Проверка высоты
                if (height == null)
                {
                    // Every height is compared with the first ray's height, so the five heights
                    // may spread up to twice tolerance.
                    height = hit.point.y;
                }
                else if (Mathf.Abs(hit.point.y - height.Value) > tolerance)
                {
                    return false;
                }

                // Сохраняем центральный hitPoint в качестве ledgeHitPoint
                if (i == 2)
                {
                    // X and Z come from the original hitPoint on the surface, not from the center
                    // ray, which was shifted into the wall; only the height comes from the ray.
                    ledgeHitPoint = new Vector3(hitPoint.x, hit.point.y, hitPoint.z);

                    Debug.DrawLine(ledgeHitPoint, ledgeHitPoint + hitNormal, Color.black, debugDuration);
                    Debug.DrawLine(ledgeHitPoint, ledgeHitPoint + Vector3.up, Color.black, debugDuration);
                }
            }


            
            return true;
        }
        
        /// <summary>
        /// Проверяет, свободна ли капсула от коллайдеров, не считая игнорируемый коллайдер.
        /// Можно задать визуальную отладку через дебаг-линии.
        /// </summary>
        /// <param name="pointMin">Нижняя точка капсулы.</param>
        /// <param name="pointMax">Верхняя точка капсулы.</param>
        /// <param name="capsuleRadius">Радиус капсулы.</param>
        /// <param name="ignoreCollider">Коллайдер, который игнорируется при проверке.</param>
        /// <param name="debugDuration">Время отображения дебаг-линий (0 — один кадр).</param>
        /// <returns>True, если капсула свободна; False, если есть другие коллайдеры.</returns>
        public static bool OverlapCapsuleIsFree(
            Vector3 pointMin,
            Vector3 pointMax,
            float capsuleRadius,
            Collider ignoreCollider,
            float debugDuration = 0f)
        {
            // Используем OverlapCapsuleNonAlloc чтобы последовательно выполнять всё как надо.
            int hitCount = Physics.OverlapCapsuleNonAlloc(
                pointMin + Vector3.up * capsuleRadius,
                pointMax - Vector3.up * capsuleRadius,
                capsuleRadius,
                _bufferCollider,
                ~0,
                QueryTriggerInteraction.Ignore
            );

            // pointMin and pointMax are the capsule's outer ends, and the radius inset above turns
            // them into sphere centers.
            bool isFree = true;

            // Проверка, есть ли коллайдеры кроме игнорируемого
            for (int i = 0; i < hitCount; i++)
            {
                // Any collider other than ignoreCollider, among the at most 32 returned, marks the
                // space as occupied. Triggers are excluded.
                if (_bufferCollider[i] != ignoreCollider)
                {
                    isFree = false;
                    break; // Найден другой коллайдер → не свободно
                }
            }

            // Дебаг
            TaltaLorCustomDrawHelper.DrawCapsule(pointMin, pointMax, capsuleRadius, isFree ? Color.green : Color.red, debugDuration, 16);


            return isFree;
        }







    }
}
