/*
 * Drives a creature's tk2d sprite animations. GeneralAnimatorModel's flowAnimate state calls are
 * turned into clip plays whose names are built from the unit's avatar and side. SpecificSetup has
 * to run first, since it caches the animator that playAnimate uses and hooks the completion and
 * frame-event callbacks. Completion callbacks close the loop: an attack returns to idle, and a
 * hurt clears its flag. A finished summon clip either activates the unit or destroys it when it is
 * leaving. Attack damage is not dealt when the clip starts but when a frame tagged "ShowItem"
 * fires.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSpriteAnimator))]
[ExecuteInEditMode]
public class CreatureAnimatorModel : GeneralAnimatorModel
{
    #region Atributes

    /// <summary>
    /// Speed threshold in 0..1 that decides between the slow and fast walk clips in WalkAnimate.
    /// </summary>
    [SerializeField,Range(0,1)] private float separatorWalk1_2 = 0.2f;

    private tk2dSpriteAnimator animator;
    private tk2dSpriteAnimation library;

    #endregion
    #region prepare for use

    /// <summary>
    /// Only wires the animator in play mode, because the component also runs in the editor.
    /// AnimationCompleted is assigned, replacing any earlier delegate, while the frame event
    /// handler is added with +=.
    /// </summary>
    public override void SpecificSetup()
    {
        if (Application.isPlaying)
        {
            animator = GetComponent<tk2dSpriteAnimator>();

            Library = animator.Library;

            animator.AnimationCompleted = EventCompleteDelegate;

            animator.AnimationEventTriggered += AnimationEventHandler;
        }
    }

    /// <summary>
    /// A frame whose eventInfo is "ShowItem" triggers the skill's Attack. The hit is therefore
    /// timed to that frame of the clip rather than to its start.
    /// </summary>
    void AnimationEventHandler(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNum)
    {
        if (clip.GetFrame(frameNum).eventInfo == "ShowItem")
        {
            AttributeParent.SpriteControllerParent.Skill.Attack();
        }
    }
    /// <summary>
    /// Clips are matched by looking up each name on the animator, so clip names must exist in the
    /// library for a match.
    /// </summary>
    private void EventCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        if (clip == sprite.GetClipByName(AttackClipName))
        {
            if (attack)
            {	
                attack = false;
                playAnimate(IdleClipName);	
            }
        }
        else if (clip == sprite.GetClipByName(HurtClipName))
        {
            if (hurt) hurt = false;
        }
        else if (clip == sprite.GetClipByName(InitClipName))
        {
            // After a normal summon, firstLoad lets flowAnimate start allowing attack and walk.
            // The body collider and health bar that InitAnimate hid are shown again. When the unit
            // is leaving (isRemoved), the same clip ending destroys the whole sprite controller
            // object instead.
            if (!isRemoved)
            {
                firstLoad = true;

                AttributeParent.SpriteControllerParent.CollidersChild.BodyCollider.gameObject.SetActive(true);
                AttributeParent.HealthPanel.gameObject.SetActive(true);
            }
            else
            {
                Destroy(AttributeParent.SpriteControllerParent.gameObject);
            }

            // Brings back the skill position effect that playAnimate hides when the die clip
            // starts.
            if (AttributeParent.Skill.effectPositionSkill != null)
                AttributeParent.Skill.effectPositionSkill.gameObject.SetActive(true);
        }
    }

    #endregion

    #region Getter and Setters

    public float SeparatorWalk1_2
    {
        get { return separatorWalk1_2; }
        set { separatorWalk1_2 = value; }
    }

    public tk2dSpriteAnimation Library
    {
        get { return library; }
        set { library = value; }
    }

    /// <summary>
    /// Lazily fetches the animator so outside callers can use it even before SpecificSetup has run.
    /// </summary>
    public tk2dSpriteAnimator Animator
    {
        get
        {
            if (animator == null)
                animator = GetComponent<tk2dSpriteAnimator>();
            return animator;
        }
    }

    /// <summary>
    /// Enemies in an unconnected battle use the "Monster_" prefix; every other case, including all
    /// units in a connected battle, uses "Hero_". For example, an enemy offline with avatar A gives
    /// "Monster_A_Walk1", and the same enemy in a connected battle gives "Hero_A_Walk1". The other
    /// clip-name getters follow the same rule.
    /// </summary>
    public string Walk1ClipName
    {
        get
        {
            if (!SceneProperties.isBattleConnected)
            {
                if (AttributeParent.ObjectParameter.Type == Char_PlayerType.Enemy)
                    return "Monster_" + AttributeParent.ObjectParameter.Avatar + "_Walk1";
                else
                    return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Walk1";
            }
            else
                return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Walk1";
        }
    }

    public string Walk2ClipName
    {
        get
        {
            if (!SceneProperties.isBattleConnected)
            {
                if (AttributeParent.ObjectParameter.Type == Char_PlayerType.Enemy)
                    return "Monster_" + AttributeParent.ObjectParameter.Avatar + "_Walk2";
                else
                    return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Walk2";
            }
            else
                return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Walk2";
        }
    }

    public string IdleClipName
    {
        get
        {
            if (!SceneProperties.isBattleConnected)
            {
                if (AttributeParent.ObjectParameter.Type == Char_PlayerType.Enemy)
                    return "Monster_" + AttributeParent.ObjectParameter.Avatar + "_Idle";
                else
                    return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Idle";
            }
            else
                return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Idle";
        }
    }

    public string DieClipName
    {
        get
        {
            if (!SceneProperties.isBattleConnected)
            {
                if (AttributeParent.ObjectParameter.Type == Char_PlayerType.Enemy)
                    return "Monster_" + AttributeParent.ObjectParameter.Avatar + "_Dead";
                else
                    return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Dead";
            }
            else
                return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Dead";
        }
    }

    public string HurtClipName
    {
        get
        {
            if (!SceneProperties.isBattleConnected)
            {
                if (AttributeParent.ObjectParameter.Type == Char_PlayerType.Enemy)
                    return "Monster_" + AttributeParent.ObjectParameter.Avatar + "_Hurt";
                else
                    return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Hurt";
            }
            else
                return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Hurt";
        }
    }

    public string AttackClipName
    {
        get
        {
            if (!SceneProperties.isBattleConnected)
            {
                if (AttributeParent.ObjectParameter.Type == Char_PlayerType.Enemy)
                    return "Monster_" + AttributeParent.ObjectParameter.Avatar + "_Attack";
                else
                    return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Attack";
            }
            else
                return "Hero_" + AttributeParent.ObjectParameter.Avatar + "_Attack";
        }
    }

    /// <summary>
    /// Every creature shares one summon clip, which is used for both entering and leaving the
    /// field.
    /// </summary>
    public string InitClipName { get { return "FX_Summon"; } }

    #endregion

    #region abstract methods implementation

    /// <summary>
    /// Returns early when the clip is already playing, so calling it every frame does not restart
    /// the animation. It depends on the animator field set in SpecificSetup.
    /// </summary>
    private void playAnimate(string clipName)
    {
        if(animator.IsPlaying(clipName)) return;

        animator.StopAndResetFrame();

        // Passed as tk2d's fps override, where 0 keeps the clip's own frame rate. A rate from
        // CalculateSpeed is only used when the attack or move speed stat differs from 1.
        float clipBlend = 0f;

// The branches rely on distinct clip names. Attack plays the attack sound, walk clips may change
// rate, and die hides the skill effect and plays the death sound.
if(clipName == AttackClipName){

	ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(AttributeParent.SpriteControllerParent.AttackSoundFX);
	
if(AttributeParent.ObjectParameter.AttackSpeed != 1f){

	clipBlend = ZenvirixTools.CalculateSpeed (AttributeParent.ObjectParameter.AttackSpeed, 16f, 10f);
}

}
else if(clipName == Walk1ClipName || clipName == Walk2ClipName){

if(AttributeParent.ObjectParameter.MoveSpeedPoint != 1f){

	clipBlend = ZenvirixTools.CalculateSpeed (AttributeParent.ObjectParameter.MoveSpeedPoint, 16f, 10f);
}

}
else if(clipName == DieClipName  ){
		
			if(AttributeParent.SpriteControllerParent.Skill.effectPositionSkill != null)
				AttributeParent.SpriteControllerParent.Skill.effectPositionSkill.gameObject.SetActive(false);
			
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(AttributeParent.SpriteControllerParent.DeadSoundFX);
	}
	
	animator.Play(animator.GetClipByName(clipName), 0.0f, clipBlend);

}

public void Play(){
	
	animator.Play();
}

public void Stop(){

	animator.StopAndResetFrame();
}

    /// <summary>
    /// With the default separator 0.2, a speed of 0.15 plays Walk1 and a speed of 0.3 plays Walk2;
    /// exactly 0.2 still plays Walk1.
    /// </summary>
    protected override void WalkAnimate()
    {
        if(speed <= separatorWalk1_2)
	        playAnimate(Walk1ClipName);
	    else
	        playAnimate(Walk2ClipName);
    }

    /// <summary>
    /// A hurt cancels any pending attack flag so the next attack request is not blocked.
    /// </summary>
    protected override void HurtAnimate()
    {
        hurt = true;
        attack = false;
        playAnimate(HurtClipName);
    }

    /// <summary>
    /// Setting hasDead first makes flowAnimate's DEAD case skip further calls, so the die clip
    /// plays only once.
    /// </summary>
    protected override void DieAnimate()
    {
        hasDead = true;
        hurt = false;
        attack = false;
        playAnimate(DieClipName);
    }

    /// <summary>
    /// Hides the body collider and health bar so the unit cannot be hit while summoning;
    /// EventCompleteDelegate shows them again.
    /// </summary>
    protected override void InitAnimate()
    {
		AttributeParent.SpriteControllerParent.CollidersChild.BodyCollider.gameObject.SetActive(false);
		AttributeParent.HealthPanel.gameObject.SetActive(false);
    	playAnimate(InitClipName);
    }

	/// <summary>
	/// Marks the unit as leaving, then replays the summon clip after 2 seconds. When that clip
	/// finishes, EventCompleteDelegate destroys the unit because isRemoved is set.
	/// </summary>
	public override void BackToHomeAnimate ()
	{
		isRemoved = true;
		Invoke("BackToHomeAnim", 2f);
	}

	public override void PauseAnimate ()
	{
		animator.Pause ();
	}

	public override void ResumeAnimate ()
	{
		animator.Resume ();
	}
	void BackToHomeAnim(){
		AttributeParent.SpriteControllerParent.CollidersChild.BodyCollider.gameObject.SetActive(false);
		AttributeParent.HealthPanel.gameObject.SetActive(false);
	playAnimate(InitClipName);
		
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.SUMMON_HERO);
	}

	public BodyCheckController LockedEnemy
	{
		get{return AttributeParent.SpriteControllerParent.CollidersChild.EnemyAndGroundCheckChild.LockedEnemy;}
	}

    /// <summary>
    /// The attack flag blocks new attacks until the attack clip completes and EventCompleteDelegate
    /// clears it. If the locked target is already dead, the flag is dropped and targets are
    /// rescanned instead of swinging at a corpse.
    /// </summary>
    protected override void AttackAnimate()
    {
        if(attack) return;
        attack = true;

        if(LockedEnemy != null && LockedEnemy.ColliderControllerParent.SpriteControllerParent.AttributesChild.Anim.Dead){

            attack = false;
            AttributeParent.SpriteControllerParent.CollidersChild.EnemyAndGroundCheckChild.refreshEnemy();
            return;
        }
        AttributeParent.SpriteControllerParent.Skill.ShowSkillEffect();

        playAnimate(AttackClipName);
    }

    protected override void IdleAnimate()
    {
        playAnimate(IdleClipName);
    }

    #endregion

}
