/*
 * Draws a measured throw arc and its landing spot. Show takes the sampled points and hit result,
 * and the display mode decides whether the LineRenderer, the landing marker or both are turned on.
 * Hide turns both off and is called from Awake, OnDisable and when the mode is set to None. Either
 * reference may be left unassigned, and each part is skipped on its own when its reference is
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// 투척 궤적의 측정 결과를 화면에 표현하는 프레젠터.
    /// Calculator 가 측정한 결과(Points/HasHit/Hit)를 받아 LineRenderer 와 착지 마커를 갱신합니다.
    /// </summary>
    public sealed class TaltaLorThrowTrajectoryRenderer : MonoBehaviour
    {
        /// <summary>
        /// Setting None through the property hides at once; other modes take effect on the next
        /// Show.
        /// </summary>
        [SerializeField] TaltaLorThrowTrajectoryDisplayMode _displayMode = TaltaLorThrowTrajectoryDisplayMode.Both;

        /// <summary>
        /// Distance along the hit normal that lifts the marker off the surface.
        /// </summary>
        [SerializeField, Min(0.0f)] float _surfaceOffset = 0.02f;
        [SerializeField] bool _alignToSurface = true;

        [SerializeField] LineRenderer _lineRenderer;
        [SerializeField] Transform _landingMarker;

        public TaltaLorThrowTrajectoryDisplayMode DisplayMode
        {
            get => _displayMode;
            set
            {
                _displayMode = value;
                if (_displayMode == TaltaLorThrowTrajectoryDisplayMode.None)
                    Hide();
            }
        }

        private void Awake()
        {
            // Points are passed in world space, so the line must not apply its own transform to
            // them.
            if (_lineRenderer != null)
                _lineRenderer.useWorldSpace = true;
            
            Hide();
        }

        /// <summary>
        /// 측정 결과를 표시합니다.
        /// Calculator 에서 그대로 넘겨줄 수 있도록 List&lt;Vector3&gt; 를 받습니다 (Vector3[] 변환 GC 제거).
        /// </summary>
        public void Show(List<Vector3> points, bool hasHit, RaycastHit hit)
        {
            bool showsLine = _displayMode is TaltaLorThrowTrajectoryDisplayMode.TrajectoryLine or TaltaLorThrowTrajectoryDisplayMode.Both;
            bool showsLandingPoint = _displayMode is TaltaLorThrowTrajectoryDisplayMode.LandingPoint or TaltaLorThrowTrajectoryDisplayMode.Both;

            if (_lineRenderer != null)
            {
                // A line needs at least two points, so an empty, single-point or null list hides
                // it.
                bool show = showsLine && points != null && points.Count >= 2;
                _lineRenderer.enabled = show;

                if (show)
                {
                    // positionCount is set before SetPosition so that every index up to Count - 1
                    // is valid.
                    _lineRenderer.positionCount = points.Count;
                    for (int i = 0; i < points.Count; i++)
                    {
                        _lineRenderer.SetPosition(i, points[i]);
                    }
                }
                else
                {
                    _lineRenderer.positionCount = 0;
                }
            }

            if (_landingMarker != null)
            {
                bool show = showsLandingPoint && hasHit;
                _landingMarker.gameObject.SetActive(show);

                if (show)
                {
                    // With a normal of (0,1,0) and the default 0.02 offset, a hit at (3,0,5) puts
                    // the marker at (3,0.02,5).
                    _landingMarker.position = hit.point + hit.normal * _surfaceOffset;

                    // Rotates the marker's up axis onto the surface normal; when this is off, the
                    // previous rotation is kept.
                    if (_alignToSurface)
                        _landingMarker.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
                }
            }
        }

        public void Hide()
        {
            if (_lineRenderer != null)
            {
                _lineRenderer.enabled = false;
                _lineRenderer.positionCount = 0;
            }

            if (_landingMarker != null)
                _landingMarker.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Hiding on disable means a re-enabled renderer shows nothing until the next Show.
            Hide();
        }
    }
}
