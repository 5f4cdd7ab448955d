/*
 * Abstract component through which subclasses expose mechanic flag changes, a state selector and
 * capability flags.
 */
using Solbetor.Core;

namespace Solbetor.Core
{
    /// <summary>
    /// 캐릭터 타입 차이만 덮어씀
    /// </summary>
    public abstract class TaltaLorStateControllerProxy : TaltaLorMonoBehaviour, ITaltaLorStateControllerProxy
    {
        public abstract void ChangeMechanicFlags(ITaltaLorMechanicFlags mechanicFlags);
        public abstract ITaltaLorMultipleStateSelector StateSelector { get; }
        public abstract TaltaLorCapabilityMechanicFlags CapabilityMechanicFlags { get; }
    }
}
