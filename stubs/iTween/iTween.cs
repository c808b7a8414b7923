// Working replacement for the iTween tweening library: Hash, MoveTo, RotateTo, ScaleTo and
// ScaleFrom. Each call adds an iTween component to the object, which waits "delay" seconds, then
// moves / rotates / scales the object to the target over "time" seconds (default 1) with the
// "easetype" curve (default easeOutExpo), in local or world space ("islocal"), on scaled or real
// time ("ignoretimescale"), driven by the frame loop; at the end it sends "oncomplete" (with
// "oncompleteparams") to "oncompletetarget" (default the object) and removes itself. Argument
// names are matched without regard to case. A tween that starts stops the running tweens of the
// same kind on its object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Move, Rotate, Scale }

	Kind kind;
	Hashtable args;
	bool isLocal, ignoreTimeScale, reverse, begun;
	float delay, time, elapsed;
	string easeType;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[(string)args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	/// <summary>Sets the scale to the given values at once, then tweens back to the scale the object had.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }

	static void Launch(GameObject target, Hashtable args, Kind kind, bool reverse)
	{
		if (target == null) return;
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.isLocal = ToBool(tween.args["islocal"]);
		tween.ignoreTimeScale = ToBool(tween.args["ignoretimescale"]);
		tween.delay = ToFloat(tween.args["delay"], 0f);
		tween.time = ToFloat(tween.args["time"], 1f);
		tween.easeType = tween.args["easetype"] as string ?? "easeOutExpo";
		tween.reverse = reverse;
		if (reverse)
		{
			tween.to = tween.Current();
			tween.Apply(tween.Target(tween.to));
		}
	}

	void Update()
	{
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!begun)
		{
			if (elapsed < delay) return;
			elapsed -= delay;
			begun = true;
			StopOthers();
			from = Current();
			if (!reverse) to = Target(from);
		}
		float t = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
		Apply(t >= 1f ? to : Ease(t));
		if (t < 1f) return;
		Destroy(this);
		string message = args["oncomplete"] as string;
		if (message == null) return;
		GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
		if (args.ContainsKey("oncompleteparams")) receiver.SendMessage(message, args["oncompleteparams"]);
		else receiver.SendMessage(message);
	}

	void StopOthers()
	{
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.kind == kind && other.begun) Destroy(other);
	}

	Vector3 Current()
	{
		Transform t = transform;
		if (kind == Kind.Scale) return t.localScale;
		if (kind == Kind.Rotate) return isLocal ? t.localEulerAngles : t.eulerAngles;
		return isLocal ? t.localPosition : t.position;
	}

	void Apply(Vector3 value)
	{
		Transform t = transform;
		if (kind == Kind.Scale) t.localScale = value;
		else if (kind == Kind.Rotate) { if (isLocal) t.localEulerAngles = value; else t.eulerAngles = value; }
		else if (isLocal) t.localPosition = value;
		else t.position = value;
	}

	/// <summary>The end value: the whole vector ("position" / "rotation" / "scale", a Vector3 or a Transform) or single axes x, y, z over the current value.</summary>
	Vector3 Target(Vector3 current)
	{
		string whole = kind == Kind.Move ? "position" : kind == Kind.Rotate ? "rotation" : "scale";
		object value = args[whole];
		if (value is Vector3) return (Vector3)value;
		Transform other = value as Transform;
		if (other != null)
		{
			if (kind == Kind.Scale) return other.localScale;
			if (kind == Kind.Rotate) return isLocal ? other.localEulerAngles : other.eulerAngles;
			return isLocal ? other.localPosition : other.position;
		}
		return new Vector3(ToFloat(args["x"], current.x), ToFloat(args["y"], current.y), ToFloat(args["z"], current.z));
	}

	Vector3 Ease(float t)
	{
		float e = Curve(easeType, t);
		if (kind == Kind.Rotate)
			return new Vector3(from.x + Turn(from.x, to.x) * e, from.y + Turn(from.y, to.y) * e, from.z + Turn(from.z, to.z) * e);
		return from + (to - from) * e;
	}

	static float Curve(string easeType, float t)
	{
		switch (easeType)
		{
			case "linear": return t;
			case "easeInQuad": return t * t;
			case "easeOutQuad": return t * (2f - t);
			case "easeInOutQuad": return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case "easeOutBounce":
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			default: return 1f - (float)Math.Pow(2.0, -10.0 * t);
		}
	}

	/// <summary>The shortest turn from angle a to angle b, in degrees.</summary>
	static float Turn(float a, float b)
	{
		float d = (b - a) % 360f;
		return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
	}

	static float ToFloat(object value, float fallback) { return value == null ? fallback : Convert.ToSingle(value); }
	static bool ToBool(object value) { return value != null && Convert.ToBoolean(value); }
}
