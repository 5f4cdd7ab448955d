/*
 * Serializable value naming an action by id string; ToString returns that id unchanged.
 */
using System;

namespace Solbetor.Animation
{
    [Serializable]
    public struct YuAnActionReference
    {
        public string id;

        public YuAnActionReference(string id)
        {
            this.id = id;
        }

        public override string ToString()
        {
            return id;
        }
    }
}
