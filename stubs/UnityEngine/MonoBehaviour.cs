// Stand-in for UnityEngine.MonoBehaviour: scripts with messages, coroutines and invokes, run by the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Keeps each script's coroutines and pending invokes in lists that the frame loop reads. Each
	/// coroutine is a stack of enumerators, so a yielded IEnumerator other than a
	/// CustomYieldInstruction runs nested, and Advance runs it until it yields something to wait
	/// on.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal readonly List<Engine.Invocation> invokes = new List<Engine.Invocation> ();

		public Coroutine StartCoroutine (IEnumerator routine) {
			var co = new Coroutine (this, routine);
			coroutines.Add (co);
			co.Advance ();
			return co;
		}

		public void StopCoroutine (Coroutine routine) {
			if (routine != null)
				routine.Stop ();
		}

		public void Invoke (string methodName, float time) {
			invokes.Add (new Engine.Invocation (methodName, Time.time + time, -1f));
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			invokes.Add (new Engine.Invocation (methodName, Time.time + time, repeatRate));
		}
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public class CustomYieldInstruction : IEnumerator {
		public virtual bool keepWaiting => false;
		public object Current => null;
		public bool MoveNext () => keepWaiting;
		public virtual void Reset () {
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction {
		readonly float until;

		public WaitForSecondsRealtime (float time) {
			until = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested), and what it waits for.
	public sealed class Coroutine : YieldInstruction {
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		object waitingFor;
		float resumeAt;
		internal bool done;
		internal int lastFrame;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push (routine);
		}

		internal void Stop () {
			done = true;
			owner.coroutines.Remove (this);
		}

		internal bool WaitsForEndOfFrame => waitingFor is WaitForEndOfFrame;

		internal bool Ready () {
			if (done)
				return false;
			switch (waitingFor) {
			case null:
				return true;
			case WaitForSeconds _:
				return Time.time >= resumeAt;
			case Coroutine other:
				return other.done;
			case IEnumerator custom:
				return !custom.MoveNext ();
			default:
				return true;
			}
		}

		// Runs the coroutine until its next yield.
		internal void Advance () {
			lastFrame = Time.frameCount;
			while (!done) {
				IEnumerator top = stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (System.Exception e) {
					Debug.LogException (e);
					more = false;
					stack.Clear ();
				}
				if (done)
					return;
				if (!more) {
					if (stack.Count > 0)
						stack.Pop ();
					if (stack.Count == 0) {
						Stop ();
						return;
					}
					waitingFor = null;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction)) {
					stack.Push (nested);
					continue;
				}
				waitingFor = yielded;
				if (yielded is WaitForSeconds wait)
					resumeAt = Time.time + wait.seconds;
				return;
			}
		}
	}
}
