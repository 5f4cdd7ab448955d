// Stand-in for UnityEngine.LineRenderer: the line's points, widths, colours and texture mode (nothing is drawn).
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] _positions = Array.Empty<Vector3>();
        [SerializeField] private bool _useWorldSpace = true;
        [SerializeField] private bool _loop;
        [SerializeField] private float _widthMultiplier = 1f;
        [SerializeField] private float _startWidth = 1f;
        [SerializeField] private float _endWidth = 1f;
        [SerializeField] private Color _startColor = Color.white;
        [SerializeField] private Color _endColor = Color.white;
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

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= _positions.Length)
            {
                Debug.LogError($"LineRenderer.GetPosition index {index} out of bounds (positionCount {_positions.Length}).", this);
                return Vector3.zero;
            }

            return _positions[index];
        }

        /// <summary>Sets the first points from the array (positionCount is not changed), like Unity.</summary>
        public void SetPositions(Vector3[] positions)
        {
            var n = Math.Min(positions.Length, _positions.Length);
            Array.Copy(positions, _positions, n);
        }

        /// <summary>Copies the points into the array; returns how many were copied.</summary>
        public int GetPositions(Vector3[] positions)
        {
            var n = Math.Min(positions.Length, _positions.Length);
            Array.Copy(_positions, positions, n);
            return n;
        }

        public bool useWorldSpace
        {
            get => _useWorldSpace;
            set => _useWorldSpace = value;
        }

        public bool loop
        {
            get => _loop;
            set => _loop = value;
        }

        public float widthMultiplier
        {
            get => _widthMultiplier;
            set => _widthMultiplier = value;
        }

        public float startWidth
        {
            get => _startWidth;
            set => _startWidth = value;
        }

        public float endWidth
        {
            get => _endWidth;
            set => _endWidth = value;
        }

        public Color startColor
        {
            get => _startColor;
            set => _startColor = value;
        }

        public Color endColor
        {
            get => _endColor;
            set => _endColor = value;
        }

        public LineTextureMode textureMode
        {
            get => _textureMode;
            set => _textureMode = value;
        }
    }

    public enum LineTextureMode
    {
        Stretch,
        Tile,
        DistributePerSegment,
        RepeatPerSegment,
        Static
    }
}
