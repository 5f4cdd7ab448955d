// Stand-in for UnityEngine.Canvas: the root of a UI hierarchy and its render settings (nothing is drawn).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode _renderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private float _scaleFactor = 1f;
        [SerializeField] private float _referencePixelsPerUnit = 100f;
        [SerializeField] private Camera _worldCamera;

        internal Canvas() { }

        public float referencePixelsPerUnit
        {
            get => _referencePixelsPerUnit;
            set => _referencePixelsPerUnit = value;
        }

        /// <summary>No enabled Canvas above this one.</summary>
        public bool isRootCanvas => ParentCanvas(this) == null;

        /// <summary>
        /// A root canvas drawn over the screen (overlay, or screen-space camera without a camera) covers the screen, as
        /// Unity drives it: its rect is the Screen size over scaleFactor, and its transform sits at the screen's centre
        /// scaled by scaleFactor, so world positions under it are screen pixels.
        /// </summary>
        internal bool DrivesScreenRect(out Vector2 size)
        {
            size = default;
            if (!enabled || (_renderMode != RenderMode.ScreenSpaceOverlay && !(_renderMode == RenderMode.ScreenSpaceCamera && _worldCamera == null)) ||
                !isRootCanvas)
                return false;
            var scale = _scaleFactor > 0f ? _scaleFactor : 1f;
            size = new Vector2(Screen.width / scale, Screen.height / scale);
            return true;
        }

        /// <summary>Puts a screen-covering root canvas at the screen's centre with scaleFactor as its scale.</summary>
        internal void DrivePose()
        {
            if (!DrivesScreenRect(out _)) return;
            var host = gameObject.transform;
            var scale = _scaleFactor > 0f ? _scaleFactor : 1f;
            var position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            if (host.localPosition != position) host.localPosition = position;
            if (host.localRotation != Quaternion.identity) host.localRotation = Quaternion.identity;
            if (host.localScale != new Vector3(scale, scale, scale)) host.localScale = new Vector3(scale, scale, scale);
        }

        private static Canvas ParentCanvas(Canvas c)
        {
            for (var t = c.transform.parent; t != null; t = t.parent)
            {
                var canvas = t.GetComponent<Canvas>();
                if (canvas != null && canvas.enabled) return canvas;
            }

            return null;
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera
    }
}
