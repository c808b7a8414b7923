// Stands in for Unity's engine API: UnityEngine.Object (names, Instantiate as an independent deep
// copy, deferred Destroy, DontDestroyOnLoad, FindObjectOfType) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = NewId();
		internal static int NewId() { return ++nextId; }
		internal bool destroyed;
		string objName = "";

		/// <summary>
		/// The name stays readable and writable after the object is destroyed, unlike Unity, which
		/// throws a MissingReferenceException.
		/// </summary>
		public virtual string name { get { return objName; } set { objName = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return id; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, null, null, false); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, null, position, rotation, true);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return Cloner.Instantiate(original, parent, position, rotation, true);
		}

		/// <summary>Removes the object at the end of the frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Engine.ScheduleDestroy(obj, t);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindObjects(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.FindObjects(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs, so the new instance gets no Awake or OnEnable, unlike Unity,
		/// which calls both.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
	}

	/// <summary>
	/// The copy behind Instantiate: a new hierarchy with new components whose serialized fields (public or
	/// [SerializeField], as Unity serializes them) are copied; references into the original hierarchy
	/// point into the copy, also inside arrays, lists and [Serializable] classes.
	/// Fields Unity does not serialize keep the values the new component's constructor gave them; a
	/// serialized string left null comes out "", as Unity's serializer has no null string.
	/// </summary>
	static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, Vector3? pos, Quaternion? rot, bool worldSpace)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (srcGo == null)
			{
				// An object outside a hierarchy, such as a ScriptableObject, is copied shallowly
				// with MemberwiseClone. Its arrays, lists and other reference fields stay shared
				// with the original, and its unserialized fields are copied too. Unity, by
				// contrast, copies only the serialized data into new collections.
				Object copy = (Object)CloneMember(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(new RefEq());
			List<KeyValuePair<Component, Component>> comps = new List<KeyValuePair<Component, Component>>();
			bool asset = Engine.BuildingAssets > 0;
			GameObject root = CopyObject(srcGo, map, comps, asset);
			root.name = srcGo.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in comps) CopyFields(p.Key, p.Value, map);
			if (parent != null) root.transform.SetParent(parent, false);
			if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
			else if (parent == null || worldSpace) { root.transform.position = srcGo.transform.position; root.transform.rotation = srcGo.transform.rotation; }
			if (!asset) Engine.AddToScene(root);
			return (Object)map[original];
		}

		static GameObject CopyObject(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> comps, bool asset)
		{
			GameObject dst = new GameObject(src.name, src.transform is RectTransform, asset);
			dst.activeSelf = src.activeSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.CopyLocal(st);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(n);
				map[c] = n;
				comps.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CopyObject(child.gameObject, map, comps, asset);
				cc.transform.LinkParent(dt);
			}
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			Behaviour sb = src as Behaviour;
			if (sb != null) ((Behaviour)dst).enabledFlag = sb.enabledFlag;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine ? f.IsDefined(typeof(NonSerializedAttribute), false) : !IsSerialized(f)) continue;
					object v = CloneValue(f.GetValue(src), map, engine, 0);
					f.SetValue(dst, v == null && !engine && f.FieldType == typeof(string) ? "" : v);
				}
			}
		}

		static bool IsEngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializable(f.FieldType);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// An array or List whose elements are themselves arrays or Lists counts as serialized
			// here, unlike Unity, which does not serialize nested collections.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
			if (IsEngineType(t)) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CloneValue(object v, Dictionary<object, object> map, bool engine, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			if (v is Delegate) return engine ? v : null;
			Type t = v.GetType();
			if (t.IsValueType && IsEngineType(t)) return v;
			if (t.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, engine, depth + 1), i);
				return n;
			}
			if (v is IList && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) n.Add(CloneValue(o, map, engine, depth + 1));
				return n;
			}
			if (v is IDictionary)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in (IDictionary)v) n[e.Key] = CloneValue(e.Value, map, engine, depth + 1);
				return n;
			}
			if (depth > 10) return null;
			if (engine && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object copy = t.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				copy = Activator.CreateInstance(t, true);
			for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engine || IsSerialized(f)) f.SetValue(copy, CloneValue(f.GetValue(v), map, engine, depth + 1));
			return copy;
		}

		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object CloneMember(Object o)
		{
			Object c = (Object)memberwise.Invoke(o, null);
			c.id = Object.NewId();
			return c;
		}

		internal class RefEq : IEqualityComparer<object>
		{
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}
}
