/*
 * Asset that describes one menu level as an ordered list of ButtonDefs. Each def pairs a
 * localization-key title with an action and the single extra field that action reads in
 * YuGfMenuController: sceneName for LoadScene, url for OpenUrl, locale for LocaleSet, panelPrefab
 * for PanelPrefab, or nextButtonsConfig for NextMenu.
 */
using System;
using System.Linq;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Editors;

namespace Solbetor.GameFlow
{
    [CreateAssetMenu(fileName = "YuGfMenuButtonsConfig", menuName = "Solbetor/GameFlow/New YuGfMenuButtonsConfig")]
    public class YuGfMenuButtonsConfig : TaltaLorScriptableObject
    {
        public ButtonDef[] buttonDefs;

        /// <summary>
        /// Feeds the sceneName dropdown, which finds this method by the string name given to
        /// YuEdDropdown. The leading empty entry lets a def choose no scene.
        /// </summary>
        private string[] GetListScenes() => TaltaLorSceneHelper.GetListScenes().Prepend(string.Empty).ToArray();

        [Serializable]
        public class ButtonDef
        {
            public string title;
            public YuGfButtonDefAction action;

            public string url;

            public string locale;

            [YuEdDropdown("GetListScenes")]
            public string sceneName;

            public YuGfPanelMenu panelPrefab;

            public YuGfMenuButtonsConfig nextButtonsConfig;

            private bool IsLocale => action == YuGfButtonDefAction.LocaleSet;
            private bool IsLaunchUrl => action == YuGfButtonDefAction.OpenUrl;
            private bool IsLaunchPanelPrefab => action == YuGfButtonDefAction.PanelPrefab;
            private bool IsLaunchScene => action == YuGfButtonDefAction.LoadScene;
            private bool IsNextMenu => action == YuGfButtonDefAction.NextMenu;

            private void OnActionChanged()
            {
                locale = string.Empty;
                url = string.Empty;
                sceneName = string.Empty;
                panelPrefab = null;
                nextButtonsConfig = null;
            }
        }
    }
}
