/*
 * Patrol route modes; Sequential is an alias sharing Loop's value, zero.
 */
using System;
using System.Reflection.Emit;
using System.Runtime;
using System.Runtime.CompilerServices;
using Unity.Burst.Intrinsics;

namespace Atomic.Game {
	public enum Ai_PatrolMode
	{
		Loop,
		PingPong,
		Random,
		Sequential = Loop
	}
}
