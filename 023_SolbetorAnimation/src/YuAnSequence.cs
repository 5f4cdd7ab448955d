/*
 * Named, id-tagged ordered list of references to actions by id.
 */
using System;

namespace Solbetor.Animation
{
    [Serializable]
    public sealed class YuAnSequence
    {
        public string id;
        public string name;
        public YuAnActionReference[] actionReferences;
    }
}
