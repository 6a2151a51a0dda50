// Stand-in for NGUI (Tasharen's UI toolkit): the UI camera, buttons and their event delegates.
// A button runs its onClick handlers when sent "OnClick" (as NGUI's UICamera does on a tap);
// nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static List<UICamera> list = new List<UICamera>();

	public bool useMouse = true;
	public bool useTouch = true;

	public Camera camera
	{
		get { return GetComponent<Camera>(); }
	}

	void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}

// Kept as a target and a method name, as NGUI serializes it, so a cloned button calls its own clone's handler
[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField]
	private MonoBehaviour mTarget;
	[SerializeField]
	private string mMethodName;

	public EventDelegate(Callback call)
	{
		mTarget = (MonoBehaviour)call.Target;
		mMethodName = call.Method.Name;
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list.ToArray())
		{
			if (del.mTarget != null)
			{
				del.mTarget.GetType().GetMethod(del.mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(del.mTarget, null);
			}
		}
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
	}

	public void SetState(State state, bool immediate)
	{
	}
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public void OnHover(bool isOver)
	{
		if (enabled)
		{
			SetState(isOver ? State.Hover : State.Normal, false);
		}
	}

	public void OnClick()
	{
		if (enabled)
		{
			Debug.Log("UIButton " + name + ": click");
			EventDelegate.Execute(onClick);
		}
	}
}
