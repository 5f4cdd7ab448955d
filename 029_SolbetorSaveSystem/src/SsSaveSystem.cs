/*
 * Tracks the current level's state in memory and moves it between registered scene objects,
 * checkpoint snapshots and the save file. A level ID must be set first: CompleteLevel,
 * CreateCheckpoint, Save and Load log an error and do nothing without one. Saving goes from the
 * scene objects into Runtime.Level.Objects, then into that level's record in Data, then to disk,
 * and loading takes the reverse path. A checkpoint is a cloned copy of Objects that
 * RestoreCheckpoint can push back into the scene without touching the file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solbetor.SaveSystem
{
    public sealed class SsSaveSystem
    {
        public SsRuntimeState Runtime { get; } = new SsRuntimeState();
        /// <summary>
        /// Null until a file is loaded or the first save builds it, and it holds every level's
        /// record, not only the current one.
        /// </summary>
        public SsSaveData Data { get; private set; }

        private readonly SsSaveRegistry _registry = new SsSaveRegistry();
        private readonly SsSaveStorage _storage = new SsSaveStorage();

        public bool IsLevelCompleted => Runtime.Level.Completed;

        public void SetLevel(string levelId)
        {
            if (string.IsNullOrWhiteSpace(levelId))
            {
                Debug.LogError($"{GetType().Name} -> Cannot set empty Level ID.");
                return;
            }

            Runtime.Level.LevelId = levelId;
        }

        public void CompleteLevel()
        {
            if (!HasValidLevelId())
            {
                return;
            }

            Runtime.Level.Completed = true;
        }

        public void CreateCheckpoint(bool save)
        {
            if (!HasValidLevelId())
            {
                return;
            }

            CaptureRuntime();

            // Raised before the optional save so the file stores the new count; the first
            // checkpoint turns 0 into 1.
            Runtime.Level.CheckpointIndex++;
            CaptureCheckpointRuntime();

            if (save)
            {
                SaveCapturedRuntime();
            }
        }

        public void RestoreCheckpoint()
        {
            if (Runtime.Level.CheckpointIndex <= 0)
            {
                Debug.LogWarning(
                    $"No checkpoint exists for level '{Runtime.Level.LevelId}'.");
                return;
            }

            Runtime.Level.Objects.Clear();

            // Clones are put back instead of the snapshot objects, so later changes to Objects
            // cannot alter the checkpoint and it can be restored again.
            foreach (var pair in Runtime.Level.CheckpointObjects)
            {
                Runtime.Level.Objects[pair.Key] = pair.Value.Clone();
            }

            RestoreRuntime();
        }

        public void Save()
        {
            if (!HasValidLevelId())
            {
                return;
            }

            CaptureRuntime();
            SaveCapturedRuntime();
        }

        public void Load()
        {
            if (!HasValidLevelId())
            {
                return;
            }

            SsSaveData data = _storage.Load();

            if (data == null)
            {
                return;
            }

            // Data is replaced before the level lookup, so records of all levels now come from the
            // file.
            Data = data;

            // Checkpoint state is reset first, so if the file has no record for this level the
            // index stays 0 and no checkpoint exists afterwards.
            Runtime.Level.CheckpointIndex = 0;
            Runtime.Level.CheckpointObjects.Clear();

            RestoreSaveData();
            RestoreRuntime();

            // A stored index above 0 turns the loaded state into the checkpoint, so
            // RestoreCheckpoint returns to what was loaded.
            if (Runtime.Level.CheckpointIndex > 0)
            {
                CaptureCheckpointRuntime();
            }
        }

        /// <summary>
        /// Writes the current runtime level into Data. It creates Data on first use and appends a
        /// record for a level not yet stored, and it leaves other levels' records unchanged.
        /// </summary>
        private void CaptureSaveData()
        {
            if (Data == null)
            {
                Data = new SsSaveData
                {
                    currentLevelId = Runtime.Level.LevelId,
                    levels = new SsLevelSaveData[0]
                };
            }

            SsLevelSaveData levelData = FindLevelData(Runtime.Level.LevelId);

            if (levelData == null)
            {
                levelData = new SsLevelSaveData
                {
                    levelId = Runtime.Level.LevelId
                };

                AddLevelData(levelData);
            }

            levelData.completed = Runtime.Level.Completed;
            levelData.checkpointIndex = Runtime.Level.CheckpointIndex;

            // The array is rebuilt from clones each time, so states removed from Objects drop out
            // of the record and later runtime changes do not reach Data.
            levelData.objects =
                new SsObjectState[Runtime.Level.Objects.Count];

            int index = 0;

            foreach (SsObjectState state in Runtime.Level.Objects.Values)
            {
                levelData.objects[index++] = state.Clone();
            }

            Data.currentLevelId = Runtime.Level.LevelId;
        }

        /// <summary>
        /// Linear search by exact, case-sensitive ID that skips null entries and returns the first
        /// match, or null when Data or its array is missing.
        /// </summary>
        private SsLevelSaveData FindLevelData(string levelId)
        {
            if (Data?.levels == null)
            {
                return null;
            }

            foreach (SsLevelSaveData level in Data.levels)
            {
                if (level != null && level.levelId == levelId)
                {
                    return level;
                }
            }

            return null;
        }

        /// <summary>
        /// Grows the array by one: with 2 records, a 3-element array gets the old ones at 0 and 1
        /// and the new record at 2. It expects Data to be non-null, which CaptureSaveData ensures.
        /// </summary>
        private void AddLevelData(SsLevelSaveData level)
        {
            int oldLength = Data.levels?.Length ?? 0;

            var newLevels = new SsLevelSaveData[oldLength + 1];

            if (oldLength > 0)
            {
                Data.levels.CopyTo(newLevels, 0);
            }

            newLevels[oldLength] = level;
            Data.levels = newLevels;
        }

        /// <summary>
        /// Copies the current level's record from Data into the runtime state; missing Data, levels
        /// or record only log a warning and return early.
        /// </summary>
        private void RestoreSaveData()
        {
            if (Data == null)
            {
                Debug.LogWarning("Save data is empty.");
                return;
            }

            if (Data.levels == null)
            {
                Debug.LogWarning("Save data contains no levels.");
                return;
            }

            SsLevelSaveData levelData =
                FindLevelData(Runtime.Level.LevelId);

            if (levelData == null)
            {
                Debug.LogWarning(
                    $"Save data for level '{Runtime.Level.LevelId}' was not found.");
                return;
            }

            Runtime.Level.Completed = levelData.completed;
            Runtime.Level.CheckpointIndex =
                levelData.checkpointIndex;

            Runtime.Level.Objects.Clear();

            if (levelData.objects == null)
            {
                return;
            }

            // Null states and blank IDs are skipped, and when two states share an ID the later one
            // wins.
            foreach (SsObjectState state in levelData.objects)
            {
                if (state == null)
                {
                    continue;
                }

                if (string.IsNullOrWhiteSpace(state.id))
                {
                    Debug.LogError("Save state has empty object ID.");
                    continue;
                }

                Runtime.Level.Objects[state.id] = state.Clone();
            }
        }

        /// <summary>
        /// Replaces Objects with a fresh capture of every registered object. Each object gets a new
        /// state with its ID preset and fills in the rest itself, and the entry is keyed by
        /// state.id as read after that call.
        /// </summary>
        public void CaptureRuntime()
        {
            Runtime.Level.Objects.Clear();

            foreach (ISsSaveable saveable in _registry.Objects)
            {
                var state = new SsObjectState
                {
                    id = saveable.Id
                };

                saveable.SaveSystemCapture(state);
                Runtime.Level.Objects[state.id] = state;
            }
        }

        /// <summary>
        /// Pushes each state in Objects to the registered object with the same ID. States with no
        /// registered owner are skipped with a warning, and registered objects without a state are
        /// left as they are.
        /// </summary>
        public void RestoreRuntime()
        {
            foreach (SsObjectState state in Runtime.Level.Objects.Values)
            {
                if (state == null)
                {
                    continue;
                }

                if (string.IsNullOrWhiteSpace(state.id))
                {
                    Debug.LogError("Save state has empty object ID.");
                    continue;
                }

                if (!_registry.TryGet(state.id, out ISsSaveable saveable))
                {
                    Debug.LogWarning(
                        $"Save object '{state.id}' was not found in current scene.");
                    continue;
                }

                saveable.SaveSystemRestore(state);
            }
        }

        /// <summary>
        /// Deep-copies Objects into CheckpointObjects, replacing the previous snapshot.
        /// </summary>
        private void CaptureCheckpointRuntime()
        {
            Runtime.Level.CheckpointObjects.Clear();

            foreach (var pair in Runtime.Level.Objects)
            {
                Runtime.Level.CheckpointObjects[pair.Key] = pair.Value.Clone();
            }
        }

        private bool HasValidLevelId()
        {
            if (!string.IsNullOrWhiteSpace(Runtime.Level.LevelId))
            {
                return true;
            }

            Debug.LogError($"{GetType().Name} -> Level ID is empty.");
            return false;
        }

        /// <summary>
        /// Writes only what Objects already holds, so CaptureRuntime has to run first.
        /// </summary>
        private void SaveCapturedRuntime()
        {
            CaptureSaveData();
            _storage.Save(Data);
        }

        /// <summary>
        /// Throws when the saveable's ID is blank or already registered.
        /// </summary>
        public void Register(ISsSaveable saveable)
        {
            _registry.Register(saveable);
        }

        public void Unregister(ISsSaveable saveable)
        {
            _registry.Unregister(saveable);
        }

        public void ClearRegistry()
        {
            _registry.Clear();
        }
    }
}
