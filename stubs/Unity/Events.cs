// Stands in for Unity's engine API: UnityEngine.Events (UnityEvent, UnityAction). A copy made by
// Instantiate keeps the listeners, re-aimed at the copy's own objects (as Unity's persistent calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }

		internal UnityEvent CloneFor(Dictionary<object, object> map)
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
			foreach (UnityAction a in listeners)
			{
				object target;
				copy.listeners.Add(a.Target != null && map.TryGetValue(a.Target, out target) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, a.Method) : a);
			}
			return copy;
		}
	}
}
