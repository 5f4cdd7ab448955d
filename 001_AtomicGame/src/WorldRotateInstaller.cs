using Atomic.Elements;
using System;
using UnityEngine;

namespace Atomic.Game
{
    /// <summary>
    /// Holds a default rotate speed of 12 and a rotate-to-move flag; the class installs nothing.
    /// </summary>
    [Serializable]
    public sealed class WorldRotateInstaller : IGameEntityInstaller
    {
        // Members
        [SerializeField] private Const<float> _rotationSpeed = new(12f);
        [SerializeField] private Const<bool> _rotateToMove = new(true);
    }
}
