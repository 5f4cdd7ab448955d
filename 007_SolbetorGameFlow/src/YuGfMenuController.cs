/*
 * Builds and navigates a menu inside a layout group. InitMenuConfig stores the canvas and configs
 * once and builds the root level. Each level is rebuilt from scratch: children are destroyed, a
 * title row is added for the parent button if there is one, then either one button per ButtonDef
 * or a panel plus a generated back button. Clicks return through ButtonDefOnClick, which leaves
 * the menu, raises an event, or descends after pushing the current level onto _menuHistory so
 * PrevMenu can restore it.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Solbetor.Core;
using Solbetor.ExtInput;

namespace Solbetor.GameFlow
{
    public class YuGfMenuController : TaltaLorMonoBehaviour
    {
        public event Action OnResumeClick;
        public event Action OnStartGameClick;
        public event Action OnReturnMainMenuClick;

        [SerializeField] private LayoutGroup _menusLayoutGroup;

        private YuGfMenuButtonsConfig _buttonsConfig;
        private Canvas _canvas;
        private GameObject _firstButton;

        private readonly Stack<MenuHistoryItem> _menuHistory = new();
        /// <summary>
        /// The def whose title heads the current level. It is null at the root, where no title row
        /// is created.
        /// </summary>
        private YuGfMenuButtonsConfig.ButtonDef _parentButtonDef;
        private YuGfMenuButtonsConfig.ButtonDef[] _currentButtonDefs;
        private YuGfBootstrapConfig _config;
        private ITaltaLorLocalization _localization;

        private void Awake() => _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();

        /// <summary>
        /// Each time the menu is shown, input switches to the UI map, NextScene buttons are hidden
        /// if there is no next scene, and the first visible button is selected. OnDisable switches
        /// back to the player map.
        /// </summary>
        private void OnEnable()
        {
            YuInInput.PlayerDefault.SwitchMapToUI();
            HideNextSceneIfNotExists();
            SelectFirstGameObject();
        }

        private void OnDisable() => YuInInput.PlayerDefault.SwitchMapToPlayer();

        /// <summary>
        /// Restores a selection whenever the event system has none, so navigation input always has
        /// a target.
        /// </summary>
        private void LateUpdate()
        {
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == null)
                SelectFirstGameObject();
        }

        private bool _initialized;

        /// <summary>
        /// Runs only once. Later calls are ignored even with different configs, so the first caller
        /// decides the root menu.
        /// </summary>
        public void InitMenuConfig(Canvas canvas, YuGfBootstrapConfig config, YuGfMenuButtonsConfig buttonsConfig)
        {
            if (_initialized) return;

            _initialized = true;

            _canvas = canvas;
            _config = config;
            _buttonsConfig = buttonsConfig;

            ResetAndReCreateButtons();
        }

        /// <summary>
        /// Returns to the root level and discards the history. YuGfPauseMenu calls this each time
        /// the game pauses.
        /// </summary>
        public void ResetAndReCreateButtons()
        {
            _menuHistory.Clear();
            _parentButtonDef = null;
            _currentButtonDefs = _buttonsConfig.buttonDefs;
            ReCreateButtons();
        }

        private void CreateTitleMenu(string title)
        {
            var instantiateTitleMenu =
                Instantiate(_config.menuCanvasSettings.titleMenuPrefab, _menusLayoutGroup.transform);
            instantiateTitleMenu.Title = title;
        }

        /// <summary>
        /// Example: a root of [Play, Options] where Options is a NextMenu to [Sound, Back]. After
        /// Options is clicked, this builds a title row reading Options, then Sound and Back, and
        /// Sound becomes _firstButton as index 0.
        /// </summary>
        private void ReCreateButtons()
        {
            ClearAllChildren();

            if (_parentButtonDef != null) CreateTitleMenu(_parentButtonDef.title);

            for (var index = 0; index < _currentButtonDefs.Length; index++)
            {
                var buttonDef = _currentButtonDefs[index];
                var instantiate = Instantiate(_config.menuCanvasSettings.buttonMenuPrefab, _menusLayoutGroup.transform);
                instantiate.SetButtonDef(buttonDef);
                instantiate.OnClick += ButtonDefOnClick;
                if (index == 0) _firstButton = instantiate.gameObject;
            }

            HideNextSceneIfNotExists();
            SelectFirstGameObject();
        }

        /// <summary>
        /// A NextScene button is hidden when YuGfSceneManager reports no next scene. The second
        /// pass then picks the first button that is still active as the one to select. The title
        /// row has no YuGfButtonMenu, so it is skipped.
        /// </summary>
        private void HideNextSceneIfNotExists()
        {
            foreach (Transform item in _menusLayoutGroup.transform)
                if (item.TryGetComponent<YuGfButtonMenu>(out var buttonMenu) &&
                    buttonMenu.ButtonDef.action == YuGfButtonDefAction.NextScene &&
                    !TaltaLorSingletonBase<YuGfSceneManager>.Instance.IsNextScene(out _))
                    buttonMenu.gameObject.SetActive(false);

            var isChangeSelected = false;
            foreach (Transform item in _menusLayoutGroup.transform)
                if (item.TryGetComponent<YuGfButtonMenu>(out var buttonMenu) && buttonMenu.gameObject.activeSelf &&
                    !isChangeSelected)
                {
                    isChangeSelected = true;
                    _firstButton = buttonMenu.gameObject;
                }
        }

        /// <summary>
        /// A panel level has no ButtonDefs. Its only button is a generated back button with the
        /// PrevMenu action, titled through back_menu_key, and that button becomes the selection.
        /// </summary>
        private void ReCreatePanel(YuGfPanelMenu panelPrefab)
        {
            ClearAllChildren();

            if (_parentButtonDef != null) CreateTitleMenu(_parentButtonDef.title);

            // Setting Config raises the panel's OnConfig, so the panel's own components receive
            // the bootstrap config right after creation.
            var panelMenu = Instantiate(panelPrefab, _menusLayoutGroup.transform);
            panelMenu.Config = _config;

            var instantiate = Instantiate(_config.menuCanvasSettings.buttonMenuPrefab, _menusLayoutGroup.transform);
            instantiate.SetButtonDef(new YuGfMenuButtonsConfig.ButtonDef()
            {
                title = _localization.Get("back_menu_key"), action = YuGfButtonDefAction.PrevMenu,
            });
            instantiate.OnClick += ButtonDefOnClick;
            _firstButton = instantiate.gameObject;

            SelectFirstGameObject();
        }

        private void SelectFirstGameObject()
        {
            if (_firstButton == null || EventSystem.current == null) return;
            EventSystem.current.SetSelectedGameObject(_firstButton);
        }

        /// <summary>
        /// Each button is unsubscribed before it is destroyed, so a dying button cannot call back
        /// into this controller. Destroy only takes effect at the end of the frame.
        /// </summary>
        private void ClearAllChildren()
        {
            _firstButton = null;

            foreach (Transform item in _menusLayoutGroup.transform)
            {
                if (item.TryGetComponent<YuGfButtonMenu>(out var buttonMenu)) buttonMenu.OnClick -= ButtonDefOnClick;
                // Hidden at once, so the search for the first visible button skips it.
                item.gameObject.SetActive(false);
                Destroy(item.gameObject);
            }
        }

        /// <summary>
        /// Must run before _parentButtonDef and _currentButtonDefs change, since it saves their
        /// current values.
        /// </summary>
        private void PushHistory() => _menuHistory.Push(new MenuHistoryItem(_parentButtonDef, _currentButtonDefs));

        private void CloseMenu() => _canvas.gameObject.SetActive(false);

        /// <summary>
        /// Actions that leave the menu close the canvas first and then load a scene or raise an
        /// event. OpenUrl and ExitApplication leave the menu open. PanelPrefab and NextMenu return
        /// early when their target is missing, so no history entry is pushed for them.
        /// </summary>
        private void ButtonDefOnClick(YuGfMenuButtonsConfig.ButtonDef buttonDef)
        {
            switch (buttonDef.action)
            {
                case YuGfButtonDefAction.LoadScene:
                    CloseMenu();
                    TaltaLorSingletonBase<YuGfSceneManager>.Instance.LoadScene(buttonDef.sceneName);
                    break;
                case YuGfButtonDefAction.NextScene:
                    CloseMenu();
                    TaltaLorSingletonBase<YuGfSceneManager>.Instance.NextScene();
                    break;
                case YuGfButtonDefAction.RestartScene:
                    CloseMenu();
                    TaltaLorSingletonBase<YuGfSceneManager>.Instance.RestartScene();
                    break;
                case YuGfButtonDefAction.OpenUrl:
                    TaltaLorApplicationHelper.OpenURL(buttonDef.url);
                    break;
                case YuGfButtonDefAction.PanelPrefab:
                    if (buttonDef.panelPrefab == null) return;
                    PushHistory();
                    _parentButtonDef = buttonDef;
                    _currentButtonDefs = Array.Empty<YuGfMenuButtonsConfig.ButtonDef>();
                    ReCreatePanel(buttonDef.panelPrefab);
                    break;
                case YuGfButtonDefAction.NextMenu:
                    if (buttonDef.nextButtonsConfig == null) return;
                    PushHistory();
                    _parentButtonDef = buttonDef;
                    _currentButtonDefs = buttonDef.nextButtonsConfig.buttonDefs;
                    ReCreateButtons();
                    break;
                case YuGfButtonDefAction.PrevMenu:
                    PrevMenuExecute();
                    break;
                case YuGfButtonDefAction.ResumeGame:
                    CloseMenu();
                    OnResumeClick?.Invoke();
                    break;
                case YuGfButtonDefAction.StartGame:
                    CloseMenu();
                    OnStartGameClick?.Invoke();
                    break;
                case YuGfButtonDefAction.ReturnMainMenu:
                    CloseMenu();
                    OnReturnMainMenuClick?.Invoke();
                    break;
                case YuGfButtonDefAction.ExitApplication:
                    TaltaLorApplicationHelper.QuitBuildAndEditor();
                    break;
                case YuGfButtonDefAction.LocaleSet:
                    SetLocaleAsync(buttonDef.locale).Forget();
                    break;
            }
        }

        /// <summary>
        /// After the locale changes, the menu goes back one level. Rebuilding calls SetButtonDef
        /// again, which looks up every title in the new locale.
        /// </summary>
        private async UniTask SetLocaleAsync(string locale)
        {
            var localizationService = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();
            await localizationService.SetLocaleAsync(locale);
            PrevMenuExecute();
        }

        /// <summary>
        /// Pops one level, or falls back to the root config when the history is empty, for example
        /// on a PrevMenu button in the root list.
        /// </summary>
        private void PrevMenuExecute()
        {
            if (_menuHistory.Count == 0)
            {
                _parentButtonDef = null;
                _currentButtonDefs = _buttonsConfig.buttonDefs;
            }
            else
            {
                var item = _menuHistory.Pop();
                _parentButtonDef = item.ParentButton;
                _currentButtonDefs = item.Buttons;
            }

            ReCreateButtons();
        }

        private void OnDestroy() => ClearAllChildren();

        private readonly struct MenuHistoryItem
        {
            public readonly YuGfMenuButtonsConfig.ButtonDef ParentButton;
            public readonly YuGfMenuButtonsConfig.ButtonDef[] Buttons;

            public MenuHistoryItem(YuGfMenuButtonsConfig.ButtonDef parentButton,
                YuGfMenuButtonsConfig.ButtonDef[] buttons)
            {
                ParentButton = parentButton;
                Buttons = buttons;
            }
        }
    }
}
