// Stand-in for iTween (the host's tween library, not rebuilt): MoveTo / ScaleTo add a tween component to
// the target that moves it linearly to the end value over "time" after "delay", then sends "oncomplete"
// (with "oncompleteparams") to "oncompletetarget" (the target itself by default) and removes itself.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutSine,
		easeOutQuad,
		spring
	}

	public static List<Hashtable> tweens = new List<Hashtable>();

	Hashtable args;
	string kind;
	bool local;
	Vector3 start, end;
	float delay, duration, elapsed;
	bool running;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Hash("scale", scale, "time", time), "scale");
	}

	// Tweens still running (entries whose tween is gone are dropped).
	public static int Count()
	{
		tweens.RemoveAll(t => t["tween"] is iTween tween && tween == null);
		return tweens.Count;
	}

	static void Launch(GameObject target, Hashtable args, string kind)
	{
		if (target == null)
			return;
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.kind == kind && old.args != null)
			{
				tweens.Remove(old.args);
				old.args = null;
				Destroy(old);
			}
		}
		Hashtable entry = new Hashtable(args);
		entry["type"] = kind;
		entry["target"] = target;
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(entry, kind);
		entry["tween"] = tween;
		tweens.Add(entry);
	}

	void Setup(Hashtable table, string tweenKind)
	{
		args = table;
		kind = tweenKind;
		delay = ToFloat(table["delay"], 0f);
		// No "easetype" is read, so every tween here is linear, whereas iTween eases by the given
		// type or by its default, easeOutExpo.
		duration = ToFloat(table["time"], 1f);
		local = kind == "scale" || (table["islocal"] is bool b && b);
	}

	static float ToFloat(object value, float fallback)
	{
		if (value is float f)
			return f;
		if (value is int i)
			return i;
		if (value is double d)
			return (float)d;
		return fallback;
	}

	Vector3 Current
	{
		get
		{
			if (kind == "scale")
				return transform.localScale;
			return local ? transform.localPosition : transform.position;
		}
		set
		{
			if (kind == "scale")
				transform.localScale = value;
			else if (local)
				transform.localPosition = value;
			else
				transform.position = value;
		}
	}

	void Update()
	{
		if (args == null)
		{
			Destroy(this);
			return;
		}
		if (!running)
		{
			delay -= Time.deltaTime;
			if (delay > 0f)
				return;
			running = true;
			start = Current;
			object goal = kind == "scale" ? args["scale"] : args["position"];
			// Only a Vector3 or a Transform under "position" or "scale" sets the end; iTween's
			// separate "x", "y" and "z" keys are ignored here, which leaves the end at the start.
			end = goal is Transform t ? (local ? t.localPosition : t.position) : goal is Vector3 v ? v : start;
		}
		elapsed += Time.deltaTime;
		if (elapsed < duration)
		{
			Current = Vector3.Lerp(start, end, elapsed / duration);
			return;
		}
		Current = end;
		Hashtable done = args;
		args = null;
		tweens.Remove(done);
		Destroy(this);
		if (done["oncomplete"] is string method)
		{
			GameObject receiver = done["oncompletetarget"] as GameObject ?? gameObject;
			if (done.ContainsKey("oncompleteparams"))
				receiver.SendMessage(method, done["oncompleteparams"]);
			else
				receiver.SendMessage(method);
		}
	}

	void OnDestroy()
	{
		if (args != null)
			tweens.Remove(args);
	}
}
