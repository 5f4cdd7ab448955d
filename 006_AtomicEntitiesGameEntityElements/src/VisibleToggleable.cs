/*
 * Activates or deactivates every listed GameObject to match the toggle, including once on enable.
 */
using UnityEngine;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class VisibleToggleable : Toggleable
    {
        [SerializeField] private GameObject[] _gameObjects;

        protected override void OnToggle(bool value)
        {
            foreach (GameObject g in _gameObjects)
                g.SetActive(value);
        }
    }
}
