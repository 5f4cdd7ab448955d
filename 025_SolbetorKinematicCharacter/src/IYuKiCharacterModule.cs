/*
 * YuKiCharacter's Awake calls Install on each child implementer, inactive ones included.
 */
#nullable disable
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character {
    public interface IYuKiCharacterModule : IYuKiMotorCharacter
    {
        void Install(YuKiCharacter character);
    }
}
