/*
 * In-memory state of the current level. Objects holds the latest capture and CheckpointObjects the
 * snapshot from the last checkpoint, both keyed by object ID.
 */
using System.Collections.Generic;

namespace Solbetor.SaveSystem
{
    public sealed class SsRuntimeLevelState
    {
        public string LevelId { get; set; }
        public bool Completed { get; set; }
        public int CheckpointIndex { get; set; }
        public Dictionary<string, SsObjectState> Objects { get; } = new Dictionary<string, SsObjectState>();
        public Dictionary<string, SsObjectState> CheckpointObjects { get; } = new Dictionary<string, SsObjectState>();
    }
}
