// Stand-in for iTween: the tweens the game calls, written from its callers. Each tween is a
// component on its target that runs after its delay over its time (on unscaled time with
// ignoretimescale), then sends oncomplete. Easing is not modelled: every tween runs linearly.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBounce, easeInBounce, easeOutElastic, easeInExpo }

	enum Kind { Move, Rotate, Fade, Scale, PunchPosition, PunchRotation, PunchScale }

	Kind kind;
	Vector3 from, to, applied;
	float time = 1, delay, elapsed;
	bool ignoreTimeScale, begun;
	string oncomplete;
	GameObject oncompletetarget;

	/// <summary>
	/// An odd count of arguments drops the last one here, whereas iTween's own Hash logs an error
	/// and returns null for an odd count.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, (Vector3)args["position"], args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, (Vector3)args["rotation"], args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, Kind.Rotate, rotation, Hash("time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, Vector3.one * Convert.ToSingle(args["alpha"]), args); }
	public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, Kind.Fade, Vector3.one * alpha, Hash("time", time)); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, scale, Hash("time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, (Vector3)args["scale"], args); }
	public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Kind.PunchScale, amount, Hash("time", time)); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, Kind.PunchPosition, (Vector3)args["amount"], args); }
	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, Kind.PunchRotation, (Vector3)args["amount"], args); }

	static void Launch(GameObject target, Kind kind, Vector3 to, Hashtable args)
	{
		foreach (Component c in target.components)
			if (c is iTween && ((iTween)c).kind == kind)
			{
				((iTween)c).enabled = false;
				Destroy(c);
			}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.to = to;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0;
		tween.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompletetarget = args["oncompletetarget"] as GameObject;
	}

	Vector3 Value
	{
		get
		{
			switch (kind)
			{
			case Kind.Move: case Kind.PunchPosition: return transform.position;
			case Kind.Rotate: case Kind.PunchRotation: return transform.eulerAngles;
			case Kind.Fade: return Vector3.one * (renderer != null ? renderer.material.color.a : 1);
			default: return transform.localScale;
			}
		}
		set
		{
			switch (kind)
			{
			case Kind.Move: case Kind.PunchPosition: transform.position = value; break;
			case Kind.Rotate: case Kind.PunchRotation: transform.eulerAngles = value; break;
			// Fade sets only the alpha of this object's own renderer, whereas iTween's FadeTo also
			// fades the children by default through its includechildren argument.
			case Kind.Fade:
				if (renderer != null)
				{
					Color c = renderer.material.color;
					c.a = value.x;
					renderer.material.color = c;
				}
				break;
			default: transform.localScale = value; break;
			}
		}
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!begun)
		{
			delay -= dt;
			if (delay > 0)
				return;
			begun = true;
			from = Value;
		}
		elapsed += dt;
		float t = time > 0 ? Math.Min(elapsed / time, 1) : 1;
		if (kind >= Kind.PunchPosition)
		{
			// A punch shakes around the value and comes back to it; it adds its change, so it
			// works alongside a move of the same object.
			Vector3 offset = to * ((float)Math.Sin(t * Math.PI * 6) * (1 - t));
			Value = Value + offset - applied;
			applied = offset;
		}
		else
			Value = Vector3.Lerp(from, to, t);
		if (t < 1)
			return;
		Destroy(this);
		if (oncomplete != null)
			(oncompletetarget != null ? oncompletetarget : gameObject).SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
	}
}
