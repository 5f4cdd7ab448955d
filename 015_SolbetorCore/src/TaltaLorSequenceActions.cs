/*
 * Runs a list of ScriptableObject actions on one owner strictly in order, awaiting each before
 * starting the next, so an exception from one action stops the rest.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Solbetor.Core
{
    public class TaltaLorSequenceActions<T> : TaltaLorScriptableObject
    {
        public List<TaltaLorSequenceAction<T>> actions;

        public async UniTask Execute(T owner)
        {
            foreach (var action in actions)
            {
                await action.Execute(owner);
            }
        }
    }
}
