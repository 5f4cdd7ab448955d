using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorSpriteRendererExtensions
    {
        public static void ExtBlinking(this SpriteRenderer spriteRenderer, float speed = 2f)
        {
            Color c = spriteRenderer.color;
            // Alpha runs from 0 to 1 and back; with speed 2 a full cycle takes one second. Call
            // this every frame.
            c.a = Mathf.PingPong (Time.time * speed, 1f);
            spriteRenderer.color = c;
        }
    }
}
