using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Every level of every group (normal, hidden, two-player war), found by number and group.
/// </summary>
[XmlRoot("LevelDataCollections")]
public class LevelDataCollections : NaitoDataCollections {

	private static LevelDataCollections instance;

	[XmlElement("PuzzleLevelData")]
	public List<PuzzleLevelData> list = new List<PuzzleLevelData>();

	private LevelDataCollections() {
	}

	private LevelDataCollections(XML_Type typeXML) {
		typeVersion = typeXML;
	}

	public static LevelDataCollections getInstance() {
		if (instance == null) {
			instance = new LevelDataCollections(XML_Type.LEVEL);
		}
		return instance;
	}

	[XmlAttribute("version")]
	public int version {
		get { return currentVersion; }
		set { currentVersion = value; }
	}

	protected override void Save() {
		instance = this;
		DBAccess.UpdateVersion(typeVersion, "LevelDataCollections", version);
	}

	/// <summary>
	/// Returns null when the group has no such level.
	/// </summary>
	public PuzzleLevelData getLevelData(int level, Level_Type type) {
		return list.Find(l => l.level == level && l.levelType == type);
	}
}
