// The program's start: does Unity's part for the game built on the stand-in engine, then runs frames and exits.
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Player
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var seconds = args.Length > 0 && float.TryParse(args[0], out var s) ? s : 5f;
            var game = typeof(Game.LetsPlay.LetsPlayApplication).Assembly;
            InputSystem.AddDevice<Keyboard>();
            InputSystem.AddDevice<Mouse>();
            EngineLoop.Boot("LetsPlay_Start", game);
            var frames = Mathf.CeilToInt(seconds / EngineLoop.FrameTime);
            for (var i = 0; i < frames && !Application.QuitRequested; i++)
                EngineLoop.Step();
            Application.Quit();
            Console.WriteLine($"Player: ran {Time.frameCount} frames.");
            return 0;
        }
    }
}
