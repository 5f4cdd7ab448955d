// Stand-in for UnityEngine.Sprite: a rectangle of a texture with its pivot and pixels-per-unit.
using System;

namespace UnityEngine
{
    public sealed class Sprite : Object, IInstantiableAsset
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }

        /// <summary>The sprite's rectangle in the texture, in pixels.</summary>
        public Rect rect { get; private set; }

        /// <summary>The pivot in pixels from the rect's lower-left corner.</summary>
        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; }

        /// <param name="pivot">Normalized pivot inside rect ((0.5, 0.5) is the centre).</param>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            if (rect.xMin < 0f || rect.yMin < 0f || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException("Could not create sprite: the rect lies outside the texture.");
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f,
                name = texture.name
            };
        }

        Object IInstantiableAsset.InstantiateCopy() => new Sprite
        {
            texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = name + "(Clone)"
        };
    }
}
