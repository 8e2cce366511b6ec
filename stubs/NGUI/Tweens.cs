// Stand-in for NGUI tweens (the host's UI library, not rebuilt): PlayForward/PlayReverse put the object
// in the end state (to / from) at once, and on the next frame the tween calls its onFinished delegates.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	Action callback;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public EventDelegate(Action callback)
	{
		this.callback = callback;
	}

	public void Execute()
	{
		if (callback != null)
		{
			callback();
			return;
		}
		if (target == null || string.IsNullOrEmpty(methodName))
			return;
		for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(target, null);
				return;
			}
		}
		Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	bool finishing;

	protected abstract void SetEnd(bool forward);

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	void Play(bool forward)
	{
		SetEnd(forward);
		finishing = true;
		enabled = true;
	}

	void Update()
	{
		if (!finishing)
			return;
		// The tween stays enabled after its delegates run, whereas NGUI's tweener disables itself
		// when a one-shot play ends.
		finishing = false;
		foreach (EventDelegate d in onFinished.ToArray())
		{
			try
			{
				d.Execute();
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void SetEnd(bool forward)
	{
		transform.localPosition = forward ? to : from;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void SetEnd(bool forward)
	{
		transform.localScale = forward ? to : from;
	}
}
