/*
 * Registers the serialized camera, input and dynamic panels, plus the player character found by
 * tag, into the service container.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.Editors;
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System
{
    public sealed class YuLsServiceInstaller : TaltaLorMonoServiceInstaller
    {
        [SerializeField] private MonoBehaviour _camera;
        [SerializeField] private YuLsInput _input;
        [SerializeField] private YuLsDynamicPanels _dynamicPanels;
        
        [YuEdUnityTag]
        [SerializeField] private string _playerTag;

        public override void ServiceInstall(TaltaLorServiceContainer serviceContainer)
        {
            serviceContainer.Register(_camera as IYuKimCamera);
            // The explicit type argument registers the input under its interface rather than the
            // concrete YuLsInput.
            serviceContainer.Register<IYuLsInput>(_input);
            serviceContainer.Register(_dynamicPanels);
            
            // The character is the IYuKimCharacter component on the object found by _playerTag.
            var character = TaltaLorFindHelper.FindTaggedComponent<Transform>(_playerTag).GetComponent<IYuKimCharacter>();
            serviceContainer.Register(character);
        }
    }
}
