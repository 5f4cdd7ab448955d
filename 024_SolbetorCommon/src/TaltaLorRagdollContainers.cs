/*
 * An empty singleton whose GameObject becomes the parent of ragdolled hips.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common
{

    public class TaltaLorRagdollContainers : TaltaLorSingleton<TaltaLorRagdollContainers>
    {


    }
}
