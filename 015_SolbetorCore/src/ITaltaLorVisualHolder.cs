/*
 * A holder that can be shown or hidden and reports its state through an OnShown bool event, plus a
 * separate warmup progress callback that takes a float.
 */
using System;

namespace Solbetor.Core
{
    public interface ITaltaLorVisualHolder
    {
        event Action<bool> OnShown;
        
        bool IsShownHolder { get; }
        
        void ShowHolder();
        void HideHolder();
    }
    
    public interface ITaltaLorWarmupProgress
    {
        void Progress(float value);
    }
}
