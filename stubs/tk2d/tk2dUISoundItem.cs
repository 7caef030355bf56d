// Stand-in for 2D Toolkit's tk2dUISoundItem, see README.
using UnityEngine;

// Holds a button's click sound (the game plays it through tk2dUIAudioManager).
public class tk2dUISoundItem : MonoBehaviour
{
	public AudioClip clickButtonSound;
}
