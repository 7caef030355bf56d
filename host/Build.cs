// The start: small helpers the scene builders share (see README).
using System;
using System.IO;
using UnityEngine;

public static class Build
{
	static GameObject prefabs;

	// A new object under parent (a root object when parent is null).
	public static GameObject Obj (string name, GameObject parent = null)
	{
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T> (string name, GameObject parent = null) where T : Component
	{
		return Obj (name, parent).AddComponent<T> ();
	}

	// A button whose click the scene sent to target's method.
	public static tk2dUIItem Button (string name, GameObject parent, Component target, string method)
	{
		tk2dUIItem item = Add<tk2dUIItem> (name, parent);
		item.gameObject.AddComponent<BoxCollider2D> ();
		item.sendMessageTarget = target.gameObject;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	public static tk2dTextMesh Text (string name, GameObject parent, string text = "")
	{
		tk2dTextMesh t = Add<tk2dTextMesh> (name, parent);
		t.text = text;
		return t;
	}

	// A Fungus room with the view every room needs, and the marking of its navigators when it sets some (NavigateSchedule).
	public static T Room<T> (string name, bool marking = true) where T : Fungus.Room
	{
		T room = Add<T> (name);
		if (marking)
			room.gameObject.AddComponent<NavigatorButtonMarking> ();
		Add<Fungus.View> ("View", room.gameObject);
		return room;
	}

	public static Fungus.View View (string name, GameObject parent)
	{
		return Add<Fungus.View> (name, parent);
	}

	// The project's assets: inactive and kept across scene loads, as prefabs are.
	public static GameObject Prefabs {
		get {
			if (prefabs == null) {
				prefabs = Obj ("Prefabs");
				prefabs.SetActive (false);
				UnityEngine.Object.DontDestroyOnLoad (prefabs);
			}
			return prefabs;
		}
	}

	public static GameObject Prefab (string name)
	{
		return Obj (name, Prefabs);
	}

	public static TextAsset Asset (string file)
	{
		return new TextAsset (File.ReadAllText (Path.Combine (AppContext.BaseDirectory, "Resources", file)));
	}
}

// The data files behind ZenvirixDataManager's TextAsset fields (src/Resources).
public static class DataFiles
{
	public const string Creature = "creatures.xml";
	public const string Building = "buildings.xml";
	public const string Defender = "defenders.xml";
	public const string ItemPuzzle = "itempuzzle.xml";
	public const string BuyData = "buydata.xml";
	public const string LevelData = "levels.xml";
	public const string Conversation = "conversations.xml";
	public const string Sql = "schema.sql";
}
