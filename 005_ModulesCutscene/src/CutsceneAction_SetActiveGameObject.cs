/*
 * Action that switches a chosen GameObject on or off. It activates by default because _isActive
 * starts true.
 */
#nullable enable

using System;
using UnityEngine;

namespace Modules.Cutscene
{
    [Serializable]
    public sealed class CutsceneAction_SetActiveGameObject : ICutsceneAction
    {
        [SerializeField] GameObject _gameObject = default!;
        [SerializeField] bool _isActive = true;

        public void Invoke() => _gameObject.SetActive(_isActive);
    }
}
