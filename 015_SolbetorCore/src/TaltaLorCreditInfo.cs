/*
 * A serializable name, role and link entry for one credit, which Unity can show as inspector data.
 */
using System;

namespace Solbetor.Core
{
    [Serializable]
    public struct TaltaLorCreditInfo
    {
        public string name;
        
        public string role;
        
        public string url;
    }
}
