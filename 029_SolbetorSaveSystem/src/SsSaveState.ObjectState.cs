/*
 * One object's saved state: its ID, type name, version and JSON payload. Clone copies these four
 * fields into a new instance, so stored snapshots stay separate from live entries.
 */
using System;

namespace Solbetor.SaveSystem
{
    [Serializable]
    public sealed class SsObjectState
    {
        public string id;
        public string type;
        public int version;
        public string data;

        public SsObjectState Clone()
        {
            return new SsObjectState
            {
                id = id,
                type = type,
                version = version,
                data = data
            };
        }
    }
}
