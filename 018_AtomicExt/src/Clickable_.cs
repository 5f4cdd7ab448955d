/*
 * Declares the click contract and an abstract component base that subclasses fill with a concrete
 * reaction.
 */
using UnityEngine;
using Solbetor.Core;
using AudioEngine.Composite;

namespace Atomic.Ext
{
    public interface IClickable
    {
        void Click();
    }

    public abstract class Clickable : TaltaLorMonoBehaviour, IClickable
    {
        public abstract void Click();
    }
}
