/*
 * Base for motor components that need their owning module: Constructor stores the owner and
 * returns the component itself as IYuKiMotorCharacter, so calls can be chained.
 */
using System;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Motor
{
    [Serializable]
    public abstract class YuKimBaseComponent : YuKimBaseCharacter
    {
        /// <summary>
        /// Not serialized, so it is null after deserialization until Constructor runs again.
        /// </summary>
        [NonSerialized]
        private YuKimModule _owner;
        protected YuKimModule Owner => _owner;
        public virtual IYuKiMotorCharacter Constructor(YuKimModule owner)
        {
            _owner = owner;
            return this;
        }
    }
}
