// Replacement for the EZ GUI toolkit's animations, written from the game scripts' calls: not the
// toolkit. Scale and position animations with a delay, start and end delegates, pumped by
// EZAnimator on real (unscaled) time so menus move while the game is paused.
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE
	{
		To,
		By,
		FromTo
	}

	public delegate float Interpolator(float time, float start, float delta, float duration);

	public delegate void CompletionDelegate(EZAnimation anim);

	private GameObject subject;
	private ANIM_MODE mode;
	private bool hasStart;
	private Vector3 start;
	private Vector3 dest;
	private Vector3 from;
	private Vector3 delta;
	private Interpolator interpolator;
	private float duration;
	private float delay;
	private float elapsed;
	private bool started;
	private CompletionDelegate startDelegate;
	private CompletionDelegate endDelegate;

	public bool running { get; private set; }

	internal bool Started
	{
		get { return started; }
	}

	/// <summary>The animated value: a scale or a position.</summary>
	protected abstract Vector3 Value { get; set; }

	public static float cubicOut(float time, float start, float delta, float duration)
	{
		time = time / duration - 1;
		return delta * (time * time * time + 1) + start;
	}

	public static float cubicInOut(float time, float start, float delta, float duration)
	{
		time /= duration / 2;
		if (time < 1)
		{
			return delta / 2 * time * time * time + start;
		}
		time -= 2;
		return delta / 2 * (time * time * time + 2) + start;
	}

	public static float elasticOut(float time, float start, float delta, float duration)
	{
		float period = duration * 0.3f;
		time /= duration;
		return delta * Mathf.Pow(2, -10 * time) * Mathf.Sin((time * duration - period / 4) * 2 * (float)System.Math.PI / period) + delta + start;
	}

	public static float bounceOut(float time, float start, float delta, float duration)
	{
		time /= duration;
		if (time < 1 / 2.75f)
		{
			return delta * (7.5625f * time * time) + start;
		}
		if (time < 2 / 2.75f)
		{
			time -= 1.5f / 2.75f;
			return delta * (7.5625f * time * time + 0.75f) + start;
		}
		if (time < 2.5f / 2.75f)
		{
			time -= 2.25f / 2.75f;
			return delta * (7.5625f * time * time + 0.9375f) + start;
		}
		time -= 2.625f / 2.75f;
		return delta * (7.5625f * time * time + 0.984375f) + start;
	}

	public GameObject GetSubject()
	{
		return subject;
	}

	protected static T Begin<T>(T anim, GameObject subject, ANIM_MODE mode, bool hasStart, Vector3 start, Vector3 dest, Interpolator interpolator, float duration, float delay, CompletionDelegate startDelegate, CompletionDelegate endDelegate) where T : EZAnimation
	{
		anim.subject = subject;
		anim.mode = mode;
		anim.hasStart = hasStart;
		anim.start = start;
		anim.dest = dest;
		anim.interpolator = interpolator;
		anim.duration = duration;
		anim.delay = delay;
		anim.startDelegate = startDelegate;
		anim.endDelegate = endDelegate;
		anim.running = true;
		EZAnimator.Add(anim);
		return anim;
	}

	/// <summary>To and the one-vector By start from the value the subject has when the animation starts.</summary>
	private void Resolve()
	{
		started = true;
		from = mode == ANIM_MODE.To || !hasStart ? Value : start;
		delta = mode == ANIM_MODE.By ? dest : dest - from;
	}

	/// <summary>Moves the animation on; once past its delay it takes its subject over from a running
	/// animation of the same kind.</summary>
	internal void Advance(float seconds)
	{
		elapsed += seconds;
		if (!started)
		{
			if (elapsed < delay)
			{
				return;
			}
			Resolve();
			EZAnimator.StopOthers(this);
			startDelegate?.Invoke(this);
		}
		float time = elapsed - delay;
		if (time >= duration)
		{
			End();
			return;
		}
		Value = new Vector3(interpolator(time, from.x, delta.x, duration), interpolator(time, from.y, delta.y, duration), interpolator(time, from.z, delta.z, duration));
	}

	/// <summary>Halts where it is, calling no delegate.</summary>
	public void Stop()
	{
		running = false;
		EZAnimator.Remove(this);
	}

	/// <summary>Puts the subject at the final value, then calls the end delegate.</summary>
	public void End()
	{
		if (!started)
		{
			Resolve();
		}
		Value = from + delta;
		Stop();
		endDelegate?.Invoke(this);
	}
}

public class AnimateScale : EZAnimation
{
	protected override Vector3 Value
	{
		get { return GetSubject().transform.localScale; }
		set { GetSubject().transform.localScale = value; }
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return Begin(new AnimateScale(), sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, endDel);
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return Begin(new AnimateScale(), sub, mode, true, start, dest, interp, dur, delay, startDel, endDel);
	}
}

public class AnimatePosition : EZAnimation
{
	protected override Vector3 Value
	{
		get { return GetSubject().transform.localPosition; }
		set { GetSubject().transform.localPosition = value; }
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return Begin(new AnimatePosition(), sub, mode, false, Vector3.zero, dest, interp, dur, delay, startDel, endDel);
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
	{
		return Begin(new AnimatePosition(), sub, mode, true, start, dest, interp, dur, delay, startDel, endDel);
	}
}

/// <summary>The pump: made on the first Do and kept across scene loads, it moves every animation on
/// each frame by real time; an animation whose subject is destroyed is dropped.</summary>
public class EZAnimator : MonoBehaviour
{
	private static readonly List<EZAnimation> animations = new List<EZAnimation>();
	private static EZAnimator pump;
	private static bool pumping;

	internal static void Add(EZAnimation anim)
	{
		if (pump == null)
		{
			GameObject pumpObject = new GameObject("EZAnimator");
			pump = pumpObject.AddComponent<EZAnimator>();
			DontDestroyOnLoad(pumpObject);
		}
		pumping = true;
		animations.Add(anim);
	}

	internal static void Remove(EZAnimation anim)
	{
		animations.Remove(anim);
	}

	internal static void StopOthers(EZAnimation anim)
	{
		foreach (EZAnimation other in animations.ToArray())
		{
			if (other != anim && other.GetType() == anim.GetType() && other.GetSubject() == anim.GetSubject() && other.Started)
			{
				other.Stop();
			}
		}
	}

	/// <summary>Stops the pump until the next Do.</summary>
	public static void StopAnimationPump()
	{
		pumping = false;
	}

	private void Update()
	{
		foreach (EZAnimation anim in animations.ToArray())
		{
			if (!pumping)
			{
				return;
			}
			if (anim.GetSubject() == null)
			{
				animations.Remove(anim);
			}
			else if (anim.running)
			{
				anim.Advance(Time.unscaledDeltaTime);
			}
		}
	}
}
