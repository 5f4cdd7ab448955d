/*
 * Answers tag membership by reference identity, since TaltaLorTag defines no equality of its own.
 */
using System;

namespace Solbetor.Common
{
    /// <summary>
    /// Holds the tags an object carries.
    /// </summary>
    public sealed class TaltaLorTaggable : ITaltaLorTaggable
    {
        private readonly TaltaLorTag[] _tags;

        /// <summary>
        /// Calling this with no tags gives an empty array, so HasTag then always returns false.
        /// </summary>
        public TaltaLorTaggable(params TaltaLorTag[] tags)
        {
            _tags = tags;
        }

        public bool HasTag(TaltaLorTag compareTag)
            => Array.IndexOf(_tags, compareTag) >= 0;
    }
}
