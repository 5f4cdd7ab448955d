/*
 * Registers one resolver per installer on the entity. It then adds an intent command that resolves
 * each intent through that resolver and executes the chosen candidate. An intent that no candidate
 * can handle is dropped.
 */
using Atomic.Elements;
using AtomicEntities.GameEntity.Core;

namespace AtomicEntities.GameEntity.Elements
{
    public sealed class PlayerIntentResolverInstaller : SceneGameEntityInstaller
    {
        readonly PlayerIntentResolver _actionResolver = new();
        
        public override void Install(IGameEntity entity)
        {
            entity.AddPlayerIntentResolver(_actionResolver);

            var command = new Command<PlayerIntent>()
                .AddAction(intent =>
                {
                    if (_actionResolver.TryResolve(in intent, out var action))
                        action.ActionExecute(in intent);
                });
            
            entity.AddPlayerIntentCommand(command);
        }

    }
}
