/*
 * Drives small app-level components through a stepped engine loop and checks what they visibly do:
 * the version label, the FPS event, cursor and time-scale control, and locale-bound text. Each
 * test starts from Engine.Fresh and builds its objects. It injects private serialized fields with
 * Engine.Set while the objects are still inactive. It then activates them, so their startup code
 * already sees those fields.
 */
using System.Collections.Generic;
using Solbetor.Core;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Game.Tests
{
    public class AppUtilityTests
    {
        [Fact]
        public void VersionTextShowsTheBuildVersionOnceItIsKnown()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            root.AddComponent<TaltaLorVersion>();
            var label = Engine.Child(root, "Label");
            var text = label.AddComponent<TextMeshProUGUI>();
            Engine.Set(label.AddComponent<TaltaLorUiVersionText>(), "_versionText", text);
            root.SetActive(true);

            // Two frames let the version become known before the label is read. The assertion
            // checks only the fixed prefix, not the build detail inside the parentheses.
            EngineLoop.Step(2);

            Assert.StartsWith("Version - 0.0.0 (", text.text);
        }

        [Fact]
        public void FpsReportsThroughItsEventWhileShown()
        {
            Engine.Fresh();
            var go = Engine.Inactive(new GameObject("Fps"));
            var fps = go.AddComponent<TaltaLorFps>();
            var reports = new List<string>();
            var onUpdate = new UnityEvent<string>();
            onUpdate.AddListener(reports.Add);
            Engine.Set(fps, "_onUpdateFps", onUpdate);
            go.SetActive(true);

            // With _showFps still false, half a second of frames must raise no report at all.
            EngineLoop.RunFor(0.5f);
            Assert.Empty(reports);

            Engine.Set(fps, "_showFps", true);
            EngineLoop.RunFor(1f);

            // Allowing 3 to 5 reports in one second leaves room for wherever the reporting
            // interval falls. The last value expects the stepped loop to run near 60 frames per
            // second.
            Assert.InRange(reports.Count, 3, 5);
            Assert.InRange(int.Parse(reports[reports.Count - 1]), 60, 62);
        }

        [Fact]
        public void CursorAndApplicationSingletonsShowHideAndPause()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            root.AddComponent<TaltaLorCursor>();
            root.AddComponent<TaltaLorApplicationSingleton>();
            root.SetActive(true);

            // Hiding the cursor also locks it, and showing it through the application singleton
            // unlocks it again.
            TaltaLorCursor.Instance.Visible = false;
            Assert.False(Cursor.visible);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

            TaltaLorApplicationSingleton.Instance.CursorVisible(true);
            Assert.True(Cursor.visible);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);

            TaltaLorApplicationSingleton.Instance.PauseByTimeScale();
            // Time.time is captured after the pause, so five frames at zero time scale must leave
            // it unchanged.
            var before = Time.time;
            EngineLoop.Step(5);
            Assert.Equal(before, Time.time);

            TaltaLorApplicationSingleton.Instance.ResumeByTimeScale();
            EngineLoop.Step(5);
            Assert.True(Time.time > before);
        }

        [Fact]
        public void LocaleTextShowsItsKeyInTheCurrentLocaleAndFollowsAChange()
        {
            Engine.Boot();
            Engine.Fresh();
            var localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();
            localization.SetLocale("en");
            var go = Engine.Inactive(new GameObject("Title"));
            Engine.Set(go.AddComponent<TaltaLorUiLocaleTextMeshPro>(), "_localeKeyword", "level_label");
            go.SetActive(true);
            // The text component is only read here, never added; it arrives together with the
            // locale component.
            var text = go.GetComponent<TextMeshProUGUI>();

            Assert.Equal("Level", text.text);
            try
            {
                localization.SetLocale("ru");
                Assert.Equal("Уровень", text.text);

                // While the object is inactive, a locale change must not reach the text, so the
                // text keeps the Russian string.
                go.SetActive(false);
                localization.SetLocale("en");
                Assert.Equal("Уровень", text.text);
            }
            finally
            {
                // The localization is shared through TaltaLorApplication.Current, so it is put
                // back to English even when an assertion fails.
                localization.SetLocale("en");
            }
        }
    }
}
