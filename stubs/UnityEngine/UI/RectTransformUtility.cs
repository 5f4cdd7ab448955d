// Stand-in for UnityEngine.RectTransformUtility: screen points mapped onto UI rects.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// The ray through a screen point: from the camera, or, without one (screen-space overlay, where world positions
        /// are screen pixels), straight along +z from in front of the screen.
        /// </summary>
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null) return cam.ScreenPointToRay(new Vector3(screenPos.x, screenPos.y, 0f));
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        /// <summary>Where the screen point's ray meets the rect's plane, in world space; false if it misses the plane.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            DriveCanvas(rect);
            var ray = ScreenPointToRay(cam, screenPoint);
            var host = rect.Host;
            var plane = new Plane(host.rotation * Vector3.back, host.position);
            if (!plane.Raycast(ray, out var distance)) return false;
            worldPoint = ray.GetPoint(distance);
            return true;
        }

        /// <summary>The screen point in the rect's local space (its pivot is the origin); false if the ray misses the rect's plane.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            var local = rect.Host.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        private static void DriveCanvas(RectTransform rect)
        {
            for (var t = rect.Host; t != null; t = t.parent)
                if (t.parent == null)
                    t.GetComponent<Canvas>()?.DrivePose();
        }
    }
}
