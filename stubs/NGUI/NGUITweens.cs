// Stand-in for NGUI (Tasharen's UI toolkit): tweens, and the frame-rate counter's field (no frames are drawn to count).
// A tween plays once PlayForward is called: it moves its target from `from` to `to` over its duration,
// then runs its onFinished handlers. ResetToBeginning puts the target back at `from`.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float factor;
	private bool playing;

	protected abstract void Apply(float factor);

	public void ResetToBeginning()
	{
		factor = 0f;
		Apply(factor);
	}

	public void PlayForward()
	{
		playing = true;
	}

	void Update()
	{
		if (!playing)
		{
			return;
		}
		factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
		Apply(factor);
		if (factor >= 1f)
		{
			playing = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Apply(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
		{
			rect.alpha = Mathf.Lerp(from, to, factor);
		}
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class NGUIfps : MonoBehaviour
{
	public static float FPS;
}
