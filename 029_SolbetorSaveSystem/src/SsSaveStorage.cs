/*
 * Reads, writes and deletes a single save.json file under Unity's persistent data path. Save
 * overwrites the file with indented JSON. Load returns null when the file is missing or blank, and
 * it does not catch JSON parse errors.
 */
using System.IO;
using UnityEngine;

namespace Solbetor.SaveSystem
{
    public sealed class SsSaveStorage
    {
        private const string FileName = "save.json";

        public string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        public void Save(SsSaveData data)
        {
            string json = JsonUtility.ToJson(data, true);
            File.WriteAllText(FilePath, json);
            Debug.Log("Save written: " + FilePath);
        }

        /// <summary>
        /// A null result, rather than a new object, lets SsSaveSystem.Load return early and keep
        /// its current data.
        /// </summary>
        public SsSaveData Load()
        {
            if (!File.Exists(FilePath))
            {
                Debug.LogWarning("Save file not found: " + FilePath);
                return null;
            }

            string json = File.ReadAllText(FilePath);

            if (string.IsNullOrWhiteSpace(json))
            {
                Debug.LogWarning("Save file is empty: " + FilePath);
                return null;
            }

            return JsonUtility.FromJson<SsSaveData>(json);
        }

        public bool Exists()
        {
            return File.Exists(FilePath);
        }

        public void Delete()
        {
            if (!File.Exists(FilePath))
            {
                return;
            }

            File.Delete(FilePath);
            Debug.Log("Save deleted: " + FilePath);
        }
    }
}
