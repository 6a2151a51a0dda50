// Stand-in for NGUI (Tasharen's UI toolkit): the rects, widgets and panels the game touches.
// They keep what they are given (colour, alpha, size, anchors, text, sprite, texture);
// there is no drawing and no layout pass, so anchors are kept as plain data.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public float relative;
		public int absolute;

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.RoundToInt(absolute);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint { relative = 1f };
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint { relative = 1f };

	private Transform mTrans;

	public abstract float alpha { get; set; }

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}

	// No layout here: the anchors stay as they were set.
	public void ResetAndUpdateAnchors()
	{
	}
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
	}

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

	[SerializeField]
	private Color mColor = Color.white;
	public int width = 100;
	public int height = 100;
	public float aspectRatio = 1f;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			Color c = mColor;
			c.a = value;
			mColor = c;
		}
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;

	private float mFill = 1f;

	public float fillAmount
	{
		get { return mFill; }
		set { mFill = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UIPanel : UIRect
{
	public static List<UIPanel> list = new List<UIPanel>();

	private float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// Unclipped: the panel spans the screen.
	public float width
	{
		get { return Screen.width; }
	}

	public float height
	{
		get { return Screen.height; }
	}

	// The enabled widgets of active objects below this panel whose nearest panel is this one.
	public List<UIWidget> widgets
	{
		get
		{
			List<UIWidget> found = new List<UIWidget>();
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
			{
				if (!w.enabled || !w.gameObject.activeInHierarchy)
				{
					continue;
				}
				Transform t = w.cachedTransform;
				while (t != null && t.GetComponent<UIPanel>() == null)
				{
					t = t.parent;
				}
				if (t == cachedTransform)
				{
					found.Add(w);
				}
			}
			return found;
		}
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
