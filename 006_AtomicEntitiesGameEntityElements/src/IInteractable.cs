/*
 * Something an entity can interact with, announcing each interaction with the interactor.
 */
using System;
using AtomicEntities.GameEntity.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public interface IInteractable
    {
        event Action<IGameEntity> OnInteracted;
        void Interact(IGameEntity interactor);
    }
}
