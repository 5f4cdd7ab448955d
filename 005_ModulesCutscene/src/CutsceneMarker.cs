/*
 * Timeline marker whose id the Cutscene compares with reaction names when the marker fires.
 */
#nullable enable

using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Modules.Cutscene
{
    [Serializable]
    public sealed class CutsceneMarker : Marker, INotification
    {
        [field: SerializeField] public PropertyName id { get; private set; }
    }
}
