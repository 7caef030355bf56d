/*
 * Resolves hits from item objects against the unit that owns this body collider. It reaches that
 * unit through the parent CollidersController and its sprite controller. It spawns pooled hit
 * effects and plays hit sounds, and it may paralyze the target. It shows a zero-damage popup when
 * a hit is rejected or blocked. Body colliders are ordered by world x through CompareTo, so
 * sorting a collection of them runs left to right.
 */
using UnityEngine;
using PathologicalGames;

public class BodyCheckController : MonoBehaviour,System.IComparable {

    #region Atributes

	/// <summary>
	/// Time of the last accepted non-freezing hit that left the target alive; a second hit is only
	/// accepted once Time.time has moved past it.
	/// </summary>
	float lastHitTime;
	private CollidersController colliderController;

    #endregion

    #region Getters and Setters
	/// <summary>
	/// Looks up the CollidersController on the parent transform on first use and caches it, so this
	/// object must be a direct child of that controller.
	/// </summary>
	public CollidersController ColliderControllerParent
	{
		get {
		    if (colliderController == null)
		        colliderController = transform.parent.GetComponent<CollidersController>();

		    return colliderController; }
	}

	#endregion

    #region Abstract Methods Implementation

	/// <summary>
	/// Ignores items of the target's own hero type and items aimed at a differently named unit.
	/// Otherwise it forwards the item to the unit's IDamagable attributes, which decide whether
	/// damage lands.
	/// </summary>
	void DamageTaken(AbstractItems item){

	    if(item.Data.HeroType == ColliderControllerParent.SpriteControllerParent.AttributesChild.HeroType) return;
	    // An empty TargetName means the item may hit any unit; a non-empty one must equal the
	    // parent sprite controller's object name.
	    if(item.TargetName != string.Empty && item.TargetName != ColliderControllerParent.SpriteControllerParent.name) return;

	    // Within one frame Time.time does not change. So after a hit at time 3.2 sets lastHitTime
	    // to 3.2, a second hit in that same frame fails 3.2 > 3.2 and only shows a 0 popup.
	    if(Time.time > lastHitTime){

			// Draws the weapon 50 sorting layers above the target's avatar so it appears in front
			// of the unit it struck.
			if(item.WeaponSprite!= null) item.WeaponSprite.SortingOrder = ColliderControllerParent.SpriteControllerParent.AttributesChild.AvatarSprite.SortingOrder + 50;

	           IDamagable damagable = (IDamagable)ColliderControllerParent.SpriteControllerParent.AttributesChild;
	        if (damagable.DamageTaken (item)) {
                // The collider offset moves the effect to the collider centre instead of the
                // transform pivot. Buildings always get the shared warManager hit effect and poof
                // sound; other units get the item's own effect unless the item comes from
                // "ItemPanel" or has none.
                Vector2 poolPosition = GetComponent<BoxCollider2D>().offset;
                 if(ColliderControllerParent.SpriteControllerParent.AttributesChild.ObjectParameter.ObjectType == Char_ObjectCharacterType.Building){

                     ParticleSystem particleSystem = ((Transform)PoolManager.Pools["WarPooling"].Spawn(
                                 ZenvirixNaitoManager.Instance.warManager.effectHitPrefab,
                                 new Vector3(transform.position.x + poolPosition.x,transform.position.y + poolPosition.y,12.5f),
                                 ZenvirixNaitoManager.Instance.warManager.effectHitPrefab.transform.rotation)
                                 ).GetComponent<ParticleSystem>();

                    particleSystem.Play();

                    ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.FX_Poof);
	            }
                else if (item.Data.Owner != "ItemPanel" && item.Data.EffectHit != null)
                {

                    ParticleSystem particleSystem = null;

                    if (item.GetComponent<Launcher>() == null)
                    {
                        particleSystem = ((Transform)PoolManager.Pools["WarPooling"].Spawn(
                                    item.Data.EffectHit,
                                    new Vector3(transform.position.x + poolPosition.x, transform.position.y + poolPosition.y, 12.5f),
                                    item.Data.EffectHit.transform.rotation)
                                    ).GetComponent<ParticleSystem>();
                    }
                    else
                    {
                        // Launcher items only use the collider's x offset; the effect's y stays at
                        // the body's transform position.
                        particleSystem = ((Transform)PoolManager.Pools["WarPooling"].Spawn(
                                   item.Data.EffectHit,
                                   new Vector3(transform.position.x + poolPosition.x, transform.position.y , 12.5f),
                                   item.Data.EffectHit.transform.rotation)
                                   ).GetComponent<ParticleSystem>();
                    }
	
	                particleSystem.Play();

                    ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(item.HitItemFx);
                }

	            // Freeze checks and the hit cooldown only apply while the target still has HP left
	            // after the hit.
	            if (damagable.CurrentHP > 0){

                    if (item.Data.ItemType == Char_ItemType.IceBlast || item.Data.ParalyzeEffect > 0)
                    {

                        // Random.Range with ints excludes 10, so values run 0 to 9. Only 8 or 9
                        // pass, a 2-in-10 chance, while "ItemPanel" items always pass. IceBlast
                        // items without a paralyze value freeze for 1.
                        int randomValue = UnityEngine.Random.Range (0, 10);

                        if (randomValue > 7 || item.Data.Owner == "ItemPanel")
                        {
                            //logic for freeze and paralize target

                            if (item.Data.ParalyzeEffect <= 0)
                                ColliderControllerParent.SpriteControllerParent.paralyzeEffect (1);
                            else
                                ColliderControllerParent.SpriteControllerParent.paralyzeEffect (item.Data.ParalyzeEffect);
                        }
                    }
                    else
                        lastHitTime = Time.time;
            }
        }
			else{

				// DamageTaken returned false, so a pooled damage popup shows 0 at the body
				// position.
				var noMessageDamagePop = ((Transform) PoolManager.Pools["WarPooling"].Spawn("DamageMessage")).GetComponent<NotificationMessage>();
					
					noMessageDamagePop.transform.position = transform.position;
					noMessageDamagePop.ShowDamage(0);
				}
		}
		else {

			var message = ((Transform) PoolManager.Pools["WarPooling"].Spawn("DamageMessage")).GetComponent<NotificationMessage>();
			
			message.transform.position = transform.position;
			message.ShowDamage(0);
		}
	}


    #endregion

    /// <summary>
    /// The cast throws if obj is not a BodyCheckController, and a null obj fails when its transform
    /// is read.
    /// </summary>
    public int CompareTo(object obj) {
    	BodyCheckController temp = (BodyCheckController)obj;
    	
      return transform.position.x.CompareTo(temp.transform.position.x);
    }
}
