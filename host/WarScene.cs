// The start: builds in code what the "NaitoWar" scene held, and the war prefabs (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using static Build;

public static class WarScene
{
	public static void Build ()
	{
		ButtonControllerManager menu = PuzzleScene.Board (true);
		ItemMenuPanel items = (ItemMenuPanel)menu.menuPanels[1];

		GameObject warCamera = Obj ("WarCamera");
		warCamera.AddComponent<Camera> ();
		Obj ("MiddlePanel", warCamera);
		WarMarking marking = Add<WarMarking> ("WarMark");
		GameObject game = Obj ("WarGame");
		GameObject fore = Obj ("Foreground", game);
		Obj ("Castle", fore);
		Spawner enemies = Add<Spawner> ("EnemySpawner", fore);
		enemies.transform.position = new Vector3 (30f, 0f, 0f);
		Add<Spawner> ("HeroSpawner", fore).transform.position = new Vector3 (-30f, 0f, 0f);
		Obj ("Background", game);
		Add<HealthCastleController> ("War - PlayerHealthCastle");
		Add<HealthCastleController> ("War - EnemyHealthCastle");
		Obj ("CameraIconMap");
		Obj ("BackgroundMiniMap");

		CheckCamera check = Add<CheckCamera> ("CheckCamera");
		check.gameObject.AddComponent<Camera> ();
		check.gameObject.AddComponent<BoxCollider2D> ();
		check.warMarking = marking;
		check.itemPanel = items;
		marking.selectedCamera = check.GetComponent<Camera> ();
		// The check camera sees the whole field, touch (640 + 20 * x, 360) is the field's x; the menu switch for the items.
		check.GetComponent<Camera> ().orthographicSize = 18f;
		check.transform.position = new Vector3 (0f, 2f, -10f);
		check.GetComponent<BoxCollider2D> ().size = new Vector2 (72f, 40f);
		if (PuzzleScene.Manager != null)
			PuzzleScene.Manager.eventManager.menuPanel = menu.transform.FindChild ("MenuButton").GetComponent<MenuButtonCustom> ();

		// The defenders stand in the scene; the lasting war manager (made in MenuScreen) gets them.
		AttackerDefender archer = Defender<AttackerDefender> ("ArcherDefender", fore);
		AttackerDefender mage = Defender<AttackerDefender> ("MageDefender", fore);
		MecanicDefender mechanic = Add<MecanicDefender> ("MecanicDefender", fore);
		mechanic.effectHit = Effect ("EffectHitMecanic");
		// The defenders stand by the hero castle; the mechanic's tool swings, fades and goes back to the pool.
		archer.transform.position = new Vector3 (-28f, 3f, 0f);
		mage.transform.position = new Vector3 (-27f, 3f, 0f);
		mechanic.transform.position = new Vector3 (-30f, 0f, 0f);
		mechanic.effectHit.AddComponent<tk2dSprite> ();
		mechanic.effectHit.AddComponent<LifespanMecanic> ();
		if (PuzzleScene.Manager != null) {
			ZenvirixWarManager war = PuzzleScene.Manager.warManager;
			war.arrowDefender = archer;
			war.mageDefender = mage;
			war.mecanicDefender = mechanic;
		}
	}

	static T Defender<T> (string name, GameObject parent) where T : AttackerDefender
	{
		T d = Add<T> (name, parent);
		d.gameObject.AddComponent<CircleCollider2D> ();
		d.gameObject.AddComponent<Rigidbody2D> ();   // the range circle meets bodies only if one side has a rigidbody
		d.gameObject.AddComponent<tk2dSpriteAnimator> ();
		d.effectHit = Effect ("EffectHit" + name);
		d.currentItemData = Item<Range> ("Arrow" + name);
		return d;
	}

	// The prefabs the war manager holds (assets: built once, kept across scenes), one per hero, monster and castle in the data.
	public static void Assets (ZenvirixWarManager war)
	{
		string buy = Data (DataFiles.BuyData);
		var heroes = new List<SpriteController> ();
		var monsters = new List<SpriteController> ();
		foreach (Match m in Regex.Matches (Data (DataFiles.Creature), "<TeltariaObject id=\"(\\d+)\"[^>]*avatar=\"(\\w+)\"")) {
			bool hero = buy.Contains ("RefSprite=\"" + m.Groups[1].Value + "\"");
			(hero ? heroes : monsters).Add (Sprite (m.Groups[2].Value, "Creature"));
		}
		war.listHero = heroes.ToArray ();
		war.listMonsters = monsters.ToArray ();
		var castles = new List<SpriteController> ();
		foreach (Match m in Regex.Matches (Data (DataFiles.Building), "<TeltariaObject id=\"(\\d+)\"[^>]*avatar=\"(\\w+)\"")) {
			SpriteController castle = Sprite (m.Groups[2].Value, "Building");
			bool hero = m.Groups[2].Value.StartsWith ("Hero");
			castle.transform.localPosition = new Vector3 (hero ? -32f : 32f, 15f, 0f);   // see Sprite
			if (hero)
				war.heroCastlePrefab = castle;
			else
				castles.Add (castle);
		}
		// Two-player battle: online the enemy castle is model 4 of the scene's five castle models.
		while (castles.Count < 5) {
			castles.Add (Sprite ("EnemyCastle" + (castles.Count + 1), "Building"));
			castles[castles.Count - 1].transform.localPosition = castles[0].transform.localPosition;
		}
		war.listMonsterCastles = castles.ToArray ();

		var skills = new List<AbstractItems> ();
		foreach (Char_ItemType t in Enum.GetValues (typeof(Char_ItemType))) {
			string n = t.ToString ();
			if (t == Char_ItemType.None)
				continue;
			// The item bar's gale, ice blast and lightning strike the touched spot; its big blast falls there.
			if (t == Char_ItemType.Push || t == Char_ItemType.Punch || t == Char_ItemType.Slash)
				skills.Add (Item<Melee> (n, 4f));
			else if (t == Char_ItemType.Wind || t == Char_ItemType.IceBlast || t == Char_ItemType.Lighting)
				skills.Add (Item<Melee> (n, 6f));
			else if (t == Char_ItemType.Axe || t == Char_ItemType.Shit || t == Char_ItemType.Bomb || t == Char_ItemType.Granade || t == Char_ItemType.Smoke
				|| t == Char_ItemType.Melody || t == Char_ItemType.SoundWave || t == Char_ItemType.Ball || t == Char_ItemType.Atomic)
				skills.Add (Item<Launcher> (n, t == Char_ItemType.Atomic ? 8f : 3f));
			else
				skills.Add (Item<Range> (n));
		}
		war.skillEffectCollections = skills.ToArray ();
		war.effectHitPrefab = Effect ("EffectHit");
		war.effectSummonSlot = Effect ("EffectSummonSlot");
		// The units' skill and hit effects (LifespanSkill returns them to the pool), shown at a child of the unit.
		war.effectHitPrefab.AddComponent<LifespanSkill> ();
		foreach (SpriteController[] units in new[] { war.listHero, war.listMonsters })
			foreach (SpriteController unit in units) {
				SkillController skill = unit.GetComponent<SkillController> ();
				skill.effectSkill = skill.effectHitThisSprite = war.effectHitPrefab;
				skill.effectPositionSkill = Obj ("EffectPosition", unit.gameObject).transform;
			}
		war.damageMessage = Message ("DamageMessage");
		war.generatorSprite = new GeneratorSprite[0];
		Pools (war);
	}

	// The two PoolManager pools: "WarPooling" (messages by name, effects) and "Particles".
	static void Pools (ZenvirixWarManager war)
	{
		GameObject pools = Obj ("PoolManager");
		UnityEngine.Object.DontDestroyOnLoad (pools);
		PathologicalGames.SpawnPool warPool = Add<PathologicalGames.SpawnPool> ("WarPooling", pools);
		warPool.AddPrefab (Message ("NotificationText").transform);
		warPool.AddPrefab (war.damageMessage.transform);
		Add<PathologicalGames.SpawnPool> ("Particles", pools);
	}

	static string Data (string file)
	{
		return File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "Resources", file));
	}

	// A unit: SpriteController with Attributes/Creature, Attributes/Life, Colliders/BodyCheck, Colliders/EnemyAndGroundCheck and IconMiniMap.
	static SpriteController Sprite (string name, string tag)
	{
		SpriteController s = Add<SpriteController> (name, Prefabs);
		GameObject g = s.gameObject;
		g.tag = tag;
		GameObject attributes = Obj ("Attributes", g);
		GameObject model = Obj ("Creature", attributes);
		model.AddComponent<tk2dSprite> ();
		model.AddComponent<tk2dSpriteAnimator> ();
		if (tag == "Building") {
			attributes.AddComponent<BuildingAttributeController> ();
			model.AddComponent<BuildingAnimatorModel> ();
		} else {
			attributes.AddComponent<CreatureAttributeController> ();
			model.AddComponent<CreatureAnimatorModel> ();
			g.AddComponent<SkillController> ();
		}
		Obj ("Life", attributes);
		GameObject colliders = Obj ("Colliders", g);
		colliders.AddComponent<CollidersController> ();
		GameObject body = Obj ("BodyCheck", colliders);
		body.tag = "Body";
		body.AddComponent<BodyCheckController> ();
		BoxCollider2D bodyBox = body.AddComponent<BoxCollider2D> ();
		GameObject ground = Obj ("EnemyAndGroundCheck", colliders);
		ground.AddComponent<EnemyAndGroundCheckController> ();
		BoxCollider2D groundBox = ground.AddComponent<BoxCollider2D> ();
		// Bodies on layer "Body" (what units and items look for), feet on "Ground" (where thrown items land).
		body.layer = LayerMask.NameToLayer ("Body");
		ground.tag = "Ground";
		ground.layer = LayerMask.NameToLayer ("Ground");
		ground.GetComponent<EnemyAndGroundCheckController> ().whatIsEnemy = Mask ("Body");
		if (tag == "Building") {
			// A castle's pivot stands 15 above the field (its messages and effects show 13-15 below it): its boxes reach down.
			bodyBox.offset = new Vector2 (0f, -13f);
			bodyBox.size = new Vector2 (4f, 8f);
			groundBox.offset = new Vector2 (0f, -15f);
			groundBox.size = new Vector2 (4f, 1f);
		}
		Obj ("IconMiniMap", g).AddComponent<tk2dSprite> ();
		return s;
	}

	// A skill item. Melee and thrown ones strike where their target stands and hit every body within half their width;
	// thrown ones fall from a little above until they meet feet; shots fly to their target.
	static T Item<T> (string name, float width = 1f) where T : AbstractItems
	{
		T item = Add<T> (name, Prefabs);
		item.gameObject.AddComponent<tk2dSprite> ();
		item.gameObject.AddComponent<tk2dSpriteAnimator> ();
		item.gameObject.AddComponent<BoxCollider2D> ().size = new Vector2 (width, width);
		item.gameObject.AddComponent<Rigidbody2D> ();
		item.whatIsEnemy = Mask ("Body");
		item.PositionManual = !(item is Range);
		if (item is Range)
			(item as Range).moveSpeed = 2f;
		if (item is Launcher) {
			(item as Launcher).destroyLayer = Mask ("Ground");
			item.yMargin = name == "Atomic" ? -10f : 3f;
		}
		return item;
	}

	static int Mask (string layer)
	{
		return 1 << LayerMask.NameToLayer (layer);
	}

	static GameObject Effect (string name)
	{
		GameObject e = Prefab (name);
		e.AddComponent<ParticleSystem> ();
		return e;
	}

	static NotificationMessage Message (string name)
	{
		NotificationMessage m = Add<NotificationMessage> (name, Prefabs);
		m.gameObject.AddComponent<tk2dTextMesh> ();
		return m;
	}
}
