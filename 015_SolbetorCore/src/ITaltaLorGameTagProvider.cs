/*
 * Supplies a sequence of tag names to whatever reads them.
 */
using System.Collections.Generic;

namespace Solbetor.Core
{
    public interface ITaltaLorGameTagProvider
    {
        IEnumerable<string> GetTagNames();
    }
}
