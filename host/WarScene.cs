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

		// The defenders stand in the scene; the lasting war manager (made in MenuScreen) gets them.
		AttackerDefender archer = Defender<AttackerDefender> ("ArcherDefender", fore);
		AttackerDefender mage = Defender<AttackerDefender> ("MageDefender", fore);
		MecanicDefender mechanic = Add<MecanicDefender> ("MecanicDefender", fore);
		mechanic.effectHit = Effect ("EffectHitMecanic");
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
			castle.transform.localPosition = new Vector3 (hero ? -32f : 32f, 0f, 0f);
			if (hero)
				war.heroCastlePrefab = castle;
			else
				castles.Add (castle);
		}
		war.listMonsterCastles = castles.ToArray ();

		var skills = new List<AbstractItems> ();
		foreach (Char_ItemType t in Enum.GetValues (typeof(Char_ItemType))) {
			string n = t.ToString ();
			if (t == Char_ItemType.None)
				continue;
			if (t == Char_ItemType.Push || t == Char_ItemType.Punch || t == Char_ItemType.Slash)
				skills.Add (Item<Melee> (n));
			else if (t == Char_ItemType.Axe || t == Char_ItemType.Shit || t == Char_ItemType.Bomb || t == Char_ItemType.Granade || t == Char_ItemType.Smoke
				|| t == Char_ItemType.Melody || t == Char_ItemType.SoundWave || t == Char_ItemType.Ball)
				skills.Add (Item<Launcher> (n));
			else
				skills.Add (Item<Range> (n));
		}
		war.skillEffectCollections = skills.ToArray ();
		war.effectHitPrefab = Effect ("EffectHit");
		war.effectSummonSlot = Effect ("EffectSummonSlot");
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
		body.AddComponent<BoxCollider2D> ();
		GameObject ground = Obj ("EnemyAndGroundCheck", colliders);
		ground.AddComponent<EnemyAndGroundCheckController> ();
		ground.AddComponent<BoxCollider2D> ();
		Obj ("IconMiniMap", g).AddComponent<tk2dSprite> ();
		return s;
	}

	static T Item<T> (string name) where T : AbstractItems
	{
		T item = Add<T> (name, Prefabs);
		item.gameObject.AddComponent<tk2dSprite> ();
		item.gameObject.AddComponent<tk2dSpriteAnimator> ();
		item.gameObject.AddComponent<BoxCollider2D> ();
		item.gameObject.AddComponent<Rigidbody2D> ();
		return item;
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
