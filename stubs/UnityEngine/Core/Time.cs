// Stand-in for Unity's Time, YieldInstruction, WaitForSeconds and Coroutine (not Unity): a frame is 1/60 s of scaled time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, fixedNow, dt = 1 / 60.0;
		internal static bool inFixed;
		public static float timeScale = 1;

		/// <summary>
		/// Gives the held step, 1/60 at start, rather than measured frame time as in Unity.
		/// </summary>
		public static float deltaTime => inFixed ? 0.02f : (float)dt;
		public static float time => (float)(inFixed ? fixedNow : now);
		public static float fixedTime => (float)fixedNow;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double resumeAt;
		internal Coroutine waitFor;
		internal int frame;
		internal bool done;
	}
}
