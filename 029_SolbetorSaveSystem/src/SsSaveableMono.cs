/*
 * MonoBehaviour base for scene objects that are saved by ID. The ID is serialized on the object
 * and set through SetSaveId. A subclass passes in the save system through SetSaveSystem, which
 * registers the object once it has an ID, and OnDestroy removes it again. The _registered flag
 * keeps these calls from registering or unregistering twice.
 */
using Solbetor.Core;
using UnityEngine;

namespace Solbetor.SaveSystem
{
    public abstract class SsSaveableMono : TaltaLorMonoBehaviour, ISsSaveable
    {
        [SerializeField]
        [HideInInspector]
        private string _id;
        private SsSaveSystem _saveSystem;
        private bool _registered;

        public string Id => _id;

        protected virtual bool UseGeneratedSaveId => true;

        protected void SetSaveSystem(SsSaveSystem saveSystem)
        {
            _saveSystem = saveSystem;

            if (_saveSystem == null)
            {
                return;
            }

            // Registration waits for an ID because the registry throws on a blank one.
            if (string.IsNullOrWhiteSpace(_id))
            {
                return;
            }

            _saveSystem.ExtTryRegister(this, ref _registered);
        }

        /// <summary>
        /// A destroyed object leaves the registry, so its copy in a reloaded scene can register.
        /// </summary>
        protected virtual void OnDestroy()
        {
            _saveSystem?.ExtTryUnRegister(this, ref _registered);
        }

        protected void SetSaveId(string id)
        {
            _id = id;
        }

        /// <summary>
        /// False when the object's scene is invalid or not loaded.
        /// </summary>
        public bool IsSceneObject => gameObject.scene.IsValid() && gameObject.scene.isLoaded;

        public abstract void SaveSystemCapture(SsObjectState state);
        public abstract void SaveSystemRestore(SsObjectState state);
    }
}
