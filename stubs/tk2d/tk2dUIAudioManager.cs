// Stand-in for 2D Toolkit's tk2dUIAudioManager, see README.
using UnityEngine;

// Plays UI sounds through an AudioSource on its own object (made when first needed).
public class tk2dUIAudioManager : MonoBehaviour
{
	static tk2dUIAudioManager instance;

	public static tk2dUIAudioManager Instance
	{
		get
		{
			if (instance == null) instance = (tk2dUIAudioManager)FindObjectOfType(typeof(tk2dUIAudioManager));
			if (instance == null) instance = new GameObject("tk2dUIAudioManager").AddComponent<tk2dUIAudioManager>();
			return instance;
		}
	}

	public void Play(AudioClip clip)
	{
		if (clip == null) return;
		AudioSource source = GetComponent<AudioSource>();
		if (source == null) source = gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(clip);
	}
}
