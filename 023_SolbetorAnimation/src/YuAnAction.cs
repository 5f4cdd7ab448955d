/*
 * Serializable record tying an action id and display name to its definition asset.
 */
using System;
using Solbetor.Editors;

namespace Solbetor.Animation
{
    [Serializable]
    public sealed class YuAnAction
    {
        [YuEdTitleFrom(nameof(name))] public string id;
        public string name;
        public YuAnActionDefinition definition;
    }
}
