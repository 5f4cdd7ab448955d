/*
 * Contract for a view with show and hide events and calls, a visibility setter, and ordering calls
 * that place it first, last or at an index.
 */
using System;

namespace Solbetor.Core.Module
{
    public interface ITaltaLorView
    {
        event Action OnShown;
        event Action OnHidden;

        bool IsShown { get; }

        void Show();
        void Hide();
        void SetVisible(bool visible);
        void SetFirst();
        void SetLast();
        void SetOrder(int index);
    }
}
