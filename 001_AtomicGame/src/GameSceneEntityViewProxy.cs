/*
 * Forwards Entity from a GameEntityView on this or a parent object, letting child colliders
 * resolve through IGameEntityView.
 */
using UnityEngine;

namespace Atomic.Game
{
    public class GameSceneEntityViewProxy : MonoBehaviour, IGameEntityView
    {
        public IGameEntity Entity => _gameEntityView.Entity;

        [SerializeField] private GameEntityView _gameEntityView = null;

        private void Reset()
        {
            _gameEntityView = GetComponentInParent<GameEntityView>();
        }
    }

}
