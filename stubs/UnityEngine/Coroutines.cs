// Stand-in for Unity's coroutine types (the host, not a rebuilt engine). Host runs each coroutine after
// Update: a yielded null waits one frame, WaitForSeconds a time, WWW / AsyncOperation / Coroutine until done,
// a yielded IEnumerator runs nested.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress
		{
			get { return isDone ? 1f : 0f; }
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;      // what the top routine yielded last
		internal float resumeAt;      // for WaitForSeconds
		internal int yieldFrame;      // for null and unknown yields
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}
	}
}
