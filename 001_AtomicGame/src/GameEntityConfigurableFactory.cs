using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// A factory asset that runs the installers and behaviours it lists after the base setup.
    /// </summary>
    [CreateAssetMenu(fileName = nameof(GameEntityConfigurableFactory),
        menuName = ("Atomic/GameEntity/" + nameof(GameEntityConfigurableFactory)))]
    public class GameEntityConfigurableFactory : GameEntityFactory
    {
        // Members
        [SerializeField] private GameEntityConfigurableInstaller _installer;

        // Methods
        protected override void Install(IGameEntity entity, IGameContext gameContext)
        {
            base.Install(entity, gameContext);
            _installer.Install(entity);
        }
    }
}
