using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Unit definitions of one kind (creatures, buildings or defenders), one collection per
/// XML_Type. Heroes and player buildings have Type Player, monsters and enemy castles Enemy.
/// Lookups by name match the object's name, which is the name of its prefab. Single lookups return
/// a fresh copy stamped with the object type asked for, so callers may change its level and side.
/// </summary>
[XmlRoot("ParseXMLCollections")]
public class ParseXMLCollections : NaitoDataCollections {

	private static Dictionary<XML_Type, ParseXMLCollections> instances = new Dictionary<XML_Type, ParseXMLCollections>();

	[XmlElement("TeltariaObject")]
	public List<NaitoObject> list = new List<NaitoObject>();

	private ParseXMLCollections() {
	}

	private ParseXMLCollections(XML_Type typeXML) {
		typeVersion = typeXML;
	}

	public static ParseXMLCollections getInstance(XML_Type typeXML) {
		if (!instances.ContainsKey(typeXML)) {
			instances[typeXML] = new ParseXMLCollections(typeXML);
		}
		return instances[typeXML];
	}

	[XmlAttribute("version")]
	public int version {
		get { return currentVersion; }
		set { currentVersion = value; }
	}

	protected override void Save() {
		instances[typeVersion] = this;
		DBAccess.UpdateVersion(typeVersion, "ParseXMLCollections", version);
	}

	private NaitoObject find(Predicate<NaitoObject> match, Char_ObjectCharacterType objectType) {
		NaitoObject data = list.Find(match);
		if (data == null) {
			return null;
		}
		data = (NaitoObject)data.Clone();
		data.ObjectType = objectType;
		return data;
	}

	public NaitoObject getTeltariaObject(string name, Char_ObjectCharacterType objectType) {
		return find(o => o.Name == name, objectType);
	}

	public NaitoObject getTeltariaObject(string name, Char_ObjectCharacterType objectType, Char_PlayerType playerType) {
		NaitoObject data = getTeltariaObject(name, objectType);
		data.Type = playerType;
		return data;
	}

	public NaitoObject getTeltariaObject(string name, Char_PlayerType playerType, Char_ObjectCharacterType objectType) {
		return getTeltariaObject(name, objectType, playerType);
	}

	public NaitoObject getNaitoObject(string name, Char_ObjectCharacterType objectType) {
		return getTeltariaObject(name, objectType);
	}

	public NaitoObject getHeroObjectById(int id, Char_ObjectCharacterType objectType) {
		return find(o => o.id == id && o.Type == Char_PlayerType.Player, objectType);
	}

	public NaitoObject getMonsterObjectById(int id, Char_ObjectCharacterType objectType) {
		return find(o => o.id == id && o.Type == Char_PlayerType.Enemy, objectType);
	}

	public List<NaitoObject> ALLHeros() {
		return list.FindAll(o => o.Type == Char_PlayerType.Player);
	}

	public List<NaitoObject> ALLMonsters() {
		return list.FindAll(o => o.Type == Char_PlayerType.Enemy);
	}
}
