// Stands in for Unity's engine API: MonoBehaviour (coroutines, Invoke) and the yield instructions.
// The messages (Awake, OnEnable, Start, Update, ...) are found by name and called by Engine.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		/// <summary>Runs the routine up to its first yield now; later steps run in the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!go.inScene || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			Engine.routines.Add(c);
			Engine.Step(c);
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		/// <summary>By name: an IEnumerator method is started, any other method is just called.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, 1) ?? Engine.FindMethod(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object r = Engine.Call(this, m, value);
			Coroutine c = r is IEnumerator ? StartCoroutine((IEnumerator)r) : null;
			if (c != null) c.method = methodName;
			return c;
		}
		public void StopCoroutine(IEnumerator routine) { Stop(c => c.root == routine); }
		public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }
		public void StopCoroutine(string methodName) { Stop(c => c.method == methodName); }
		public void StopAllCoroutines() { Stop(c => true); }
		void Stop(System.Predicate<Coroutine> match)
		{
			foreach (Coroutine c in Engine.routines.ToArray()) if (c.owner == this && match(c)) c.done = true;
			Engine.routines.RemoveAll(c => c.done);
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal string method;
		internal bool done;
		internal int frame;
		internal double resumeAt;
		internal Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator root) { this.owner = owner; this.root = root; stack.Push(root); }

		internal void Wait(object y)
		{
			frame = Time.frameCount;
			waitFor = y as Coroutine;
			resumeAt = y is WaitForSeconds ? Time.timeD + ((WaitForSeconds)y).seconds : 0;
		}

		internal bool Ready()
		{
			return frame < Time.frameCount && (waitFor == null || waitFor.done)
				&& Time.timeD + 1E-6 >= resumeAt;
		}
	}

	/// <summary>Waits this many seconds of scaled game time (stalls while Time.timeScale is 0).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
