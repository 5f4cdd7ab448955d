/*
 * Concrete action definition adding nothing to the base clip and transition fields.
 */
using UnityEngine;

namespace Solbetor.Animation
{
    [CreateAssetMenu(menuName = "Solbetor/Animation/New YuAnDefaultActionDefinition", fileName = "YuAnDefaultActionDefinition")]

    public class YuAnDefaultActionDefinition : YuAnActionDefinition
    {
        
    }
}
