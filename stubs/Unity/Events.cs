// Stands in for Unity's engine API: UnityEngine.Events (UnityEvent, UnityAction). A copy made by
// Instantiate keeps the listeners, re-aimed at the copy's own objects (as Unity's persistent calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();
		public void RemoveAllListeners() { listeners.Clear(); }
		public int GetPersistentEventCount() { return 0; }
		protected void Fire(params object[] args)
		{
			foreach (Delegate d in listeners.ToArray()) d.DynamicInvoke(args);
		}

		internal object CloneFor(Dictionary<object, object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (Delegate d in listeners)
			{
				object target;
				copy.listeners.Add(d.Target != null && map.TryGetValue(d.Target, out target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
			}
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0); }
	}
}
