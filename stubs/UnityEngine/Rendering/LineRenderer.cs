// Stand-in for UnityEngine.LineRenderer: the line's points, widths, colours and texture mode (nothing is drawn).
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] _positions = Array.Empty<Vector3>();
        [SerializeField] private bool _useWorldSpace = true;
        [SerializeField] private float _widthMultiplier = 1f;
        [SerializeField] private LineTextureMode _textureMode = LineTextureMode.Stretch;

        /// <summary>Resizing keeps the existing points; new ones start at zero.</summary>
        public int positionCount
        {
            get => _positions.Length;
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(value), "positionCount can't be negative.");
                Array.Resize(ref _positions, value);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= _positions.Length)
            {
                Debug.LogError($"LineRenderer.SetPosition index {index} out of bounds (positionCount {_positions.Length}).", this);
                return;
            }

            _positions[index] = position;
        }

        public bool useWorldSpace
        {
            get => _useWorldSpace;
            set => _useWorldSpace = value;
        }

        public float widthMultiplier
        {
            get => _widthMultiplier;
            set => _widthMultiplier = value;
        }

        public LineTextureMode textureMode
        {
            get => _textureMode;
            set => _textureMode = value;
        }
    }

    public enum LineTextureMode
    {
        /// <summary>
        /// Only Stretch exists here; Unity's LineTextureMode also has Tile and other modes.
        /// </summary>
        Stretch
    }
}
