/*
 * Holds one shared System.Random instance for callers to draw from.
 */
using System;

namespace Solbetor.Core
{
    public class TaltaLorRandom
    {
        public static readonly System.Random Instance = new();
    }
}
