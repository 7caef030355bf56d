// Stand-in for Unity's AudioSource (UnityEngine), see README.
namespace UnityEngine
{
	// Nothing is heard here; it keeps its clip, volume and playing state, and hands one-shot clips to EngineHost.Sounds.
	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float vol = 1f;

		public AudioClip clip { get; set; }
		public bool isPlaying { get { return playing && clip != null; } }
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }

		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { if (clip != null) EngineHost.Sounds.Add(clip.name); }
	}
}
