// Stand-in for the fighting engine's (UFE's) AI data types that the game's UFEAI.cs and menus
// refer to, and its CloneObject helper (copy of an object graph, used by AIEvent.Clone).
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public enum AIBoolean { TRUE, FALSE }

public enum AIDesirability { TheWorstOption, VeryUndesirable, Undesirable, NotBad, Desirable, VeryDesirable, TheBestOption }

public enum AIAttackDesirabilityCalculation { Average, Max, Min }

[Serializable]
public class AICondition
{
	public bool enabled = true;
	public AIBoolean boolean;
}

/// <summary>A CPU behaviour set assigned to a fighter.</summary>
public class AIInstructionsSet : ScriptableObject
{
}

public static class CloneObject
{
	/// <summary>
	/// A copy of <paramref name="source"/>. Shallow: the fields are copied as they are. Deep: the
	/// arrays, lists and plain objects it holds are copied too; engine objects (UnityEngine.Object)
	/// and strings stay shared.
	/// </summary>
	public static object Clone(object source, bool deep)
	{
		if (source == null || source is string || source is UnityEngine.Object || source.GetType().IsPrimitive || source.GetType().IsEnum) return source;
		Type type = source.GetType();
		Array array = source as Array;
		if (array != null)
		{
			Array copy = (Array)array.Clone();
			if (deep) for (int i = 0; i < copy.Length; i++) copy.SetValue(Clone(array.GetValue(i), true), i);
			return copy;
		}
		IList list = source as IList;
		if (list != null && deep)
		{
			IList copy = (IList)Activator.CreateInstance(type);
			foreach (object item in list) copy.Add(Clone(item, true));
			return copy;
		}
		object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(source, null);
		if (deep)
			for (Type t = type; t != null; t = t.BaseType)
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					field.SetValue(clone, Clone(field.GetValue(source), true));
		return clone;
	}
}
