/*
 * Exposes five groups of mechanic flags and two change events. Change takes the root, default,
 * melee and ranged groups in one call, while CapabilityChange takes only the capability group.
 */
using System;

namespace Solbetor.Core
{
    public interface ITaltaLorMechanicFlags
    {
        event Action OnChanged;
        event Action OnCapabilityChanged;

        TaltaLorRootMechanicFlags RootFlags { get; }
        TaltaLorDefaultMechanicFlags DefaultFlags { get; }
        TaltaLorMeleeMechanicFlags MeleeFlags { get; }
        TaltaLorRangedMechanicFlags RangedFlags { get; }
        TaltaLorCapabilityMechanicFlags CapabilityFlags { get; }

        /// <summary>
        /// Any parameter left out defaults to None, so a call that names only some groups passes
        /// None for the rest.
        /// </summary>
        void CapabilityChange(TaltaLorCapabilityMechanicFlags capabilityFlags = TaltaLorCapabilityMechanicFlags.None);        void Change(
            TaltaLorRootMechanicFlags rootFlags = TaltaLorRootMechanicFlags.None,
            TaltaLorDefaultMechanicFlags defaultFlags = TaltaLorDefaultMechanicFlags.None,
            TaltaLorMeleeMechanicFlags meleeFlags = TaltaLorMeleeMechanicFlags.None,
            TaltaLorRangedMechanicFlags rangedFlags = TaltaLorRangedMechanicFlags.None);
    }
}
