using Sirenix.OdinInspector;
using UnityEngine;


namespace Solbetor.Core{
    /// <summary>
    /// Float variant with no overrides; all behaviour comes from TaltaLorAnimatorSetValueBase.
    /// </summary>
    public class TaltaLorAnimatorSetFloat : TaltaLorAnimatorSetValueBase<float>
    {
    }
    
    
}
