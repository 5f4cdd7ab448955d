// Stand-in for UnityEngine.Camera: lens settings and the perspective/orthographic mapping between world, viewport and
// screen points, computed from the camera's transform and the Screen size (nothing is rendered).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private Rect m_NormalizedViewPortRect = new Rect(0f, 0f, 1f, 1f);

        private float? _aspect;

        /// <summary>The first enabled camera on an active GameObject tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.All)
                {
                    if (!go || !go.activeInHierarchy || !go.CompareTag("MainCamera")) continue;
                    foreach (var c in go.Components)
                        if (c is Camera cam && cam && cam.enabled)
                            return cam;
                }

                return null;
            }
        }

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView
        {
            get => m_FieldOfView;
            set => m_FieldOfView = Mathf.Clamp(value, 1e-5f, 179f);
        }

        /// <summary>The camera's rectangle on the screen, in pixels.</summary>
        public Rect pixelRect
        {
            get
            {
                var r = m_NormalizedViewPortRect;
                var xMin = Mathf.Clamp01(r.xMin) * Screen.width;
                var yMin = Mathf.Clamp01(r.yMin) * Screen.height;
                var xMax = Mathf.Clamp01(r.xMax) * Screen.width;
                var yMax = Mathf.Clamp01(r.yMax) * Screen.height;
                return new Rect(xMin, yMin, Mathf.Max(0f, xMax - xMin), Mathf.Max(0f, yMax - yMin));
            }
        }

        /// <summary>Width over height: the pixel rectangle's unless set.</summary>
        public float aspect
        {
            get
            {
                if (_aspect.HasValue) return _aspect.Value;
                var r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set => _aspect = value;
        }

        private float TanHalfFov => Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Viewport point (x, y in 0..1 over the camera rect, z = distance in front of the camera) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var nx = position.x * 2f - 1f;
            var ny = position.y * 2f - 1f;
            var z = position.z;
            Vector3 local;
            if (m_Orthographic)
            {
                local = new Vector3(nx * m_OrthographicSize * aspect, ny * m_OrthographicSize, z);
            }
            else
            {
                var t = TanHalfFov;
                local = new Vector3(nx * t * aspect * z, ny * t * z, z);
            }

            var tr = transform;
            return tr.position + tr.rotation * local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(
                r.width > 0f ? (position.x - r.x) / r.width : 0f,
                r.height > 0f ? (position.y - r.y) / r.height : 0f,
                position.z);
        }

        /// <summary>A ray from the near plane through the viewport point (z is ignored).</summary>
        public Ray ViewportPointToRay(Vector3 pos)
        {
            var origin = ViewportToWorldPoint(new Vector3(pos.x, pos.y, m_NearClipPlane));
            var dir = m_Orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, dir);
        }

        public Ray ScreenPointToRay(Vector3 pos) => ViewportPointToRay(ScreenToViewportPoint(pos));
    }
}
