using Solbetor.Core;
using Solbetor.ExtInput;
using UnityEngine;

namespace Solbetor.Vehicle
{
    /// <summary>
    /// Common base for vehicles. IsInputEnabled starts on; the vehicle's input drivers read it.
    /// </summary>
    public abstract class YuVeVehicleBase : TaltaLorMonoBehaviour , IYuInInputControllable
    {
        [SerializeField] bool _isInputEnabled = true;

        public bool IsInputEnabled { get => _isInputEnabled; set => _isInputEnabled = value; }
    }
}
