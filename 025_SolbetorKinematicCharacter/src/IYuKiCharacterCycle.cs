/*
 * Lifecycle callbacks for character parts. YuKiCharacter finds the implementers among its children
 * and forwards setup, initialization, ready, enable, disable, model change and the three update
 * ticks to them.
 */
#nullable disable
namespace Solbetor.Kinematic.Character
{
    public interface IYuKiCharacterCycle
    {
        /// <summary>
        /// Only this stage and model changes also reach inactive children.
        /// </summary>
        void OnCharacterCycleConditionSetup(YuKiCharacter character);

        void OnCharacterCycleInitialized(YuKiCharacter character);

        void OnCharacterCycleReady(YuKiCharacter character);

        void OnCharacterCycleEnable(YuKiCharacter character);
        void OnCharacterCycleDisable(YuKiCharacter character);

        void OnCharacterCycleUpdate(YuKiCharacter character, float deltaTime);

        void OnCharacterCycleLateUpdate(YuKiCharacter character, float deltaTime);

        void OnCharacterCycleFixedUpdate(YuKiCharacter character, float deltaTime);
        void OnCharacterCycleModelChanged(YuKiCharacter character);
        
        void OnCharacterCycleWeaponChanged(YuKiCharacter character,YuKiWeaponType weaponType);
    }
}
