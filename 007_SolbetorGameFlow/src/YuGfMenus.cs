/*
 * Serializable group of the title-row and button prefabs plus the root button config.
 */
using System;

namespace Solbetor.GameFlow
{
    [Serializable]
    public sealed class YuGfMenus
    {
        public YuGfTitleMenu titleMenuPrefab;
        public YuGfButtonMenu buttonMenuPrefab;
        public YuGfMenuButtonsConfig menuButtonsConfig;
    }
}
