/*
 * Exposes a current enum value that Next and Prev step forward or back.
 */
using System;

namespace Solbetor.Core
{
    public interface ITaltaLorStateBranch
    {
        Enum Current { get; }
        
        void Next();
        void Prev();
    }
}
