/*
 * Registers the default player input in the context and adds an InputBehaviour that wraps the
 * serialized game entity behaviour, which may be left unassigned.
 */
using Solbetor.ExtInput;
using AtomicEntities.PlayerContext.Core;
using UnityEngine;

namespace AtomicEntities.PlayerContext.Elements
{
    public sealed class InputInstaller : ScenePlayerContextInstaller
    {
        [SerializeField] private InputGameEntityBehaviour _gameEntityBehaviour;

        public override void Install(IPlayerContext context)
        {
            context.AddPlayerInput(YuInInput.PlayerDefault);
            context.AddBehaviour(new InputBehaviour(_gameEntityBehaviour));
        }
    }
}
