// Stand-in for 2D Toolkit's tk2dUITextInput, see README.
using UnityEngine;

// Keeps the typed text; the host's `type` command sets Text.
public class tk2dUITextInput : MonoBehaviour
{
	string text = "";

	public string Text { get { return text; } set { text = value ?? ""; } }
}
