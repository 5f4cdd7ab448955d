/*
 * Scene installer that runs each child scene installer on the same context.
 */
using Atomic.Entities;
using UnityEngine;


namespace AtomicEntities.PlayerContext.Core
{
    public sealed class ScenePlayerContextCompositeInstaller : MonoEntityInstaller<IPlayerContext>
    {
        [SerializeField] private ScenePlayerContextInstaller[] _installers;

        public override void Install(IPlayerContext context)
        {
            // Runs in array order, so later installers see what earlier ones set up.
            foreach (var installer in this._installers)
            {
                installer.Install(context);
            }
        }
    }
}
