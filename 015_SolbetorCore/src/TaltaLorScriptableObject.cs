using UnityEngine;

namespace Solbetor.Core
{
    /// <summary>
    /// Base of the project's config assets.
    /// </summary>
    public abstract class TaltaLorScriptableObject : ScriptableObject
    {
        public string nameSo => name;

        /// <summary>
        /// Editor message sent when the asset is created or reset in the inspector; subclasses
        /// fill their defaults here.
        /// </summary>
        protected virtual void Reset()
        {
        }
    }
}
