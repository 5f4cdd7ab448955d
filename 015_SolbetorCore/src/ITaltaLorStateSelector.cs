/*
 * Like a state branch, but it also has an OnChanged event that carries an Enum.
 */
using System;

namespace Solbetor.Core
{
    public interface ITaltaLorStateSelector
    {
        Enum Current { get; }
        event Action<Enum> OnChanged;
        
        void Next();
        void Prev();
    }
}
