/*
 * Base animation state machine that turns requested animation types into calls to virtual hooks
 * that subclasses fill in. It holds the shared attack, hurt, speed, death and first-load flags
 * that gate those calls. Init resets the flags, runs SpecificSetup and then requests the summon
 * animation. Because reset clears firstLoad, that request plays the entry animation. Attack and
 * walk requests are ignored until a subclass sets firstLoad again.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSpriteAnimator))]
[ExecuteInEditMode]
public class GeneralAnimatorModel : MonoBehaviour
{
	#region Atributes

	protected bool attack;
	protected bool hurt;
	protected float speed;
	protected bool hasDead;
	/// <summary>
	/// Starts true but ResetAnimation sets it false, so after Init no attack or walk plays until
	/// the summon finishes.
	/// </summary>
	protected bool firstLoad = true;
	protected bool isRemoved;
	/// <summary>
	/// Cached from the parent transform on first access; the animator must be a direct child of the
	/// attributes object.
	/// </summary>
	private AbstractAttributes attributeParent;

	#endregion
	#region Getters and Setters

	public bool Hurt{
		get{ return hurt;}
		set{ hurt = value;}
	}
	
	public bool Attack{
		get{ return attack;}
		set{ attack = value;}
	}

	public bool Dead
	{ get { return hasDead; } }
	
	public float Speed{
		get{ return speed;}
		set{ speed = value;}
	}

	public bool FirstLoad{
		get	{ return firstLoad; }
	}

	public AbstractAttributes AttributeParent
	{
		get {
			if(attributeParent == null)
				attributeParent = transform.parent.GetComponent<AbstractAttributes>();

			return attributeParent; }
	}

	#endregion

	#region configure animations

	public void ResetAnimation(){

		this.attack = false;
		this.hurt = false;
		this.speed = 0f;
		this.hasDead = false;
		this.firstLoad = false;
	}

	public void Init(){

		ResetAnimation();

		SpecificSetup();

		flowAnimate(SpriteAnimType.SUMMON);
	}
	
	public virtual void SpecificSetup(){}

	#endregion

	/// <summary>
	/// ATTACK and WALK run only after first load, and DEAD runs only if the unit has not died yet.
	/// HURT falls back to idle for units without IDamagable. SUMMON plays the entry hook before
	/// first load and idle afterwards.
	/// </summary>
	public void flowAnimate(SpriteAnimType type){

		switch(type){

		case SpriteAnimType.ATTACK:
            if (FirstLoad)
    			AttackAnimate();
			break;

		case SpriteAnimType.IDLE:
			IdleAnimate();

			break;

		case SpriteAnimType.WALK:
			if(FirstLoad)
				WalkAnimate();
			break;

		case SpriteAnimType.DEAD:
			if(!hasDead)
				DieAnimate();
			break;

		case SpriteAnimType.HURT:
			// Checks the interface by name through reflection on the attributes' runtime type.
			if(this.AttributeParent.GetType().GetInterface("IDamagable") != null)
				HurtAnimate();
			else IdleAnimate();

			break;

			case SpriteAnimType.SUMMON:

			if(!FirstLoad)
			InitAnimate();
			else IdleAnimate();
			break;

		}
	}

	#region abstract methods to be implemented

	protected virtual void IdleAnimate(){}

	protected virtual void WalkAnimate(){}

	protected virtual void HurtAnimate (){}

	protected virtual void DieAnimate (){}

	protected virtual void InitAnimate (){}

	public virtual void BackToHomeAnimate () {}

	protected virtual void AttackAnimate() {}

	#endregion

	public virtual void PauseAnimate ()
			{
	}

	public virtual void ResumeAnimate ()
	{
	}

	public override string ToString ()
	{
		return string.Format ("[GeneralAnimatorModel: attack={0}, hurt={1}, speed={2}, hasDead={3}, FirstLoad={4}, isRemoved={5}]",
		                      attack, hurt, speed, hasDead, FirstLoad, isRemoved);
	}
}
