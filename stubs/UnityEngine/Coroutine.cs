// Stand-in for the engine's coroutine handles and yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int resumeFrame;
		double resumeTime;
		object waiting;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
		{
			this.owner = owner;
			this.root = root;
			this.methodName = methodName;
			stack.Push(root);
		}

		internal void waitFor(object yielded)
		{
			waiting = yielded;
			resumeFrame = Time.frameCount + 1;
			resumeTime = yielded is WaitForSeconds w ? Time.timeValue + w.seconds - 1e-6 : 0;
		}

		internal bool ready()
		{
			if (waiting is Coroutine nested)
				return nested.done;
			if (waiting is WWW www)
				return www.isDone;
			return Time.frameCount >= resumeFrame && Time.timeValue >= resumeTime;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
