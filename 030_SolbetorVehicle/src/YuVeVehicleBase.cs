using Solbetor.Core;
using Solbetor.ExtInput;

namespace Solbetor.Vehicle
{
    /// <summary>
    /// Common base for vehicles. IsInputEnabled is only stored here; nothing in this class reads
    /// it.
    /// </summary>
    public abstract class YuVeVehicleBase : TaltaLorMonoBehaviour , IYuInInputControllable
    {
        public bool IsInputEnabled { get; set; }
    }
}
