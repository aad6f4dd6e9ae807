// Replacement for the iTween tween library, written from the calls the game makes: one component per
// running tween on the target object, advanced in Update with Time.deltaTime.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, linear, easeInExpo, easeInOutSine, easeInOutBack, easeInCirc, easeInOutQuad }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Move, Rotate, Scale, Punch, Value }

	Kind kind;
	Hashtable args;
	bool local, paused, begun;
	float time, delay, elapsed;
	EaseType ease;
	LoopType loop;
	Vector3 from, to;
	float fromValue, toValue;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// Pairs are read two at a time and a trailing value without a partner is skipped, whereas
		// iTween's own Hash logs an error and returns null when given an odd number of arguments.
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch, false); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }

	public static void ScaleBy(GameObject target, Hashtable args)
	{
		Vector3 s = target.transform.localScale;
		Hashtable h = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		h["x"] = s.x * Number(args, "x", 1);
		h["y"] = s.y * Number(args, "y", 1);
		h["z"] = s.z * Number(args, "z", 1);
		ScaleTo(target, h);
	}

	public static void Stop(GameObject target) { foreach (iTween t in All(target)) Destroy(t); }
	public static void Pause(GameObject target) { foreach (iTween t in All(target)) t.paused = true; }
	public static void Resume(GameObject target) { foreach (iTween t in All(target)) t.paused = false; }

	static iTween[] All(GameObject target)
	{
		return Array.ConvertAll(Engine.Find("iTween").FindAll(c => c.gameObject == target).ToArray(), c => (iTween)c);
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, bool reverse)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.local = args.Contains("islocal") && (bool)args["islocal"];
		t.time = Number(args, "time", 1);
		t.delay = Number(args, "delay", 0);
		t.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		t.loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		if (reverse)
		{
			t.to = t.Current();
			t.from = t.Given(t.to);
			t.Apply(t.from);
			t.begun = true;
		}
	}

	Vector3 Current()
	{
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move: return local ? tr.localPosition : tr.position;
			case Kind.Rotate: return local ? tr.localEulerAngles : tr.eulerAngles;
			default: return tr.localScale;
		}
	}

	Vector3 Given(Vector3 current)
	{
		Vector3 v = new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
		if (kind == Kind.Rotate)
			v = new Vector3(current.x + Mathf.DeltaAngle(current.x, v.x), current.y + Mathf.DeltaAngle(current.y, v.y), current.z + Mathf.DeltaAngle(current.z, v.z));
		return v;
	}

	void Apply(Vector3 v)
	{
		Transform tr = transform;
		switch (kind)
		{
			case Kind.Move: if (local) tr.localPosition = v; else tr.position = v; break;
			case Kind.Rotate: if (local) tr.localEulerAngles = v; else tr.eulerAngles = v; break;
			default: tr.localScale = v; break;
		}
	}

	void Update()
	{
		if (paused) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			from = Current();
			if (kind == Kind.Punch) to = new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
			else if (kind == Kind.Value) { fromValue = Number(args, "from", 0); toValue = Number(args, "to", 0); }
			else to = Given(from);
		}
		float t = time <= 0 ? 1 : Mathf.Clamp((elapsed - delay) / time, 0, 1);
		float e = Ease(ease, t);
		if (kind == Kind.Punch)
			Apply(from + to * (float)(Math.Sin(t * Math.PI * 4) * (1 - t)));
		else if (kind == Kind.Value)
			Send("onupdate", fromValue + (toValue - fromValue) * e);
		else
			Apply(Vector3.Lerp(from, to, e));
		if (t < 1) return;
		if (loop == LoopType.none)
		{
			Destroy(this);
			Send("oncomplete", null);
			return;
		}
		elapsed = delay;
		if (loop == LoopType.pingPong)
		{
			Vector3 v = from; from = to; to = v;
			float f = fromValue; fromValue = toValue; toValue = f;
		}
	}

	void Send(string key, object value)
	{
		if (!args.Contains(key)) return;
		GameObject receiver = args[key + "target"] as GameObject ?? gameObject;
		receiver.SendMessage((string)args[key], value);
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeInExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.easeInOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
			case EaseType.easeInCirc: return (float)(1 - Math.Sqrt(1 - t * t));
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
			case EaseType.easeInOutBack:
				const double c = 1.70158 * 1.525;
				return (float)(t < 0.5
					? Math.Pow(2 * t, 2) * ((c + 1) * 2 * t - c) / 2
					: (Math.Pow(2 * t - 2, 2) * ((c + 1) * (t * 2 - 2) + c) + 2) / 2);
			default: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		}
	}
}
