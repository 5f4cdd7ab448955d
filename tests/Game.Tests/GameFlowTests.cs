using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Solbetor.Audio;
using Solbetor.Core;
using Solbetor.ExtInput;
using Solbetor.GameFlow;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// The boot scene holds the flow singletons on one kept root; "Menu" and the levels hold a warmup manager, built
    /// when the scene loads. Prefabs sit under an inactive kept holder.
    /// </summary>
    public class GameFlowTests
    {
        private const string Menu = "Menu";
        private static readonly string[] Levels = { "Level1", "Level2" };

        private sealed class Flow
        {
            public YuGfBootstrapConfig Config;
            public GameObject Prefabs;
            public AudioMixer Mixer;
            public Image Progress;
            public GameObject LoadingCanvas;
            public AudioSource Music;
            public YuGfMenuButtonsConfig PauseButtons;
            public YuGfPanelMenu SoundsPanel, GraphicPanel, DebugPanel, LevelPanel, GamepadPanel;
            public readonly Dictionary<string, Action<GameObject>> Scenes = new();
        }

        private static AudioClip Clip(string name) => AudioClip.Create(name, 44100 * 30, 1, 44100, false);

        private static T Row<T>(Flow flow, string name, Action<T, GameObject> fill) where T : Component
        {
            var go = Engine.Child(flow.Prefabs, name);
            go.AddComponent<RectTransform>();
            var row = go.AddComponent<T>();
            fill(row, go);
            return row;
        }

        private static TMP_Text Text(GameObject parent, string name = "Text") => Engine.Child(parent, name).AddComponent<TextMeshProUGUI>();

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

        private static YuGfMenuButtonsConfig.ButtonDef Def(string title, YuGfButtonDefAction action) => new() { title = title, action = action };

        /// <summary>Loads "Menu" as the first scene with the flow root in it; its warmup opens the title menu after the fade.</summary>
        private static Flow Boot()
        {
            Engine.Boot();
            Engine.Fresh();
            // The game's async void Start methods run on the frame loop; the test runner must not wait for them.
            SynchronizationContext.SetSynchronizationContext(null);
            TaltaLorApplication.Current.Get<ITaltaLorLocalization>().SetLocale("en");
            var flow = new Flow { Prefabs = Engine.Inactive(new GameObject("Prefabs")), Mixer = new AudioMixer() };
            Object.DontDestroyOnLoad(flow.Prefabs);

            var buttonPrefab = Row<YuGfButtonMenu>(flow, "ButtonMenu", (b, go) =>
            {
                Engine.Set(b, "_button", go.AddComponent<Button>());
                Engine.Set(b, "_text", Text(go));
            });
            var titlePrefab = Row<YuGfTitleMenu>(flow, "TitleMenu", (t, go) => Engine.Set(t, "_text", Text(go)));
            var canvasGo = Engine.Child(flow.Prefabs, "MenuCanvas");
            var canvas = canvasGo.AddComponent<Canvas>();
            var menuCanvas = canvasGo.AddComponent<YuGfMenuCanvas>();
            var controller = canvasGo.AddComponent<YuGfMenuController>();
            Engine.Set(controller, "_menusLayoutGroup", Engine.Child(canvasGo, "Menus").AddComponent<VerticalLayoutGroup>());
            Engine.Set(menuCanvas, "_canvas", canvas);
            Engine.Set(menuCanvas, "_controller", controller);
            foreach (var image in new[] { "_backgroundImage", "_headerImage", "_footerImage" })
                Engine.Set(menuCanvas, image, Engine.Child(canvasGo, image).AddComponent<Image>());

            var toggle = Row<YuGfToggle>(flow, "Toggle", (t, go) => (t.toggle, t.label) = (go.AddComponent<Toggle>(), Text(go)));
            var slider = Row<YuGfSliderWithVolume>(flow, "Slider", (s, go) => (s.slider, s.label, s.volume) = (go.AddComponent<Slider>(), Text(go), Text(go, "Volume")));
            var dropdown = Row<YuGfDropdown>(flow, "Dropdown", (d, go) => (d.dropdown, d.label, d.dropdownLabel) = (go.AddComponent<TMP_Dropdown>(), Text(go), Text(go, "Caption")));
            var button = Row<YuGfButton>(flow, "Button", (b, go) => (b.button, b.label) = (go.AddComponent<Button>(), Text(go)));
            flow.SoundsPanel = Panel<YuGfSoundsPanel>(flow, ("_sliderWithVolumePrefab", slider), ("_togglePrefab", toggle));
            flow.GraphicPanel = Panel<YuGfGraphicPanel>(flow, ("_togglePrefab", toggle), ("_dropdownPrefab", dropdown), ("_sliderWithVolumePrefab", slider));
            flow.DebugPanel = Panel<YuGfDebugPanel>(flow, ("_togglePrefab", toggle), ("_dropdownPrefab", dropdown));
            flow.LevelPanel = Panel<YuGfLevelPanel>(flow, ("_dropdownPrefab", dropdown), ("_buttonPrefab", button));
            flow.GamepadPanel = Panel<YuGfInputGamepadPanel>(flow, ("_sliderWithVolumePrefab", slider));

            var config = flow.Config = ScriptableObject.CreateInstance<YuGfBootstrapConfig>();
            config.menuCanvasSettings.canvasPrefab = menuCanvas;
            config.menuCanvasSettings.buttonMenuPrefab = buttonPrefab;
            config.menuCanvasSettings.titleMenuPrefab = titlePrefab;
            config.mainMenuSceneName = Menu;
            config.levelSceneNames = Levels;
            (config.mainMenuClip, config.loadingClip, config.pauseMenuClip) = (Clip("MainMenu"), Clip("Loading"), Clip("Pause"));
            (config.debugEffectClip, config.debugVoiceClip, config.debugMusicClip) = (Clip("Effect"), Clip("Voice"), Clip("Music"));
            config.mainMenu.menuButtonsConfig = Buttons(Def("load_game_button", YuGfButtonDefAction.StartGame), Def("Quit", YuGfButtonDefAction.ExitApplication));
            flow.PauseButtons = config.pauseMenuButtonsConfig = Buttons(
                Def("Resume", YuGfButtonDefAction.ResumeGame), Def("Next", YuGfButtonDefAction.NextScene),
                Def("Restart", YuGfButtonDefAction.RestartScene), Def("level_label", YuGfButtonDefAction.PanelPrefab),
                Def("Main menu", YuGfButtonDefAction.ReturnMainMenu));
            config.pauseMenuButtonsConfig.buttonDefs[3].panelPrefab = flow.LevelPanel;

            flow.Scenes[Menu] = scene => Engine.Set(scene.AddComponent<YuGfWarmupManager>(), "_gameFlowOnFinished", YuGfGameFlowState.MainMenu);
            foreach (var level in Levels)
                flow.Scenes[level] = scene =>
                {
                    var warmup = ScriptableObject.CreateInstance<YuGfFakeWarmupService>();
                    Engine.Set(warmup, "_delay", 0.5f);
                    Engine.Set(scene.AddComponent<YuGfWarmupManager>(), "_serviceConfigs", new YuGfWarmupServiceConfig[] { warmup, warmup });
                    Engine.Inactive(Engine.Child(scene, "GamePlay")).AddComponent<YuGfGamePlayContainer>();
                };
            SceneManager.sceneLoaded += (scene, _) => BuildScene(flow, scene.name);

            SceneManager.LoadScene(Menu);
            var root = Engine.Inactive(new GameObject("GameFlow"));
            Engine.Child(root, "EventSystem").AddComponent<EventSystem>();
            Engine.Set(root.AddComponent<YuGfBootstrap>(), "_config", config);
            root.AddComponent<YuGfGameFlow>();
            var audio = root.AddComponent<YuAuAudio>();
            Engine.Set(audio, "_audioMixer", flow.Mixer);
            foreach (var group in new[] { "_masterGroup", "_effectGroup", "_voiceGroup", "_worldSfxGroup" })
                Engine.Set(audio, group, new AudioMixerGroup { name = group });
            var sceneManager = root.AddComponent<YuGfSceneManager>();
            flow.LoadingCanvas = Engine.Child(root, "Loading");
            Engine.Set(sceneManager, "_canvas", flow.LoadingCanvas.AddComponent<Canvas>());
            Engine.Set(sceneManager, "_loadingBackImage", Engine.Child(flow.LoadingCanvas, "Back").AddComponent<Image>());
            Engine.Set(sceneManager, "_loadingSplashImage", Engine.Child(flow.LoadingCanvas, "Splash").AddComponent<Image>());
            Engine.Set(sceneManager, "_loadingProgressImage", flow.Progress = Engine.Child(flow.LoadingCanvas, "Bar").AddComponent<Image>());
            Engine.Set(sceneManager, "_sceneLoadingEffect", Engine.Child(flow.LoadingCanvas, "Effect").AddComponent<YuGfSceneLoadingEffect>());
            var music = root.AddComponent<YuGfMusic>();
            Engine.Set(music, "_audioSource", flow.Music = Engine.Child(root, "Music").AddComponent<AudioSource>());
            Engine.Set(root.AddComponent<YuGfFps>(), "_fpsText", Text(root, "Fps"));
            root.AddComponent<YuGfDebug>();
            root.AddComponent<YuGfGraphic>();
            root.AddComponent<YuGfTimeScale>();
            var pauseMenu = root.AddComponent<YuGfPauseMenu>();
            Engine.Set(root.AddComponent<YuGfPauseInput>(), "_pauseMenu", pauseMenu);
            root.SetActive(true);
            EngineLoop.Step();
            return flow;
        }

        private static void BuildScene(Flow flow, string name)
        {
            if (!flow.Scenes.TryGetValue(name, out var build)) return;
            var scene = Engine.SceneRoot();
            build(scene);
            scene.SetActive(true);
        }

        /// <summary>Boots and lets the menu's fade end: the title menu is open.</summary>
        private static Flow TitleMenu()
        {
            var flow = Boot();
            EngineLoop.RunFor(2.1f);
            return flow;
        }

        /// <summary>Boots straight into the level: loads it, runs its warmup and fade; play is on.</summary>
        private static Flow InLevel(int level = 0)
        {
            var flow = TitleMenu();
            YuGfSceneManager.Instance.LoadScene(Levels[level]);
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
            MenuButtons().First(b => b.ButtonDef.title == title).Button.OnSubmit(null);
            EngineLoop.Step();
        }

        /// <summary>Esc on the keyboard: the Pause action of whichever map is on.</summary>
        private static void PressPause()
        {
            Keyboard.current.Press("Pause");
            EngineLoop.Step();
            Keyboard.current.Release("Pause");
            EngineLoop.Step();
        }

        [Fact]
        public void BootOpensTheTitleMenuWithLocalizedButtonsAndStartLoadsTheFirstLevel()
        {
            Boot();
            Assert.Equal(YuGfGameFlowState.Loading, YuGfGameFlow.Instance.GameFlow);

            EngineLoop.RunFor(2.1f);

            Assert.Equal(YuGfGameFlowState.MainMenu, YuGfGameFlow.Instance.GameFlow);
            var buttons = MenuButtons();
            Assert.Equal(new[] { "Load game", "Quit" }, buttons.Select(Title));
            Assert.Same(buttons[0].gameObject, EventSystem.current.currentSelectedGameObject);
            Assert.True(YuInInput.PlayerDefault.IsUiInputEnabled);

            Click("load_game_button");
            EngineLoop.Step(2);

            Assert.Equal(Levels[0], SceneManager.GetActiveScene().name);
            Assert.False(YuInInput.PlayerDefault.IsUiInputEnabled);
        }

        [Fact]
        public void ALevelLoadsBehindTheLoadingScreenWarmsUpAndFadesIntoPlay()
        {
            var flow = TitleMenu();

            YuGfSceneManager.Instance.LoadScene(Levels[0]);

            Assert.True(flow.LoadingCanvas.activeSelf);
            Assert.True(YuInInput.PlayerDefault.Blocked);
            Assert.Equal(YuGfGameFlowState.Loading, YuGfGameFlow.Instance.GameFlow);
            EngineLoop.Step(2);
            Assert.Equal(Levels[0], SceneManager.GetActiveScene().name);
            Assert.Equal(0.1f, flow.Progress.fillAmount, 3);
            var container = Object.FindAnyObjectByType<YuGfGamePlayContainer>(FindObjectsInactive.Include);
            Assert.False(container.gameObject.activeSelf);

            EngineLoop.RunFor(0.55f);
            Assert.Equal(0.55f, flow.Progress.fillAmount, 3);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(1f, flow.Progress.fillAmount, 3);
            Assert.True(container.gameObject.activeSelf);
            Time.timeScale = 0f;
            EngineLoop.RunFor(1.9f);
            Assert.True(flow.LoadingCanvas.activeSelf);

            EngineLoop.RunFor(0.2f);

            Assert.False(flow.LoadingCanvas.activeSelf);
            Assert.False(YuInInput.PlayerDefault.Blocked);
            Assert.Equal(YuGfGameFlowState.Gameplay, YuGfGameFlow.Instance.GameFlow);
            Assert.True(YuGfGameFlow.Instance.IsPlaying);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}

