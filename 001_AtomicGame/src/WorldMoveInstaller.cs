using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Holds a default move speed of 3; the class installs nothing.
    /// </summary>
    [Serializable]
    public sealed class WorldMoveInstaller : IGameEntityInstaller
    {
        // Members
        [SerializeField] private Const<float> _moveSpeed = new(3f);
    }
}
