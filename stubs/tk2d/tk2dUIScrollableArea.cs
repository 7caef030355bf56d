// Stand-in for 2D Toolkit's tk2dUIScrollableArea, see README.
using System;
using UnityEngine;

// Keeps the lengths and the scroll Value (0..1); changing Value fires OnScroll, SetScrollPercentWithoutEvent does not.
// Nothing is drawn, so the content is not moved. Both lengths start at 20 units until the scene (the host) or the game sets them.
public class tk2dUIScrollableArea : MonoBehaviour
{
	public bool allowScrollWheel = true;
	public bool allowSwipeScrolling = true;
	public GameObject contentContainer;

	float contentLength = 20f, visibleAreaLength = 20f, value;

	public event Action<tk2dUIScrollableArea> OnScroll;

	public float ContentLength { get { return contentLength; } set { contentLength = value; } }
	public float VisibleAreaLength { get { return visibleAreaLength; } set { visibleAreaLength = value; } }

	public float Value
	{
		get { return value; }
		set
		{
			float v = Clamp(value);
			if (v == this.value) return;
			this.value = v;
			if (OnScroll != null) OnScroll(this);
		}
	}

	public void SetScrollPercentWithoutEvent(float newScrollPercent) { value = Clamp(newScrollPercent); }

	static float Clamp(float v) { return float.IsNaN(v) ? 0f : Mathf.Clamp01(v); }

	// The scene's content object; made as a child "Content" when none was given.
	void Awake()
	{
		if (contentContainer != null) return;
		contentContainer = new GameObject("Content");
		contentContainer.transform.parent = transform;
		contentContainer.transform.localPosition = Vector3.zero;
		contentContainer.transform.localScale = Vector3.one;
	}
}
