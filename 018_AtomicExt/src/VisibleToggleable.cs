/*
 * Sets every listed GameObject active when the toggle is true and inactive when false, including
 * once on enable.
 */
using UnityEngine;
using Solbetor.Core;

namespace Atomic.Ext
{
    public sealed class VisibleToggleable : Toggleable
    {
        [SerializeField]
        private GameObject[] _gameObjects;

        protected override void OnToggle(bool value)
        {
            foreach (var gameObject in _gameObjects)
            {
                gameObject.SetActive(value);
            }
        }
    }
}
