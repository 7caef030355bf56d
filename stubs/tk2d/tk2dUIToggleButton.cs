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

	// Finds the item once it exists and subscribes Flip to its clicks.
	void Hook()
	{
		if (item != null || this == null) return;
		tk2dUIItem[] items = GetComponentsInChildren<tk2dUIItem>();
		if (items.Length == 0) return;
		item = items[0];
		item.OnClick += Flip;
	}

	void Flip() { isOn = !isOn; }
}

// The same toggle, as a check box.
public class tk2dUIToggleControl : tk2dUIToggleButton { }
