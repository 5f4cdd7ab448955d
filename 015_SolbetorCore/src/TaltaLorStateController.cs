/*
 * State-controller contracts: a proxy that exposes the selector and capability flags, and a
 * controller keyed by a root-state enum that also exposes a typed root selector and the current
 * root config.
 */
using System;

namespace Solbetor.Core
{
    public interface ITaltaLorStateControllerProxy
    {
        void ChangeMechanicFlags(ITaltaLorMechanicFlags mechanicFlags);
        ITaltaLorMultipleStateSelector StateSelector { get; }
        TaltaLorCapabilityMechanicFlags CapabilityMechanicFlags { get; }
    }
    
    /// <summary>
    /// TRootConfig is declared out, so a controller of a derived config type can be used where a
    /// base config type is expected.
    /// </summary>
    public interface ITaltaLorStateController<TRootState, out TRootConfig> where TRootState : Enum where TRootConfig : TaltaLorScriptableObject
    {
        event Action OnCurrentRootConfigChanged;
        
        ITaltaLorMultipleStateSelector StateSelector { get; }

        void ChangeMechanicFlags(ITaltaLorMechanicFlags mechanicFlags);
        TaltaLorCapabilityMechanicFlags ReadCapabilityMechanicFlags();
        TaltaLorMultipleStateSelector<TRootState> StateRootSelector { get; }
        TRootConfig CurrentRootConfig { get; }
    }
}
