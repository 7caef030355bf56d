/*
 * Spawns unit instances from a set of loaded prefabs and tracks the live ones. LoadCreature or
 * LoadCreatureOtherPlayer must run first: they fill the prefab array and the id and name lookups,
 * and attach a NaitoObject carrying the level to each prefab. Spawning is then driven either
 * automatically, with random types weighted by the level's percentages, or manually, by walking
 * the level's scripted list with per-entry delays. Both go through Spawn, which builds fresh data,
 * places the instance in a rotating lane, knocks back nearby enemies and records it in
 * listSprites, whose size caps further spawns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Spawner : MonoBehaviour
{
	private SpriteController[] spriteObjects;

	public float distance = 0.25f;

	public int max = 5;

	/// <summary>
	/// Both dictionaries are filled with Add, so two prefabs sharing an id or avatar name make
	/// loading throw ArgumentException.
	/// </summary>
	private Dictionary<int, SpriteController> spriteObjectsId;

	private Dictionary<string, SpriteController> spriteObjectsName;

	/// <summary>
	/// Lane used for the next spawn; it counts up from 0 and wraps to 0 on reaching max.
	/// </summary>
	private int slot;

	public List<SpriteController> listSprites;

	/// <summary>
	/// Carries the id to the parameterless Spawn, because Invoke calls a method by name and cannot
	/// pass arguments.
	/// </summary>
	private int spriteSummonId = -1;

	private int cursorIndex;

    private List<int> listMonsters;

    private Vector2 leftPushVector = new Vector2(1f, 0.5f);

    private Vector2 rightPushVector = new Vector2(-1f, 0.5f);

	public void LoadCreature(SpriteController[] creatureCollections, PuzzleMonster[] pCreature = null)
	{
		listSprites = new List<SpriteController>();
		spriteObjectsId = new Dictionary<int, SpriteController>();
		spriteObjectsName = new Dictionary<string, SpriteController>();
		// With a puzzle list, only prefabs whose parsed id matches a listed monster are kept, in
		// the list's order and at its levels. A listed id with no matching prefab leaves a null
		// slot at the end of spriteObjects.
		if (pCreature == null)
		{
			spriteObjects = new SpriteController[creatureCollections.Length];
		}
		else
		{
			spriteObjects = new SpriteController[pCreature.Length];
		}
		int num = 0;
		if (pCreature != null)
		{
			PuzzleMonster[] array = pCreature;
			foreach (PuzzleMonster puzzleMonster in array)
			{
				for (int j = 0; j < creatureCollections.Length; j++)
				{
					SpriteController spriteController = creatureCollections[j];
					NaitoObject teltariaObject = ParseXMLCollections.getInstance(XML_Type.CREATURE).getTeltariaObject(spriteController.gameObject.name, Char_ObjectCharacterType.Creature);
					if (puzzleMonster.id == teltariaObject.id)
					{
						teltariaObject.Level = puzzleMonster.level;
						spriteController.AttributesChild.ObjectParameter = teltariaObject;
						spriteObjects[num++] = spriteController;
						spriteObjectsId.Add(teltariaObject.id, spriteController);
						spriteObjectsName.Add(teltariaObject.Avatar, spriteController);
						break;
					}
				}
			}
		}
		else
		{
			for (int j = 0; j < creatureCollections.Length; j++)
			{
				SpriteController spriteController2 = creatureCollections[j];
				NaitoObject teltariaObject2 = ParseXMLCollections.getInstance(XML_Type.CREATURE).getTeltariaObject(spriteController2.gameObject.name, Char_ObjectCharacterType.Creature);
				// Saved hero data is keyed by the id as a string. When none is found, the prefab's
				// ObjectParameter is left as it was, but the prefab is still registered.
				CurrentDataHero currentHero = SettingCollections.getInstance().getCurrentHero("" + teltariaObject2.id);
				if (currentHero != null)
				{
					teltariaObject2.Level = currentHero.CurrentLevel;
					spriteController2.AttributesChild.ObjectParameter = teltariaObject2;
				}
				spriteObjects[num++] = spriteController2;
				spriteObjectsId.Add(teltariaObject2.id, spriteController2);
				spriteObjectsName.Add(teltariaObject2.Avatar, spriteController2);
			}
		}
	}

    public void LoadCreatureOtherPlayer(SpriteController[] creatureCollections, SlotDataPost dataPost)
    {
        listSprites = new List<SpriteController>();
        spriteObjectsId = new Dictionary<int, SpriteController>();
        spriteObjectsName = new Dictionary<string, SpriteController>();
        spriteObjects = new SpriteController[creatureCollections.Length];
		int num = 0;
		for (int j = 0; j < creatureCollections.Length; j++)
		{
			SpriteController spriteController = creatureCollections[j];
			NaitoObject teltariaObject = ParseXMLCollections.getInstance(XML_Type.CREATURE).getTeltariaObject(spriteController.gameObject.name, Char_ObjectCharacterType.Creature);
			teltariaObject.Level = ZenvirixTools.getLevelDataOtherPlayer("" + teltariaObject.id, dataPost);
			spriteController.AttributesChild.ObjectParameter = teltariaObject;
			spriteObjects[num++] = spriteController;
			spriteObjectsId.Add(teltariaObject.id, spriteController);
			spriteObjectsName.Add(teltariaObject.Avatar, spriteController);
		}
    }

    public void SpawnSchedullerAutomatically(float spawnTime, float spawnDelay)
	{
		// Calls SpawnAutomatically by name after spawnDelay seconds and then every spawnTime
		// seconds, until CancelInvoke in Spawn stops it at game over.
		InvokeRepeating("SpawnAutomatically", spawnDelay, spawnTime);
	}

	/// <summary>
	/// For each type i, adds i to the bag round(percentage × max) minus its live count times, then
	/// pads with random types. Example: max 5, percentages 0.6 and 0.4, one live type-0 unit:
	/// targets are 3 and 2, giving two 0s and two 1s; with 4 entries the padding loop runs for k =
	/// 4 and 5, ending at 6. Mathf.RoundToInt rounds halves to even, so 2.5 becomes 2.
	/// </summary>
	private void CalculateMonster(PuzzleMonster[] monsters)
	{
		if (listMonsters == null)
		{
			listMonsters = new List<int>();
		}
		else
		{
			listMonsters.Clear();
		}
		for (int i = 0; i < monsters.Length; i++)
		{
			int num = monsters[i].id;
			int num2 = 0;
			foreach (SpriteController listSprite in listSprites)
			{
				if (num == listSprite.IdSprite)
				{
					num2++;
				}
			}
			int num3 = Mathf.RoundToInt(monsters[i].percentage * (float)SceneProperties.CurrentLevel.SpawnMonsters.max);
			for (int j = num3 - num2; j > 0; j--)
			{
				listMonsters.Add(i);
			}
		}
		if (listMonsters.Count < SceneProperties.CurrentLevel.SpawnMonsters.max)
		{
			for (int k = listMonsters.Count; k <= SceneProperties.CurrentLevel.SpawnMonsters.max; k++)
			{
				int item = UnityEngine.Random.Range(0, monsters.Length);
				listMonsters.Add(item);
			}
		}
	}

	public void SpawnSchedullerManually()
	{
		if (listSprites.Count < SceneProperties.CurrentLevel.SpawnMonsters.max)
		{
			PuzzleMonster[] listMonsters = SceneProperties.CurrentLevel.SpawnMonsters.listMonsters;
			// Past the end of the script, the cursor wraps when looping is set; otherwise the
			// chain stops for good.
			if (cursorIndex >= listMonsters.Length)
			{
				if (SceneProperties.CurrentLevel.SpawnMonsters.looping)
				{
					cursorIndex = 0;
				}
				else
				{
					return;
				}
			}
			// Only one delayed Spawn is pending at a time. Spawn calls back here when it fires, so
			// entries come out one after another, each after its own spawn delay.
			PuzzleMonster puzzleMonster = listMonsters[cursorIndex++];
			spriteSummonId = puzzleMonster.id;
			Invoke("Spawn", puzzleMonster.spawn);
		}
		else
		{
			// When the field is full, checks again every second until listSprites drops below the
			// level's max.
			Invoke("SpawnSchedullerManually", 1f);
		}
	}

	private void Spawn()
	{
		SpawnById(spriteSummonId);
		SpawnSchedullerManually();
	}

	private void SpawnAutomatically()
	{
		// The bag is rebuilt on every tick, so each pick is weighted by how far each type falls
		// short of its share at that moment.
		if (listSprites.Count < SceneProperties.CurrentLevel.SpawnMonsters.max)
		{
			CalculateMonster(SceneProperties.CurrentLevel.PuzzleMonsterData);
            // Bag entries are positions in PuzzleMonsterData but are used as positions in
            // spriteObjects. The prefabs must therefore be loaded in the same order, as
            // LoadCreature gives when passed that array.
            int index = UnityEngine.Random.Range(0, listMonsters.Count);
            int pIndex = listMonsters[index];
			listMonsters.RemoveAt(index);
			SpawnByIndex(pIndex);
		}
	}

    private void Spawn(SpriteController instance, Char_PlayerType playerType = Char_PlayerType.Player)
    {
        // At game over nothing spawns, and CancelInvoke drops every pending Invoke and
        // InvokeRepeating on this component, which halts both schedulers.
        if (!ZenvirixNaitoManager.Instance.warManager.IsGameOver)
        {
            NaitoObject teltariaObject;
            // Offline, data is parsed fresh by prefab name and only the level is copied from the
            // prefab. In a connected battle, the lookup also takes the player type, and that type
            // is set on the result.
            if (!SceneProperties.isBattleConnected)
            {
                teltariaObject = ParseXMLCollections.getInstance(XML_Type.CREATURE).getTeltariaObject(instance.gameObject.name, Char_ObjectCharacterType.Creature);
                teltariaObject.Level = instance.AttributesChild.ObjectParameter.Level;
            }
            else
            {
                teltariaObject = ParseXMLCollections.getInstance(XML_Type.CREATURE).getTeltariaObject(instance.gameObject.name, Char_ObjectCharacterType.Creature, playerType);
                teltariaObject.Type = playerType;
                teltariaObject.Level = instance.AttributesChild.ObjectParameter.Level;
            }
            ZenvirixNaitoManager.Instance.eventManager.AudioScript.playSound(PlayFx.SUMMON_HERO);
            SpriteController spriteController = UnityEngine.Object.Instantiate(instance, base.transform.position, base.transform.rotation) as SpriteController;
            spriteController.Setup(teltariaObject);
            if (!SceneProperties.isBattleConnected)
            {
                spriteController.AttributesChild.ObjectParameter.Type = teltariaObject.Type;
            }
            BoxCollider2D component = spriteController.CollidersChild.EnemyAndGroundCheckChild.GetComponent<BoxCollider2D>();
            // Lane placement, e.g. with distance 0.25 and slot 2: the collider offset drops 0.5,
            // sprite sorting order becomes 20, level panel order becomes 2 and the instance is
            // raised 2 units; slot then becomes 3. Without this collider, the lane step and slot
            // advance are skipped.
            if (component != null)
            {
                Vector2 offset = component.offset;
                offset.y -= (float)this.slot * this.distance;
                component.offset = offset;
                tk2dSprite component2 = spriteController.AttributesChild.Anim.transform.GetComponent<tk2dSprite>();
                tk2dSprite component3 = spriteController.AttributesChild.Anim.transform.GetComponent<tk2dSprite>();
                if (component2 != null)
                {
                    component2.SortingOrder = 30 - this.slot * 5;
                }
                if (component3 != null)
                {
                    component3.SortingOrder = 30 - this.slot * 5;
                }
                spriteController.AttributesChild.LevelText.SortingOrder = 5;
                spriteController.AttributesChild.LevelPanel.SortingOrder = 4 - this.slot;
                spriteController.OffsetDistance = (float)this.slot * this.distance;
                spriteController.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + (float)this.slot * 1f, spriteController.transform.position.z);
                this.slot++;
                if (this.slot >= this.max)
                {
                    this.slot = 0;
                }
            }
            spriteController.transform.parent = base.transform;
            // Finds colliders within radius 3 on the new unit's enemy layers. Each Body belonging
            // to another side is pushed by 400 times a push vector and plays HURT; a target facing
            // RIGHT gets (-1, 0.5), which is up and to the left.
            Collider2D[] array = Physics2D.OverlapCircleAll(spriteController.transform.position, 3f, (int)spriteController.CollidersChild.EnemyAndGroundCheckChild.whatIsEnemy);
            Collider2D[] array2 = array;
            for (int i = 0; i < array2.Length; i++)
            {
                Collider2D collider2D = array2[i];
                if (collider2D.tag == "Body")
                {
                    BodyCheckController component4 = collider2D.GetComponent<BodyCheckController>();
                    Char_PlayerType heroType = component4.ColliderControllerParent.SpriteControllerParent.AttributesChild.HeroType;
                    Char_PlayerType heroType2 = spriteController.AttributesChild.HeroType;
                    if (heroType != heroType2)
                    {
                        if (component4.ColliderControllerParent.SpriteControllerParent.AttributesChild.Direction == Directions.RIGHT)
                        {
                            base.StartCoroutine(component4.ColliderControllerParent.SpriteControllerParent.AddForce(this.rightPushVector * 400f, null));
                        }
                        else
                        {
                            base.StartCoroutine(component4.ColliderControllerParent.SpriteControllerParent.AddForce(this.leftPushVector * 400f, null));
                        }
                        component4.ColliderControllerParent.SpriteControllerParent.AttributesChild.Anim.flowAnimate(SpriteAnimType.HURT);
                    }
                }
            }
            if (SceneProperties.isBattleConnected)
            {
                // The hero icon marks the local side: Player units on player 1's device and Enemy
                // units on the other. Everything else gets the enemy icon.
                tk2dSprite component5 = spriteController.transform.FindChild("IconMiniMap").GetComponent<tk2dSprite>();
                if (spriteController.AttributesChild.ObjectParameter.Type == Char_PlayerType.Player && NaitoSocial.getInstance().isPlayer1())
                {
                    component5.SetSprite("point-hero");
                }
                else if (spriteController.AttributesChild.ObjectParameter.Type == Char_PlayerType.Enemy && !NaitoSocial.getInstance().isPlayer1())
                {
                    component5.SetSprite("point-hero");
                }
                else
                {
                    component5.SetSprite("point-enemy");
                }
            }
            this.listSprites.Add(spriteController);
        }
        else
        {
            CancelInvoke();
        }
    }

	public void KillALL()
	{
		// Walks a copy of the list, so changes to listSprites during Kill calls cannot disturb the
		// loop. Only attributes implementing IDamagable are killed, but the list is cleared
		// regardless.
		SpriteController[] array = listSprites.ToArray();
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] != null && array[i].AttributesChild != null && array[i].AttributesChild.GetType().GetInterface("IDamagable") != null)
			{
				((IDamagable)array[i].AttributesChild).Kill();
			}
		}
		listSprites.Clear();
	}

	public List<BodyCheckController> GetAllTarget()
	{
		List<BodyCheckController> list = new List<BodyCheckController>();
		SpriteController[] array = listSprites.ToArray();
		for (int i = 0; i < array.Length; i++)
		{
			// Reads each entry without a null check, so every listed unit must still exist.
			list.Add(array[i].CollidersChild.BodyCheckChild);
		}
		return list;
	}

	public void SpawnByIndex(int pIndex)
	{
		// An index past spriteObjects throws IndexOutOfRangeException, and an unknown id or name
		// in the lookups below throws KeyNotFoundException.
		Spawn(spriteObjects[pIndex]);
	}

	public void SpawnById(int heroId)
	{
		Spawn(spriteObjectsId[heroId]);
	}

	public void SpawnByName(string heroName, Char_PlayerType playerType = Char_PlayerType.Player)
	{
		Spawn(spriteObjectsName[heroName], playerType);
	}
}
