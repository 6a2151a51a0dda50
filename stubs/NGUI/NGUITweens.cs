// Stand-in for NGUI (Tasharen's UI toolkit): tweens and the frame-rate counter.
// A tween does not animate: ResetToBeginning puts its target at `from`, PlayForward at `to`.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	protected abstract void Apply(bool atEnd);

	public void ResetToBeginning()
	{
		Apply(false);
	}

	public void PlayForward()
	{
		Apply(true);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Apply(bool atEnd)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null)
		{
			rect.alpha = atEnd ? to : from;
		}
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(bool atEnd)
	{
		transform.localScale = atEnd ? to : from;
	}
}

public class NGUIfps : MonoBehaviour
{
	public static float FPS;

	private int frames;
	private float since;

	void Update()
	{
		frames++;
		float now = Time.realtimeSinceStartup;
		if (now - since >= 0.5f)
		{
			FPS = frames / (now - since);
			frames = 0;
			since = now;
		}
	}
}
