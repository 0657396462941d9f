// Stand-in for UnityEngine.Coroutine and the yield instructions: a running IEnumerator with a stack for
// nested IEnumerators, and what it waits for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeTime;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
