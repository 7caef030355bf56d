// Stand-in for 2D Toolkit's tk2dUIItem (a button), see README.
using System;
using UnityEngine;

// A press fires OnDown; its release fires OnUp, OnRelease and then OnClick. After each event the matching
// SendMessage...MethodName, when set, is sent to sendMessageTarget (private methods are reached too).
// The host clicks with SimulateClick(); a touch on the item's collider (OnMouseDown/Up) does the same.
// Inactive or disabled items, and items whose collider is switched off, ignore both.
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnReleaseMethodName = "";

	public event Action OnClick;
	public event Action OnDown;
	public event Action OnRelease;
	public event Action OnUp;

	[NonSerialized] bool pressed;

	// Host hook: down, release and click, as a tap on the button. False when the item does not react.
	public bool SimulateClick()
	{
		if (!Reacts()) return false;
		Press();
		Release();
		return true;
	}

	void OnMouseDown() { if (Reacts()) Press(); }

	void OnMouseUp() { if (pressed && Reacts()) Release(); }

	bool Reacts()
	{
		if (this == null || !enabled) return false;
		foreach (Component c in gameObject.comps) if (c is Collider2D && !((Collider2D)c).enabled) return false;
		for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelf) return false;
		return true;
	}

	void Press()
	{
		pressed = true;
		if (OnDown != null) OnDown();
		Send(SendMessageOnDownMethodName);
	}

	void Release()
	{
		pressed = false;
		if (OnUp != null) OnUp();
		if (OnRelease != null) OnRelease();
		Send(SendMessageOnReleaseMethodName);
		if (OnClick != null) OnClick();
		Send(SendMessageOnClickMethodName);
	}

	void Send(string methodName)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
			sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.RequireReceiver);
	}
}
