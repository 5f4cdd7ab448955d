// Stand-in for UnityEngine.Texture2D: a texture holding its pixels (SetPixel; Apply has nothing to upload).
using System;

namespace UnityEngine
{
    public sealed class Texture2D : Texture, IInstantiableAsset
    {
        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException($"Texture2D size must be positive, got {width}x{height}.");
            Width = width;
            Height = height;
            _pixels = new Color[width * height];
        }

        public override int width
        {
            get => Width;
            set => throw new InvalidOperationException("Can't set the width of a Texture2D; use Reinitialize.");
        }

        public override int height
        {
            get => Height;
            set => throw new InvalidOperationException("Can't set the height of a Texture2D; use Reinitialize.");
        }

        /// <summary>Writes one pixel; coordinates outside the texture wrap around.</summary>
        public void SetPixel(int x, int y, Color color) => _pixels[Index(x, y)] = color;

        /// <summary>Nothing to upload: no renderer reads the pixels.</summary>
        public void Apply() { }

        private int Index(int x, int y)
        {
            x = ((x % Width) + Width) % Width;
            y = ((y % Height) + Height) % Height;
            return y * Width + x;
        }

        Object IInstantiableAsset.InstantiateCopy()
        {
            var copy = new Texture2D(Width, Height) { name = name + "(Clone)", filterMode = filterMode, wrapMode = wrapMode };
            Array.Copy(_pixels, copy._pixels, _pixels.Length);
            return copy;
        }
    }
}
