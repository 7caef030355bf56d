/*
 * Plays a puzzle tile's animations when the tile animation setting is on at Start: occasional
 * random idles, and on click a chain of selected1, then selected2 after 1 second, then the TO clip
 * after another second, then idle again 3 seconds later. With the setting off, the tile instead
 * shows the static sprite of the same name from the no-animation collection. The chain is driven
 * by the animator's completion callback, and isIdle blocks random idles while it runs.
 */
using System;
using UnityEngine;
public class TileAnimation : MonoBehaviour
{
	private string spriteDefault;

	private bool isIdle;

	[SerializeField]
	private int idleClipId;

	[SerializeField]
	private int selected1ClipId;

	[SerializeField]
	private int selected2ClipId;

	[SerializeField]
	private int toSelectedClipId;

	private bool useTileAnimation;

	private tk2dSpriteAnimator animator;

	public int IdleClipId
	{
		get
		{
			return idleClipId;
		}
		set
		{
			idleClipId = value;
		}
	}

	public int Selected1ClipId
	{
		get
		{
			return selected1ClipId;
		}
		set
		{
			selected1ClipId = value;
		}
	}

	public int Selected2ClipId
	{
		get
		{
			return selected2ClipId;
		}
		set
		{
			selected2ClipId = value;
		}
	}

	public int TOSelectedClipId
	{
		get
		{
			return toSelectedClipId;
		}
		set
		{
			toSelectedClipId = value;
		}
	}

	public tk2dSpriteAnimation Library { get; set; }

	public tk2dSpriteAnimator Animator
	{
		get
		{
			if (this.animator == null)
			{
				this.animator = base.GetComponent<tk2dSpriteAnimator>();
			}
			return this.animator;
		}
	}

	private void Awake()
	{
		// Captures the starting sprite name before any animation changes it; Start and OnSpawned
		// look that name up in the no-animation collection.
		spriteDefault = GetComponent<tk2dSprite>().CurrentSprite.name;
	}

	private void Start()
	{
		if (Application.isPlaying)
		{
			useTileAnimation = ZenvirixNaitoManager.Instance.dataManager.TileAnimationActive;
			if (this.animator == null)
			{
				this.animator = base.GetComponent<tk2dSpriteAnimator>();
			}
			base.transform.rotation = Quaternion.identity;
			if (useTileAnimation)
			{
				Library = animator.Library;
				animator.AnimationCompleted = this.EventCompleteDelegate;
				isIdle = true;
				InvokeRepeating("CheckIdleAnimation", 2f, 2f);
			}
			else
			{
				tk2dSprite component = GetComponent<tk2dSprite>();
				component.SetSprite(ZenvirixNaitoManager.Instance.puzzleManager.tileNoAnimationCollections, spriteDefault);
				component.Build();
			}
		}
	}

	private void OnSpawned()
	{
		base.transform.rotation = Quaternion.identity;
		if (animator == null)
		{
			animator = GetComponent<tk2dSpriteAnimator>();
		}
		if (useTileAnimation)
		{
			tk2dSprite component = GetComponent<tk2dSprite>();
			component.SetSprite(ZenvirixNaitoManager.Instance.puzzleManager.tileNoAnimationCollections, spriteDefault);
			component.Build();
		}
	}

	private void CheckIdleAnimation()
	{
		if (isIdle)
		{
			// Range(1, 100) returns 1 to 99, so each 2-second check plays idle with odds of 10 in
			// 99.
			int num = UnityEngine.Random.Range(1, 100);
			if (num <= 10)
			{
				PlayIdle();
			}
		}
	}

	private void EventCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		// An idle clip ending changes nothing; isIdle is only set back to true when the TO clip
		// finishes.
		if (clip == sprite.GetClipById(idleClipId))
		{
			return;
		}
		if (clip == sprite.GetClipById(selected1ClipId))
		{
			Invoke("PlaySelected2", 1f);
			return;
		}
		if (clip == sprite.GetClipById(selected2ClipId))
		{
			Invoke("TOAnimation", 1f);
			return;
		}
		if (clip == sprite.GetClipById(toSelectedClipId))
		{
			isIdle = true;
			Invoke("PlayIdle", 3f);
			return;
		}
	}

	private void OnMouseDown()
	{
		// Reads the live setting, not the value cached at Start.
		if (ZenvirixNaitoManager.Instance.dataManager.TileAnimationActive)
		{
			isIdle = false;
			playAnimate(this.selected1ClipId);
		}
	}

	private void playAnimate(int clipId)
	{
		string name = animator.GetClipById(clipId).name;
		// A request for the clip already playing is ignored instead of restarting it.
		if (animator.IsPlaying(name))
		{
			return;
		}
		animator.StopAndResetFrame();
		animator.Play(animator.GetClipById(clipId));
	}

	public void PlayIdle()
	{
		playAnimate(idleClipId);
	}

	public void PlaySelected1()
	{
		playAnimate(selected1ClipId);
	}

	public void PlaySelected2()
	{
		playAnimate(selected2ClipId);
	}

	public void TOAnimation()
	{
		playAnimate(toSelectedClipId);
	}
}
