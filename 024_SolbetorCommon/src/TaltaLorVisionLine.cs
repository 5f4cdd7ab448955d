/*
 * Draws a straight dashed line between two transforms each frame, tiling and scrolling its texture
 * to animate the dashes.
 */
using Solbetor.Core;

namespace Solbetor.Common
{
    public class TaltaLorVisionLine : TaltaLorMonoBehaviour
    {
        public UnityEngine.LineRenderer line;
        public UnityEngine.Transform from;
        public UnityEngine.Transform to;
        /// <summary>
        /// Length of one texture repeat along the line.
        /// </summary>
        public float segmentLength = 1f;
        public float lineWidth = 0.3f;
        public float dashSpeed = -1f;
        /// <summary>
        /// When set, the end point is moved to the start's height so the line stays level.
        /// </summary>
        public bool isStrongHorizontal = false;

        private UnityEngine.Material mat;


        void Awake()
        {
            if (!from)
            {
                from = transform;
            }
            if (!line)
            {
                line = GetComponent<UnityEngine.LineRenderer>();
            }

            // Cached so Update can set texture scale and offset each frame.
            mat = line.material;
            line.widthMultiplier = lineWidth;
            line.textureMode = UnityEngine.LineTextureMode.Stretch;
        }

        void Update()
        {
            if (!to)
                return;

            line.widthMultiplier = lineWidth;
            UnityEngine.Vector3 targetPos = to.position;
            if(isStrongHorizontal)
                targetPos.y = from.position.y;

            line.positionCount = 2;
            line.SetPosition(0, from.position);
            line.SetPosition(1, targetPos);

            float distance = UnityEngine.Vector3.Distance(from.position, targetPos);
            // A 5-unit line with segmentLength 1 gets scale (5, 1): five dash repeats, so dashes
            // keep their size as the line stretches.
            mat.mainTextureScale = new UnityEngine.Vector2(distance / segmentLength, 1f);

            if (dashSpeed != 0)
            {
                // With the default -1, dashes shift one repeat per second; zero skips scrolling.
                float offset = UnityEngine.Time.time * dashSpeed;
                mat.mainTextureOffset = new UnityEngine.Vector2(offset, 0f);
            }
        }

    }
}
