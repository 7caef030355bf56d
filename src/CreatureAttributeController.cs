/*
 * Holds a creature's combat and movement stats and applies hits to it. Stats are read from
 * ObjectParameter. Move drives the parent SpriteController's walk and flips the sprite to face the
 * way it goes. DamageTaken rolls evasion, applies armor and day/night modifiers, may play a hurt
 * animation and start a knockback coroutine, lowers HP and shows a pooled damage number.
 * UpdateHealthBar redraws the bar and calls Kill once HP reaches zero. Kill records enemy creature
 * kills, disables colliders, posts notifications and fades the sprite before destroying the parent
 * object.
 */
using UnityEngine;
using System;
using PathologicalGames;

[ExecuteInEditMode]
public class CreatureAttributeController : AbstractAttributes, IMovable,IAttackable,IDamagable {
	
	#region IDamagable implementation
	/// <summary>
	/// Makes Kill act only on its first call, so the kill count, notifications, fade and destroy
	/// happen once per unit.
	/// </summary>
	private bool isKilled;
	
	public bool FacingRight {
		get {
			return facingRight;
		}
	}
	
	/// <summary>
	/// Only the magnitude is stored, because the setter takes the absolute value; the getter adds
	/// the sign from Direction. Setting -3 reads back as -3 when Direction is LEFT and as 3
	/// otherwise.
	/// </summary>
	public float Accelerate {
		get {
			if (Direction == Directions.LEFT)
				return (-accelerate);
			else
				return accelerate;
		}
		set {
			accelerate = Mathf.Abs(value);
		}
	}
	
	public float MoveSpeed {
		get {
			return ObjectParameter.MoveSpeedPoint;
		}
	}
	
	/// <summary>
	/// Animation speed follows the magnitude of accelerate. Walk stores accelerate times the
	/// derived speed in the parent's attributes' Accelerate, which on this class keeps only the
	/// magnitude, so the sign passed here only decides facing.
	/// </summary>
	public void Move(float accelerate){
		
		Anim.Speed = Mathf.Abs(accelerate);
		float finalSpeed = ZenvirixTools.CalculateSpeed (MoveSpeed, 4, 10);
		SpriteControllerParent.Walk (accelerate * finalSpeed);
		
		// Flips only when the requested sign and the current facing disagree, so repeated calls in
		// one direction leave the scale alone; zero never flips.
		if (accelerate > 0 && !facingRight) {
			Flip ();
		} else if (accelerate < 0 && facingRight) {
			Flip ();
		}
	}

	/// <summary>
	/// Starts true for the unmirrored sprite; Flip is its only writer, so it stays in step with the
	/// sign of the animator's x scale.
	/// </summary>
	private bool facingRight = true;
	#endregion
	#region IFlip implementation
	/// <summary>
	/// Mirrors by negating the animator transform's local x scale, so two calls restore the
	/// original.
	/// </summary>
	public void Flip ()
	{
		facingRight = !facingRight;
		Vector3 theScale = Anim.transform.localScale;
		theScale.x *= -1;
		Anim.transform.localScale = theScale;
	}
	#endregion
	#region IAttackble implementation
	public float AttackSpeed{
		get {
			return ObjectParameter.AttackSpeed;
		}
	}
	
	public float RangeAttack{
		get {
			return ObjectParameter.RangeAttack;
		}
	}
	
	public int AttackPoint{
		get {
			return ObjectParameter.AttackPoint;
		}
	}
	
	/// <summary>
	/// Freezes walk playback and stops the parent's movement before starting the attack animation.
	/// </summary>
	public virtual void Attack (Transform transform)
	{
		Anim.Speed = 0;
		SpriteControllerParent.StopWalk();
		
		Anim.flowAnimate(SpriteAnimType.ATTACK);
	}
	#endregion
	
	#region IDamagable implementation
	public int CurrentHP {
		get {
			return ObjectParameter.CurrentHP;
		}
		set {
			ObjectParameter.CurrentHP = value;
		}
	}
	
	public int HealthPoint {
		get {
			return ObjectParameter.HealthPoint;
		}
	}
	
	public float Armor {
		get {
			return ObjectParameter.Armor;
		}
	}
	
	private float accelerate = 1;
	/// <summary>
	/// Knockback directions before scaling by HurtForce: a unit whose Direction is LEFT is pushed
	/// toward +x, any other toward -x, each with a small y part.
	/// </summary>
	private Vector2 leftPushVector = new Vector2(1,.01f);
	private Vector2 rightPushVector = new Vector2(-1,.01f);
	/// <summary>
	/// Returns false only when HP is already zero or below; every other call returns true, even for
	/// an evaded hit, which still shows a damage message of 0.
	/// </summary>
	public virtual bool DamageTaken (AbstractItems objectAttack)
	{
		
		if (CurrentHP <= 0)
			return false;
		
		int amountDamage = 0;
		
		bool evade = false;
		
		// The evasion roll is skipped only when the attack is owned by ItemPanel and also has a
		// Launcher component; every other attack can be evaded.
		if(objectAttack.Data.Owner != "ItemPanel" ||  objectAttack.GetComponent<Launcher>() == null)
		{	
			
			float randomEvade = UnityEngine.Random.Range(0.0f, 1.0f);
			
			float percentEvade = 0;
			
			if(objectParameter.Type == Char_PlayerType.Player)
			{
				if(ZenvirixNaitoManager.Instance.warManager.CurrentDay == Day.NIGHT)
				{
					percentEvade += .1f;// Evasion time night 10% for Yellow Team;
				}
				else
				{
					percentEvade += .2f;// Evasion time day 20% for Yellow Team;
					
					if(objectAttack.TargetName == string.Empty)
					{
						percentEvade += .05f;// Evasion time day 5% for Yellow Team when targetName is not provided;
					}
				}
			}
			else
			{
				if(ZenvirixNaitoManager.Instance.warManager.CurrentDay == Day.NIGHT)
				{
					percentEvade += .2f;// Evasion time night 20% for Red Team;
					
					if(objectAttack.TargetName == string.Empty)
					{
						percentEvade += .05f;// Evasion time night 5% for Red Team when targetName is not provided;
					}
				}
				else
				{
					percentEvade += .1f;// Evasion time day 10% for Red Team;
				}
			}
			
			// For example, a Player unit of level 5 at night evades when the roll is below 0.1 +
			// 0.05 = 0.15.
			percentEvade += 0.01f * objectParameter.Level;//Menambahkan 1% evasion setiap levelnya	
			
			if (randomEvade < percentEvade)
				evade = true;
		}
		
		if (!evade) {	
			
			amountDamage = ZenvirixTools.CalculateAttackWithArmor(objectAttack.AttackPoint, Armor,objectAttack.Data.Level,Level,ObjectType);
			
			if(objectParameter.Type == Char_PlayerType.Player)
			{
				if(ZenvirixNaitoManager.Instance.warManager.CurrentDay == Day.NIGHT)
				{
					// Player units take half again as much at night: 10 damage becomes 10 + 5 =
					// 15.
					amountDamage += Mathf.RoundToInt(amountDamage * .5f);
				}
			}
			else
			{
				if(ZenvirixNaitoManager.Instance.warManager.CurrentDay == Day.NIGHT)
				{
					// Other units take a quarter less at night: 10 becomes 10 - RoundToInt(2.5) =
					// 10 - 2 = 8, because RoundToInt rounds halves to the even number.
					amountDamage -= Mathf.RoundToInt(amountDamage * .25f);
				}
			}

			 
			// Hurt, knockback, HP loss and the attack marker all need positive damage; a zero
			// result skips straight to the damage message.
			if (amountDamage > 0)
			{
				//hurt animation
				float randomHurt = UnityEngine.Random.Range(0.0f, 1.0f);
				
				float percentHurt = 0;
				
				if(objectParameter.Type == Char_PlayerType.Player)
				{
					if(ZenvirixNaitoManager.Instance.warManager.CurrentDay == Day.NIGHT)
					{
						// Hurt chance rises 5% per level the attacker has over this unit and falls
						// 5% per armor point: a Player at night hit by an attacker 2 levels
						// higher, with armor 1, gets 0.35 + 0.10 - 0.05 = 0.40. A result of zero
						// or below means no hurt.
						percentHurt = .35f + ((objectAttack.Data.Level - Level) * .05f) - (Armor * .05f);
					}
					else
					{
						percentHurt = .2f + ((objectAttack.Data.Level - Level) * .05f) - (Armor * .05f);
					}
				}
				else
				{
					
					if(ZenvirixNaitoManager.Instance.warManager.CurrentDay == Day.NIGHT)
					{
						// Non-Player units at night have no base chance, so they can flinch only
						// when the attacker's level lead exceeds their armor.
						percentHurt = ((objectAttack.Data.Level - Level) * .05f) - (Armor * .05f);
					}
					else
					{
						percentHurt = .2f + ((objectAttack.Data.Level - Level) * .05f) - (Armor * .05f);
					}
					
				}
				
						
				if(randomHurt < percentHurt)
				{
					// Hurt interrupts movement the same way Attack does, before the hurt animation
					// starts.
					Anim.Speed = 0;
					SpriteControllerParent.StopWalk();
					Anim.flowAnimate(SpriteAnimType.HURT);			
				}
				
				
				
				// Needs a positive HurtForce. Random.Range(0,10) yields 0 to 9, so a push happens
				// on 8 or 9 (two in ten), or always for ItemPanel attacks.
				if (objectAttack.Data.HurtForce > 0) {
					int chanceForPush = UnityEngine.Random.Range (0,10);
					if (chanceForPush > 7 || objectAttack.Data.Owner =="ItemPanel") {
						Vector3 forceValue;
						
						if (Direction == Directions.LEFT)
							forceValue = leftPushVector * objectAttack.Data.HurtForce;
						else
							forceValue = rightPushVector * objectAttack.Data.HurtForce;
						
						float resultPushRatioX = 0;
						float resultPushRatioY = 0;
						
						if(objectParameter.Type == Char_PlayerType.Player)
						{
							if(ZenvirixNaitoManager.Instance.warManager.CurrentDay == Day.NIGHT)
							{
								// Each axis is randomised between a fraction of the force and the
								// full force. A force x of 30 gives 10 to 30 here and for
								// non-Player units, but 15 to 30 for a Player by day.
								resultPushRatioX = UnityEngine.Random.Range (forceValue.x/3, forceValue.x);
								resultPushRatioY = UnityEngine.Random.Range (forceValue.y/3, forceValue.y);
							}
							else
							{
								resultPushRatioX = UnityEngine.Random.Range (forceValue.x/2, forceValue.x);
								resultPushRatioY = UnityEngine.Random.Range (forceValue.y/2, forceValue.y);
							}
						}
						else
						{
							resultPushRatioX = UnityEngine.Random.Range (forceValue.x/3, forceValue.x);
							resultPushRatioY = UnityEngine.Random.Range (forceValue.y/3, forceValue.y);
						}
						
						forceValue = new Vector3(resultPushRatioX,resultPushRatioY,forceValue.z);
						// The z part is dropped when AddForce takes a Vector2, and AddForce moves
						// only along x.
						StartCoroutine (SpriteControllerParent.AddForce (forceValue, null));
					}
				}
				
				// Clamped to between 0 and HealthPoint before UpdateHealthBar, which is the step
				// that calls Kill at zero.
				CurrentHP = Mathf.Clamp(CurrentHP - amountDamage,0,HealthPoint);
				UpdateHealthBar ();
				
				
				//From Bottom
				if (this.transform.position.x < objectAttack.Data.ParentPosition.x) {
					
					// Midpoint between this unit and the attacker's ParentPosition, then shifted
					// half the camera's orthographic size to the side of the camera centre this
					// unit is on. With this unit at 2, the parent at 8, the camera at 4 and size
					// 6: 5 - 3 = 2.
					float middlePointX = this.transform.position.x + ((objectAttack.Data.ParentPosition.x - this.transform.position.x) / 2);
					
					if(this.transform.position.x < ZenvirixNaitoManager.Instance.warManager.WarCamera.transform.position.x)
					{
						//if attack come from bottom
						middlePointX -= ZenvirixNaitoManager.Instance.warManager.WarCamera.orthographicSize / 2;
					}
					else{
						
						//if attack come from top
						middlePointX += ZenvirixNaitoManager.Instance.warManager.WarCamera.orthographicSize / 2;
					}
					
					
					Vector3 midPoint = new Vector3(middlePointX, this.transform.position.y, this.transform.position.z);

					
					// Tracking gets the marker point and the projectile's own position, not
					// ParentPosition.
					ZenvirixNaitoManager.Instance.warManager.WarMarking.Tracking(midPoint,objectAttack.transform.position);
					
				}
				//From Top
				else {
					
					// Here half the gap is added on the far side from the attacker: this unit at
					// 10 and the parent at 4 give 10 + 3 = 13 before the camera shift.
					float middlePointX = this.transform.position.x + ((this.transform.position.x - objectAttack.Data.ParentPosition.x) / 2);
					
					if(this.transform.position.x < ZenvirixNaitoManager.Instance.warManager.WarCamera.transform.position.x)
					{
						//if attack come from bottom
						middlePointX -= ZenvirixNaitoManager.Instance.warManager.WarCamera.orthographicSize / 2;
					}
					else{
						
						//if attack come from top
						middlePointX += ZenvirixNaitoManager.Instance.warManager.WarCamera.orthographicSize / 2;
					}
					
					
					Vector3 midPoint = new Vector3(middlePointX, this.transform.position.y, this.transform.position.z);
					
					ZenvirixNaitoManager.Instance.warManager.WarMarking.Tracking(midPoint,objectAttack.transform.position);
				}
			}
		}
		
		//SHOW AMOUNT ATTACK
		GameObject eff = PoolManager.Pools ["WarPooling"].Spawn ("DamageMessage").gameObject;
		// The message object comes from the WarPooling pool and is placed on this unit.
		NotificationMessage notifEff = eff.GetComponent<NotificationMessage> ();
		
		eff.transform.position = this.transform.position;		
		notifEff.ShowDamage (amountDamage);
		
		return true;

	}
	
	/// <summary>
	/// Kill plays the death animation at once; the unit object stays until the fade callback
	/// destroys it.
	/// </summary>
	public virtual void Kill(){
					
		if (!isKilled) {
			isKilled = true;
			Anim.flowAnimate(SpriteAnimType.DEAD);
			
			
			if (objectParameter.Type == Char_PlayerType.Enemy && objectParameter.ObjectType == Char_ObjectCharacterType.Creature) {
				// Kill records are looked up by the creature id as a string. A missing record
				// starts at 1 kill with the current time as first seen.
				CurrentDataMonster currentMonster = SettingCollections.getInstance().getCurrentMonster(""+objectParameter.id);
				if (currentMonster == null){
					currentMonster = new CurrentDataMonster(objectParameter.id.ToString(),1,System.DateTime.Now);    
				}else{
					string id   = currentMonster.Id;
					int kill = currentMonster.Kill + 1;
					currentMonster.Kill = kill;
					// Builds a new record from the raised count and keeps the original FirstSeen;
					// it is saved under "Monster_" plus the id.
					currentMonster = new CurrentDataMonster(id,kill,currentMonster.FirstSeen);
				}
				
				SettingCollections.getInstance().AddResultData ("Monster_"+currentMonster.Id,currentMonster,null);    
			}
			
			// Disabling both colliders straight away stops body and enemy/ground contacts while
			// the fade runs.
			SpriteControllerParent.CollidersChild.BodyCheckChild.GetComponent<Collider2D>().enabled = false;
			SpriteControllerParent.CollidersChild.EnemyAndGroundCheckChild.GetComponent<Collider2D>().enabled = false;
			
			NotificationCenter.DefaultCenter().PostNotification(gameObject, "CheckMaxSummon");
			NotificationCenter.DefaultCenter().PostNotification(gameObject, "RemoveSprite", SpriteControllerParent.CollidersChild.BodyCheckChild);

			// When the fade coroutine completes, its callback removes the unit from its team
			// spawner's list, hides the hint and destroys the parent object, so cleanup waits for
			// the fade to end.
			StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(Anim.transform.GetComponent<tk2dSprite>(), 1f, true, Color.white,()=>{
				if (objectParameter.Type == Char_PlayerType.Enemy) {
					ZenvirixNaitoManager.Instance.warManager.EnemySpawner.listSprites.Remove(SpriteControllerParent);
				} else {
					ZenvirixNaitoManager.Instance.warManager.HeroSpawner.listSprites.Remove(SpriteControllerParent);
				}
				ZenvirixNaitoManager.Instance.warManager.WarMarking.HideHint();
				Destroy(this.transform.parent.gameObject);
			}));
		
		}
	}
	
	public void UpdateHealthBar()
	{
		// HP fraction: 30 of 120 HP gives a bar 0.25 wide, coloured three quarters of the way from
		// green to red.
		float value = (float)CurrentHP/HealthPoint;
		
		HealthBar.GetComponent<tk2dSprite>().color = Color.Lerp(Color.green,Color.red, 1 - value);
		HealthBar.transform.localScale = new Vector3(value,1,1);
		
		// DamageTaken reaches Kill only through this check.
		if(CurrentHP <= 0)
		{
			Kill();	
		}
	}
	#endregion
	
	/// <summary>
	/// Explicit IMovable member that exposes the inherited Direction.
	/// </summary>
	Directions IMovable.Direction {
		get {
			return Direction;
		}
	}
	
}
