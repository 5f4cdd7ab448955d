/*
 * Builds a debug settings panel at startup. Each row is a toggle or enum dropdown created under
 * this object's transform. Each row starts from the current value read from the YuGfFps or
 * YuGfDebug singleton, and its handler writes the user's choice back to that same singleton. The
 * singletons hold all the state; the panel keeps only the localization service, which must be
 * fetched before any row is built because every label comes from it.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public sealed class YuGfDebugPanel : TaltaLorMonoBehaviour
    {
        [SerializeField] YuGfPanelMenu _panelMenu;
        [SerializeField] YuGfToggle _togglePrefab;
        [SerializeField] YuGfDropdown _dropdownPrefab;

        ITaltaLorLocalization _localization;

        #region UNITY FUNCTIONS

        private void Awake()
        {
            // Fetched first because every row label below is looked up through it.
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();

            _togglePrefab.CreateToggle(transform, _localization.Get("show_fps_label"), TaltaLorSingletonBase<YuGfFps>.Instance.ShowFps, OnFpsShow);
            // Enum dropdowns get their option list from TaltaLorEnumCycle and their starting index
            // from TaltaLorEnum.ExtIndexOf on the current value. The handler maps the chosen index
            // back with TaltaLorEnumCycle.ValueOf, so the list and the lookup come from the same
            // type.
            _dropdownPrefab.CreateEnumDropdown<YuGfFpsLimit>(transform, _localization.Get("fps_limit_label"), TaltaLorEnumCycle<YuGfFpsLimit>.Values, TaltaLorEnum.ExtIndexOf(TaltaLorSingletonBase<YuGfFps>.Instance.FpsLimit), OnFpsLimit);
            _dropdownPrefab.CreateEnumDropdown<YuGfFps.YuGfFpsPosition>(transform, _localization.Get("fps_anchor_label"), TaltaLorEnumCycle<YuGfFps.YuGfFpsPosition>.Values, TaltaLorEnum.ExtIndexOf(TaltaLorSingletonBase<YuGfFps>.Instance.FpsPosition), OnFpsPosition);
            
            // Debug flags are read from the YuGfDebug singleton only once, here; a change made
            // elsewhere after Awake does not show in the toggle.
            _togglePrefab.CreateToggle(transform, _localization.Get("god_mode_label"), TaltaLorSingletonBase<YuGfDebug>.Instance.GodMode, OnGodMode);
            _togglePrefab.CreateToggle(transform, _localization.Get("noclip_mode_label"), TaltaLorSingletonBase<YuGfDebug>.Instance.NoClipMode, OnNoClipMode);
            _togglePrefab.CreateToggle(transform, _localization.Get("unlock_all_mode_label"), TaltaLorSingletonBase<YuGfDebug>.Instance.UnlockAllMode, OnUnlockAllMode);
            _togglePrefab.CreateToggle(transform, _localization.Get("infinite_all_mode_label"), TaltaLorSingletonBase<YuGfDebug>.Instance.InfiniteAllMode, OnInfiniteAllMode);
            _dropdownPrefab.CreateEnumDropdown<YuGfDebug.YuGfDebugTimeScale>(transform, _localization.Get("time_scale_mode_label"), TaltaLorEnumCycle<YuGfDebug.YuGfDebugTimeScale>.Values, TaltaLorEnum.ExtIndexOf(TaltaLorSingletonBase<YuGfDebug>.Instance.TimeScale), OnTimeScale);
        }

        #endregion

        #region EVENT FUNCTIONS

        private void OnFpsPosition(int index)
        {
            TaltaLorSingletonBase<YuGfFps>.Instance.FpsPosition = TaltaLorEnumCycle<YuGfFps.YuGfFpsPosition>.ValueOf(index);
        }

        private void OnFpsLimit(int index)
        {
            TaltaLorSingletonBase<YuGfFps>.Instance.FpsLimit = TaltaLorEnumCycle<YuGfFpsLimit>.ValueOf(index);
        }

        private void OnFpsShow(bool value)
        {
            // Handlers are plain setters, so any side effect of a change comes from the
            // singleton's property.
            TaltaLorSingletonBase<YuGfFps>.Instance.ShowFps = value;
        }

        private void OnGodMode(bool value)
        {
            TaltaLorSingletonBase<YuGfDebug>.Instance.GodMode = value;
        }

        private void OnNoClipMode(bool value)
        {
            TaltaLorSingletonBase<YuGfDebug>.Instance.NoClipMode = value;
        }

        private void OnUnlockAllMode(bool value)
        {
            TaltaLorSingletonBase<YuGfDebug>.Instance.UnlockAllMode = value;
        }

        private void OnInfiniteAllMode(bool value)
        {
            TaltaLorSingletonBase<YuGfDebug>.Instance.InfiniteAllMode = value;
        }

        private void OnTimeScale(int index)
        {
            YuGfDebug.YuGfDebugTimeScale timeScale = TaltaLorEnumCycle<YuGfDebug.YuGfDebugTimeScale>.ValueOf(index);
            TaltaLorSingletonBase<YuGfDebug>.Instance.TimeScale = timeScale;
        }

        private void OnDestroy()
        {
            // Runs the Clear extension on this transform when the panel is destroyed; this is the
            // transform that Awake parented every row to.
            transform.Clear();
        }

        #endregion
    }
}
