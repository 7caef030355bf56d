/*
 * Attribute component for a damageable building. A hit is reduced by armor, shown as a floating
 * number, and tracked by the war marker. The health bar it updates is a shared one picked by side.
 * When HP reaches 0, UpdateHealthBar kills the building and declares the other side the winner,
 * and Kill plays a burst of poofs before fading and destroying the parent object. In connected
 * battles a WhoWin notification can zero HP depending on which player this client is. Outside
 * them, kills of enemy buildings are counted in saved settings.
 */
using System;
using UnityEngine;
using PathologicalGames;
using System.Collections;

[ExecuteInEditMode()]
public class BuildingAttributeController : AbstractAttributes, IDamagable
{	
	/// <summary>
	/// Guards Kill so the destroy animation and the kill count run once, even when UpdateHealthBar
	/// calls Kill again.
	/// </summary>
	private bool isKilled = false;
	
	private bool facingRight = true;
	
	public BuildingAttributeController()
	{
		
	}
	
	public bool FacingRight
	{
		get
		{
			return facingRight;
		}
	}
	
	/// <summary>
	/// Mirrors the animation object by negating its x scale; FacingRight follows the result and
	/// starts as true.
	/// </summary>
	public void Flip()
	{
		facingRight = !facingRight;
		var theScale = Anim.transform.localScale;
		theScale.x *= -1;
		Anim.transform.localScale = theScale;
	}
	
	public int CurrentHP
	{
		get
		{
			return ObjectParameter.CurrentHP;
		}
		
		set
		{
			// Values above HealthPoint are capped here; values below 0 are not.
			ObjectParameter.CurrentHP = System.Math.Min(value, HealthPoint);
		}
	}
	
	public int HealthPoint
	{
		get
		{
			return ObjectParameter.HealthPoint;
		}
	}

	void Awake() 
	{
        // this is where we would regiter our notification
		if(SceneProperties.isBattleConnected) {
			// Registered only when the battle is connected, and that flag is read once, at Awake.
			NotificationCenter.DefaultCenter().AddObserver(gameObject, "WhoWin");
		}
	}

	public float Armor
	{
		get
		{
			return ObjectParameter.Armor;
		}
	}
	
	public override UnityEngine.Transform HealthBar
	{
		get
		{
			// Enemy and player buildings report to separate health parents held by the war manager
			// rather than to a bar under this object.
			if (HeroType == Char_PlayerType.Enemy)
			{
				return ZenvirixNaitoManager.Instance.warManager.EnemyHealthParent.transform;
			}
			
			return ZenvirixNaitoManager.Instance.warManager.PlayerHealthParent.transform;
		}
	}
	
	public virtual bool DamageTaken(AbstractItems objectAttack)
	{
		if (this.CurrentHP <= 0)
		{
			return false;
		}
		
		// Armor, attacker level, own level and object type all feed the shared calculator. A
		// result of 0 or less leaves HP unchanged.
		int attackActual = ZenvirixTools.CalculateAttackWithArmor(objectAttack.AttackPoint, this.Armor, objectAttack.Data.Level, this.Level, this.ObjectType);
		
		if (attackActual > 0)
		{
			CurrentHP = Mathf.Clamp(CurrentHP - attackActual, 0, HealthPoint);
			UpdateHealthBar();
		}
		
		// A killing hit returns false and skips the damage number and the tracking.
		if (this.CurrentHP <= 0)
		{
			return false;
		}
		
		NotificationMessage msgItem = PoolManager.Pools["WarPooling"].Spawn("DamageMessage").GetComponent<NotificationMessage>();
		msgItem.transform.position = new Vector3(transform.position.x + Vector3.zero.x, transform.position.y - 15f, transform.position.z);
		
		msgItem.ShowDamage(attackActual);
		
		//tracking out of arrow defender
		if (transform.position.x < objectAttack.Data.ParentPosition.x)
		{
			//left
			float xPositionForTrack = transform.position.x + (objectAttack.Data.ParentPosition.x - transform.position.x) / 2;
			
			// The tracking point is the midpoint of building and attacker parent, pushed half the
			// camera's orthographic size toward the building's side of the camera. Example:
			// building 100, parent 140, camera 120, size 20 gives 120 − 10 = 110.
			if (transform.position.x < ZenvirixNaitoManager.Instance.warManager.WarCamera.transform.position.x)
			{
				xPositionForTrack -= ZenvirixNaitoManager.Instance.warManager.WarCamera.orthographicSize / 2;
			}
			else
			{
				xPositionForTrack += ZenvirixNaitoManager.Instance.warManager.WarCamera.orthographicSize / 2;
			}
			
			Vector3 currentPosition = new Vector3(xPositionForTrack, transform.position.y, transform.position.z);
			ZenvirixNaitoManager.Instance.warManager.WarMarking.Tracking(currentPosition, objectAttack.transform.position);
		}
		else
		{
			//right
			float xPositionForTrack = transform.position.x - (transform.position.x - objectAttack.Data.ParentPosition.x) / 2;
			
			// This branch yields the same midpoint, (building x + parent x) / 2, for an attacker
			// parent at or left of the building.
			if (transform.position.x < ZenvirixNaitoManager.Instance.warManager.WarCamera.transform.position.x)
			{
				xPositionForTrack -= ZenvirixNaitoManager.Instance.warManager.WarCamera.orthographicSize / 2;
			}
			else
			{
				xPositionForTrack += ZenvirixNaitoManager.Instance.warManager.WarCamera.orthographicSize / 2;
			}
						
			Vector3 currentPosition = new Vector3(xPositionForTrack, transform.position.y, transform.position.z);
			ZenvirixNaitoManager.Instance.warManager.WarMarking.Tracking(currentPosition, objectAttack.transform.position);
		}
		
		return true;
	}
	
	/// <summary>
	/// Plays the destroy and hit sounds, spawns a pooled hit effect 13 units below the building,
	/// jitters it by up to 5 in x and 2 in y, then plays it with a poof sound.
	/// </summary>
	private void CreatePoofRandom()
	{
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.DESTROY_CASTLE);
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.HIT_CASTLE);
		
		GameObject objSpawn = PoolManager.Pools["WarPooling"].Spawn(ZenvirixNaitoManager.Instance.warManager.effectHitPrefab).GetComponent<ParticleSystem>().gameObject;
					
		ParticleSystem effectC = objSpawn.GetComponent<ParticleSystem>();
		effectC.transform.position = new Vector3(transform.position.x, transform.position.y - 13, transform.position.z);
		
		Vector3 vectorTemp = effectC.transform.localPosition;
		
		float xPos = UnityEngine.Random.Range(vectorTemp.x - 5, vectorTemp.x + 5);
		float yPos = UnityEngine.Random.Range(vectorTemp.y - 2, vectorTemp.y + 2);
		
		vectorTemp = new Vector3(xPos, yPos, vectorTemp.z);
		effectC.transform.localPosition = vectorTemp;
		
		effectC.Play();
		
		ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.FX_Poof);
	}
	
	/// <summary>
	/// Ten poofs 0.25 seconds apart, about 2.5 seconds in all, then a 1-second fade before the
	/// parent object is destroyed.
	/// </summary>
	private IEnumerator DestroyAnimation()
	{
		for (int i = 0; i < 10; i++)
		{
			CreatePoofRandom();
			
			yield return new WaitForSeconds(0.25f);
		}
		
		StartCoroutine(ZenvirixScreenTools.OpaqueScreenSprite(Anim.transform.GetComponent<tk2dSprite>(), 1f, true, Color.white, delegate() {
			Destroy(this.transform.parent.gameObject);
		}));
		
		yield return null;
	}
	
	public virtual void Kill()
	{
		if (!isKilled)
		{
			isKilled = true;
			
			if (!SceneProperties.isBattleConnected)
			{
				// Only enemy buildings outside connected battles are counted. The first kill
				// creates a record with count 1 and the current time. Later kills rebuild it with
				// the count raised and the first-seen time kept, saved under MonsterCastle_ plus
				// the id.
				if (this.objectParameter.Type == Char_PlayerType.Enemy && this.objectParameter.ObjectType == Char_ObjectCharacterType.Building)
				{
					CurrentDataMonsterBuilding currentMonsterBuild = SettingCollections.getInstance().getCurrentMonsterBuilding("" + this.objectParameter.id);
					
					if (currentMonsterBuild == null)
					{
						currentMonsterBuild = new CurrentDataMonsterBuilding(this.objectParameter.id.ToString(), 1, DateTime.Now);
					}
					else
					{
						currentMonsterBuild = new CurrentDataMonsterBuilding(currentMonsterBuild.Id, ++currentMonsterBuild.Kill, currentMonsterBuild.FirstSeen);
					}
					
					SettingCollections.getInstance().AddResultData<CurrentDataMonsterBuilding>("MonsterCastle_" + currentMonsterBuild.Id, currentMonsterBuild);
				}
			}
			
			StartCoroutine(DestroyAnimation());
		}
	}
	
	public void UpdateHealthBar()
	{
		HealthCastleController healthParent = HealthBar.GetComponent<HealthCastleController>();
		healthParent.MaxHealthPoint = HealthPoint;
		healthParent.CurrentHP = CurrentHP;
		
		// Zero HP routes to Kill and to winning for the opposite side; Kill itself runs its work
		// only once.
		if (CurrentHP <= 0)
		{	
			Kill();
			if (objectParameter.Type == Char_PlayerType.Enemy)
			{
				ZenvirixNaitoManager.Instance.warManager.winning(Char_PlayerType.Player);
			}
			else
			{
				ZenvirixNaitoManager.Instance.warManager.winning(Char_PlayerType.Enemy);
			}
		}
	}

	/// <summary>
	/// The notification data is a string: "1" clears iswww and any other value sets it. The two
	/// branches mirror each other, zeroing this building's HP only when its side matches the flag
	/// and whether this client is player 1. UpdateHealthBar then kills it and declares the winner.
	/// </summary>
	void WhoWin( Notification data ) 
	{
		string battleType = (string) data.data;
		Boolean iswww = battleType == "1" ? false : true;

		if(CurrentHP>0) {
			if(iswww) {
				if (objectParameter.Type == Char_PlayerType.Enemy && objectParameter.ObjectType == Char_ObjectCharacterType.Building && NaitoSocial.getInstance().isPlayer1())
				{
					CurrentHP = 0;
					UpdateHealthBar();
				} else if (objectParameter.Type == Char_PlayerType.Player && objectParameter.ObjectType == Char_ObjectCharacterType.Building && !NaitoSocial.getInstance().isPlayer1())
				{
					CurrentHP = 0;
					UpdateHealthBar();
				}
			} else {
				if (objectParameter.Type == Char_PlayerType.Enemy && objectParameter.ObjectType == Char_ObjectCharacterType.Building && !NaitoSocial.getInstance().isPlayer1())
				{
					CurrentHP = 0;
					UpdateHealthBar();
				} else if (objectParameter.Type == Char_PlayerType.Player && objectParameter.ObjectType == Char_ObjectCharacterType.Building && NaitoSocial.getInstance().isPlayer1())
				{
					CurrentHP = 0;
					UpdateHealthBar();
				}
			}
		}
	}
}
