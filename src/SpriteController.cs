/*
 * Root component of a battle unit: it finds its Attributes, Colliders and Skill parts on demand
 * and runs the unit's behaviour. Setup names the unit and assigns its data. For castles it sets
 * the level and health display; for creatures it prepares the skill, facing and push bounds. It
 * then picks sound effects and enables the unit. SpriteCommand decides in one call whether to
 * walk, attack a locked enemy or idle. FixedUpdate moves the unit along x. AddForce pushes it back
 * within the spawner bounds, and the rest handle game end, castle reset and temporary stuns.
 */
using UnityEngine;
using System.Collections;

public class SpriteController : MonoBehaviour
{
    private AbstractAttributes attributes;
    /// <summary>
    /// Tries the Attributes child as CreatureAttributeController, then as
    /// BuildingAttributeController; the lookup repeats on each access until one is found and
    /// cached.
    /// </summary>
    public AbstractAttributes AttributesChild{
		get {
			if (attributes == null && gameObject != null) {
				attributes = transform.FindChild ("Attributes").GetComponent<CreatureAttributeController>();
			}
			
			if (attributes == null && gameObject != null) {
				attributes = transform.FindChild ("Attributes").GetComponent<BuildingAttributeController>();
			}
			
			return attributes;
		}
	}

    private CollidersController colliders;
    /// <summary>
    /// Caches the Colliders child's controller after the first lookup.
    /// </summary>
    public CollidersController CollidersChild{
		get {
			if (colliders == null) {
				colliders = transform.FindChild ("Colliders").GetComponent<CollidersController>();
			}
			return colliders;
		}
	}

    private SkillController skill;
    /// <summary>
    /// Caches the SkillController on this same GameObject.
    /// </summary>
    public SkillController Skill{
		get {
			if (skill == null) {
				skill = transform.GetComponent<SkillController>();
			}
			return skill;
		}
	}

    private PlayFx attackSoundFX;
    private PlayFx deadSoundFX;

    public PlayFx AttackSoundFX
    {
        get { return attackSoundFX; }
    }

    public PlayFx DeadSoundFX
    {
        get { return deadSoundFX; }
    }

    private float offsetDistance;
    /// <summary>
    /// Set by Setup, ResetCastle and enableSprite and cleared by paralyzeEffect; SpriteCommand does
    /// nothing while it is false.
    /// </summary>
    private bool enable;
    /// <summary>
    /// Makes RemoveSprite act once until ResetCastle clears it.
    /// </summary>
    private bool isRemove;

    public float OffsetDistance
    {
        get { return offsetDistance; }
        set { offsetDistance = value; }
    }

    private ZenvirixDataManager dataManager
    {
        get
        {
            return ZenvirixNaitoManager.Instance.dataManager;
        }
    }

    /// <summary>
    /// Must run before SpriteCommand can act, because only its last step sets enable.
    /// </summary>
    public void Setup(NaitoObject dataObject)
    {
        //check appendix number appearance for idSprite prevent duplicate id sprite
		int appendixNameNumber = 0;
		
		// Strips the "(Clone)" suffix Unity adds to instantiated objects; the > 0 test leaves a
		// name alone if it starts with that text.
		if(name.IndexOf("(Clone)") > 0)
			name = name.Substring(0,name.IndexOf("(Clone)"));
		
        // Each tag raises its own scene-wide counter, but only creatures get the number appended:
        // the third creature named Unit(Clone) becomes Unit_3.
        if (gameObject.tag == "Building")
			appendixNameNumber = ++SceneProperties.indexCastle;
		else if(gameObject.tag == "Defender")
			appendixNameNumber = ++SceneProperties.indexDefender;
		else if(gameObject.tag == "Creature"){
			appendixNameNumber = ++SceneProperties.indexCreature;
			name = name + "_"+appendixNameNumber;
		}
			
			
				
        //Setup attributes
        AttributesChild.ObjectParameter = dataObject;
        idSprite = dataObject.id;
        

        //set data if the object is building 
        if (AttributesChild.ObjectParameter.ObjectType == Char_ObjectCharacterType.Building)
        {
            HealthCastleController healthCastleController;

            // In a connected battle, the enemy castle takes its level from enemySetting when this
            // device is player 1 and from general value "7" otherwise; the player castle does the
            // reverse.
            if (SceneProperties.isBattleConnected)
            {
                if (AttributesChild.ObjectParameter.Type == Char_PlayerType.Enemy)
                {
                    healthCastleController = ZenvirixNaitoManager.Instance.warManager.EnemyHealthParent;
                    
                    if(NaitoSocial.getInstance().isPlayer1())
                        AttributesChild.ObjectParameter.Level = SceneProperties.enemySetting.LevelCastle;
                    else
                        AttributesChild.ObjectParameter.Level = dataManager.GetGeneralValue("7");
                }
                else
                {
                    healthCastleController = ZenvirixNaitoManager.Instance.warManager.PlayerHealthParent;
                    if(NaitoSocial.getInstance().isPlayer1())
                        AttributesChild.ObjectParameter.Level = dataManager.GetGeneralValue("7");
                    else
                        AttributesChild.ObjectParameter.Level = SceneProperties.enemySetting.LevelCastle;
                }
				
				// A Player castle on player 1 and an Enemy castle on player 2 get one minimap
				// icon; every other castle gets the other icon.
				tk2dSprite minimapIcon =  transform.FindChild("IconMiniMap").GetComponent<tk2dSprite>();
				//change team castle for minimap
				if(AttributesChild.ObjectParameter.Type == Char_PlayerType.Player && NaitoSocial.getInstance().isPlayer1())
				{
					minimapIcon.SetSprite("icon-darah-benteng-naito");
				}
				else if(AttributesChild.ObjectParameter.Type == Char_PlayerType.Enemy && !NaitoSocial.getInstance().isPlayer1())
				{
					//yellow team for player 2
					minimapIcon.SetSprite("icon-darah-benteng-naito");
				}
				else
				{
					//red team
					minimapIcon.SetSprite("icon-darah-benteng-bubA");
				}
				
				
            }
            else
            {
                if (AttributesChild.ObjectParameter.Type == Char_PlayerType.Enemy)
                {
                    healthCastleController = ZenvirixNaitoManager.Instance.warManager.EnemyHealthParent;
                    // Offline, the enemy castle level comes from the current level's castleLevel.
                    AttributesChild.ObjectParameter.Level = SceneProperties.CurrentLevel.castleLevel;
                }
                else
                {
                    healthCastleController = ZenvirixNaitoManager.Instance.warManager.PlayerHealthParent;
                    AttributesChild.ObjectParameter.Level = dataManager.GetGeneralValue("7");
                }
            }
			
			
			// Every branch above assigns healthCastleController, so the chosen team display always
			// gets this castle's max and current HP.
			healthCastleController.MaxHealthPoint = AttributesChild.ObjectParameter.HealthPoint;
            healthCastleController.CurrentHP = AttributesChild.ObjectParameter.CurrentHP;
        }
        else if (AttributesChild.ObjectParameter.ObjectType == Char_ObjectCharacterType.Creature)
        {
            //set LEVEL TEXT 
            AttributesChild.LevelText.text = dataObject.Level.ToString();

            //Setup Prefab
            Skill.Setup();


            // A freshly set up creature faces right, so one Flip turns enemies the other way.
            if(AttributesChild.ObjectParameter.Type == Char_PlayerType.Enemy)
            {                
                if (((CreatureAttributeController)AttributesChild).FacingRight)
                    ((CreatureAttributeController)AttributesChild).Flip();
            }

			// Push bounds for AddForce: a knockback stops past the enemy spawner's x (max) or
			// below the hero spawner's x (min). Buildings never get them, and AddForce skips
			// buildings.
			maxBoundary = ZenvirixNaitoManager.Instance.warManager.EnemySpawner.transform.position.x;
			minBoundary = ZenvirixNaitoManager.Instance.warManager.HeroSpawner.transform.position.x;

        }

        // Runs after the data and level are in place, for both buildings and creatures.
        AttributesChild.Anim.Init();
		
		
		//KEPERLUAN HARDCODED
		//===================
		if (AttributesChild.ObjectParameter.ObjectType == Char_ObjectCharacterType.Building)
        {
			// Buildings have no attack sound and use HIT_CASTLE for death.
			attackSoundFX = PlayFx.NONE;
			deadSoundFX = PlayFx.HIT_CASTLE;
		}
        else if(!SceneProperties.isBattleConnected)
        {	
			// Offline, the sound names depend on side and avatar: an Enemy with avatar "orc" looks
			// up ATTACK_MONSTER_ORC and DEAD_MONSTER_ORC.
			if(AttributesChild.ObjectParameter.Type == Char_PlayerType.Enemy)
	        {	
				attackSoundFX = ZenvirixTools.ConvertStringToPlayFx("ATTACK_MONSTER_"+AttributesChild.ObjectParameter.Avatar.ToUpper());	
				
				deadSoundFX = ZenvirixTools.ConvertStringToPlayFx("DEAD_MONSTER_"+AttributesChild.ObjectParameter.Avatar.ToUpper());	
			}
			else
			{
				attackSoundFX = ZenvirixTools.ConvertStringToPlayFx("ATTACK_HERO_"+AttributesChild.ObjectParameter.Avatar.ToUpper());	
				
				deadSoundFX = ZenvirixTools.ConvertStringToPlayFx("DEAD_HERO_"+AttributesChild.ObjectParameter.Avatar.ToUpper());	
			}
		}
		else
		{
			// Connected battles use the HERO names for both sides.
			attackSoundFX = ZenvirixTools.ConvertStringToPlayFx("ATTACK_HERO_"+AttributesChild.ObjectParameter.Avatar.ToUpper());	
				
			deadSoundFX = ZenvirixTools.ConvertStringToPlayFx("DEAD_HERO_"+AttributesChild.ObjectParameter.Avatar.ToUpper());	
		}

        enable = true;
    }
	
    private int idSprite;
	
	public int IdSprite {
	get {
			return idSprite;
		}
	}

    #region methods Mengakses AbstractMovement

    /// <summary>
    /// Checks for IMovable by interface name through reflection; zero Accelerate stops FixedUpdate
    /// motion.
    /// </summary>
    public void StopWalk()
    {
        if (AttributesChild.GetType().GetInterface("IMovable") != null)
            ((IMovable)AttributesChild).Accelerate = 0;
    }

    public void Walk(float velocity)
    {
        // The value goes through the Accelerate setter, which on CreatureAttributeController keeps
        // only its magnitude.
        if (AttributesChild.GetType().GetInterface("IMovable") != null)
            ((IMovable)AttributesChild).Accelerate = velocity;
    }

    #endregion

    #region Force	
	
	private float minBoundary;
    private float maxBoundary;

    /// <summary>
    /// Runs only when no push is active and the unit is not a building. It plays hurt, waits a
    /// frame, then lerps x by forceValue.x / 100 over about 1.5 seconds of tk2dUITime, so a force
    /// of 300 moves 3 units. nextAction is called only for a push that actually ran.
    /// </summary>
    public IEnumerator AddForce(Vector2 forceValue, System.Action nextAction)
    {		
	
		if(!isForcing && AttributesChild.ObjectParameter.ObjectType != Char_ObjectCharacterType.Building)
		{
			isForcing = true;			
			AttributesChild.Anim.flowAnimate(SpriteAnimType.HURT);
			
	        yield return null;

	        Vector2 scalePoint = forceValue / 100;
            
            Vector3 fromPosition = transform.position;
            Vector3 toPosition = new Vector3 (transform.position.x + scalePoint.x, transform.position.y, transform.position.z);
            
			float t = 0;
	        while (t < 1)
	        {
				// The unit may be destroyed mid-push (at the end of a frame, while the pusher's
				// coroutine goes on), so the loop exits once it is gone.
				if(transform == null)
					break;
				
	            // Dividing by 1.5 means t reaches 1 after 1.5 seconds.
	            t += tk2dUITime.deltaTime/1.5f;
	            transform.position = Vector3.Lerp(fromPosition, toPosition, t);

	            yield return null;
				
				// Checked after each frame's wait: a destroyed component, or crossing either
				// bound, ends the push where the unit stands.
				if(this == null || transform.position.x > maxBoundary)
					break;
				if(transform.position.x < minBoundary)
					break;
	        }
		
			// Cleared on early exits too, so a later push can start.
			isForcing = false;
        
			if (nextAction != null)
                nextAction();
		}

        yield return null;
    }
	
	private bool isForcing;

    #endregion

    /// <summary>
    /// Each physics step adds Accelerate * deltaTime * 0.666 to x: Accelerate 3 with a 0.02 s step
    /// moves about 0.04 units. No motion before the animator's first load or while attacking, dead
    /// or hurt.
    /// </summary>
    void FixedUpdate()
    {
        if (AttributesChild.GetType().GetInterface("IMovable") != null && ((IMovable)AttributesChild).Accelerate != 0 &&
            AttributesChild.Anim.FirstLoad && !AttributesChild.Anim.Attack && !AttributesChild.Anim.Dead &&
			!AttributesChild.Anim.Hurt)
        {
            Vector3 pos = transform.position;
            pos.x += ((IMovable)AttributesChild).Accelerate * Time.deltaTime * 0.666f;           
            transform.position = pos;
        }
    }
	

    #region New update game play
    /// <summary>
    /// Set and cleared inside one SpriteCommand call, because the body has no yield before its end.
    /// </summary>
    bool isRunCommand = false;



    /// <summary>
    /// Does nothing on game over, while disabled, or while dead, hurt or attacking. All work
    /// happens before the single yield, so the decision finishes in the frame it starts.
    /// </summary>
    public IEnumerator SpriteCommand()
    {		
		if(!isRunCommand){
			
			isRunCommand = true;
			
	        if (!ZenvirixNaitoManager.Instance.warManager.IsGameOver && enable && !AttributesChild.Anim.Dead &&
	            !AttributesChild.Anim.Hurt && !AttributesChild.Anim.Attack)
	        {
	            // No detected enemy means walk. On CreatureAttributeController, Accelerate reads
	            // back as -1 when Direction is LEFT, so Move walks and faces according to
	            // Direction.
	            if (!CollidersChild.EnemyAndGroundCheckChild.CheckEnemy()
	                && AttributesChild.GetType().GetInterface("IMovable") != null)
	            {		
	                //Bergerak jika belum ada yang masuk deteksi enemy
	                //On Moving state	
					
					((IMovable)AttributesChild).Accelerate = 1;
	                ((IMovable)AttributesChild).Move(((IMovable)AttributesChild).Accelerate);
	                AttributesChild.Anim.flowAnimate(SpriteAnimType.WALK);
	
	            }
	            else if (AttributesChild.GetType().GetInterface("IAttackable") != null)
	            {				
	                //attack enemy
	                if (CollidersChild.EnemyAndGroundCheckChild.CheckEnemy() &&
	                    CollidersChild.EnemyAndGroundCheckChild.LockedEnemy != null &&
	                    CollidersChild.EnemyAndGroundCheckChild.LockedEnemy.ColliderControllerParent.
	                        SpriteControllerParent.AttributesChild.GetType().GetInterface("IDamagable") != null &&
	                    ((IDamagable)CollidersChild.EnemyAndGroundCheckChild.LockedEnemy.ColliderControllerParent.
	                        SpriteControllerParent.AttributesChild).CurrentHP > 0)
	                {
	                    // Attacks only a locked enemy whose attributes are IDamagable with HP
	                    // above 0; otherwise the unit stops and idles.
	                    StopWalk();
	                    ((IAttackable)AttributesChild).Attack(CollidersChild.EnemyAndGroundCheckChild.LockedEnemy.transform);
	                }
	                else
	                {
	                    //Setel ke Movementnya
	                    if (AttributesChild.GetType().GetInterface("IMovable") != null)
	                    {
	                        ((IMovable)AttributesChild).Accelerate = 0;							
	                        ((IMovable)AttributesChild).Move(((IMovable)AttributesChild).Accelerate);
	                    }
	                    //Panggil Animator
	
	                    //On Idle state
	                    AttributesChild.Anim.flowAnimate(SpriteAnimType.IDLE);
	
	                }
	                //clearEnemy
	                CollidersChild.EnemyAndGroundCheckChild.refreshEnemy();
	
	            }
	        }
			
			isRunCommand = false;
		}

        yield return null;
    }

    /// <summary>
    /// Units whose type is not the winner are killed and play SUMMON; winners play the return-home
    /// animation. It runs once until ResetCastle.
    /// </summary>
    public IEnumerator RemoveSprite()
    {
        if (!isRemove)
        {
            StopWalk();
			

			
			if(ZenvirixNaitoManager.Instance.warManager.WhoWin != AttributesChild.ObjectParameter.Type)
			{
				((IDamagable)AttributesChild).Kill();//Kalau kalah ajak mati juga
				AttributesChild.Anim.flowAnimate(SpriteAnimType.SUMMON);
			}
			else
			{
				AttributesChild.Anim.BackToHomeAnimate();
			}
			

            isRemove = true;
        }
        yield return null;
    }

    /// <summary>
    /// Makes RemoveSprite usable again, resets the animation and re-enables SpriteCommand.
    /// </summary>
    public void ResetCastle()
    {
        isRemove = false;
        AttributesChild.Anim.ResetAnimation();
		enable = true;
    }

	
    /// <summary>
    /// Uses the cached attributes field, so AttributesChild must already have been read, as Setup
    /// does. Invoke finds enableSprite by name after timeEffect seconds, so renaming that method
    /// breaks the resume.
    /// </summary>
    public void paralyzeEffect(float timeEffect)
    {
        //Tahan dulu animasinya
        StopWalk();
        attributes.Anim.PauseAnimate();

        enable = false;
        Invoke("enableSprite", timeEffect);
    }

    /// <summary>
    /// Undoes paralyzeEffect: resumes the animation and re-enables SpriteCommand.
    /// </summary>
    void enableSprite()
    {
        //resume animasi ke state siap tempur(Idle)
        attributes.Anim.ResumeAnimate();
        enable = true;

    }

	
    #endregion
}
