// Stand-in for 2D Toolkit's sprite animation: tk2dSpriteAnimator, tk2dSpriteAnimation, tk2dSpriteAnimationClip, tk2dSpriteAnimationFrame, see README.
using System;
using System.Collections.Generic;
using UnityEngine;

// An animation library: its clips are made when first asked for, by name or id, since the art is blank.
public class tk2dSpriteAnimation : MonoBehaviour
{
	internal List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
}

// Every clip has Frames frames at Fps frames a second (0.5 s), played once. A clip named "..._Attack" carries the
// "ShowItem" event on its middle frame: the frame on which the war code's attacks land (CreatureAnimatorModel).
public class tk2dSpriteAnimationClip
{
	internal const int Frames = 8;
	internal const float Fps = 16f;

	public string name;
	internal readonly tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[Frames];

	internal tk2dSpriteAnimationClip(string name)
	{
		this.name = name;
		for (int i = 0; i < Frames; i++) frames[i] = new tk2dSpriteAnimationFrame();
		if (name.EndsWith("_Attack")) frames[Frames / 2].eventInfo = "ShowItem";
	}

	public tk2dSpriteAnimationFrame GetFrame(int frame) { return frames[Mathf.Clamp(frame, 0, Frames - 1)]; }
}

public class tk2dSpriteAnimationFrame
{
	public string eventInfo = "";
}

// Plays a clip on scaled time (it freezes while Time.timeScale is 0, and while its object is inactive).
// AnimationEventTriggered fires as the clip passes a frame with an event; AnimationCompleted fires when the clip ends.
public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	tk2dSpriteAnimation library;
	List<tk2dSpriteAnimationClip> ownClips = new List<tk2dSpriteAnimationClip>();   // without a library
	[NonSerialized] tk2dSpriteAnimationClip clip;
	[NonSerialized] float clipTime, fps;
	[NonSerialized] int lastFrame, run;
	[NonSerialized] bool playing, paused;

	public tk2dSpriteAnimation Library { get { return library; } set { library = value; } }

	List<tk2dSpriteAnimationClip> Clips { get { return library != null ? library.clips : ownClips; } }

	// The rate the clip plays at; Play() keeps one set here.
	public float ClipFps { get { return fps; } set { fps = value; } }

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (name == null) return null;
		foreach (tk2dSpriteAnimationClip c in Clips) if (c.name == name) return c;
		tk2dSpriteAnimationClip made = new tk2dSpriteAnimationClip(name);
		Clips.Add(made);
		return made;
	}

	public tk2dSpriteAnimationClip GetClipById(int id)
	{
		if (id < 0) return null;
		List<tk2dSpriteAnimationClip> clips = Clips;
		while (clips.Count <= id) clips.Add(new tk2dSpriteAnimationClip("Clip" + clips.Count));
		return clips[id];
	}

	public bool IsPlaying(string name) { return playing && clip != null && clip.name == name; }

	// The current clip (else clip 0) from its start.
	public void Play() { Play(clip ?? GetClipById(0), 0f, fps); }

	public void Play(string name) { Play(GetClipByName(name), 0f, 0f); }

	public void Play(tk2dSpriteAnimationClip clip) { Play(clip, 0f, 0f); }

	// overrideFps 0 keeps the clip's own rate.
	public void Play(tk2dSpriteAnimationClip clip, float clipStartTime, float overrideFps)
	{
		if (clip == null) return;
		this.clip = clip;
		fps = overrideFps > 0f ? overrideFps : tk2dSpriteAnimationClip.Fps;
		Begin(clipStartTime, Mathf.FloorToInt(clipStartTime * fps));
	}

	public void PlayFromFrame(int frame)
	{
		if (clip == null) clip = GetClipById(0);
		if (fps <= 0f) fps = tk2dSpriteAnimationClip.Fps;
		Begin(frame / fps, frame);
	}

	void Begin(float time, int frame)
	{
		clipTime = time;
		lastFrame = frame - 1;
		playing = true;
		paused = false;
		run++;
	}

	public void Stop() { playing = false; paused = false; }

	public void StopAndResetFrame()
	{
		Stop();
		clipTime = 0f;
		lastFrame = -1;
	}

	public void Pause() { paused = true; }

	public void Resume() { paused = false; }

	void Update()
	{
		if (!playing || paused || clip == null) return;
		if (fps <= 0f) fps = tk2dSpriteAnimationClip.Fps;
		clipTime += Time.deltaTime;
		int frame = Mathf.FloorToInt(clipTime * fps);
		tk2dSpriteAnimationClip c = clip;
		int started = run;
		while (lastFrame < Mathf.Min(frame, tk2dSpriteAnimationClip.Frames - 1))
		{
			lastFrame++;
			if (c.frames[lastFrame].eventInfo != "" && AnimationEventTriggered != null)
			{
				AnimationEventTriggered(this, c, lastFrame);
				// a handler may have stopped, paused or replaced the clip
				if (started != run || !playing || paused) return;
			}
		}
		if (frame >= tk2dSpriteAnimationClip.Frames)
		{
			playing = false;
			if (AnimationCompleted != null) AnimationCompleted(this, c);
		}
	}
}
