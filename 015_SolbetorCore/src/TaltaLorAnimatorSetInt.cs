using Sirenix.OdinInspector;
using UnityEngine;


namespace Solbetor.Core{
    /// <summary>
    /// Int variant with no overrides; all behaviour comes from TaltaLorAnimatorSetValueBase.
    /// </summary>
    public class TaltaLorAnimatorSetInt : TaltaLorAnimatorSetValueBase<int>
    {
    }
    
    
}
