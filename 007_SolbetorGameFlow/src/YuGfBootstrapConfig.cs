/*
 * Asset holding game-flow settings that other components read. For example, YuGfButton reads
 * menuCanvasSettings.buttonColorBlock in Awake through the bootstrap singleton's Config. The
 * nested settings class groups the menu prefabs, colours and sprites.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    /// <summary>
    /// Shared game-flow settings: menu look and prefabs, menus, music clips and the scene list.
    /// </summary>
    [CreateAssetMenu(fileName = "YuGfBootstrapConfig", menuName = "Solbetor/GameFlow/New YuGfBootstrapConfig")]
    public class YuGfBootstrapConfig : TaltaLorScriptableObject
    {
        [Serializable]
        public class YuGfMenuCanvasSettings
        {
            public YuGfMenuCanvas canvasPrefab;
            public YuGfTitleMenu titleMenuPrefab;
            public YuGfButtonMenu buttonMenuPrefab;

            /// <summary>
            /// Starts as Unity's standard ColorBlock, so buttons keep stock tinting until the asset
            /// overrides it.
            /// </summary>
            public ColorBlock buttonColorBlock = ColorBlock.defaultColorBlock;
            public Color textColor = Color.white;
            public Color textSelectedColor = Color.yellow;
            public Color textTitleMenuColor = Color.white;
            public Color loadingFailColor = Color.gray;
            public Color loadingSuccessColor = Color.white;

            public Sprite backgroundSprite;
            public Sprite titleSprite;
            public Sprite pauseTitleSprite;
            public Sprite failTitleSprite;
            public Sprite completeTitleSprite;
            public Sprite gameOverTitleSprite;
            public Sprite logoSprite;
            public Sprite loadingSprite;

            /// <summary>
            /// Selected rows get textSelectedColor (yellow by default) and all others get textColor
            /// (white by default).
            /// </summary>
            public Color GetTextColor(bool selected) => selected ? textSelectedColor : textColor;
        }

        public YuGfMenuCanvasSettings menuCanvasSettings;

        /// <summary>
        /// The title menu; its menuButtonsConfig is the root of the buttons it shows.
        /// </summary>
        public YuGfMenus mainMenu;
        public YuGfMenuButtonsConfig pauseMenuButtonsConfig;

        public string mainMenuSceneName;
        public string[] levelSceneNames;
        /// <summary>
        /// Read-only property over the same serialized array; it returns the array itself, so
        /// callers can still change its elements.
        /// </summary>
        public string[] LevelSceneNames => levelSceneNames;

        /// <summary>
        /// DOTween ease curve for screen fades; Linear gives a constant fade speed.
        /// </summary>
        public Ease screenFadeEase = Ease.Linear;

        public AudioClip mainMenuClip;
        public AudioClip loadingClip;
        public AudioClip pauseMenuClip;
        public AudioClip failMenuClip;
        public AudioClip completeMenuClip;

        public AudioClip debugEffectClip;
        public AudioClip debugVoiceClip;
        public AudioClip debugMusicClip;
    }
}
