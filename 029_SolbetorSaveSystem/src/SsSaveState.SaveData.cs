/*
 * Root of the save file: the last saved level ID and every level's record.
 */
using System;

namespace Solbetor.SaveSystem
{
    [Serializable]
    public sealed class SsSaveData
    {
        public string currentLevelId;
        public SsLevelSaveData[] levels;
    }
}
