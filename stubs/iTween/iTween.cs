// Stand-in for iTween (the tween library): ValueTo, ScaleTo, Stop and Hash, each tween an iTween component on its target as in the real one.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBack, easeOutCubic, easeInOutBack, easeInBack, easeOutExpo }

	string type;
	Hashtable args;
	object from, to;
	float time, delay, elapsed;
	EaseType easeType;
	bool started, stopped;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			hash.Add(args[i], args[i + 1]);
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, "value", args, args["from"], args["to"]);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, "scale", Hash("time", time), null, scale);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.Dispose();
	}

	static void Launch(GameObject target, string type, Hashtable args, object from, object to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
		tween.from = from;
		tween.to = to;
		// Only time, delay, easetype and the callback keys are read; keys iTween honours, such as
		// looptype or oncompleteparams, are ignored here.
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped)
			return;
		if (delay > 0)
		{
			delay -= Time.deltaTime;
			return;
		}
		if (!started)
		{
			started = true;
			if (type == "scale")
			{
				from = transform.localScale;
				// a new scale tween replaces the one running on the same object
				foreach (iTween other in GetComponents<iTween>())
					if (other != this && other.type == "scale" && other.started && !other.stopped)
						other.Dispose();
			}
		}
		elapsed += Time.deltaTime;
		float percentage = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
		object value = Interpolate(Ease(easeType, percentage));
		if (type == "scale")
			transform.localScale = (Vector3)value;
		else if (args.ContainsKey("onupdate"))
			Target("onupdatetarget").SendMessage((string)args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
		if (percentage >= 1)
		{
			Dispose();
			if (args.ContainsKey("oncomplete"))
				Target("oncompletetarget").SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
		}
	}

	GameObject Target(string key)
	{
		return args.ContainsKey(key) ? (GameObject)args[key] : gameObject;
	}

	object Interpolate(float f)
	{
		if (from is Vector3 from3)
			return from3 + ((Vector3)to - from3) * f;
		if (from is Vector2 from2)
			return from2 + ((Vector2)to - from2) * f;
		float start = Convert.ToSingle(from);
		return start + (Convert.ToSingle(to) - start) * f;
	}

	// iTween's easing curves, as the fraction of the way from start to end at percentage t
	static float Ease(EaseType ease, float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case EaseType.easeOutBack:
				t -= 1;
				return t * t * ((s + 1) * t + s) + 1;
			case EaseType.easeOutCubic:
				t -= 1;
				return t * t * t + 1;
			case EaseType.easeInBack:
				return t * t * ((s + 1) * t - s);
			case EaseType.easeInOutBack:
				const float s2 = s * 1.525f;
				t *= 2;
				if (t < 1)
					return 0.5f * (t * t * ((s2 + 1) * t - s2));
				t -= 2;
				return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
			case EaseType.easeOutExpo:
				return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			default:
				return t;
		}
	}
}
