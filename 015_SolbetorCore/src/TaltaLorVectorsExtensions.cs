using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Extension helpers for Vector3 values and lists of them. The list methods change the list
    /// they are given instead of returning a copy.
    /// </summary>
    public static class TaltaLorVectorsExtensions
    {
        /// <summary>
        /// Приводит компоненты Vector3 к округлённым значениям с заданной точностью.
        /// </summary>
        /// <param name="position">Исходный вектор.</param>
        /// <param name="factor">Множитель для точности округления (по умолчанию 1000).</param>
        public static Vector3 ExtRoundTo(this Vector3 position, float factor = 1000f)
        {
            // Rounds each component to a step of 1/factor. With the default 1000, 1.23456 becomes
            // 1.235. A factor of zero gives NaN components.
            return new Vector3(
                Mathf.Round(position.x * factor) / factor,
                Mathf.Round(position.y * factor) / factor,
                Mathf.Round(position.z * factor) / factor
            );
        }

        /// <summary>
        /// Конвертирует Vector2 в Vector3 в плоскости XZ (2D top-down ? 3D ground).
        /// </summary>
        /// <param name="input">2D-вектор (X, Y).</param>
        /// <returns>3D-вектор (X, 0, Y).</returns>
        public static Vector3 ExtToXZ(this Vector2 input)
        {
            // The 2D Y becomes world Z and the height is always zero, so (2, 5) maps to (2, 0, 5).
            return new Vector3(input.x, 0, input.y);
        }

        /// <summary>
        /// Приводит значения вектора к -1, 0 или 1 по знаку.
        /// </summary>
        /// <param name="input">Исходный вектор.</param>
        public static Vector3 ExtToBinaryDirection(this Vector3 input)
        {
            // A NaN component becomes 0, because both comparisons are false for it.
            return new Vector3(
                input.x > 0 ? 1 : (input.x < 0 ? -1 : 0),
                input.y > 0 ? 1 : (input.y < 0 ? -1 : 0),
                input.z > 0 ? 1 : (input.z < 0 ? -1 : 0)
            );
        }


        /// <summary> Возвращает Vector3 с абсолютными значениями компонентов. </summary>
        public static Vector3 ExtAbs(this Vector3 vector)
        {
            return new Vector3(
                Mathf.Abs(vector.x),
                Mathf.Abs(vector.y),
                Mathf.Abs(vector.z)
            );
        }

        /// <summary> Возвращает Vector3 с обнулённой компонентой Y. </summary>
        public static Vector3 ExtWithZeroY(this Vector3 vector)
        {
            return new Vector3(vector.x, 0f, vector.z);
        }


        /// <summary>
        /// Удаляет дубликаты из списка, оставляя только первый.
        /// </summary>
        /// <param name="list">Список для обработки.</param>
        public static void ExtRemoveDuplicatesKeepFirst(this List<Vector3> list)
        {
            // The HashSet matches through Vector3.Equals, which compares components exactly.
            // Points that differ only by tiny float error are therefore both kept; near matches
            // need the tolerance overload.
            HashSet<Vector3> seen = new HashSet<Vector3>();

            int i = 0;
            while (i < list.Count)
            {
                if (seen.Contains(list[i]))
                {
                    list.RemoveAt(i);
                    // The index does not advance here, because RemoveAt shifts the next element
                    // into position i.
                    continue;
                }

                seen.Add(list[i]);
                i++;
            }
        }

        /// <summary>
        /// Удаляет точки, которые слишком близко расположены друг к другу (меньше tolerance),
        /// оставляя только первую из каждой группы близких точек.
        /// </summary>
        public static void ExtRemoveDuplicatesKeepFirst(this List<Vector3> list, float tolerance)
        {
        
            // Each kept point list[i] removes every later point within tolerance. The grouping is
            // not transitive: with tolerance 1, points at 0, 0.8 and 1.6 on one axis keep 0 and
            // 1.6. A tolerance of zero or less removes nothing. The cost is quadratic in the list
            // length.
            for (int i = 0; i < list.Count; i++)
            {
                // Walking j downward keeps the indices of unvisited elements stable while RemoveAt
                // shifts the tail.
                for (int j = list.Count - 1; j > i; j--)
                {
                    if (Vector3.Distance(list[i], list[j]) < tolerance)
                    {
                        list.RemoveAt(j);
                    }
                }
            }
        }

        /// <summary>
        /// Отрисовывает линии между точками списка в Scene View.
        /// </summary>
        /// <param name="list">Список точек.</param>
        /// <param name="color">Цвет линий.</param>
        /// <param name="duration">Время отображения (0 — одно обновление кадра).</param>
        public static void ExtDebugDrawLines(this List<Vector3> list, Color color = default, float duration = 0f)
        {
            // Draws an open polyline: n points give n - 1 segments, and the last point is not
            // joined back to the first. The default color is all-zero, alpha included.
            if (list == null || list.Count < 2)
            {
                return;
            }
                
                
            for(int i = 0; i < list.Count - 1;  i++)
            {
                Vector3 from = list[i];
                Vector3 to = list[i+1];

                Debug.DrawLine(from, to, color, duration);
            }
        }

        /// <summary>
        /// Рисует крест по осям X, Y и Z для каждой точки в списке.
        /// </summary>
        /// <param name="list">Список точек, в которых будет нарисован крест.</param>
        /// <param name="color">Цвет линий.</param>
        /// <param name="duration">Сколько секунд будет отображаться крест (0 — один кадр).</param>
        /// <param name="radius">Радиус каждой линии в осях (полудлина линий).</param>
        /// <param name="depthTest">Учитывать ли глубину при рисовании линии (обычно стоит true).</param>

        public static void ExtDebugDrawAxisCross(this List<Vector3> list, Color color = default, float duration = 0f, float radius = 0.5f, bool depthTest = true)
        {
            for(int i = 0; i < list.Count; i++)
            {
                ExtDebugDrawAxisCross(list[i], color, duration, radius, depthTest);
            }
        }

        /// <summary>
        /// Рисует линию, указывающую направление (нормаль) от заданной точки.
        /// </summary>
        public static void ExtDebugDrawNormal(this Vector3 center, Vector3 normal, Color color = default, float duration = 0f)
        {
            Debug.DrawRay(center, normal, color, duration);
        }

        /// <summary>
        /// Рисует крест по осям X, Y и Z в заданной точке.
        /// </summary>
        /// <param name="center">Вектор3 в котором будет нарисован крест.</param>
        /// <param name="color">Цвет линий.</param>
        /// <param name="duration">Сколько секунд будет отображаться крест (0 — один кадр).</param>
        /// <param name="radius">Радиус каждой линии в осях (полудлина линий).</param>
        /// <param name="depthTest">Учитывать ли глубину при рисовании линии (обычно стоит true).</param>
        public static void ExtDebugDrawAxisCross(this Vector3 center, Color color = default, float duration = 0f, float radius = 0.5f, bool depthTest = true)
        {
            // A zero or negative radius draws nothing.
            if (radius <= 0f) return;

            Vector3 x = Vector3.right * radius;
            Vector3 y = Vector3.up * radius;
            Vector3 z = Vector3.forward * radius;

            Debug.DrawLine(center - x, center + x, color, duration, depthTest);
            Debug.DrawLine(center - y, center + y, color, duration, depthTest);
            Debug.DrawLine(center - z, center + z, color, duration, depthTest);
        }

        /// <summary>
        /// Рисует стандартный цветной крест в Scene View и Game View в заданной точке.
        /// </summary>
        /// <param name="center">Центр креста (точка, в которой находится крест).</param>
        /// <param name="duration">Время, в течение которого крест будет отображаться (в секундах).</param>
        /// <param name="radius">Радиус креста (полудлина осей креста по осям X, Y и Z).</param>
        /// <param name="depthTest">
        /// Учитывать ли глубину при рисовании линий.  
        /// Если true — линии будут скрываться за объектами сцены.  
        /// Если false — линии будут отображаться поверх всего.
        /// </param>
        public static void ExtDebugDrawAxisCrossNative(this Vector3 center, float duration = 0f, float radius = 0.5f, bool depthTest = true)
        {
            if (radius <= 0f) return;

            Vector3 xAxis = Vector3.right * radius;
            Vector3 yAxis = Vector3.up * radius;
            Vector3 zAxis = Vector3.forward * radius;

            Debug.DrawLine(center - xAxis, center + xAxis, Color.red, duration, depthTest);
            Debug.DrawLine(center - yAxis, center + yAxis, Color.green, duration, depthTest);
            Debug.DrawLine(center - zAxis, center + zAxis, Color.blue, duration, depthTest);
        }


        /// <summary>
        /// Выводит все элементы списка векторов в консоль с их индексами.
        /// </summary>
        /// <param name="list">Список векторов для отображения.</param>
        public static void ExtDebugShowItems(this List<Vector3> list)
        {
            for(int i = 0; i < list.Count; i++)
            {
                Debug.Log($"({i}) => {list[i]}");
            }
        }



        /// <summary>
        /// Ищет ближайшую точку из списка к targetPosition и циклически перемещает список так,
        /// чтобы эта точка оказалась в начале. Без создания нового списка.
        /// </summary>
        public static void ExtRotateToClosestInPlace(this List<Vector3> points, Vector3 targetPosition)
        {
            // Ties keep the lowest index, because the comparison below is strict.
            if (points == null || points.Count <= 1)
                return;

            // Находим ближайшую точку
            int closestIndex = 0;
            float closestDistanceSqr = Vector3.SqrMagnitude(points[0] - targetPosition);

            for (int i = 1; i < points.Count; i++)
            {
                float distSqr = Vector3.SqrMagnitude(points[i] - targetPosition);
                if (distSqr < closestDistanceSqr)
                {
                    closestDistanceSqr = distSqr;
                    closestIndex = i;
                }
            }

            // Если ближайшая точка уже в начале — выходим
            if (closestIndex == 0)
                return;

            // Циклический сдвиг на месте (по одному элементу)
            for (int i = 0, n = closestIndex; i < n; i++)
            {
                // Rotates left by closestIndex positions, so [A, B, C, D] with C closest becomes
                // [C, D, A, B]. Each step shifts the whole list, so the cost is closestIndex times
                // the count.
                Vector3 first = points[0];
                points.RemoveAt(0);
                points.Add(first);
            }
        }

        /// <summary>
        /// Чтобы в UnityEditor показать Vector3 в окошке энспектора.
        /// </summary>
        public static TaltaLorVector3AsObject ExtVector3ObjectCreate(this Vector3 vector)
        {
            return new TaltaLorVector3AsObject(vector);
        }


        /// <summary>
        /// Wraps each Euler component once toward [-180, 180]: 270 becomes -90 and -200 becomes
        /// 160. Exactly 180 and -180 stay as they are. An input beyond ±540 is still outside the
        /// range after the single wrap.
        /// </summary>
        public static Vector3 ExtNormalizeAngle(this Vector3 eulerAngle)
        {
            var delta = eulerAngle;

            if (delta.x > 180)
                delta.x -= 360;
            else if (delta.x < -180)
                delta.x += 360;

            if (delta.y > 180)
                delta.y -= 360;
            else if (delta.y < -180)
                delta.y += 360;

            if (delta.z > 180)
                delta.z -= 360;
            else if (delta.z < -180)
                delta.z += 360;

            return new Vector3(delta.x, delta.y, delta.z);
        }
        
        /// <summary>
        /// Расчитывает локальный вектор соответствующий глобальному.
        /// </summary>
        /// <param name="velocity"> Вектор глобальной скорости </param>
        /// <param name="forward"> Направление forward </param>
        /// <param name="up"> UP направление (обычно Vector3.up) </param>
        public static Vector2 ExtCalculateRelativeVelocity(this Vector3 velocity, Vector3 forward, Vector3 up)
        {
            // Removing the up component keeps the result in the ground plane. A forward parallel
            // to up leaves nothing, so zero is returned instead of normalizing a zero vector.
            forward = Vector3.ProjectOnPlane(forward, up);
            if(forward.sqrMagnitude <= 0f)
            {
                return Vector2.zero;
            }

            forward.Normalize();

            // up × forward points to the right in Unity's left-handed axes. With forward (0, 0,
            // 1), up (0, 1, 0) and velocity (3, 2, 4) the result is (3, 4); the part of the
            // velocity along up is dropped.
            Vector3 right = Vector3.Cross(up, forward).normalized;

            
            // Локальные компоненты скорости
            return new Vector2(
                Vector3.Dot(velocity, right),
                Vector3.Dot(velocity, forward)
            );
        }



        /// <summary>
        /// Ищет точку из массива, которая расположена наиболее близко по евклидовой дистанции к заданной цели.
        /// </summary>
        /// <param name="points">Массив точек (Vector3), среди которых ищется ближайшая к цели.</param>
        /// <param name="target">Целевой вектор, до которого измеряется расстояние.</param>
        /// <returns>
        /// Индекс ближайшей точки в массиве <paramref name="points"/> или -1, если массив пуст.
        /// </returns>
        public static int ExtGetClosestPointIndex(this Vector3[] points, Vector3 target)
        {
            // An empty array returns -1 and a null array throws. Ties keep the first index, and a
            // NaN distance never wins.
            int closestIndex = -1;
            float minDistance = float.MaxValue;

            for (int i = 0; i < points.Length; i++)
            {
                float distance = (points[i] - target).sqrMagnitude;  // квадрат дистанции, чтобы избежать Sqrt
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestIndex = i;
                }
            }

            return closestIndex;
        }




    }
}
