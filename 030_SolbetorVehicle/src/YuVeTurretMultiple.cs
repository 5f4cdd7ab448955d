/*
 * Binds the generic multiple-component proxy base to YuVeTurret, adding nothing.
 */
using Solbetor.Core;

namespace Solbetor.Vehicle
{
    public sealed class YuVeTurretMultiple : TaltaLorComponentProxyMultiple<YuVeTurret>
    {
    }
}
