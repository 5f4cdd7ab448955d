/*
 * A serializable key with a boolean value; ToLocalState turns arrays of these into LocalState.
 */
using System;

namespace Modules.GOAP
{
    [Serializable]
    public struct WorldStateProperty
    {
        public string key;
        public bool value;

        public WorldStateProperty(string key, bool value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
