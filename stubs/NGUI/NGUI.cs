// Stand-in for NGUI, the UI asset the game's scripts are written against (not served here): widgets with anchors,
// labels, sprites, textures, panels, the UI root, scroll bars, tables, tweens and event delegates. Plain layout in the
// parent's units; no scaling by the root, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	readonly Callback Target;
	public EventDelegate(Callback call) { Target = call; }
	public void Execute() => Target();
	public static void Execute(List<EventDelegate> list) { foreach (EventDelegate d in list.ToArray()) d.Execute(); }
}

public class UIWidget : MonoBehaviour
{
	public enum Pivot { Center = 4, BottomLeft = 6 }

	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public float alpha = 1;
	public int width = 100;
	public int height = 100;
	public Pivot pivot = Pivot.Center;
	public Color color = Color.white;
	public AnchorPoint leftAnchor = new AnchorPoint(0), rightAnchor = new AnchorPoint(1), bottomAnchor = new AnchorPoint(0), topAnchor = new AnchorPoint(1);

	public Transform cachedTransform => transform;
	public GameObject cachedGameObject => gameObject;
	public UIRoot root => GetComponentInParent<UIRoot>();

	internal Vector2 PivotOffset => new Vector2((int)pivot % 3 * 0.5f, 1 - (int)pivot / 3 * 0.5f);

	public void SetAnchor(GameObject go, float left, int leftOffset, float bottom, int bottomOffset, float right, int rightOffset, float top, int topOffset)
	{
		leftAnchor = new AnchorPoint(left) { target = go.transform, absolute = leftOffset };
		bottomAnchor = new AnchorPoint(bottom) { target = go.transform, absolute = bottomOffset };
		rightAnchor = new AnchorPoint(right) { target = go.transform, absolute = rightOffset };
		topAnchor = new AnchorPoint(top) { target = go.transform, absolute = topOffset };
	}

	/// <summary>Places the widget's edges on its anchor targets' sides, in its parent's space.</summary>
	public void ResetAndUpdateAnchors()
	{
		Transform target = leftAnchor.target ?? rightAnchor.target ?? bottomAnchor.target ?? topAnchor.target;
		if (target == null) return;
		Transform space = transform.parent ?? transform;
		Vector3[] sides = NGUITools.SidesOf(target.gameObject, space);
		float left = Mathf.Lerp(sides[0].x, sides[2].x, leftAnchor.relative) + leftAnchor.absolute;
		float right = Mathf.Lerp(sides[0].x, sides[2].x, rightAnchor.relative) + rightAnchor.absolute;
		float bottom = Mathf.Lerp(sides[3].y, sides[1].y, bottomAnchor.relative) + bottomAnchor.absolute;
		float top = Mathf.Lerp(sides[3].y, sides[1].y, topAnchor.relative) + topAnchor.absolute;
		width = Mathf.RoundToInt(right - left);
		height = Mathf.RoundToInt(top - bottom);
		Vector2 p = PivotOffset;
		transform.localPosition = new Vector3(left + (right - left) * p.x, bottom + (top - bottom) * p.y, transform.localPosition.z);
	}

	/// <summary>Left, top, right and bottom edge midpoints, in relativeTo's space.</summary>
	public Vector3[] GetSides(Transform relativeTo) => NGUITools.Sides(transform, width, height, PivotOffset, relativeTo);

	void Update() => ResetAndUpdateAnchors();
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Rect uvRect = new Rect(0, 0, 1, 1);
}

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;
	public float pixelSizeAdjustment => activeHeight / (float)Screen.height;
}

/// <summary>A panel covers the screen, at the root's height and the screen's aspect.</summary>
public class UIPanel : MonoBehaviour
{
	public Vector3[] GetSides(Transform relativeTo)
	{
		UIRoot uiRoot = GetComponentInParent<UIRoot>();
		float h = uiRoot != null ? uiRoot.activeHeight : Screen.height;
		return NGUITools.Sides(transform, h * Screen.width / Screen.height, h, new Vector2(0.5f, 0.5f), relativeTo);
	}
}

public class UIScrollBar : MonoBehaviour
{
	float Value;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get => Value;
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == Value) return;
			Value = v;
			EventDelegate.Execute(onChange);
		}
	}

	void OnDrag(Vector2 delta)
	{
		UIWidget bar = GetComponent<UIWidget>();
		value += delta.x / (bar != null ? bar.width : 100);
	}
}

public class UITable : MonoBehaviour
{
	/// <summary>Stacks the active children top down, each by its widget's height.</summary>
	public void Reposition()
	{
		float y = 0;
		// Ignores columns, padding and sorting, which NGUI's UITable applies.
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0, -y, 0);
			UIWidget w = child.GetComponent<UIWidget>();
			y += w != null ? w.height : 0;
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public float tweenFactor;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	int Direction = 1;

	public void PlayForward() { Direction = 1; enabled = true; }
	public void PlayReverse() { Direction = -1; enabled = true; }
	public void ResetToBeginning() { tweenFactor = Direction > 0 ? 0 : 1; Sample(tweenFactor); }
	public void AddOnFinished(EventDelegate del) { if (!onFinished.Contains(del)) onFinished.Add(del); }
	public void RemoveOnFinished(EventDelegate del) => onFinished.Remove(del);

	protected abstract void Sample(float factor);

	/// <summary>
	/// Plays once and linearly, with no delay; NGUI's UITweener also has a delay, loop and
	/// ping-pong styles, and an animation curve.
	/// </summary>
	void Update()
	{
		tweenFactor = Mathf.Clamp01(tweenFactor + Direction * Time.unscaledDeltaTime / duration);
		Sample(tweenFactor);
		if (tweenFactor == (Direction > 0 ? 1 : 0))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

/// <summary>
/// OverlayPosition here copies the target's world position unchanged, whereas NGUI's version
/// converts it through the world camera and the UI camera.
/// </summary>
public static class NGUIMath
{
	/// <summary>Places the UI element over the 3D target.</summary>
	public static void OverlayPosition(Transform trans, Transform target) => trans.position = target.position;
}

public static class NGUITools
{
	public static GameObject GetRoot(GameObject go)
	{
		UIRoot found = go.transform.GetComponentInParent<UIRoot>();
		return found != null ? found.gameObject : go.transform.root.gameObject;
	}

	internal static Vector3[] SidesOf(GameObject go, Transform relativeTo)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) return w.GetSides(relativeTo);
		UIPanel p = go.GetComponent<UIPanel>();
		if (p != null) return p.GetSides(relativeTo);
		Vector3 at = relativeTo.InverseTransformPoint(go.transform.position);
		return new[] { at, at, at, at };
	}

	internal static Vector3[] Sides(Transform t, float width, float height, Vector2 pivot, Transform relativeTo)
	{
		float x0 = -pivot.x * width, y0 = -pivot.y * height, cx = x0 + width / 2, cy = y0 + height / 2;
		Vector3 At(float x, float y) => relativeTo.InverseTransformPoint(t.TransformPoint(new Vector3(x, y, 0)));
		return new[] { At(x0, cy), At(cx, y0 + height), At(x0 + width, cy), At(cx, y0) };
	}
}
