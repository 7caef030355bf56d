// Stand-in for 2D Toolkit's toggles tk2dUIToggleButton and tk2dUIToggleControl, see README.
using System;
using UnityEngine;

// IsOn is kept. A click on the toggle's tk2dUIItem (on its own object or a child) flips it before that item's click
// message is sent, so the click handler reads the new state.
public class tk2dUIToggleButton : MonoBehaviour
{
	bool isOn;
	[NonSerialized] tk2dUIItem item;

	public bool IsOn { get { Hook(); return isOn; } set { Hook(); isOn = value; } }

	void OnEnable() { Hook(); }

	void Update() { Hook(); }

	void Hook() { item = HookItem(this, item, Flip); }

	void Flip() { isOn = !isOn; }

	// Finds the item once it exists and subscribes flip to its clicks.
	internal static tk2dUIItem HookItem(MonoBehaviour toggle, tk2dUIItem item, Action flip)
	{
		if (item != null || toggle == null) return item;
		tk2dUIItem[] items = toggle.GetComponentsInChildren<tk2dUIItem>();
		if (items.Length == 0) return null;
		items[0].OnClick += flip;
		return items[0];
	}
}

public class tk2dUIToggleControl : MonoBehaviour
{
	bool isOn;
	[NonSerialized] tk2dUIItem item;

	public bool IsOn { get { Hook(); return isOn; } set { Hook(); isOn = value; } }

	void OnEnable() { Hook(); }

	void Update() { Hook(); }

	void Hook() { item = tk2dUIToggleButton.HookItem(this, item, Flip); }

	void Flip() { isOn = !isOn; }
}
