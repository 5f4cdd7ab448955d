/*
 * Bridges a typed state class to SsObjectState. Capture asks the subclass for a new state object,
 * lets it fill that object, then stores the runtime type name, SaveVersion and the state as JSON.
 * Restore parses the stored JSON back into TSaveState and hands it to the subclass.
 */
using UnityEngine;

namespace Solbetor.SaveSystem
{
    public abstract class SsSaveableMono<TSaveState> : SsSaveableMono
        where TSaveState : class
    {
        protected abstract int SaveVersion { get; }

        protected abstract TSaveState CreateSaveState();
        protected abstract void CaptureSaveState(TSaveState state);
        protected abstract void RestoreSaveState(TSaveState state);

        public sealed override void SaveSystemCapture(SsObjectState state)
        {
            var save = CreateSaveState();
            CaptureSaveState(save);

            state.type = GetType().Name;
            state.version = SaveVersion;
            state.data = JsonUtility.ToJson(save);
        }

        public sealed override void SaveSystemRestore(SsObjectState state)
        {
            var save = JsonUtility.FromJson<TSaveState>(state.data);
            RestoreSaveState(save);
        }
    }
}
