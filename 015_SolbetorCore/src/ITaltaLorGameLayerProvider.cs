/*
 * Supplies a sequence of layer names to whatever reads them.
 */
using System.Collections.Generic;

namespace Solbetor.Core
{
    public interface ITaltaLorGameLayerProvider
    {
        IEnumerable<string> GetLayerNames();
    }
}
