/*
 * Runs the game flow end to end inside a test engine: Boot builds a kept, inactive prefab holder,
 * a bootstrap config, and a root carrying the flow singletons, then loads "Menu". A sceneLoaded
 * handler looks up each loaded scene's name in Flow.Scenes and adds that scene's warmup manager.
 * Tests then drive the game only through frame steps, timed runs, simulated "Pause" taps and menu
 * button submits, and read singletons, the active scene, the time scale and audio sources.
 * TitleMenu and InLevel chain on Boot with fixed run times, so each test starts from a known
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solbetor.Audio;
using Solbetor.Core;
using Solbetor.ExtInput;
using Solbetor.GameFlow;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The first scene, "Menu", holds the flow singletons on one kept root; "Menu" and the levels hold a warmup manager,
    /// built when the scene loads. Prefabs sit under an inactive kept holder.
    /// </summary>
    public class GameFlowTests
    {
        /// <summary>
        /// Name of the first scene, which carries the flow root and the title menu.
        /// </summary>
        private const string Menu = "Menu";
        /// <summary>
        /// Order matters: it is the NextScene order and the order of the level panel's dropdown
        /// options, and only the first entry has a next scene.
        /// </summary>
        private static readonly string[] Levels = { "Level1", "Level2" };

        /// <summary>
        /// Keeps the objects that Boot builds and that tests later inspect or change, such as the
        /// loading bar, the music source and the pause button config.
        /// </summary>
        internal sealed class Flow
        {
            public YuGfBootstrapConfig Config;
            public GameObject Prefabs;
            public AudioMixer Mixer;
            public Image Progress;
            public GameObject LoadingCanvas;
            public AudioSource Music;
            public YuGfMenuButtonsConfig PauseButtons;
            public YuGfPanelMenu SoundsPanel, GraphicPanel, DebugPanel, LevelPanel, GamepadPanel;
            /// <summary>
            /// Maps a scene name to the builder BuildScene runs when that scene loads; a test may
            /// replace an entry before loading to change what a level contains.
            /// </summary>
            public readonly Dictionary<string, Action<GameObject>> Scenes = new();
        }

        /// <summary>
        /// Builds a silent mono clip of 44100 * 30 samples at 44100 Hz, which is 30 seconds, long
        /// enough to keep playing through every test.
        /// </summary>
        private static AudioClip Clip(string name) => AudioClip.Create(name, 44100 * 30, 1, 44100, false);

        /// <summary>
        /// Builds a row template under the inactive prefab holder; the RectTransform goes on first
        /// so the component sits on a UI object, then fill wires the row's references.
        /// </summary>
        private static T Row<T>(Flow flow, string name, Action<T, GameObject> fill) where T : Component
        {
            var go = Engine.Child(flow.Prefabs, name);
            go.AddComponent<RectTransform>();
            var row = go.AddComponent<T>();
            fill(row, go);
            return row;
        }

        /// <summary>
        /// Puts a panel menu and a panel of type T on one template and assigns each (field, prefab)
        /// pair by field name; the menu component is returned because button defs point at it.
        /// </summary>
        private static YuGfPanelMenu Panel<T>(Flow flow, params (string Field, Object Prefab)[] rows) where T : MonoBehaviour
        {
            var go = Engine.Child(flow.Prefabs, typeof(T).Name);
            var menu = go.AddComponent<YuGfPanelMenu>();
            var panel = go.AddComponent<T>();
            Engine.Set(panel, "_panelMenu", menu);
            foreach (var (field, prefab) in rows) Engine.Set(panel, field, prefab);
            return menu;
        }

        private static YuGfMenuButtonsConfig Buttons(params YuGfMenuButtonsConfig.ButtonDef[] defs)
        {
            var config = ScriptableObject.CreateInstance<YuGfMenuButtonsConfig>();
            config.buttonDefs = defs;
            return config;
        }

        /// <summary>
        /// A button def whose title is the localization key or plain text that the menu shows and
        /// that Click matches on.
        /// </summary>
        private static YuGfMenuButtonsConfig.ButtonDef Def(string title, YuGfButtonDefAction action) => new() { title = title, action = action };

        /// <summary>
        /// A def that opens the given panel; a null panel is allowed and tested in
        /// APanelButtonWithoutAPanelIsIgnored.
        /// </summary>
        private static YuGfMenuButtonsConfig.ButtonDef Panel(string title, YuGfPanelMenu panel) =>
            new() { title = title, action = YuGfButtonDefAction.PanelPrefab, panelPrefab = panel };

        /// <summary>Loads "Menu" as the first scene with the flow root in it; its warmup opens the title menu after the fade.</summary>
        internal static Flow Boot()
        {
            // Sets up the engine and then resets its world, so each test starts without scenes or
            // objects left by an earlier test.
            Engine.Boot();
            Engine.Fresh();
            // English is set so that localized titles such as "load_game_button" read "Load game".
            TaltaLorApplication.Current.Get<ITaltaLorLocalization>().SetLocale("en");
            // The holder is inactive, so the templates under it never run Awake or OnEnable
            // themselves; only their instances do.
            var flow = new Flow { Prefabs = Engine.Inactive(new GameObject("Prefabs")), Mixer = new AudioMixer() };
            // Kept across scene loads so the templates outlive "Menu" when a level replaces it.
            Object.DontDestroyOnLoad(flow.Prefabs);

            var buttonPrefab = Row<YuGfButtonMenu>(flow, "ButtonMenu", (b, go) =>
            {
                Engine.Set(b, "_button", go.AddComponent<Button>());
                Engine.Set(b, "_text", Engine.Text(go));
            });
            var titlePrefab = Row<YuGfTitleMenu>(flow, "TitleMenu", (t, go) => Engine.Set(t, "_text", Engine.Text(go)));
            var canvasGo = Engine.Child(flow.Prefabs, "MenuCanvas");
            var canvas = canvasGo.AddComponent<Canvas>();
            var menuCanvas = canvasGo.AddComponent<YuGfMenuCanvas>();
            var controller = canvasGo.AddComponent<YuGfMenuController>();
            Engine.Set(controller, "_menusLayoutGroup", Engine.Child(canvasGo, "Menus").AddComponent<VerticalLayoutGroup>());
            Engine.Set(menuCanvas, "_canvas", canvas);
            Engine.Set(menuCanvas, "_controller", controller);
            // The menu canvas has three image slots, each on its own child named after its field.
            foreach (var image in new[] { "_backgroundImage", "_headerImage", "_footerImage" })
                Engine.Set(menuCanvas, image, Engine.Child(canvasGo, image).AddComponent<Image>());

            // Row templates for the settings panels; each fill assigns the control and its label
            // text, plus the value or caption text where the row has one.
            var toggle = Row<YuGfToggle>(flow, "Toggle", (t, go) => (t.toggle, t.label) = (go.AddComponent<Toggle>(), Engine.Text(go)));
            var slider = Row<YuGfSliderWithVolume>(flow, "Slider", (s, go) => (s.slider, s.label, s.volume) = (go.AddComponent<Slider>(), Engine.Text(go), Engine.Text(go, "Volume")));
            var dropdown = Row<YuGfDropdown>(flow, "Dropdown", (d, go) => (d.dropdown, d.label, d.dropdownLabel) = (go.AddComponent<TMP_Dropdown>(), Engine.Text(go), Engine.Text(go, "Caption")));
            var button = Row<YuGfButton>(flow, "Button", (b, go) => (b.button, b.label) = (go.AddComponent<Button>(), Engine.Text(go)));
            flow.SoundsPanel = Panel<YuGfSoundsPanel>(flow, ("_sliderWithVolumePrefab", slider), ("_togglePrefab", toggle));
            flow.GraphicPanel = Panel<YuGfGraphicPanel>(flow, ("_togglePrefab", toggle), ("_dropdownPrefab", dropdown), ("_sliderWithVolumePrefab", slider));
            flow.DebugPanel = Panel<YuGfDebugPanel>(flow, ("_togglePrefab", toggle), ("_dropdownPrefab", dropdown));
            flow.LevelPanel = Panel<YuGfLevelPanel>(flow, ("_dropdownPrefab", dropdown), ("_buttonPrefab", button));
            // The gamepad panel only uses slider rows; one per sensitivity, as
            // GamepadPanelSlidersSaveSensitivitiesWithinTheirRange reads them.
            flow.GamepadPanel = Panel<YuGfInputGamepadPanel>(flow, ("_sliderWithVolumePrefab", slider));

            var config = flow.Config = ScriptableObject.CreateInstance<YuGfBootstrapConfig>();
            config.menuCanvasSettings.canvasPrefab = menuCanvas;
            config.menuCanvasSettings.buttonMenuPrefab = buttonPrefab;
            config.menuCanvasSettings.titleMenuPrefab = titlePrefab;
            config.mainMenuSceneName = Menu;
            config.levelSceneNames = Levels;
            (config.mainMenuClip, config.loadingClip, config.pauseMenuClip) = (Clip("MainMenu"), Clip("Loading"), Clip("Pause"));
            (config.debugEffectClip, config.debugVoiceClip, config.debugMusicClip) = (Clip("Effect"), Clip("Voice"), Clip("Music"));
            // The title menu: start the game, or quit.
            config.mainMenu.menuButtonsConfig = Buttons(Def("load_game_button", YuGfButtonDefAction.StartGame), Def("Quit", YuGfButtonDefAction.ExitApplication));
            // The settings menu reached from the pause menu; four panel buttons and a locale
            // button.
            var settings = Buttons(Panel("Sounds", flow.SoundsPanel), Panel("Graphics", flow.GraphicPanel),
                Panel("Debug", flow.DebugPanel), Panel("Gamepad", flow.GamepadPanel), Def("Русский", YuGfButtonDefAction.LocaleSet));
            // Index 4 is the "Русский" LocaleSet def, so that button switches to "ru".
            settings.buttonDefs[4].locale = "ru";
            // Pause menu order, which the PauseStopsTime test asserts: Resume, Next, Restart,
            // Level, Settings, Main menu.
            flow.PauseButtons = config.pauseMenuButtonsConfig = Buttons(
                Def("Resume", YuGfButtonDefAction.ResumeGame), Def("Next", YuGfButtonDefAction.NextScene),
                Def("Restart", YuGfButtonDefAction.RestartScene), Panel("level_label", flow.LevelPanel),
                Def("Settings", YuGfButtonDefAction.NextMenu), Def("Main menu", YuGfButtonDefAction.ReturnMainMenu));
            // Index 4 is "Settings", a NextMenu def, so it opens the settings buttons as a
            // submenu.
            flow.PauseButtons.buttonDefs[4].nextButtonsConfig = settings;

            // "Menu" gets a warmup with no services, and when it finishes it switches the flow to
            // MainMenu, which opens the title menu.
            flow.Scenes[Menu] = scene => Engine.Set(scene.AddComponent<YuGfWarmupManager>(), "_gameFlowOnFinished", YuGfGameFlowState.MainMenu);
            foreach (var level in Levels)
                flow.Scenes[level] = scene =>
                {
                    // One service is listed twice, so a level warms up for two 0.5 s delays, 1 s
                    // in total; ALevelLoads reads the bar at 1 after about 1.05 s.
                    var warmup = ScriptableObject.CreateInstance<YuGfFakeWarmupService>();
                    Engine.Set(warmup, "_delay", 0.5f);
                    Engine.Set(scene.AddComponent<YuGfWarmupManager>(), "_serviceConfigs", new YuGfWarmupServiceConfig[] { warmup, warmup });
                    // The gameplay container starts inactive; the loading test checks it is still
                    // off during warmup and on once the warmup ends.
                    Engine.Inactive(Engine.Child(scene, "GamePlay")).AddComponent<YuGfGamePlayContainer>();
                };
            // Subscribed before the first LoadScene so that "Menu" itself gets its warmup manager.
            SceneManager.sceneLoaded += (scene, _) => BuildScene(flow, scene.name);

            SceneManager.LoadScene(Menu);
            // The root stays inactive until all its fields are set, because Unity defers Awake and
            // OnEnable on inactive objects; the singletons then initialize with a complete setup.
            var root = Engine.Inactive(new GameObject("GameFlow"));
            Engine.Child(root, "EventSystem").AddComponent<EventSystem>();
            Engine.Set(root.AddComponent<YuGfBootstrap>(), "_config", config);
            root.AddComponent<YuGfGameFlow>();
            var audio = root.AddComponent<YuAuAudio>();
            Engine.Set(audio, "_audioMixer", flow.Mixer);
            // Each mixer group gets its field name as its name, so the groups can be told apart.
            foreach (var group in new[] { "_masterGroup", "_effectGroup", "_voiceGroup", "_worldSfxGroup" })
                Engine.Set(audio, group, new AudioMixerGroup { name = group });
            var sceneManager = root.AddComponent<YuGfSceneManager>();
            flow.LoadingCanvas = Engine.Child(root, "Loading");
            Engine.Set(sceneManager, "_canvas", flow.LoadingCanvas.AddComponent<Canvas>());
            Engine.Set(sceneManager, "_loadingBackImage", Engine.Child(flow.LoadingCanvas, "Back").AddComponent<Image>());
            Engine.Set(sceneManager, "_loadingSplashImage", Engine.Child(flow.LoadingCanvas, "Splash").AddComponent<Image>());
            // The loading bar image is kept on the flow so tests can read its fillAmount.
            Engine.Set(sceneManager, "_loadingProgressImage", flow.Progress = Engine.Child(flow.LoadingCanvas, "Bar").AddComponent<Image>());
            Engine.Set(sceneManager, "_sceneLoadingEffect", Engine.Child(flow.LoadingCanvas, "Effect").AddComponent<YuGfSceneLoadingEffect>());
            var music = root.AddComponent<YuGfMusic>();
            // The music source is kept so tests can check its clip, volume and playing state.
            Engine.Set(music, "_audioSource", flow.Music = Engine.Child(root, "Music").AddComponent<AudioSource>());
            Engine.Set(root.AddComponent<YuGfFps>(), "_fpsText", Engine.Text(root, "Fps"));
            root.AddComponent<YuGfDebug>();
            root.AddComponent<YuGfGraphic>();
            root.AddComponent<YuGfTimeScale>();
            var pauseMenu = root.AddComponent<YuGfPauseMenu>();
            // The pause input is given the pause menu directly; Engine.Tap("Pause") goes through
            // it.
            Engine.Set(root.AddComponent<YuGfPauseInput>(), "_pauseMenu", pauseMenu);
            // Activating the root wakes every singleton at once, and one step lets their first
            // frame run.
            root.SetActive(true);
            EngineLoop.Step();
            return flow;
        }

        private static void BuildScene(Flow flow, string name)
        {
            // A scene with no builder is left as it loaded.
            if (!flow.Scenes.TryGetValue(name, out var build)) return;
            var scene = Engine.SceneRoot();
            // The builder adds its components while the scene root is still inactive, and
            // activation then wakes them with all fields set.
            build(scene);
            scene.SetActive(true);
        }

        /// <summary>Boots and lets the menu's fade end: the title menu is open.</summary>
        private static Flow TitleMenu()
        {
            var flow = Boot();
            // 2.1 s covers the menu warmup and its fade; the tests that follow expect MainMenu
            // after it.
            EngineLoop.RunFor(2.1f);
            return flow;
        }

        /// <summary>Start from the title menu, then the level's warmup and fade; play is on.</summary>
        private static Flow InLevel(int level = 0)
        {
            var flow = TitleMenu();
            Click("load_game_button");
            // 3.2 s covers the level load, the 1 s warmup and the fade into play.
            EngineLoop.RunFor(3.2f);
            if (level == 0) return flow;
            // A level above zero is reached through NextScene, so only 0 and 1 work with the two
            // listed levels.
            YuGfSceneManager.Instance.NextScene();
            EngineLoop.RunFor(3.2f);
            return flow;
        }

        private static YuGfMenuCanvas OpenCanvas() =>
            Object.FindObjectsByType<YuGfMenuCanvas>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Single();

        private static List<YuGfButtonMenu> MenuButtons() =>
            OpenCanvas().GetComponentsInChildren<YuGfButtonMenu>().Where(b => b.gameObject.activeSelf).ToList();

        private static string Title(YuGfButtonMenu button) => button.GetComponentInChildren<TMP_Text>().text;

        private static void Click(string title)
        {
            // Matches on the def's title, which is the key and not the displayed text, so it works
            // in any locale; First throws if no shown button has that title. Submitting the button
            // runs its action, and one step lets the menu react.
            MenuButtons().First(b => b.ButtonDef.title == title).Button.OnSubmit(null);
            EngineLoop.Step();
        }

        [Fact]
        public void BootOpensTheTitleMenuWithLocalizedButtonsAndStartLoadsTheFirstLevel()
        {
            Boot();
            // Straight after boot the flow is still loading, because the menu warmup and fade have
            // not run yet.
            Assert.Equal(YuGfGameFlowState.Loading, YuGfGameFlow.Instance.GameFlow);

            EngineLoop.RunFor(2.1f);

            Assert.Equal(YuGfGameFlowState.MainMenu, YuGfGameFlow.Instance.GameFlow);
            var buttons = MenuButtons();
            Assert.Equal(new[] { "Load game", "Quit" }, buttons.Select(Title));
            // The first button has the UI selection, so a gamepad or keyboard can use the menu at
            // once.
            Assert.Same(buttons[0].gameObject, EventSystem.current.currentSelectedGameObject);
            Assert.True(YuInInput.PlayerDefault.IsUiInputEnabled);

            Click("load_game_button");
            // Two steps are enough for the requested level to become the active scene.
            EngineLoop.Step(2);

            Assert.Equal(Levels[0], SceneManager.GetActiveScene().name);
            // Starting a level leaves the UI input map.
            Assert.False(YuInInput.PlayerDefault.IsUiInputEnabled);
        }

        [Fact]
        public void ALevelLoadsBehindTheLoadingScreenWarmsUpAndFadesIntoPlay()
        {
            var flow = TitleMenu();

            // The load is requested directly, without the title menu.
            YuGfSceneManager.Instance.LoadScene(Levels[0]);

            Assert.True(flow.LoadingCanvas.activeSelf);
            Assert.True(YuInInput.PlayerDefault.Blocked);
            Assert.Equal(YuGfGameFlowState.Loading, YuGfGameFlow.Instance.GameFlow);
            EngineLoop.Step(2);
            Assert.Equal(Levels[0], SceneManager.GetActiveScene().name);
            // Compared to three decimal places; the bar starts at 0.1 before any warmup time has
            // run.
            Assert.Equal(0.1f, flow.Progress.fillAmount, 3);
            var container = Object.FindAnyObjectByType<YuGfGamePlayContainer>(FindObjectsInactive.Include);
            Assert.False(container.gameObject.activeSelf);

            EngineLoop.RunFor(0.55f);
            // After 0.55 s of the 1 s warmup the bar reads 0.55, and after a further 0.5 s it
            // reads 1.
            Assert.Equal(0.55f, flow.Progress.fillAmount, 3);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(1f, flow.Progress.fillAmount, 3);
            Assert.True(container.gameObject.activeSelf);
            // Time is stopped here; the fade still has to finish, and play then has to restore a
            // time scale of 1.
            Time.timeScale = 0f;
            EngineLoop.RunFor(1.9f);
            // At 1.9 s into the fade the loading canvas is still up, and 0.2 s later it is gone.
            Assert.True(flow.LoadingCanvas.activeSelf);

            EngineLoop.RunFor(0.2f);

            Assert.False(flow.LoadingCanvas.activeSelf);
            Assert.False(YuInInput.PlayerDefault.Blocked);
            Assert.Equal(YuGfGameFlowState.Gameplay, YuGfGameFlow.Instance.GameFlow);
            Assert.True(YuGfGameFlow.Instance.IsPlaying);
            Assert.Equal(1f, Time.timeScale);
        }
    
        /// <summary>
        /// Opens the pause menu, clicks each title in turn, and returns the first active component
        /// of type T, which is the panel the path ends on.
        /// </summary>
        private static T Open<T>(params string[] path) where T : Component
        {
            Engine.Tap("Pause");
            foreach (var title in path) Click(title);
            return Object.FindAnyObjectByType<T>(FindObjectsInactive.Exclude);
        }

        [Fact]
        public void PauseStopsTimeOnTheUiMapAndPauseOrResumePlaysOnAtTheDebugTimeScale()
        {
            InLevel();

            Engine.Tap("Pause");

            Assert.True(YuGfGameFlow.Instance.IsPaused);
            Assert.Equal(0f, Time.timeScale);
            Assert.True(YuInInput.PlayerDefault.IsUiInputEnabled);
            // "level_label" shows as "Level" in English.
            Assert.Equal(new[] { "Resume", "Next", "Restart", "Level", "Settings", "Main menu" }, MenuButtons().Select(Title));
            // The debug time scale set while paused is the one that play resumes at.
            YuGfDebug.Instance.TimeScale = YuGfDebug.YuGfDebugTimeScale.X2;

            Engine.Tap("Pause");
            Assert.True(YuGfGameFlow.Instance.IsPlaying);
            // After resuming with the debug scale at X2, time runs at 2.
            Assert.Equal(2f, Time.timeScale);
            Assert.True(YuInInput.PlayerDefault.IsPlayerInputEnabled);
            // A second Pause tap resumes play and closes the menu canvas.
            Assert.False(OpenCanvasExists());

            Engine.Tap("Pause");
            // The Resume button gives the same result as the Pause tap.
            Click("Resume");
            Assert.True(YuGfGameFlow.Instance.IsPlaying);
            Assert.False(OpenCanvasExists());
        }

        private static bool OpenCanvasExists() =>
            Object.FindObjectsByType<YuGfMenuCanvas>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Length > 0;

        [Fact]
        public void PauseMenuRestartReloadsTheLevelAndMainMenuGoesBackToTheTitleMenu()
        {
            // Restart loads the same level again, taking the same 3.2 s as a first load.
            InLevel();

            Engine.Tap("Pause");
            Click("Restart");
            Assert.Equal(YuGfGameFlowState.Loading, YuGfGameFlow.Instance.GameFlow);
            EngineLoop.RunFor(3.2f);
            Assert.Equal(Levels[0], SceneManager.GetActiveScene().name);
            Assert.True(YuGfGameFlow.Instance.IsPlaying);

            Engine.Tap("Pause");
            Click("Main menu");
            // 2.2 s covers the menu load, its warmup and its fade.
            EngineLoop.RunFor(2.2f);

            Assert.Equal(Menu, SceneManager.GetActiveScene().name);
            Assert.Equal(YuGfGameFlowState.MainMenu, YuGfGameFlow.Instance.GameFlow);
            Assert.Equal(new[] { "Load game", "Quit" }, MenuButtons().Select(Title));
        }

        [Fact]
        public void InTheLastLevelThePauseMenuHidesNextSceneAndSelectsTheFirstShownButton()
        {
            InLevel(1);
            Assert.Equal(Levels[1], SceneManager.GetActiveScene().name);

            Engine.Tap("Pause");
            // One more step so the selection settles on the buttons that are shown.
            EngineLoop.Step();

            var buttons = MenuButtons();
            // Level2 is the last listed level, so Next is hidden and the selection moves to the
            // first shown button.
            Assert.DoesNotContain("Next", buttons.Select(b => b.ButtonDef.title));
            Assert.Same(buttons[0].gameObject, EventSystem.current.currentSelectedGameObject);
        }

        [Fact]
        public void SoundsPanelSetsAChannelsMixerLevelKeptForTheNextStartAndPlaysTheTestClips()
        {
            var flow = InLevel();
            var panel = Open<YuGfSoundsPanel>("Settings", "Sounds");
            // In gameplay the music stays stopped while the panel is open.
            EngineLoop.RunFor(0.6f);
            Assert.False(flow.Music.isPlaying);
            // Rows come in YuAuMixerType order, so a channel's value casts straight to its slider
            // or toggle index.
            var sliders = panel.GetComponentsInChildren<YuGfSliderWithVolume>();
            var toggles = panel.GetComponentsInChildren<YuGfToggle>();

            // A slider value of 0.5 shows "50" and puts the "EffectVolume" mixer parameter at -40
            // dB.
            sliders[(int)YuAuMixerType.Effect].slider.value = 0.5f;
            // The Effect toggle plays the debug effect clip on the Effect source only; the Voice
            // source stays silent.
            toggles[(int)YuAuMixerType.Effect].toggle.OnSubmit(null);

            Assert.Equal("50", sliders[(int)YuAuMixerType.Effect].volume.text);
            Assert.True(flow.Mixer.GetFloat("EffectVolume", out var db));
            Assert.Equal(-40f, db, 3);
            var effect = YuAuAudio.Instance.GetAudioSource(YuAuMixerType.Effect);
            Assert.True(effect.isPlaying);
            Assert.Same(flow.Config.debugEffectClip, effect.clip);
            Assert.False(YuAuAudio.Instance.GetAudioSource(YuAuMixerType.Voice).isPlaying);

            // The Master toggle also starts the voice clip, and the debug music clip on the
            // WorldSfx source.
            toggles[(int)YuAuMixerType.Master].toggle.OnSubmit(null);
            Assert.True(YuAuAudio.Instance.GetAudioSource(YuAuMixerType.Voice).isPlaying);
            Assert.Same(flow.Config.debugMusicClip, YuAuAudio.Instance.GetAudioSource(YuAuMixerType.WorldSfx).clip);
            Assert.True(YuAuAudio.Instance.GetAudioSource(YuAuMixerType.WorldSfx).isPlaying);

            // persistentDataPath is put back after Engine.Fresh, so the new audio component reads
            // the settings stored above.
            var saved = Application.persistentDataPath;
            Engine.Fresh();
            Application.persistentDataPath = saved;
            var mixer = new AudioMixer();
            var root = Engine.SceneRoot();
            // A fresh audio component on a new mixer applies the stored Effect level as it wakes:
            // -40 dB and a volume of 0.5.
            Engine.Set(root.AddComponent<YuAuAudio>(), "_audioMixer", mixer);
            root.SetActive(true);
            Assert.True(mixer.GetFloat("EffectVolume", out db));
            Assert.Equal(-40f, db, 3);
            Assert.Equal(0.5f, YuAuAudio.Instance.GetVolume(YuAuMixerType.Effect), 3);
        }

        [Fact]
        public void GraphicsAndDebugPanelsSetTheScreenTheFrameRateCapAndThePlayTimeScale()
        {
            InLevel();
            var graphic = Open<YuGfGraphicPanel>("Settings", "Graphics");

            // The first toggle turns fullscreen off, and dropdown option 2 gives 1280x720.
            graphic.GetComponentInChildren<YuGfToggle>().toggle.OnSubmit(null);
            graphic.GetComponentInChildren<YuGfDropdown>().dropdown.value = 2;

            Assert.False(Screen.fullScreen);
            Assert.Equal((1280, 720), (Screen.width, Screen.height));

            // Back returns to the settings buttons, so Debug can be clicked next.
            Click("Back");
            Click("Debug");
            var dropdowns = Object.FindAnyObjectByType<YuGfDebugPanel>(FindObjectsInactive.Exclude).GetComponentsInChildren<YuGfDropdown>();
            // The frame rate option is found by its text rather than its index, so the assert does
            // not depend on the option order.
            dropdowns[0].dropdown.value = dropdowns[0].dropdown.options.FindIndex(o => o.text == "Limit60");
            // The third debug dropdown sets the play time scale; option 1 gives 0.25 once the
            // Pause tap resumes play.
            dropdowns[2].dropdown.value = 1;
            Engine.Tap("Pause");

            Assert.Equal(60, Application.targetFrameRate);
            Assert.Equal(0.25f, Time.timeScale);
        }

        [Fact]
        public void GamepadPanelSlidersSaveSensitivitiesWithinTheirRange()
        {
            InLevel();
            var sliders = Open<YuGfInputGamepadPanel>("Settings", "Gamepad").GetComponentsInChildren<YuGfSliderWithVolume>();

            // 5 is above the move range, so the value saved is MoveMaxValue; 0.75 is in range and
            // is saved as is, in PlayerPrefs too.
            sliders[0].slider.value = 5f;
            sliders[1].slider.value = 0.75f;

            Assert.Equal(YuInInput.GamepadSettings.MoveMaxValue, YuInInput.GamepadSettings.MoveSensitivity);
            Assert.Equal(0.75f, YuInInput.GamepadSettings.LookSensitivity);
            Assert.Equal(0.75f, PlayerPrefs.GetFloat("Input.Gamepad.LookSensitivity", 0f));
        }

        [Fact]
        public void LocaleButtonSwitchesToRussianAndGoesBackALevel()
        {
            InLevel();
            Engine.Tap("Pause");
            Click("Settings");

            Click("Русский");
            // Two steps let the locale change rebuild the menu.
            EngineLoop.Step(2);

            Assert.Equal("ru", TaltaLorApplication.Current.Get<ITaltaLorLocalization>().Locale);
            // The Level button's title now shows in Russian.
            Assert.Contains("Уровень", MenuButtons().Select(Title));
            // English is set again so later checks on titles read English.
            TaltaLorApplication.Current.Get<ITaltaLorLocalization>().SetLocale("en");
        }

        [Fact]
        public void LevelPanelLoadsThePickedLevel()
        {
            InLevel();
            var panel = Open<YuGfLevelPanel>("level_label");
            var dropdown = panel.GetComponentInChildren<YuGfDropdown>();
            // The dropdown lists the level names in Levels order.
            Assert.Equal(Levels, dropdown.dropdown.options.Select(o => o.text));

            dropdown.dropdown.value = 1;
            // The button row loads the level picked in the dropdown, here index 1, "Level2".
            panel.GetComponentInChildren<YuGfButton>().button.OnSubmit(null);
            EngineLoop.Step(2);

            Assert.Equal(Levels[1], SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void MusicCrossFadesBetweenStateClipsAlsoWithTimeStoppedFollowsAppPauseAndStopsInPlay()
        {
            var flow = Boot();
            // 1.1 s into the boot the loading clip plays at full volume.
            EngineLoop.RunFor(1.1f);
            Assert.Same(flow.Config.loadingClip, flow.Music.clip);
            Assert.Equal(1f, flow.Music.volume, 3);
            // With time stopped, the crossfade below has to run on unscaled time.
            Time.timeScale = 0f;

            EngineLoop.RunFor(1.05f);
            Assert.Equal(YuGfGameFlowState.MainMenu, YuGfGameFlow.Instance.GameFlow);
            Assert.Same(flow.Config.loadingClip, flow.Music.clip);
            // At 2.15 s the state is MainMenu, but the loading clip is still fading out, so its
            // volume is somewhere between 0.1 and 0.9.
            Assert.InRange(flow.Music.volume, 0.1f, 0.9f);
            EngineLoop.RunFor(0.9f);
            // By 3.05 s the main menu clip has faded in to full volume.
            Assert.Same(flow.Config.mainMenuClip, flow.Music.clip);
            Assert.Equal(1f, flow.Music.volume, 3);
            Assert.True(flow.Music.isPlaying);

            // Pausing the application stops the music, and resuming it plays it again.
            EngineLoop.ApplicationPause(true);
            Assert.False(flow.Music.isPlaying);
            EngineLoop.ApplicationPause(false);
            Assert.True(flow.Music.isPlaying);

            Click("load_game_button");
            // 3.7 s takes the game into play, where the music is stopped.
            EngineLoop.RunFor(3.7f);
            Assert.True(YuGfGameFlow.Instance.IsPlaying);
            Assert.False(flow.Music.isPlaying);
        }

        [Fact]
        public void AStateChangeDuringACrossFadePlaysTheRequestedClip()
        {
            var flow = Boot();
            // 2.15 s lands mid crossfade: the state is MainMenu while the loading clip is still
            // fading out.
            EngineLoop.RunFor(2.15f);
            Assert.Equal(YuGfGameFlowState.MainMenu, YuGfGameFlow.Instance.GameFlow);
            Assert.Same(flow.Config.loadingClip, flow.Music.clip);

            Click("load_game_button");
            // A new state during the fade still ends on that state's clip: Loading plays its clip
            // at full volume.
            EngineLoop.RunFor(1.2f);
            Assert.Equal(YuGfGameFlowState.Loading, YuGfGameFlow.Instance.GameFlow);
            Assert.Same(flow.Config.loadingClip, flow.Music.clip);
            Assert.Equal(1f, flow.Music.volume, 3);
            Assert.True(flow.Music.isPlaying);
        }

        [Fact]
        public void PrefabPoolTakesARentedCopyBackAfterTheDelay()
        {
            Engine.Fresh();
            var root = Engine.SceneRoot();
            // The pool keeps its copies under the "Container" child.
            Engine.Set(root.AddComponent<YuGfPrefabPool>(), "_container", Engine.Child(root, "Container").transform);
            var prefab = new GameObject("Spark").transform;
            root.SetActive(true);
            EngineLoop.Step();

            var spark = YuGfPrefabPool.Instance.PrefabRentAndReturnDelay(prefab, Vector3.one, Quaternion.identity, 0.5f);
            // Unity's == on Vector3 compares within a small tolerance, so the assert checks the
            // placement rather than the exact floats.
            Assert.True(Vector3.one == spark.position);
            // The copy is still active at 0.45 s, and it is taken back, so inactive, by 0.55 s,
            // after the 0.5 s delay.
            EngineLoop.RunFor(0.45f);
            Assert.True(spark.gameObject.activeSelf);

            EngineLoop.RunFor(0.1f);
            Assert.False(spark.gameObject.activeSelf);
        }

        [Fact]
        public void WarmupServicesLoadClipsPlayAndClearParticleSystemsAndDestroyTheirPrefabCopies()
        {
            var flow = TitleMenu();
            var clip = Clip("Steps");
            // Unloading the audio data first means the Loaded state asserted below comes from the
            // warmup.
            clip.UnloadAudioData();
            ParticleSystem sparks = null;
            // Replaced after boot, so the next load of "Level1" warms up this clip and these
            // particle systems instead of the timed services.
            flow.Scenes[Levels[0]] = scene =>
            {
                sparks = Engine.Child(scene, "Sparks").AddComponent<ParticleSystem>();
                var clips = ScriptableObject.CreateInstance<YuGfAudioClipWarmupService>();
                Engine.Set(clips, "_clips", new[] { clip });
                var particles = ScriptableObject.CreateInstance<YuGfParticleSystemWarmupService>();
                var prefab = Engine.Child(flow.Prefabs, "Burst");
                prefab.AddComponent<ParticleSystem>();
                // The Probe counts how many copies of the prefab are created and destroyed.
                prefab.AddComponent<TimelineWarmupTests.Probe>();
                Engine.Set(particles, "_prefabs", new[] { prefab });
                Engine.Set(scene.AddComponent<YuGfWarmupManager>(), "_serviceConfigs", new YuGfWarmupServiceConfig[] { clips, particles });
            };
            (TimelineWarmupTests.Probe.Created, TimelineWarmupTests.Probe.Destroyed) = (0, 0);

            Click("load_game_button");
            var played = false;
            // 150 single steps cover the load and warmup; playing is only true for a short time,
            // so it is OR-ed in on every step.
            for (var i = 0; i < 150; i++)
            {
                EngineLoop.Step();
                played |= sparks != null && sparks.isPlaying;
            }

            Assert.Equal(AudioDataLoadState.Loaded, clip.loadState);
            Assert.True(played);
            Assert.True(sparks.isStopped);
            // The copy the warmup made of "Burst" was created once and destroyed once, and the
            // scene's own "Sparks" played and ended stopped.
            Assert.Equal((1, 1), (TimelineWarmupTests.Probe.Created, TimelineWarmupTests.Probe.Destroyed));
            Assert.Equal(1f, flow.Progress.fillAmount);
        }

        [Fact]
        public void ALoadAskedForDuringALoadIsDropped()
        {
            TitleMenu();

            YuGfSceneManager.Instance.LoadScene(Levels[0]);
            // The second request comes while the first is still loading, so it is dropped and
            // Level1 stays active.
            YuGfSceneManager.Instance.LoadScene(Levels[1]);
            EngineLoop.RunFor(3.2f);

            Assert.Equal(Levels[0], SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ThereIsANextSceneOnlyFromAListedLevelBeforeTheLast()
        {
            TitleMenu();
            // "Menu" is not a listed level, so it has no next scene.
            Assert.False(YuGfSceneManager.Instance.IsNextScene(out _));

            Click("load_game_button");
            EngineLoop.Step(2);
            Assert.True(YuGfSceneManager.Instance.IsNextScene(out var next));
            Assert.Equal(Levels[1], next);

            YuGfSceneManager.Instance.NextScene();
            EngineLoop.RunFor(3.2f);
            // Level2 is the last entry, so it has no next scene either.
            Assert.False(YuGfSceneManager.Instance.IsNextScene(out _));
        }

        [Fact]
        public void AFadeCutShortByANewOneNeverCompletes()
        {
            TitleMenu();
            // The loading screen is shown, so the fades have something to run on.
            YuGfSceneManager.Instance.ShowLoading = true;
            var (first, second) = (0, 0);

            YuGfSceneManager.Instance.Fadeout(1f, () => first++);
            EngineLoop.RunFor(0.5f);
            // The second fade starts halfway through the first; only the second calls back, and
            // only once.
            YuGfSceneManager.Instance.Fadeout(1f, () => second++);
            EngineLoop.RunFor(2f);

            Assert.Equal((0, 1), (first, second));
        }

        [Fact]
        public void APanelButtonWithoutAPanelIsIgnored()
        {
            var flow = InLevel();
            // The pause buttons are swapped before the pause menu builds its buttons, so the menu
            // uses the new list.
            flow.PauseButtons.buttonDefs = new[] { Panel("Empty", null), Def("Resume", YuGfButtonDefAction.ResumeGame) };
            Engine.Tap("Pause");

            // The panel button with no panel does nothing; the menu stays open, so Resume can be
            // clicked on it.
            Click("Empty");
            Click("Resume");

            Assert.True(YuGfGameFlow.Instance.IsPlaying);
            Engine.Tap("Pause");
            // After the ignored click the pause menu still shows both buttons in their order.
            Assert.Equal(new[] { "Empty", "Resume" }, MenuButtons().Select(Title));
        }

        [Fact]
        public void TimeRunsOnlyWhilePlaying()
        {
            InLevel();
            var gameFlow = YuGfGameFlow.Instance;

            // Time stops for pause and loading, and runs at 1 while playing.
            gameFlow.SetPause();
            Assert.Equal(0f, Time.timeScale);
            gameFlow.SetPlaying();
            Assert.Equal(1f, Time.timeScale);
            gameFlow.SetLoading();
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void GameplayChangesReachTheEventBusListener()
        {
            var listener = new YuGfGamePlayEventBusListener();
            var seen = new List<(YuGfGamePlayState, YuGfGamePlayState)>();
            listener.OnEvent += e => seen.Add((e.OldPlayState, e.NewPlayState));
            // Subscribed before the boot, so every gameplay change from the first load onward is
            // caught.
            listener.Subscribe();

            InLevel();
            Engine.Tap("Pause");
            // Unsubscribed before the assert, so no later events reach the list.
            listener.Unsubscribe();

            // Only two changes arrive: play starts when the level's fade ends, and the Pause tap
            // pauses it.
            Assert.Equal(new[] { (YuGfGamePlayState.None, YuGfGamePlayState.Playing), (YuGfGamePlayState.Playing, YuGfGamePlayState.Pause) }, seen);
        }
    }
}
