/*
 * Serialized record of one level: its completion, checkpoint count and captured object states.
 */
using System;

namespace Solbetor.SaveSystem
{
    [Serializable]
    public sealed class SsLevelSaveData
    {
        public string levelId;
        public bool completed;
        public int checkpointIndex;
        public SsObjectState[] objects;
    }
}
