/*
 * Root of a menu canvas prefab. It forwards menu setup to its YuGfMenuController together with its
 * own Canvas, which the controller hides to close the menu. It also fills the background, header
 * and footer images from the bootstrap config's menuCanvasSettings.
 */
using UnityEngine;
using UnityEngine.UI;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public sealed class YuGfMenuCanvas : TaltaLorMonoBehaviour
    {
        [SerializeField] private Canvas _canvas;
        [SerializeField] private Image _backgroundImage;
        [SerializeField] private Image _headerImage;
        [SerializeField] private Image _footerImage;
        [SerializeField] private YuGfMenuController _controller;
        public YuGfMenuController MenuController => _controller;

        public void InitMenuConfig(YuGfBootstrapConfig config, YuGfMenuButtonsConfig buttonsConfig) =>
            _controller.InitMenuConfig(_canvas, config, buttonsConfig);

        public enum TitleSpriteEnum
        {
            Default,
            Pause,
            Fail,
            Complete,
            GameOver
        }

        /// <summary>
        /// The header starts as titleSprite, and the switch replaces it only for the four listed
        /// values, so Default keeps titleSprite while Pause, for example, shows pauseTitleSprite.
        /// SetNativeSize follows each assignment so every image takes its sprite's own pixel size.
        /// </summary>
        public void InitSprites(YuGfBootstrapConfig config, TitleSpriteEnum titleSprite = TitleSpriteEnum.Default)
        {
            _backgroundImage.sprite = config.menuCanvasSettings.backgroundSprite;
            _backgroundImage.SetNativeSize();

            _headerImage.sprite = config.menuCanvasSettings.titleSprite;
            switch (titleSprite)
            {
                case TitleSpriteEnum.Pause:
                    _headerImage.sprite = config.menuCanvasSettings.pauseTitleSprite;
                    break;
                case TitleSpriteEnum.Fail:
                    _headerImage.sprite = config.menuCanvasSettings.failTitleSprite;
                    break;
                case TitleSpriteEnum.Complete:
                    _headerImage.sprite = config.menuCanvasSettings.completeTitleSprite;
                    break;
                case TitleSpriteEnum.GameOver:
                    _headerImage.sprite = config.menuCanvasSettings.gameOverTitleSprite;
                    break;
            }

            _headerImage.SetNativeSize();

            _footerImage.sprite = config.menuCanvasSettings.logoSprite;
            _footerImage.SetNativeSize();
        }
    }
}
